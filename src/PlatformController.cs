/*
 * Keeps a pool of platform copies built from the platformA template and places them within
 * horizontal bounds on request. A lazily found static instance lets platforms return themselves to
 * the pool.
 */
using UnityEngine;

public class PlatformController : MonoBehaviour {

	public GameObject platformA;

	public ObjectPool platformPool;

	public float minX, maxX;

	private Vector3 disabledPosition;

	private static PlatformController _instance;

	public static PlatformController instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<PlatformController>();
			}
			return _instance;
		}
	}

	void Start () {
		// Bounds are inset 0.2 units from the template's left and right anchors.
		minX = platformA.AnchorToLeft() + 0.2f;
		maxX = platformA.AnchorToRight() - 0.2f;
		platformPool = new ObjectPool(platformA, 2, false);
		platformA.SetActive (false);
	}

	public void SetPlatformPrefab (GameObject prefab) {
		platformA = prefab;
	}

	public void SpawnPlatform (Vector2 position) { 
		GameObject p = platformPool.GetObject();
		if (p != null)
		{
			// Only x is set, and it is clamped: with minX -2, a requested -3 gives -2. y keeps
			// whatever the pooled object had.
			float x = Mathf.Clamp (position.x, minX, maxX);
			p.transform.position = new Vector3(x, p.transform.position.y, 0);
			// Activated only when the Platform reports ready, which it sets at the end of its hide
			// cycle.
			if (p.GetComponent<Platform> ().ready) {
				p.SetActive(true);
			}
		}
	}

	public void HideAllPlatforms () {
		platformPool.ReturnAllObjects();
	}
}
