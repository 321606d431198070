using UnityEngine;

public class Destroy : MonoBehaviour {
	private GameObject biker;
	private Vector3 rotationAngle;
	// Use this for initialization
	void Start () {
		biker = GameObject.Find ("Character");
		rotationAngle = new Vector3 (0, 3, 0);
	}
	
	// Update is called once per frame
	void Update () {
		// Spins 3 degrees every frame, so the speed depends on frame rate.
		transform.Rotate (rotationAngle);
		// A coin hidden on pickup shows again once its grandparent is over 50 units behind.
		if (transform.parent.transform.parent.transform.position.z < biker.transform.position.z-50) 
		{
			transform.GetComponent<MeshRenderer> ().enabled = true;
		}
	}
}
