using UnityEngine;

/// <summary>
/// Drives a vehicle along the road, toward the bike when incoming and away from it otherwise,
/// and counts a close call each time the bike passes it within nearMissDistance sideways
/// without having crashed.
/// </summary>
public class TrafficMovement : MonoBehaviour {
	public bool incoming;
	public float speed;
	public float nearMissDistance;
	public static int nearMiss = 0;
	private GameObject biker;
	private bool bikerAhead;

	void Start () {
		biker = GameObject.Find ("Character");
	}

	void Update () {
		// speed is in units a second, so the vehicle stands still while the game is paused.
		transform.Translate (0, 0, (incoming ? -speed : speed) * Time.deltaTime);
		bool ahead = biker.transform.position.z > transform.position.z;
		if (ahead && !bikerAhead && !CollisionDetect.collided && Mathf.Abs (biker.transform.position.x - transform.position.x) < nearMissDistance) {
			nearMiss++;
		}
		bikerAhead = ahead;
	}
}
