using UnityEngine;
using System.Collections;

/// <summary>
/// Added to each ragdoll body, this ends the run when a body lands. The static endOnce flag is
/// shared by all instances, so only the first body to reach the road triggers the ending. That
/// ending stops the voice, plays a thud, shows the end GUI, clears ad heads and calls ShowAd 2 s
/// later through Invoke. Hitting a car stops the camera's audio and runs the same ending after a 2
/// s coroutine wait.
/// </summary>
public class EndCrash : MonoBehaviour {
	public static bool endOnce = true;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void ShowAd()
	{
		NeocortexData.Neocortex.onGameoverG(NeocortexData.Neocortex.AdPlacement.GAMEOVER_POPUP);
	}
	IEnumerator EndedWithCar()
	{
		yield return new WaitForSeconds (2.0f);
		// Checked after the wait, since another body may already have ended the run during those 2
		// s.
		if (endOnce == true) {
			Invoke ("ShowAd", 2);
			endOnce = false;
			GameObject.Find ("male").GetComponent<AudioSource> ().Stop ();
			GameObject.Find ("Thud").GetComponent<AudioSource> ().Play ();
			IngameGUI.showEndGUI = true;

			GreedyGame.Runtime.Common.GreedyAdManager.Instance.RemoveAllAdHead();
			
			}
	}
	void OnCollisionEnter (Collision obj) 
	{
			if (obj.gameObject.tag == "Road") {
			Camera.main.GetComponent<AudioSource> ().Stop ();
				
			if (endOnce == true) {
				
					endOnce = false;
					Invoke ("ShowAd", 2);
					GameObject.Find ("male").GetComponent<AudioSource> ().Stop ();
					GameObject.Find ("Thud").GetComponent<AudioSource> ().Play ();
					IngameGUI.showEndGUI = true;
				GreedyGame.Runtime.Common.GreedyAdManager.Instance.RemoveAllAdHead();
			
			}
		}
		if (obj.gameObject.tag == "Cars") {
			Camera.main.GetComponent<AudioSource> ().Stop ();
			StartCoroutine (EndedWithCar ());
		}
	}
}
