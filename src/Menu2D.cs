/*
 * Runs the main menu shown before a ride, and the exit prompt that Escape toggles. Awake sets up
 * in-app billing, and Start queries the remove-ad product, fades the camera in and lays out button
 * rectangles as fractions of the screen. OnGUI draws either the menu buttons or, once Update has
 * set hideMain, the exit and resume buttons. Start Riding resets static ride state on several
 * classes, sets gameStart and Movement.gameStarted, and then disables this component, so neither
 * the menu nor the Escape handling runs during the ride.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using GreedyGame.Runtime.Common;
using NeocortexData;

public class Menu2D : MonoBehaviour {

    public GameObject nativeAdMenu;

    /// <summary>
    /// Billing is set up in Awake, which Unity calls before Start, so it is ready before Start
    /// queries the inventory.
    /// </summary>
    void Awake()
    {
        string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        GoogleIAB.init(key);
        Debug.Log("IAP INIT");
    }
    private Rect LogoPosition;
    private Rect LogoPosition2;
    private Rect GameCenterPosition;
    private Rect CreditPosition;
    private Rect LevelSelectPosition;
    private Rect OptionPosition;
    private Rect QuitPosition;
    private Rect TutorialPosition;
    public Texture2D GameLogo;
    public GUIStyle CreditStyle;
    public GUIStyle LevelSelectStyle;
    public GUIStyle OptionStyle;
    public GUIStyle QuitStyle;
    public GUIStyle creditLabelStyle;
    public Texture2D cursor;
    public Texture2D CreditsImage;
    public Texture2D gCenterLogo;
    public GameObject logoText;
    public Texture2D nosTexture;
    Rect optionsWindowRect;
    Resolution[] res;
    public GameObject cointext;
    public GameObject closetext;
    /// <summary>
    /// Static so Movement can read it; only the Start Riding button sets it, and nothing here sets
    /// it back to false.
    /// </summary>
    public static bool gameStart = false;
    string[] resolutionlist;
    string[] controlsList = new string[2];
    bool firstResolutionSet = true;
    bool showOptions;
    bool showCredits;
    bool showTutorial;
    bool showLevelSelect;
    public GameObject distanceTravelledText;
    public GameObject speedText;
    public GameObject tutorialTexture;
    public GameObject pauseTexture;
    public GameObject coinTexture;
    public bool editingEnabled = true;
    string volText = "Sound Off";
    public GUISkin skin;
    public Texture2D soundOnTexture;
    public Texture2D soundOffTexture;
    Texture2D volButtonImage;
    GUIStyle gstyle = new GUIStyle();
    /// <summary>
    /// True while the pause overlay and exit prompt replace the main buttons; Escape toggles it and
    /// Resume clears it.
    /// </summary>
    bool hideMain;
    bool showLevelSelectWindow;

    void Start()
    {
        // Queries the same product ID that the Remove Ad button later purchases.
        GoogleIAB.queryInventory(new string[] { "com.nordaro.crashrider.removead" });
        Debug.Log("QUED INVENTORY");
        AudioListener.volume = 1;
        Neocortex.onMainMenuG(Neocortex.AdPlacement.UPPERMIDDLE);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Cursor.visible = true;
        // Adds a full-screen fade and fades in from fully covered over one second.
        iTween.CameraFadeAdd();
        iTween.CameraFadeFrom(1, 1);

        // Integer arithmetic on pixel sizes truncates the fractions: at 1280x720
        // LevelSelectPosition is (320, 504, 640, 72). The rectangles are computed once here, so a
        // later change of resolution does not move them.
        LogoPosition = new Rect(Screen.width * 63 / 100, Screen.height * 23 / 100, Screen.width * 40 / 100, Screen.height * 40 / 100);
        LogoPosition2 = new Rect(Screen.width * 42 / 100, Screen.height * 21 / 100, Screen.width * 60 / 100, Screen.height * 40 / 100);
        LevelSelectPosition = new Rect(Screen.width * 25 / 100, Screen.height * 70 / 100, Screen.width * 50 / 100, Screen.height * 10 / 100);
        OptionPosition = new Rect(Screen.width * 65 / 100, Screen.height * 85 / 100, Screen.width * 35 / 100, Screen.width * 18 / 100);
        QuitPosition = new Rect(Screen.width * 87 / 100, Screen.height * 24 / 100, Screen.width * 12 / 100, Screen.height * 18 / 100);
        CreditPosition = new Rect(Screen.width * 87 / 100, Screen.height * 1 / 100, Screen.width * 12 / 100, Screen.width * 18 / 100);
        GameCenterPosition = new Rect(Screen.width * 85 / 100, Screen.height * 1 / 100, Screen.width * 15 / 100, Screen.width * 15 / 100);
        // Volume was set to 1 a few steps above, so this picks the sound-on texture.
        if (AudioListener.volume == 1)
        {
            volButtonImage = soundOnTexture;
        }
        else
        {
            volButtonImage = soundOffTexture;
        }
    }

    void Update()
    {
        // Escape is handled only before a ride, because Start Riding disables this component and
        // Update stops running.
        if (!gameStart && Input.GetKeyDown(KeyCode.Escape))
        {
            if (!hideMain)
            {
                pauseTexture.GetComponent<GUITexture>().enabled = true;
                hideMain = true;
                // A pause-menu ad is requested each time the overlay opens, but not when it
                // closes.
                Neocortex.onPauseMenuG(Neocortex.AdPlacement.UPPERMIDDLE);
                Debug.Log("Ads on Pause");
            }
            else
            {
                pauseTexture.GetComponent<GUITexture>().enabled = false;
                hideMain = false;
            }
        }
    }

    /// <summary>
    /// Shows the tutorial overlay for 3 seconds, then squashes it to 0.45 height with nosTexture
    /// for 2 more before hiding it; WaitForSeconds counts scaled time, so a timeScale of 0 holds it
    /// in place.
    /// </summary>
    IEnumerator ShowTutorialTexture()
    {
        tutorialTexture.GetComponent<GUITexture>().enabled = true;
        yield return new WaitForSeconds(3);
        tutorialTexture.transform.localScale = new Vector3(tutorialTexture.transform.localScale.x, 0.45f, tutorialTexture.transform.localScale.z);
        tutorialTexture.GetComponent<GUITexture>().texture = nosTexture;
        yield return new WaitForSeconds(2);
        tutorialTexture.GetComponent<GUITexture>().enabled = false;
    }

    void OnGUI()
    {
        GUI.skin = skin;
        // Button text scales with screen height: at 720 pixels, 0.036 × 720 = 25.92, which
        // truncates to 25.
        GUI.skin.button.fontSize = (int)(0.036f * Screen.height);
        if (!hideMain)
        {
            if (GUI.Button(LevelSelectPosition, "Start Riding"))
            {
                Neocortex.onCustomEventG("OnCustomPlay", Neocortex.AdPlacement.UPPERMIDDLE);
                cointext.SetActive(true);
                closetext.SetActive(true);
                // The menu's ad heads are cleared and a float ad fetched before the native ad menu
                // is hidden.
                GreedyAdManager.Instance.RemoveAllAdHead();
                GreedyAdManager.Instance.FetchAdHead("float-1820");
                nativeAdMenu.SetActive(false);
                // Once detached, the logo no longer follows its former parent's transform.
                logoText.transform.parent = null;
                StartCoroutine(ShowTutorialTexture());
                // Traffic spawn waits restart at 5 to 8 seconds each ride; Movement lowers both by
                // one at each speed-up.
                TrafficManager.minWaitTime = 5;
                TrafficManager.maxWaitTime = 8;
                gameStart = true;
                // Movement reads this one-shot flag on its next frame to start the camera intro
                // and enable traffic and coins.
                Movement.gameStarted = true;
                // Disabling the component stops its Update and OnGUI, but the tutorial coroutine
                // started above keeps running, since coroutines end only when the GameObject is
                // deactivated or destroyed.
                enabled = false;
                EndCrash.endOnce = true;
                TrafficMovement.nearMiss = 0;
                CollisionDetect.collided = false;
                Movement.finalDistance = 0;
                // Marks where the ride begins: Movement subtracts it from the bike's z every
                // frame, which overwrites the zero given to finalDistance just above.
                Movement.distanceScore = Movement.distanceTravelled;
                distanceTravelledText.GetComponent<GUIText>().enabled = true;
                speedText.GetComponent<GUIText>().enabled = true;
                coinTexture.SetActive(true);
            }
            if (GUI.Button(new Rect(Screen.width * 0.15f, Screen.height * 0.825f, Screen.width * 0.3f, Screen.height * 0.1f), "More"))
            {
                Neocortex.showMoreAppsG();
            }
            // The stored value is checked first, so with removeads equal to "true" the && skips
            // GUI.Button and the button is never drawn.
            if (!PlayerPrefs.GetString("removeads").Equals("true") && GUI.Button(new Rect(Screen.width * 0.5f, Screen.height * 0.825f, Screen.width * 0.4f, Screen.height * 0.1f), "Remove Ad"))
            {
                Debug.Log("Remove Ads clicked");
                GoogleIAB.purchaseProduct("com.nordaro.crashrider.removead");
            }
        }
        else
        {
            // The exit prompt reuses the Start Riding rectangle for Really Exit and puts Resume
            // higher up, at half the screen height.
            if (GUI.Button(LevelSelectPosition, "Really Exit"))
            {
                Application.Quit();
            }
            if (GUI.Button(new Rect(Screen.width * 25 / 100, Screen.height * 50 / 100, Screen.width * 50 / 100, Screen.height * 10 / 100), "Resume"))
            {
                pauseTexture.GetComponent<GUITexture>().enabled = false;
                hideMain = false;
                // Resume also clears IngameGUI.gamePaused and sets volume and timeScale back to 1.
                IngameGUI.gamePaused = false;
                AudioListener.volume = 1;
                Time.timeScale = 1;
            }
        }
    }
}
