/*
 * Once EngageFlightMode is called, moves the object each frame from start to target over
 * flightTime seconds, then deactivates it.
 */
using UnityEngine;

public class FloatingDiamond : MonoBehaviour {

	float flightTime;
	bool fly;
	Vector3 start;
	Vector3 target;
	float timer;

	void Update(){
		if(fly)
			ProcessFly();
	}
	void ProcessFly () {
		timer += Time.deltaTime;
		transform.position =  Vector3.Lerp(start, target, timer/flightTime);

		// Lerp clamps past 1, so the object stays at target for the final frame before it hides.
		if(timer/flightTime > 1.0f){
			fly = false;
			gameObject.SetActive(false);
		}
	}

	public void EngageFlightMode(Vector3 _start, Vector3 _target, float _flightTime){
		start = _start;
		target = _target;
		flightTime = _flightTime;
		fly = true;
	}
}
