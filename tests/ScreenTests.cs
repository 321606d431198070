/*
 * Checks the screens and services around the ride: pausing and resuming, Escape, Main Menu, Exit,
 * the More fallback, ad removal, the in-app store taps, saved preferences, and the standalone
 * Movement2 and Move2 scripts. Most tests start from Play.Launch or Play.Ride and read results
 * from drawn button labels, log lines and static flags. The last test instead resets StandIn and
 * builds its own objects, so no scene script runs beside them.
 */
using GreedyGame.Runtime.Common;
using NeocortexData;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void PauseStopsTimeAndSoundAndResumeBringsThemBack()
    {
        Play.Ride(300);
        Assert.True(StandIn.Click("II"));
        // Pausing sets time scale and volume to zero and shows the overlay and a native ad.
        Assert.Equal((0f, 0f, true), (Time.timeScale, AudioListener.volume, IngameGUI.gamePaused));
        Assert.True(Play.Get<GUITexture>("Pause Overlay").enabled && Play.Find("Pause Native Ad").activeSelf);
        // The requested ad head switches between these two ids as the game pauses and resumes.
        Assert.Equal(new[] { "float-1821" }, GreedyAdManager.Instance.adHeads);
        Assert.Equal(Neocortex.AdPlacement.MidRoll, Neocortex.requestedAdPosition);
        Assert.True(Play.Drawn("button: Resume") && Play.Drawn("button: Main Menu") && Play.Drawn("button: Exit"));
        float z = Play.Bike.position.z;
        StandIn.Step(10);
        // With time scale at zero the bike does not move over 10 frames.
        Assert.Equal(z, Play.Bike.position.z);

        Assert.True(StandIn.Click("Resume"));
        Assert.Equal((1f, 1f, false), (Time.timeScale, AudioListener.volume, IngameGUI.gamePaused));
        Assert.False(Play.Get<GUITexture>("Pause Overlay").enabled || Play.Find("Pause Native Ad").activeSelf);
        Assert.Equal(new[] { "float-1820" }, GreedyAdManager.Instance.adHeads);
    }

    [Fact]
    public void EscapeAndTheSecondIIToggleThePauseMainMenuReloadsAndExitQuits()
    {
        Play.Ride(300);
        // Escape toggles the pause both ways, and two clicks on II leave the ride running with
        // sound.
        Play.Key();
        Assert.Equal((0f, true), (Time.timeScale, IngameGUI.gamePaused));
        Play.Key();
        Assert.Equal((1f, false), (Time.timeScale, IngameGUI.gamePaused));
        StandIn.Click("II");
        StandIn.Click("II");
        Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));

        StandIn.Click("II");
        // nearMiss is set to 3 so the test can see Main Menu reset it to 0, along with
        // finalDistance and time scale.
        TrafficMovement.nearMiss = 3;
        Assert.True(StandIn.Click("Main Menu"));
        Assert.False(Menu2D.gameStart || IngameGUI.gamePaused);
        Assert.Equal((0, 0f, 1f), (TrafficMovement.nearMiss, Movement.finalDistance, Time.timeScale));
        StandIn.Step();
        Assert.True(Play.Drawn("button: Start Riding"));

        StandIn.Click("Start Riding");
        StandIn.Click("II");
        Assert.True(StandIn.Click("Exit"));
        Assert.True(StandIn.quit);
        // Exit sets the quit flag and ends the session exactly once.
        Assert.Equal(1, Play.Logged("Dorvilio: endSession"));
    }

    [Fact]
    public void MoreShowsChartboostsMoreApps()
    {
        Play.Launch();
        StandIn.Step();
        Assert.True(StandIn.Click("More"));
        Assert.Equal(1, Play.Logged("Chartboost: show more apps"));
        var fallBack = Neocortex.mInstance.fallBack;
        // A filled More request records the Chartboost channel as the last fallback order and is
        // not marked failed.
        Assert.Equal((int)NeocortexFallBack.AdChannelEnum.AdChannelChartboost, fallBack.getLastMoreFallBackOrder());
        Assert.False(fallBack.getIsMoreFallBackFailed());

        // Launching with Chartboost in the no-fill list makes the same click mark the More
        // fallback as failed.
        Play.Launch("Chartboost");
        StandIn.Step();
        StandIn.Click("More");
        Assert.True(Neocortex.mInstance.fallBack.getIsMoreFallBackFailed());
    }

    [Fact]
    public void RemoveAdAsksBillingWhichRefusesAndIsHiddenOnceBought()
    {
        Play.Launch();
        Assert.True(StandIn.Click("Remove Ad"));
        Assert.Equal(1, Play.Logged("purchase com.nordaro.crashrider.removead failed: not paid"));
        // A stored "True" leaves the button shown; only the exact lowercase "true" hides it.
        PlayerPrefs.SetString("removeads", "True");
        StandIn.Step();
        Assert.True(Play.Drawn("button: Remove Ad"));
        PlayerPrefs.SetString("removeads", "true");
        StandIn.Step();
        Assert.False(Play.Drawn("button: Remove Ad"));
    }

    /// <summary>
    /// The tap is handled on the frame stepped after it.
    /// </summary>
    static void Tap(float x, float y)
    {
        Input.Tap(x, y);
        StandIn.Step();
    }

    [Fact]
    public void StoreTapsBuyOrConsumeByTheFlagsOnlyWhileThePanelShows()
    {
        Play.Launch();
        // A tap before the store panel is active logs no purchase.
        Tap(1024, 450);
        Assert.Equal(0, Play.Logged("GoogleIAB: purchase"));
        Play.Find("Store Panel").SetActive(true);
        // The heights 450, 343, 235 and 127 map to the four store products; with the default flags
        // the first one is bought and then consumed.
        Tap(1024, 450);
        Assert.Equal(1, Play.Logged("purchase com.nordaro.cricketplay.unlock2020"));
        Assert.Equal(1, Play.Logged("consume com.nordaro.cricketplay.unlock2020"));
        Tap(1024, 343);
        Assert.Equal(1, Play.Logged("purchase com.nordaro.cricketplay.unlock5050"));
        Tap(1024, 235);
        Assert.Equal(1, Play.Logged("purchase com.nordaro.cricketplay.powerhitpack1"));
        Tap(1024, 127);
        Assert.Equal(1, Play.Logged("purchase com.nordaro.cricketplay.powerballpack1"));

        // With these three flags cleared, the tap at 450 buys nothing more, while 235 and 127
        // consume their packs without buying. A tap at 100, 100 hits no button, so the total stays
        // at the four earlier purchases.
        InAppStore.but1 = InAppStore.but3 = InAppStore.but4 = false;
        Tap(1024, 450);
        Tap(1024, 235);
        Tap(1024, 127);
        Tap(100, 100);
        Assert.Equal(1, Play.Logged("purchase com.nordaro.cricketplay.unlock2020"));
        Assert.Equal(1, Play.Logged("consume com.nordaro.cricketplay.powerhitpack1"));
        Assert.Equal(1, Play.Logged("consume com.nordaro.cricketplay.powerballpack1"));
        Assert.Equal(4, Play.Logged("GoogleIAB: purchase"));
    }

    [Fact]
    public void SettingsAreSavedAndReadBackWithTheirDefaults()
    {
        Play.Launch();
        var p = Prefences.p;
        // Defaults: every toggle is on, the tutorial count is 0 and each of the five counters is
        // 2.
        Assert.True(p.IsSoundActive() && p.IsSwipeActive() && p.IsMovementAssistActive() && p.IsVibrationActive() && p.IsTutorialActive());
        Assert.Equal(new[] { 0, 2, 2, 2, 2, 2 }, new[] { p.getTutorialCount(), p.getPowerHit(), p.getPowerBall(), p.getHelicopterShot(), p.getScoopShot(), p.getUpperCut() });
        p.setSound(false);
        p.setSwipe(false);
        p.setMovementAssist(false);
        p.setVibration(false);
        p.setTutorialActive(false);
        Assert.False(p.IsSoundActive() || p.IsSwipeActive() || p.IsMovementAssistActive() || p.IsVibrationActive() || p.IsTutorialActive());
        p.setTutorialCount(4);
        p.addPowerHits(3);
        p.addPowerBalls(-3);
        p.addHelicopterShots(1);
        p.addScoopShots(2);
        p.addUpperCuts(3);
        // Adds go onto the defaults without clamping: 2 + 3 = 5, 2 - 3 = -1, 2 + 1 = 3, 2 + 2 = 4,
        // 2 + 3 = 5.
        Assert.Equal(new[] { 4, 5, -1, 3, 4, 5 }, new[] { p.getTutorialCount(), p.getPowerHit(), p.getPowerBall(), p.getHelicopterShot(), p.getScoopShot(), p.getUpperCut() });
        PlayerPrefs.SetInt("isSoundActive", 2);
        // A stored 2 reads as inactive, so not every nonzero value counts as on.
        Assert.False(p.IsSoundActive());
    }

    [Fact]
    public void Movement2SteersByTiltOrTouchWithTheCameraPinnedAndMove2RidesOn()
    {
        StandIn.Reset();
        var camera = new GameObject("Camera").transform;
        var rider = new GameObject("Rider").AddComponent<Movement2>();
        rider.mainCamera = camera;
        rider.bikeSpeed = 1;
        rider.rotationAngle = 30;
        rider.rotationSpeed = 5;
        var steady = new GameObject("Steady").AddComponent<Move2>();
        // A y acceleration of -0.5 moves the rider -0.5 sideways in one frame and leans it
        // straight to rotationAngle 30. bikeSpeed 1 carries it 1 along z, and the camera sits at a
        // third of the rider's x, 6.5 behind. Move2 advances 0.5 per frame.
        Input.acceleration = new Vector3(0, -0.5f, 0);
        StandIn.Step();
        Assert.Equal((-0.5f, 1f, 30f), (rider.transform.position.x, rider.transform.position.z, rider.transform.eulerAngles.z));
        Assert.Equal((-0.5f / 1.5f, 1 - 6.5f), (camera.position.x, camera.position.z));
        Assert.Equal(0.5f, steady.transform.position.z);

        // Adds one touch at x, in the given phase, for each of the given number of frames.
        void Hold(float x, TouchPhase phase, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Input.touches.Add(new Touch { position = new Vector2(x, 100), phase = phase });
                StandIn.Step();
            }
        }
        rider.controls = Movement2.controlType.touch;
        rider.transform.eulerAngles = Vector3.zero;
        Hold(100, TouchPhase.Stationary, 2);
        // Two frames holding on the left half lean the rider to 35 degrees.
        Assert.Equal(35f, rider.transform.eulerAngles.z);
        Input.acceleration = Vector3.zero;

        // Let go with a step that does not divide the lean: the bike still comes back upright.
        rider.rotationSpeed = 4;
        // 35 is not a multiple of 4, so twelve steps of 4 would pass zero; the lean must stop at
        // exactly 0.
        Hold(100, TouchPhase.Ended, 1);
        StandIn.Step(11);
        Assert.Equal(0f, rider.transform.eulerAngles.z);

        // A touch that starts on the left and ends on the right lets go of the left lean too.
        rider.rotationSpeed = 5;
        // Eight frames held on the left, then a move to x 1000 that ends there, followed by 10
        // frames, must bring the lean back to 0.
        Hold(100, TouchPhase.Stationary, 8);
        Hold(1000, TouchPhase.Moved, 1);
        Hold(1000, TouchPhase.Ended, 1);
        StandIn.Step(10);
        Assert.Equal(0f, rider.transform.eulerAngles.z);
    }
}
