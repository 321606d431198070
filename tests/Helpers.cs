using System;
using System.Linq;
using NeocortexData;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, from nothing, one test at a time.</summary>
static class Play
{
    /// <summary>A new launch: the scene built, its first frame run, these networks without ads.</summary>
    public static void Launch(params string[] noFill)
    {
        Environment.SetEnvironmentVariable("AD_NO_FILL", string.Join(",", noFill));
        StandIn.Reset();
        Neocortex.mInstance = null;
        Menu2D.gameStart = IngameGUI.showEndGUI = IngameGUI.gamePaused = CollisionDetect.collided = Movement.gameStarted = false;
        EndCrash.endOnce = true;
        TrafficMovement.nearMiss = 0;
        Movement.distanceTravelled = Movement.finalDistance = Movement.distanceScore = 0;
        UnityEngine.Random.InitState(1);
        StandIn.LoadScene(Scene.Build);
        StandIn.Step();
    }

    /// <summary>Launches and starts a ride, stepping until the intro and the boost are over.</summary>
    public static void Ride(int frames = 0)
    {
        Launch();
        Assert.True(StandIn.Click("Start Riding"));
        StandIn.Step(frames);
    }

    public static GameObject Find(string name) => StandIn.FindAny(name);
    public static T Get<T>(string name) => Find(name).GetComponent<T>();
    public static Transform Bike => Find("Character").transform;
    public static bool Drawn(string text) => StandIn.drawn.Contains(text);
    public static int Logged(string text) => UnityEngine.Debug.logged.Count(l => l.Contains(text));

    public static void Key()
    {
        Input.PressKey(KeyCode.Escape);
        StandIn.Step();
    }

    /// <summary>Steps frames until done holds, failing past max frames.</summary>
    public static void Until(Func<bool> done, int max)
    {
        for (int i = 0; i < max && !done(); i++) StandIn.Step();
        Assert.True(done());
    }

    /// <summary>Parks one of the ride's cars at x, z.</summary>
    public static Transform Car(float z, float x = 0, int which = 0)
    {
        var car = Find("Traffic Cars").GetComponentsInChildren<TrafficMovement>()[which].transform;
        car.position = new Vector3(x, 1, z);
        car.GetComponent<TrafficMovement>().speed = 0;
        return car;
    }
}
