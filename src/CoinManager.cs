using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Lays coin groups ahead of the bike and recycles each group that falls behind, as RoadManager
/// does with road pieces. A group holds rows that hold the coins.
/// </summary>
public class CoinManager : MonoBehaviour
{
    public Transform prefab;
    public int numberOfObjects;
    public float recycleOffset;
    public float minGap;
    public float maxGap;

    private Vector3 nextPosition;
    private Transform o;
    private Queue<Transform> objectQueue;

    void Start()
    {
        objectQueue = new Queue<Transform>(numberOfObjects);

        for (int i = 0; i < numberOfObjects; i++)
        {
            Transform o = (Transform)Instantiate(prefab);
            objectQueue.Enqueue(o);
        }

        // The bike rides on behind the menu, so the first group is laid ahead of where it is now.
        nextPosition = transform.localPosition;
        nextPosition.z += Movement.distanceTravelled;

        for (int i = 0; i < numberOfObjects; i++)
        {
            Recycle();
        }
    }

    void Update()
    {
        if (objectQueue.Peek().localPosition.z + recycleOffset < Movement.distanceTravelled)
        {
            Recycle();
        }
    }

    private void Recycle()
    {
        o = objectQueue.Dequeue();
        o.localPosition = nextPosition;
        nextPosition.z += Random.Range(minGap, maxGap);
        objectQueue.Enqueue(o);
    }
}
