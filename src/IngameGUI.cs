/*
 * Runs the in-game overlay through Unity's immediate-mode GUI: a pause button and pause menu
 * during a run, and a game-over panel once the static showEndGUI flag is set. Escape or the pause
 * button toggles pause by zeroing Time.timeScale and the audio volume, showing the pause texture
 * and native-ad object, and swapping the ad manager's floating ad head. The game-over panel
 * computes the final score once from static counters kept by CollisionDetect, Movement and
 * TrafficMovement, reports it to the platform leaderboard, and stores a local high score.
 * Returning to the main menu resets those statics and reloads the scene.
 */
using UnityEngine;
using NeocortexData;

using GreedyGame.Runtime.Common;


public class IngameGUI : MonoBehaviour {
		public GUISkin shinn;
		public GUISkin GGshinn;
		/// <summary>
		/// Static, so other scripts can read the pause state; it is cleared on resume and whenever
		/// the scene is reset from a menu.
		/// </summary>
		public static bool gamePaused = false;
		public static bool showEndGUI = false;
		public GameObject closecalltext;
	    public GameObject coinstext;
		private Rect PauseBtnPos;
		public GameObject distanceTravelledText;
		public GameObject speedText;
		public GameObject pauseTexture;
		public GameObject flames;
		public GameObject coinTexture;

		public GameObject pause_nativead;

		public GUIStyle smallLabelStyle;
		public GUIStyle bigLabelStyle;
		public GUIStyle overLabelStyle;
		public Texture2D endCoinTexture;
		private bool animComplete = true;
		/// <summary>
		/// On the game-over screen, true swaps the results panel for a Resume / Really Exit
		/// overlay; Escape toggles it.
		/// </summary>
		private bool hideEnd = false;
		/// <summary>
		/// OnGUI runs several times per frame, so this flag keeps the score calculation and
		/// leaderboard report to one pass per run.
		/// </summary>
		private bool updateScoreOnce = true;
		private float finalScore;
		private bool once = true;
		GreedyAdManager ggAdManager;


	public void Awake()
	{
		// Caches the singleton so OnDestroy can clear ad heads without looking it up again.
		ggAdManager = GreedyAdManager.Instance;

 	}

	void Start(){
		updateScoreOnce = true;
			// Fonts scale with screen height and are truncated to int: at 1080 px, small is 32,
			// big 43 and the game-over title 54.
			smallLabelStyle.fontSize = (int)(Screen.height * .03f);
		bigLabelStyle.fontSize = (int)(Screen.height * .04f);
		overLabelStyle.fontSize = (int)(Screen.height * .05f);
		flames.SetActive(false);
		// Top-right corner, 10% of width by 7.5% of height; on 1920x1080 that is x 1728, y 0, 192
		// by 81 px.
		PauseBtnPos = new Rect(Screen.width * .9f, Screen.height * 0f, Screen.width * .1f, Screen.height * .075f);
		GreedyAdManager.Instance.FetchAdHead("float-1819");
    }

	void UpdateScoreSize(float val)
	{
		bigLabelStyle.fontSize = (int)val;
	}

	void StartAnim()
	{
		animComplete = true;
	}

	void RevertScoreSize()
	{

	}


	void Update () {
		// Outside the game-over screen, Escape toggles pause. Any timeScale other than exactly 1
		// counts as paused and is resumed.
		if (Input.GetKeyDown (KeyCode.Escape) && !showEndGUI) {

			if (Time.timeScale == 1) {
				Neocortex.onPauseMenuG (Neocortex.AdPlacement.MidRoll);
				Debug.Log("Ads on Pause");
				pauseTexture.GetComponent<GUITexture> ().enabled = true;
				pause_nativead.SetActive(true);
				gamePaused = true;
				AudioListener.volume = 0;
				// Stopping time freezes anything driven by scaled time while the pause menu is up.
				Time.timeScale = 0;
				// Each screen switch calls RemoveAllAdHead, then FetchAdHead with the identifier
				// for the new screen.
				GreedyAdManager.Instance.RemoveAllAdHead();
				GreedyAdManager.Instance.FetchAdHead("float-1821");
			} else {

				GreedyAdManager.Instance.RemoveAllAdHead();
				GreedyAdManager.Instance.FetchAdHead("float-1820");
				pauseTexture.GetComponent<GUITexture> ().enabled = false;
				pause_nativead.SetActive(false);
				gamePaused = false;
				AudioListener.volume = 1;
				Time.timeScale = 1;
			}

		}
		// On the game-over screen, Escape does not pause. It toggles the hideEnd overlay and
		// leaves timeScale unchanged.
		if (Input.GetKeyDown (KeyCode.Escape) && showEndGUI) {
			if (hideEnd) {
			    hideEnd = false;
				pauseTexture.GetComponent<GUITexture> ().enabled = false;
				pause_nativead.SetActive(false);
				GreedyAdManager.Instance.RemoveAllAdHead();
				GreedyAdManager.Instance.FetchAdHead("float-1821");
			} else {
				Neocortex.onPauseMenuG (Neocortex.AdPlacement.MidRoll);
				Debug.Log("Ads on Pause");
				hideEnd = true;
				pauseTexture.GetComponent<GUITexture> ().enabled = true;
				pause_nativead.SetActive(true);
			}
		}
	}

	public void ReportScore(long scoreToReport)
	{
		string leaderBoardID="com.nordaro.crashrider.leaderboard";

		long currentScore = 0;

		// LoadScores is asynchronous, so the comparison and report run later, inside the callback.
		Social.LoadScores(leaderBoardID, scores =>
			{
				if (scores.Length > 0)
				{
					foreach (var score in scores)
					{
						if (Social.localUser.id == score.userID)
						{
							// If the local user has no entry, currentScore stays 0 and any
							// non-negative score is reported.
							currentScore = score.value;
						}
					}
				}
				// Reports only when the new score matches or beats the stored one.
				if (currentScore <= scoreToReport)
				{ 
					Social.ReportScore(scoreToReport, leaderBoardID, success =>
						{
							Debug.Log(success ? "Reported score successfully" : "Failed to report score");

						});
				}

			});
	}


	void OnGUI(){
		GUI.skin = shinn;
		// Button font is 3.6% of screen height and is set on every GUI pass.
		GUI.skin.button.fontSize = (int)(Screen.height * 0.036f);

		// The pause button appears only during a started run and never on the game-over screen.
		if (showEndGUI == false && Menu2D.gameStart) {
			if (GUI.Button (PauseBtnPos, "II")) {
				if (Time.timeScale == 1) {
					pauseTexture.GetComponent<GUITexture> ().enabled = true;
					pause_nativead.SetActive(true);

					Neocortex.onPauseMenuG (Neocortex.AdPlacement.MidRoll);
					Debug.Log("Ads on Pause");
					gamePaused = true;
					AudioListener.volume = 0;
					Time.timeScale = 0;
					GreedyAdManager.Instance.RemoveAllAdHead();
					GreedyAdManager.Instance.FetchAdHead("float-1821");
				} else {
					pauseTexture.GetComponent<GUITexture> ().enabled = false;
					pause_nativead.SetActive(false);
					gamePaused = false;
					AudioListener.volume = 1;
					Time.timeScale = 1;
					GreedyAdManager.Instance.RemoveAllAdHead();
					GreedyAdManager.Instance.FetchAdHead("float-1820");
				}
			}
		}
			if (IngameGUI.gamePaused && Menu2D.gameStart == true) {
				if (GUI.Button (new Rect (Screen.width * .25f, Screen.height * .15f, Screen.width * .50f, Screen.height * .1f), "Resume")) {
					Neocortex.onPlayingG (Neocortex.AdPlacement.MidRoll);
					pauseTexture.GetComponent<GUITexture> ().enabled = false;
					pause_nativead.SetActive(false);
					gamePaused = false;
					AudioListener.volume = 1;
					Time.timeScale = 1;
					GreedyAdManager.Instance.RemoveAllAdHead();
					GreedyAdManager.Instance.FetchAdHead("float-1820");
				}
                if (Menu2D.gameStart == true)
                {            	
                    if (GUI.Button(new Rect(Screen.width * .25f, Screen.height * .325f, Screen.width * .50f, Screen.height * .10f), "Main Menu"))
                    {    
                        Neocortex.onMainMenuG(Neocortex.AdPlacement.MidRoll);
                        iTween.CameraFadeDestroy();
                        // Static fields survive Application.LoadLevel, so each run-state counter
                        // is reset here by hand before the reload.
                        Menu2D.gameStart = false;
                        gamePaused = false;
                        CollisionDetect.collided = false;
                        EndCrash.endOnce = true;
                        TrafficMovement.nearMiss = 0;
                        Movement.distanceTravelled = 0;
                        Movement.finalDistance = 0.0f;
                        TrafficManager.minWaitTime = 5.0f;
                        TrafficManager.maxWaitTime = 8.0f;
                        Application.LoadLevel(Application.loadedLevel);
                        // timeScale also persists across scene loads. It is restored after the
                        // reload call so the new scene does not start frozen.
                        Time.timeScale = 1.0f;

                    }
                }
			if (GUI.Button (new Rect (Screen.width * .25f, Screen.height * .5f, Screen.width * .50f, Screen.height * .1f), "Exit")) {
					Application.Quit ();
				}
			}
			// Game-over screen: shows either the hideEnd overlay or the results panel.
			if (showEndGUI) {
			if (hideEnd) {
				if (GUI.Button (new Rect (Screen.width * 25 / 100, Screen.height * 70/100, Screen.width * 50 / 100, Screen.height * 10 / 100), "Really Exit")) {
						Application.Quit ();
					}
				if (GUI.Button (new Rect (Screen.width * 25 / 100, Screen.height * 50/100, Screen.width * 50 / 100, Screen.height * 10 / 100), "Resume")) {
					GreedyAdManager.Instance.RemoveAllAdHead();
					GreedyAdManager.Instance.FetchAdHead("float-1820");
					Neocortex.onPlayingG (Neocortex.AdPlacement.MidRoll);
					pauseTexture.GetComponent<GUITexture> ().enabled = false;
					hideEnd = false;
				}
				} else {
					if (animComplete) {
						animComplete = false;
					}
					flames.SetActive(false);
					distanceTravelledText.GetComponent<GUIText> ().enabled = false;
					speedText.GetComponent<GUIText> ().enabled = false;
					coinTexture.SetActive(false);
					if (updateScoreOnce) {

						updateScoreOnce = false;
						   // Score is (coins + distance rounded half away from zero) × (near
						   // misses + 1). For example, 12 coins, 2487.5 distance and 2 near misses
						   // give (12 + 2488) × 3 = 7500.
						   finalScore = (float)((CollisionDetect.coinsCollected + System.Math.Round (Movement.finalDistance, System.MidpointRounding.AwayFromZero)) * (TrafficMovement.nearMiss + 1));
						ReportScore ((long)finalScore);
					}
					closecalltext.SetActive (false);
					coinstext.SetActive(false);
			
                    GUI.Box (new Rect(Screen.width*0.1f,Screen.height*0.05f, Screen.width * .8f, Screen.height * .9f),"");
					GUI.DrawTexture (new Rect (Screen.width*0.37f, Screen.height * .44f,Screen.width * .1f, Screen.height * .05f), endCoinTexture, ScaleMode.ScaleToFit, true, 0);

					GUI.Label (new Rect (Screen.width*0.25f, Screen.height * .45f,Screen.width * .6f, Screen.height * .2f), "X" + CollisionDetect.coinsCollected + "",smallLabelStyle);
					// Distance is divided by 1000 and rounded to one decimal, so 2487.5 shows as
					// 2.5.
					GUI.Label (new Rect (Screen.width*0.25f, Screen.height * .5f,Screen.width * .5f, Screen.height * .2f), "Distance Traveled: " + System.Math.Round((Movement.finalDistance / 1000), 1, System.MidpointRounding.AwayFromZero).ToString () + " miles",smallLabelStyle);
					Debug.Log ("TrafficMovement.nearMiss" + TrafficMovement.nearMiss);
					GUI.Label (new Rect (Screen.width*0.25f, Screen.height * .55f,Screen.width * .50f, Screen.height * .2f), "Close Call Multiplier X " + TrafficMovement.nearMiss,smallLabelStyle);
					GUI.Label (new Rect (Screen.width*0.25f, Screen.height * .15f,Screen.width * .50f, Screen.height * .2f), "Game Over",overLabelStyle);
					GUI.Label (new Rect (Screen.width*0.25f, Screen.height * .25f,Screen.width * .50f, Screen.height * .2f), "Score: " + finalScore,bigLabelStyle);
					// Once the new high score is saved, later passes see it as equal rather than
					// greater, so the rating prompt fires once per new record.
					if (finalScore > PlayerPrefs.GetInt ("highscore")) {
						UniRate.Instance.PromptIfNetworkAvailable ("OnGameOver", 4);
						PlayerPrefs.SetInt ("highscore", (int)finalScore);
					}

					
					// Resets the statics the end screen relies on, including showEndGUI, so the
					// reloaded scene starts on the normal run overlay.
					if (GUI.Button (new Rect (Screen.width * .25f, Screen.height * .75f, Screen.width * .3f, Screen.height * .10f), "Main Menu")) {
						iTween.CameraFadeDestroy ();
						IngameGUI.gamePaused = false;
						IngameGUI.showEndGUI = false;
						CollisionDetect.collided = false;
						EndCrash.endOnce = true;
						TrafficManager.minWaitTime = 5.0f;
						TrafficManager.maxWaitTime = 8.0f;
						Application.LoadLevel(Application.loadedLevel);
						Time.timeScale = 1.0f;

						Neocortex.onMainMenuG(Neocortex.AdPlacement.MidRoll);
					}
				
				}
			}
		}

	void OnDestroy()
    {
		// Clears any ad head left on screen when this object is destroyed, for example by the
		// scene reload.
		ggAdManager.RemoveAllAdHead();
    }
	
}
