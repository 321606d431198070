using UnityEngine;

/// <summary>
/// Turns the rider into a ragdoll once CollisionDetect.collided is true. On the first such frame
/// each child rigidbody stops being kinematic, ignores collisions with the character's collider,
/// gets a random impulse and an EndCrash component. On that frame and every later one, the camera
/// is placed relative to this object.
/// </summary>
public class EnableRagdoll : MonoBehaviour {
	private Rigidbody[] rigidbodies;
	public Transform mainCam;
	private bool once = true;
	private GameObject character;
	// Use this for initialization
	void Start () {
		character = GameObject.Find ("Character");
	}
	
	// Update is called once per frame
	void Update () {
		if (once == true && CollisionDetect.collided == true) {
			once = false;
			rigidbodies = gameObject.GetComponentsInChildren<Rigidbody> ();
			foreach (Rigidbody rigidBody in rigidbodies) {
				Physics.IgnoreCollision (character.GetComponent<Collider> (),rigidBody.GetComponent<Collider>(), true);
				rigidBody.isKinematic = false;
				// Integer Random.Range excludes its maximum, so the impulse is 18 to 21 upward and
				// 30 to 99 forward.
				rigidBody.AddForce (new Vector3 (0, Random.Range (18, 22), Random.Range (30, 100)), ForceMode.Impulse);
				rigidBody.gameObject.AddComponent<EndCrash> ();
			}
		}
		if (CollisionDetect.collided == true) {
			mainCam.position = new Vector3(transform.position.x,transform.position.y+4,transform.localPosition.z+24);	
		}

	}
}
