/*
 * Lays a fixed pool of road pieces end to end, and moves the rearmost piece to the front once
 * distanceTravelled passes it by recycleOffset, at most one piece per frame. Each piece goes 90
 * units beyond nextPosition, which then advances by the prefab's z scale: with scale z 30 and this
 * object at z 0, the pieces land at 90, 120 and 150.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoadManager : MonoBehaviour
{
    public Transform prefab;
    public int numberOfObjects;

    public float recycleOffset;

    private Vector3 nextPosition;
    private Vector3 scale;
    private Vector3 position;
    private Transform o;
    private Queue<Transform> objectQueue;

    void Start()
    {
        objectQueue = new Queue<Transform>(numberOfObjects);

        for (int i = 0; i < numberOfObjects; i++)
        {
            Transform o = (Transform)Instantiate(prefab, new Vector3(0, 0, 100), Quaternion.identity);
            o.parent = GameObject.Find("Roads").transform;
            objectQueue.Enqueue(o);
        }

        nextPosition = transform.localPosition;

        for (int i = 0; i < numberOfObjects; i++)
        {
            Recycle();
        }
    }

    void Update()
    {
        // Peek throws on an empty queue, so numberOfObjects must be at least 1.
        if (objectQueue.Peek().localPosition.z + recycleOffset < Movement.distanceTravelled)
        {
            Recycle();
        }
    }

    private void Recycle()
    {
        scale = prefab.localScale;
        position = nextPosition;
        position.z += 90;
        o = objectQueue.Dequeue();
        o.localScale = scale;
        o.localPosition = position;
        nextPosition.z += o.localScale.z;
        objectQueue.Enqueue(o);
    }
}
