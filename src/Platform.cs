/*
 * Shows a platform for half a second each time it is enabled, then hides it and hands it back to
 * the platform pool. Every frame it also pins the platform's height, lowering it briefly after a
 * bump.
 */
using UnityEngine;

public class Platform : MonoBehaviour {

	public GameController gameController;

	public bool ready = false;

	private float baseHeight;
	private float bumpHeight;

	private bool bumpingDown = false;
	private float bumpTimer = 0.0f;
	private float bumpTime = 0.05f;

	void Start () {
		// Captured once at Start and restored by Update every frame, so any other change to y is
		// overwritten.
		baseHeight = transform.position.y;
		bumpHeight = baseHeight - 0.05f;
	}

	void OnEnable () {
		ready = false;
		GetComponent<SpriteRenderer>().enabled = true;
		GetComponent<Collider2D>().enabled = true;

		// Hide runs 0.5 s after every enable, and ready stays false until Hide schedules Ready.
		Invoke ("Hide", 0.5f);
	    transform.rotation = Quaternion.identity;

	}

	public void RandomRotation () {
		// Integer Random.Range excludes its max, so the tilt is a whole number of degrees from -5
		// to 4.
		transform.Rotate(new Vector3(0,0,Random.Range(-5, 5)));
	}

	public void RotateBy (float degrees) {
		transform.Rotate(new Vector3(0,0,degrees));
	}

	public void BumpDown () {
		bumpingDown = true;
	}

	void Update () {
		ProcessBumpDown ();
	}

	void ProcessBumpDown () {
		if (bumpingDown) {
			bumpTimer += Time.deltaTime;
			// Held 0.05 units down until bumpTimer reaches bumpTime (0.05 s); after that the else
			// branch restores baseHeight.
			transform.position = new Vector3 (transform.position.x, bumpHeight, transform.position.z);

			if (bumpTimer >= bumpTime) {
				bumpingDown = false;
				bumpTimer = 0;
			}

		} else {
			transform.position = new Vector3 (transform.position.x, baseHeight, transform.position.z);
		}
	}

	public void Hide () {
			GetComponent<SpriteRenderer>().enabled = false;
			GetComponent<Collider2D>().enabled = false;
			Invoke ("Ready", 0.01f);
	}

	public void Ready () {
			ready = true;
			PlatformController.instance.platformPool.ReturnObject (gameObject);
	}
}
