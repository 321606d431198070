/*
 * Checks the endless ride from a fresh launch: the main menu and its fade, the start sequence with
 * tutorial and boost, steering and camera follow, the speed steps at distance marks, and the road
 * pieces being moved ahead. Each test goes through Play, which rebuilds the scene and resets the
 * shared static flags. Fixed counts of StandIn.Step frames stand in for time, so the frame numbers
 * here are the timings the game is held to.
 */
using System.Linq;
using NeocortexData;
using UnityEngine;
using Xunit;

public class RideTests
{
    static Movement Movement => Play.Get<Movement>("Character");
    static Transform Camera => Play.Find("Main Camera").transform;

    [Fact]
    public void MainMenuShowsItsButtonsFadesInAndAsksForABanner()
    {
        Play.Launch();
        Assert.True(Play.Drawn("button: Start Riding") && Play.Drawn("button: More") && Play.Drawn("button: Remove Ad"));
        Assert.Equal(1, Play.Logged("AdMob: load banner"));
        Assert.Equal(Neocortex.AdPlacement.UPPERMIDDLE, Neocortex.requestedAdPosition);
        var fade = iTween.cameraFade.GetComponent<CameraFade>();
        Assert.InRange(fade.alpha, 0.95f, 1);
        // The fade starts near 1 and is fully clear after 62 more frames.
        StandIn.Step(62);
        Assert.Equal(0, fade.alpha);

        // Escape on the main menu replaces Start Riding with an exit prompt, and Resume brings the
        // menu back on the next frame.
        Play.Key();
        Assert.True(Play.Drawn("button: Really Exit") && Play.Drawn("button: Resume"));
        Assert.False(Play.Drawn("button: Start Riding"));
        Assert.True(StandIn.Click("Resume"));
        Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
        StandIn.Step();
        Assert.True(Play.Drawn("button: Start Riding"));
    }

    [Fact]
    public void StartRidingShowsTheHudTutorialIntroAndBoost()
    {
        Play.Ride();
        Assert.True(Play.Get<GUIText>("Distance").enabled && Play.Get<GUIText>("Speed").enabled);
        Assert.True(Play.Find("Coins Text").activeSelf && Play.Find("Close Calls").activeSelf && Play.Find("Coin Icon").activeSelf);
        var tutorial = Play.Get<GUITexture>("Tutorial");
        Assert.Equal(("Tutorial", true), (tutorial.texture.name, tutorial.enabled));

        // After 68 more frames the camera intro has ended facing straight ahead at x 0, traffic
        // and coins are enabled, and the boost holds speed at 2.2.
        StandIn.Step(68);
        Assert.Equal(0, Camera.eulerAngles.y, 3);
        Assert.Equal(0, Camera.position.x, 3);
        Assert.All(Play.Find("Traffic").GetComponentsInChildren<TrafficManager>(), m => Assert.True(m.enabled));
        Assert.All(Play.Find("Coins").GetComponentsInChildren<CoinManager>(), m => Assert.True(m.enabled));
        Assert.True(BikeManager.inBoost && Play.Find("Flames").activeSelf);
        Assert.Equal(2.2f, Movement.bikeSpeed, 3);

        // The tutorial image switches to the nitrous one after 120 frames and hides after 240,
        // when the boost ends and speed drops to 1.2.
        StandIn.Step(120);
        Assert.Equal(("Nitrous Tutorial", true), (tutorial.texture.name, tutorial.enabled));
        StandIn.Step(120);
        Assert.False(tutorial.enabled);
        Assert.False(BikeManager.inBoost || Play.Find("Flames").activeSelf);
        Assert.Equal(1.2f, Movement.bikeSpeed, 3);
    }

    [Fact]
    public void TheBikeRidesOnSteersWithinItsLimitsAndTheCameraFollows()
    {
        Play.Ride(300);
        Assert.Equal(Movement.controlType.tilt, Movement.controls);
        // The camera trails the bike by 6.5 units along z.
        Assert.Equal(Play.Bike.position.z - 6.5f, Camera.position.z, 3);
        float z = Play.Bike.position.z;
        StandIn.Step();
        // At the post-boost speed of 1.2 the bike moves 1.2 units per frame, and the HUD reads 60
        // MpH.
        Assert.Equal(z + 1.2f, Play.Bike.position.z, 3);
        Assert.Matches(@"^\d+\.\d mi$", Play.Get<GUIText>("Distance").text);
        Assert.Equal("60 MpH", Play.Get<GUIText>("Speed").text);

        Input.acceleration = new Vector3(-1, 0, 0);
        float x = Play.Bike.position.x, cameraX = Camera.position.x;
        for (int i = 0; i < 5; i++)
        {
            StandIn.Step();
            // Full tilt keeps the lean between 0 and 30 degrees on every frame.
            Assert.InRange(Play.Bike.eulerAngles.z, 0, 30);
        }
        // Five frames of full tilt move the bike 1.5 to the side (0.3 per frame), while the camera
        // moves only 1.25.
        Assert.Equal(x - 1.5f, Play.Bike.position.x, 3);
        Assert.Equal(cameraX - 1.25f, Camera.position.x, 3);
    }

    [Fact]
    public void SpeedStepsWaitLessAndBoostSteersGentler()
    {
        Play.Ride(70);
        Input.acceleration = new Vector3(0.3f, 0, 0);
        float x = Play.Bike.position.x;
        StandIn.Step();
        // During the boost a tilt of 0.3 shifts the bike 0.12 in one frame; after the boost the
        // same tilt shifts it 0.2, which is the gentler boost steering.
        Assert.Equal(x + 0.12f, Play.Bike.position.x, 3);
        Input.acceleration = Vector3.zero;

        TrafficManager.minWaitTime = 1;
        TrafficManager.maxWaitTime = 4;
        // Moving the bike 1500 units past distanceScore crosses a speed mark within 14 frames: the
        // boost runs at 2.2, the speed it returns to is about 1.4 to 1.5, and wait times of 1 and
        // 4 stay as set.
        Play.Bike.position = new Vector3(0, 0.5f, Movement.distanceScore + 1500.3f);
        StandIn.Step(14);
        Assert.Equal(2.2f, Movement.bikeSpeed, 3);
        Assert.InRange(Play.Get<BikeManager>("Character").originalSpeed, 1.39f, 1.5f);
        Assert.Equal((1f, 4f), (TrafficManager.minWaitTime, TrafficManager.maxWaitTime));
        StandIn.Step(200);
        Assert.InRange(Movement.bikeSpeed, 1.39f, 1.5f);
        x = Play.Bike.position.x;
        Input.acceleration = new Vector3(0.3f, 0, 0);
        StandIn.Step();
        Assert.Equal(x + 0.2f, Play.Bike.position.x, 3);
        Input.acceleration = Vector3.zero;

        TrafficManager.minWaitTime = 5;
        TrafficManager.maxWaitTime = 8;
        float speed = Movement.bikeSpeed;
        // At the 3000 mark, wait times of 5 and 8 each drop by one to 4 and 7, speed rises by
        // about 0.2, and the banner shows for under 134 frames.
        Play.Bike.position = new Vector3(0, 0.5f, Movement.distanceScore + 3000.3f);
        StandIn.Step(14);
        Assert.True(Play.Find("Speed Increasing").activeSelf);
        Assert.Equal((4f, 7f), (TrafficManager.minWaitTime, TrafficManager.maxWaitTime));
        Assert.InRange(Movement.bikeSpeed - speed, 0.19f, 0.23f);
        StandIn.Step(120);
        Assert.False(Play.Find("Speed Increasing").activeSelf);
    }

    [Fact]
    public void RoadPiecesLieEndToEndAndAreRecycledAhead()
    {
        Play.Launch();
        float[] Starts() => Play.Find("Roads").GetComponentsInChildren<BoxCollider>()
            .Where(c => c.tag == "Road").Select(c => c.transform.position.z).OrderBy(z => z).ToArray();
        // Twelve road pieces lie 50 apart from -10. After 100 frames the two rearmost, at -10 and
        // 40, have been moved to 590 and 640.
        Assert.Equal(Enumerable.Range(0, 12).Select(i => -10f + 50 * i), Starts());
        StandIn.Step(100);
        Assert.Equal(Enumerable.Range(0, 12).Select(i => 90f + 50 * i), Starts());
    }
}
