using UnityEngine;

public class Move2 : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Moves a fixed 0.5 units per frame, so speed depends on frame rate.
		transform.Translate( 0, 0, .5f);
	}
}
