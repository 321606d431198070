/*
 * Keeps one lane of pooled vehicles at x = spawnPoint. Start lays them out ahead of the bike at
 * random gaps. After that, once the bike passes the oldest vehicle by recycleOffset, a single
 * coroutine waits a random time and moves that vehicle to spawnDistance ahead of the bike. The
 * wait range comes from the static minWaitTime and maxWaitTime, which every instance shares,
 * Menu2D sets and Movement shortens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrafficManager : MonoBehaviour
{
    public bool incoming;
    public Transform[] Vehicles;
    public GameObject trafficParent;
    public int numberOfObjects;
    public float recycleOffset;
    int number;
    public static float minWaitTime;
    public static float maxWaitTime;
    public float currentWaitTime;
    Transform vehicle;
    public float spawnDistance;
    bool coRoutineCalled = false;

    public int minRoadRange;
    public int maxRoadRange;

    public float spawnPoint;

    private Queue<Transform> objectQueue;
    
    Vector3 updatedVehiclePos;

    private Vector3 nextPosition;
    void Start()
    {
        coRoutineCalled = false;
        objectQueue = new Queue<Transform>(numberOfObjects);
        for (int i = 0; i < numberOfObjects; i++)
        {
            // Each pooled vehicle is a random pick from Vehicles, so the array must not be empty.
            Transform o = (Transform)Instantiate(Vehicles[Random.Range(0, Vehicles.Length)]);
            o.parent = trafficParent.transform;
            objectQueue.Enqueue(o);
        }

        nextPosition = transform.localPosition;
        for (int i = 0; i < numberOfObjects; i++)
        {
            // Each vehicle is laid ahead of the bike, a random road range beyond the one before.
            Recycle();
        }
    }

    void Update()
    {
        // The float Range includes both ends, so with 5 and 8 the wait lies between 5 and 9
        // seconds. It is rerolled every frame, and the coroutine uses the value current when it
        // starts.
        currentWaitTime = Random.Range(minWaitTime, maxWaitTime + 1);
        if (objectQueue.Peek().localPosition.z + recycleOffset < Movement.distanceTravelled && !coRoutineCalled)
        {
            StartCoroutine(SpawnVehicles());
        }
    }

    private void Recycle()
    {
        vehicle = objectQueue.Dequeue();
        updatedVehiclePos.x = spawnPoint;
        updatedVehiclePos.y = vehicle.position.y;
        // Vehicles are placed relative to distanceTravelled at the time Start runs, which is the
        // first frame after Movement enables this component.
        updatedVehiclePos.z = nextPosition.z + Movement.distanceTravelled;
        vehicle.position = updatedVehiclePos;
        // The int Range excludes its maximum, so a 20-to-40 setting gives gaps of 20 to 39.
        nextPosition.z += Random.Range(minRoadRange, maxRoadRange);
        objectQueue.Enqueue(vehicle);
    }

    IEnumerator SpawnVehicles()
    {
        // Set before the wait so Update starts no second spawn while this one is pending.
        coRoutineCalled = true;
        yield return new WaitForSeconds(currentWaitTime);
        number = Random.Range(0, Vehicles.Length);
        vehicle = objectQueue.Dequeue();
        if (vehicle.GetComponent<TrafficMovement>().incoming)
        {
            updatedVehiclePos.x = spawnPoint;
            updatedVehiclePos.y = vehicle.position.y;
            updatedVehiclePos.z = spawnDistance + Movement.distanceTravelled;
            vehicle.position = updatedVehiclePos;
        }
        else if (!vehicle.GetComponent<TrafficMovement>().incoming)
        {
            updatedVehiclePos.x = spawnPoint;
            updatedVehiclePos.y = vehicle.position.y;
            updatedVehiclePos.z = spawnDistance + Movement.distanceTravelled;
            vehicle.position = updatedVehiclePos;
        }
        objectQueue.Enqueue(vehicle);
        coRoutineCalled = false;
    }
}
