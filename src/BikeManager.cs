using UnityEngine;
using System.Collections;

/// <summary>
/// The nitrous boost that starts when Movement raises startNitrous at the end of the intro: the
/// bike runs faster with the flames showing, then drops back to originalSpeed, which Movement
/// raises at speed steps while the boost lasts.
/// </summary>
public class BikeManager : MonoBehaviour {
	public static bool inBoost;
	public float originalSpeed;
	public float nitrousSpeed;
	public float nitrousTime;
	public GameObject flames;
	private Movement movement;
	private float boostTimeLeft;

	void Start () {
		inBoost = false;
		movement = GetComponent<Movement> ();
	}

	void Update () {
		if (movement.startNitrous) {
			movement.startNitrous = false;
			originalSpeed = movement.bikeSpeed;
			movement.bikeSpeed += nitrousSpeed;
			flames.SetActive (true);
			inBoost = true;
			boostTimeLeft = nitrousTime;
		}
		if (inBoost) {
			boostTimeLeft -= Time.deltaTime;
			if (CollisionDetect.collided) {
				// The crash has stopped the bike, so no speed is given back.
				inBoost = false;
			} else if (boostTimeLeft <= 0) {
				movement.bikeSpeed = originalSpeed;
				flames.SetActive (false);
				inBoost = false;
			}
		}
	}
}
