/*
 * Guides the first two platform taps. On enable it schedules ShowHand, which freezes the tutorial
 * ball, saves its velocity and points a hand at it, then arms tapping after 0.5 s. An armed
 * SpawnPlatform places the platform, restores the ball's velocity and hides the hand.
 */
using UnityEngine;

public class GUI_Tutorial : GUIplansza {

	public Ball tutorialBall;
	public GameObject hand;
	public int platformsCount;
	public bool isWaitingForTap;
	public Vector2 velocity;
	public SpriteRenderer debugStop;

	void OnEnable () {
		hand.SetActive(false);
		isWaitingForTap = false;
		if(platformsCount< 2 ){
			// Nothing is scheduled once two platforms have been placed.
			Invoke("ShowHand", BallSpawner.instance.prewarm + 0.9f);
		}
	}

	public void ShowHand () {
		isWaitingForTap = false;
		velocity = tutorialBall.rigidbody2d.velocity;
		tutorialBall.rigidbody2d.isKinematic = true;
		Debug.Log("STOPPING TUTORIAL BALL!");
		debugStop.color = Color.red;
		Invoke("ResetDebugStop", 2);
		hand.transform.position = new Vector2 (tutorialBall.transform.position.x, hand.transform.position.y);
		// Mirrors the hand for the first bounce; other bounce counts keep the previous scale.
		if(tutorialBall.bounces == 0){
			hand.transform.localScale = new Vector3(-1,1,1);
		}else if(tutorialBall.bounces == 1){
			hand.transform.localScale = new Vector3(1,1,1);
		}
		hand.SetActive(true);
		Invoke("WaitForTap", 0.5f);
	}

	void ResetDebugStop(){
		debugStop.color = Color.green;
	}

	public void SpawnPlatform(Vector2 pos){
		// Taps before WaitForTap has run are ignored.
		if(isWaitingForTap){
			PlatformController.instance.SpawnPlatform(pos);
			platformsCount++;
			isWaitingForTap = false;
			tutorialBall.rigidbody2d.isKinematic = false;
			tutorialBall.rigidbody2d.velocity = velocity;
			Hide();	

		}

	}

	public void WaitForTap () {
		isWaitingForTap = true;
	}

	public void Hide () {
		hand.SetActive(false);
	}

}
