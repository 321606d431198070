/*
 * Tracks coin pickups and handles the crash of the player's bike. Trigger entries stack a floating
 * "+N" label that Update carries upward, and coin triggers also hide the coin, play a sound and
 * raise a shared static counter shown in the UI. The first collision with a car or rail sets the
 * static collided flag (read by EnableRagdoll), stops movement, frees the rigidbody, points the
 * camera at the rider bone and swaps sounds. It then starts a coroutine that after 5 s shows the
 * end GUI and pauses time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class CollisionDetect : MonoBehaviour {
	private GameObject coins;
	/// <summary>
	/// Static, so other scripts can read the score; Start sets it back to 0 whenever this component
	/// starts.
	/// </summary>
	public static int coinsCollected = 0;
	public static bool collided;
	public GameObject bikeSound;
	public GameObject coinSound;
	public GameObject crashSound;
	public GameObject screamSound;
	public GameObject onePlus;
	private Vector3 onePlusPosition;
	private bool positionSync;
	public Text coinText;
	public GameObject flames;
	private bool showAd;
	private float timer;

	void  Start (){
		coinsCollected = 0;
	}

	void  Update (){
		if(positionSync)
		{
			// While the label is active it keeps 4 units ahead of the bike and rises 0.1 per
			// frame; past y 3 its x is set to 1000, putting it out of view.
			onePlusPosition.z = transform.position.z+4;
			onePlusPosition.y += 0.1f;
			onePlus.transform.position = onePlusPosition;

			if(onePlusPosition.y >3.0f)
			{
				onePlusPosition.x = 1000;
			}
		}

		timer += Time.deltaTime;

		// Time.timeScale is 0 once ShowFailSafeGUI has run, so the flames are hidden while paused.
		if(Time.timeScale == 0.0f)
		{
			flames.SetActive(false);
		}

	}
	void UpdateFontSize(float size)
	{

	}
	void ReverseFontSize()
	{
		
		iTween.ValueTo(gameObject, iTween.Hash(
			"to",Screen.height*0.03f,
			"from",Screen.height*0.04f, 
			"onupdate","UpdateFontSize", 
			"time",0.3f,
			"EaseType",iTween.EaseType.easeInElastic));
	}
	  void OnTriggerEnter(Collider obj) 
	{
		if (timer < 0.3f) {
			onePlus.GetComponent<TextMesh> ().text = "+" + (int.Parse (onePlus.GetComponent<TextMesh> ().text)+1).ToString ();
		}
		else{
			onePlus.GetComponent<TextMesh> ().text = "+1";
		}
	

		timer = 0;
	if (obj.gameObject.tag == "Coins") {

			positionSync = true;
			onePlusPosition.x = obj.gameObject.transform.position.x;
			onePlusPosition.y = obj.gameObject.transform.position.y;
			onePlusPosition.z = transform.position.z+10;
			onePlus.transform.position = onePlusPosition;
			obj.GetComponentInChildren<MeshRenderer>().enabled = false;
			coinSound.GetComponent<AudioSource> ().Play ();
			coinsCollected++;
			coinText.text = " X" + coinsCollected;
		}
	}

	IEnumerator ShowFailSafeGUI()
	{
		yield return new WaitForSeconds(5.0f);
		if(!IngameGUI.showEndGUI)
		{
			IngameGUI.showEndGUI = true;
		}
		Time.timeScale = 0;

		GreedyGame.Runtime.Common.GreedyAdManager.Instance.RemoveAllAdHead();
	}
	void OnCollisionEnter (Collision obj) 
	{
		if (obj.gameObject.tag == "Cars"||obj.gameObject.tag == "Rail") 
		{
			// The guard makes the crash handling run once, even if more car or rail contacts
			// follow.
			if(!collided)
			{	
					NeocortexData.Neocortex.onGameoverG(NeocortexData.Neocortex.AdPlacement.GAMEOVER_POPUP);

				flames.SetActive(false);
				transform.DetachChildren();
				collided = true;
				Camera.main.GetComponent<SmoothFollow> ().target = GameObject.Find ("Bip001").transform;
				GetComponent<Movement> ().controls = Movement.controlType.none;
				GetComponent<Movement> ().bikeSpeed = 0;
				GetComponent<Rigidbody> ().useGravity = true;
				// A default RigidbodyConstraints value frees every position and rotation axis.
				GetComponent<Rigidbody> ().constraints = new RigidbodyConstraints ();
				Camera.main.GetComponent<AudioSource> ().Stop ();
				crashSound.GetComponent<AudioSource> ().Play ();
				screamSound.GetComponent<AudioSource> ().Play ();
				bikeSound.GetComponent<AudioSource> ().loop = false;
				bikeSound.GetComponent<AudioSource> ().Stop ();
				Menu2D.gameStart = false;
				Debug.Log("car");

				StartCoroutine(ShowFailSafeGUI());

			}

			
		}
	}
	}
