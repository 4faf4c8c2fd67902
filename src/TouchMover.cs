/*
 * Receives the touch messages sent by ACHmultiTouch and, on drag, moves the object to follow the
 * finger while keeping its own z.
 */
using UnityEngine;

public class TouchMover : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTouchDown (ACHtouch t)
	{
		Debug.Log("OnTouchDown");
		
	}
	
	void OnTouchDrag ( ACHtouch  t)
	{
		Ray r = Camera.main.ScreenPointToRay(t.position);
		float z = Vector3.Distance( Camera.main.transform.position, transform.position);

		// The ray point at the camera-to-object distance gives the x and y under the finger.
		Vector3 p = r.GetPoint(z);

		transform.position = new Vector3( p.x, p.y, transform.position.z);
		 
	}
	void OnTouchUp ( ACHtouch  t )
	{
		Debug.Log("OnTouchUp");
	}
}
