/*
 * Rides the bike with Play.Ride and Play.Until and checks what follows in play: traffic laid out
 * and recycled ahead of the bike, close calls, coin pickups, the crash with its ragdoll, sounds
 * and game-over ad, and the end screen with score reporting. These systems share statics such as
 * CollisionDetect.collided, CollisionDetect.coinsCollected, TrafficMovement.nearMiss and
 * IngameGUI.showEndGUI, so several tests set them directly to reach a state without playing up to
 * it.
 */
using System.Linq;
using GreedyGame.Runtime.Common;
using NeocortexData;
using UnityEngine;
using Xunit;

public class CrashTests
{
    static TrafficMovement[] Cars => Play.Find("Traffic Cars").GetComponentsInChildren<TrafficMovement>();

    [Fact]
    public void TrafficIsLaidAheadMovesAndRespawnsAheadAfterAWait()
    {
        Play.Ride(2);
        // Grouping cars by x gives one group per lane. Each lane must hold three cars, the nearest
        // more than 100 ahead of the bike and each next one 79 to 161 further on.
        foreach (var lane in Cars.GroupBy(c => c.transform.position.x))
        {
            var z = lane.Select(c => c.transform.position.z).OrderBy(v => v).ToArray();
            Assert.Equal(3, z.Length);
            Assert.True(z[0] > Play.Bike.position.z + 100);
            Assert.All(z.Zip(z.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, 79, 161));
        }
        // An incoming car closes 30 units over 60 steps, half a unit per step, checked to one
        // decimal place.
        var incoming = Cars.First(c => c.incoming).transform;
        float before = incoming.position.z;
        StandIn.Step(60);
        Assert.Equal(before - 30, incoming.position.z, 1);

        // Moving a lane's nearest car 100 behind the bike makes it respawn only after a wait: 300
        // steps later it is still behind, and 550 steps later it is more than 200 ahead.
        var first = Cars.Where(c => c.transform.position.x == -4).OrderBy(c => c.transform.position.z).First().transform;
        first.position = new Vector3(-4, 1, Play.Bike.position.z - 100);
        StandIn.Step(300);
        Assert.True(first.position.z < Play.Bike.position.z);
        StandIn.Step(250);
        Assert.True(first.position.z > Play.Bike.position.z + 200);
    }

    [Fact]
    public void CloseCallsCountWhenTheBikePassesNearWithoutCrashing()
    {
        Play.Ride(300);
        TrafficMovement.nearMiss = 0;
        // A car placed 3 ahead with a second argument of 2 counts one close call. One placed at
        // -4.5 adds none, and none counts once CollisionDetect.collided is set.
        Play.Car(Play.Bike.position.z + 3, 2);
        StandIn.Step(5);
        Assert.Equal(1, TrafficMovement.nearMiss);
        Play.Car(Play.Bike.position.z + 3, -4.5f);
        StandIn.Step(5);
        Assert.Equal(1, TrafficMovement.nearMiss);
        CollisionDetect.collided = true;
        Play.Car(Play.Bike.position.z + 3, 2);
        StandIn.Step(5);
        Assert.Equal(1, TrafficMovement.nearMiss);
    }

    [Fact]
    public void CoinsArePickedUpCountedStackedAndShownAgainFarBehind()
    {
        // The first pickup shows +1. Four more within ten steps stack the label to +5 and set the
        // counter text to X5 with a leading space.
        Play.Ride(2);
        Play.Until(() => CollisionDetect.coinsCollected == 1, 300);
        var onePlus = Play.Get<TextMesh>("Plus One");
        Assert.Equal("+1", onePlus.text);
        Play.Until(() => CollisionDetect.coinsCollected == 5, 10);
        Assert.Equal("+5", onePlus.text);
        Assert.Equal(" X5", Play.Get<UnityEngine.UI.Text>("Coins Text").text);
        // Collected coins stay in their group with their renderers off, and they keep turning 3
        // degrees a step, taken modulo 360.
        var hidden = StandIn.FindAny("Coin Group(Clone)").GetComponentsInChildren<MeshRenderer>();
        Assert.All(hidden, r => Assert.False(r.enabled));
        var group = hidden[0].transform.parent.parent;
        float spin = hidden[0].transform.eulerAngles.y;
        StandIn.Step();
        Assert.Equal((spin + 3) % 360, hidden[0].transform.eulerAngles.y, 3);
        // Once the group is 50 behind the bike, the next step turns its coins back on.
        Play.Until(() => group.position.z < Play.Bike.position.z - 50, 100);
        StandIn.Step();
        Assert.All(hidden, r => Assert.True(r.enabled));

        // The next coin after that starts the label again at +1.
        Play.Until(() => CollisionDetect.coinsCollected == 6, 300);
        Assert.Equal("+1", onePlus.text);
    }

    /// <summary>
    /// Tilts fully to one side until CollisionDetect.collided is set within 30 steps, then levels
    /// the tilt so later steps stop steering.
    /// </summary>
    static void CrashIntoRail()
    {
        Play.Ride(300);
        Input.acceleration = new Vector3(1, 0, 0);
        Play.Until(() => CollisionDetect.collided, 30);
        Input.acceleration = Vector3.zero;
    }

    [Fact]
    public void HittingACarEndsTheRideWithTheRagdollAndTheGameOverAd()
    {
        Play.Ride(300);
        Play.Car(Play.Bike.position.z + 10);
        Play.Until(() => CollisionDetect.collided, 10);
        // Hitting a car stops the ride at once. Controls are none and speed is zero, the crash and
        // male sources play, the bike and camera audio stop, and one game-over interstitial is
        // shown.
        var movement = Play.Get<Movement>("Character");
        Assert.Equal((Movement.controlType.none, 0f), (movement.controls, movement.bikeSpeed));
        Assert.True(Play.Get<AudioSource>("Crash Sound").isPlaying && Play.Get<AudioSource>("male").isPlaying);
        Assert.False(Play.Get<AudioSource>("Bike Sound").isPlaying || Play.Get<AudioSource>("Main Camera").isPlaying);
        Assert.Equal(Neocortex.AdPlacement.GAMEOVER_POPUP, Neocortex.requestedAdPosition);
        Assert.Equal(1, Play.Logged("AdMob: show interstitial"));
        StandIn.Step();
        // A step later the rider is detached and the bone's rigidbody is no longer kinematic, with
        // EndCrash added and the camera following it. Ten steps on, the bone has risen above 2.
        var bone = Play.Find("Bip001");
        Assert.Null(Play.Find("Rider").transform.parent);
        Assert.False(bone.GetComponent<Rigidbody>().isKinematic);
        Assert.NotNull(bone.GetComponent<EndCrash>());
        Assert.Same(bone.transform, Camera.main.GetComponent<SmoothFollow>().target);
        StandIn.Step(10);
        Assert.True(bone.transform.position.y > 2);
    }

    [Fact]
    public void ASecondHitChangesNothingAndAPartOnACarEndsTheRideWithTheAd()
    {
        Play.Ride(300);
        Play.Car(Play.Bike.position.z + 10);
        Play.Until(() => CollisionDetect.collided, 10);
        // A second car under the bike after the crash still leaves a single car log line and a
        // single interstitial, so the later hit changes nothing.
        Play.Car(0, 0, 1).position = Play.Bike.position - new Vector3(0, 1.2f, 0);
        StandIn.Step();
        Assert.Equal(1, UnityEngine.Debug.logged.Count(l => l == "car"));
        Assert.Equal(1, Play.Logged("show interstitial"));

        // The end screen appears between 110 and 125 steps after the crash. By 125 steps after
        // that, a second interstitial has been shown with no couldn't be called line.
        StandIn.Step(110);
        Assert.False(IngameGUI.showEndGUI);
        StandIn.Step(15);
        Assert.True(IngameGUI.showEndGUI);
        StandIn.Step(125);
        Assert.Equal(0, Play.Logged("couldn't be called"));
        Assert.Equal(2, Play.Logged("show interstitial"));
    }

    [Fact]
    public void TheRideEndsOnLandingOnTheRoadOrByTheFailSafe()
    {
        CrashIntoRail();
        Play.Until(() => IngameGUI.showEndGUI, 290);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Play.Get<AudioSource>("Thud").isPlaying);
        Assert.False(Play.Get<AudioSource>("male").isPlaying);
        Assert.Empty(GreedyAdManager.Instance.adHeads);

        CrashIntoRail();
        // With every Road-tagged object disabled the rider never lands. The fail-safe then shows
        // the end screen between 290 and 305 steps, with time scale stopped at 0.
        foreach (var road in Play.Find("Roads").GetComponentsInChildren<Transform>().Where(t => t.tag == "Road"))
            road.gameObject.SetActive(false);
        StandIn.Step(290);
        Assert.False(IngameGUI.showEndGUI);
        StandIn.Step(15);
        Assert.True(IngameGUI.showEndGUI);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void TheEndScreenShowsTheScoreReportsItOnceAndGoesBackToTheMenu()
    {
        Play.Ride(300);
        var movement = Play.Get<Movement>("Character");
        movement.bikeSpeed = 0;
        // The bike is placed 1234.5 past Movement.distanceScore. With 40 coins and two close
        // calls, the screen must show 1.2 miles, X40, a multiplier of 2 and a score of 3825. That
        // score is stored as the high score and reported once.
        Play.Bike.position = new Vector3(0, 0.5f, Movement.distanceScore + 1234.5f);
        StandIn.Step();
        CollisionDetect.coinsCollected = 40;
        TrafficMovement.nearMiss = 2;
        CollisionDetect.collided = IngameGUI.showEndGUI = true;
        Menu2D.gameStart = false;
        StandIn.Step(3);
        foreach (var label in new[] { "Game Over", "X40", "Distance Traveled: 1.2 miles", "Close Call Multiplier X 2", "Score: 3825" })
            Assert.True(Play.Drawn("label: " + label), label);
        Assert.Equal(1, Play.Logged("Reported score successfully"));
        Assert.Equal(1, Play.Logged("UniRate: rating prompt"));
        Assert.Equal(3825, PlayerPrefs.GetInt("highscore"));

        // The first key press opens the exit prompt. A second press and the Main Menu button then
        // clear the ride flags, set traffic waits to 5 and 8 and time scale to 1, and the next
        // step shows Start Riding.
        Play.Key();
        Assert.True(Play.Drawn("button: Really Exit") && Play.Drawn("button: Resume"));
        Play.Key();
        Assert.True(StandIn.Click("Main Menu"));
        Assert.False(IngameGUI.showEndGUI || CollisionDetect.collided || Menu2D.gameStart);
        Assert.Equal((5f, 8f, 1f), (TrafficManager.minWaitTime, TrafficManager.maxWaitTime, Time.timeScale));
        StandIn.Step();
        Assert.True(Play.Drawn("button: Start Riding"));
    }

    [Fact]
    public void ScoresAreReportedOnlyWhenNotLowerThanThePlayersEntry()
    {
        Play.Launch();
        var gui = Play.Get<IngameGUI>("GUI");
        const string board = "com.nordaro.crashrider.leaderboard";
        // With 100 already on the board, 99 goes unreported while an equal 100 is reported.
        Social.ReportScore(100, board, ok => { });
        gui.ReportScore(99);
        Assert.Equal(0, Play.Logged("Reported score"));
        gui.ReportScore(100);
        Assert.Equal(1, Play.Logged("Reported score successfully"));
    }
}
