/*
 * Spawns and positions the juggling balls from a single pool. Awake builds the pool, and Start
 * skins every pooled ball with the stored choice. ShowLogoBall then takes back all balls and parks
 * one frozen ball at the logo spot. SpawnStart releases that ball and schedules the rest with
 * Invoke at staggered delays; each delay calls BallStart. GameOver cancels whatever is still
 * scheduled and hides every ball except the one that failed.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class BallSpawner : MonoBehaviour {


	public GameObject ballPrefab;
	public int ballsSpawned;
	public ParticleSystem fxDamage;
	public ObjectPool ballsPool;
	public float cycleTime;
	public float timer;
	public float vSpeedBounce;
	public int totalBalls;
	private float acceleration;
	public Transform logoBallTransform;
	public GameObject logoBall;
	public float prewarm;
	public ParticlesPhysics particlesPhysics;
	public int ballImageNr;
	private static BallSpawner _instance;
	
	/// <summary>
	/// Found lazily with FindObjectOfType on first access and cached after that.
	/// </summary>
	public static BallSpawner instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = GameObject.FindObjectOfType<BallSpawner>();
			}
			
			return _instance;
		}
	}

	// Use this for initialization
	void Awake() {
		ballsPool = new ObjectPool( ballPrefab, totalBalls, true);
		ballPrefab.SetActive(false);
	}

	void Start () {
		int ballNr = Prefs.GetInt("CurrentBall");
		Sprite ballSprite = GameController.instance.guiShop.balls[ballNr];

		// Both the free and the active lists are updated so every pooled ball shares one skin;
		// index must be valid for trailColors.
		SwitchSpritesOfThePool(ballSprite, ballNr);
	}

	public void SetBallPrefab(GameObject prefab){
		ballPrefab = prefab;
	}


	public void ShowLogoBall(){
		ballsPool.ReturnAllObjects();
		// logoBall must be set here before SpawnStart, which reads its Rigidbody2D.
		logoBall = ballsPool.GetObject();
		logoBall.transform.position = logoBallTransform.position;
		Ball logoBallScript = logoBall.GetComponent<Ball>();
		logoBallScript.OnEnable();
		logoBallScript.rigidbody2d.isKinematic = true;
		logoBallScript.StopAllCoroutines();
		logoBallScript.spriteRenderer.enabled = true;

		logoBallScript.isTutorialBall = false;

		if(!ObscuredPrefs.GetBool("TutorialPassed")){
			logoBallScript.isTutorialBall = true;
		}

		GameController.instance.guiTutorial.tutorialBall = logoBallScript;
	}

	public void SwitchSpritesOfThePool(Sprite sprite, int index){

		Ball tempBall = null;

		foreach(GameObject g in ballsPool.freeObjects){
			tempBall = g.GetComponent<Ball>();
			tempBall.spriteRenderer.sprite = sprite;
			tempBall.trailRenderer.material.color = GameController.instance.guiShop.trailColors[index];
		}
		foreach(GameObject g in ballsPool.activeObjects){
			tempBall = g.GetComponent<Ball>();
			tempBall.spriteRenderer.sprite = sprite;
			tempBall.trailRenderer.material.color = GameController.instance.guiShop.trailColors[index];
		}
	}


	public void SpawnStart(){

		float g = Physics2D.gravity.magnitude * ballPrefab.GetComponent<Ball>().rigidbody2d.gravityScale;
		Debug.Log("Ball start");
		ballsSpawned = 0; 
		acceleration = 0;
		float distance = BallSpawner.instance.transform.position.y - PlatformController.instance.platformA.transform.position.y;
		float vSpeed = Mathf.Sqrt(2 * g * distance);
		
		Debug.Log("vSpeed=" + vSpeed);

		// Time for a ball launched upward at vSpeedBounce to come back down. For example,
		// vSpeedBounce 10 and g 20 give 1 s.
		cycleTime = 2 * vSpeedBounce / g; 
		Debug.Log("cycleTime " + cycleTime); 
		
		logoBall.GetComponent<Rigidbody2D>().isKinematic = false;

	
		int add =0;

		// add stays at 3 for every i from 5 on. With totalBalls 4, cycleTime 1 and prewarm 0, the
		// delays are 0.7 s, 1.9 s and 4.1 s.
		for(int i = 1; i < totalBalls; i++){
			if (i == 3){
				add = 1;
			}
			if (i == 4){
				add = 2;
			}
			if (i == 5){
				add = 3;
			}
			// Nothing spawns during this loop, so this count is the same on every iteration.
			if (ballsPool.activeObjects.Count < 6){
				Invoke("BallStart",  cycleTime/2 +  (i - 1 + add) * cycleTime  + i*cycleTime/(totalBalls + 1) - prewarm) ;
			}

		}
	}

	public void BallStart() {

		GameObject ball = ballsPool.GetObject();

		// Spawns alternate sides. With the spawner at x 2, balls appear at 2, -2, 2 and so on.
		if (ballsSpawned % 2 == 0) {
			ball.transform.position = new Vector3 (this.transform.position.x, this.transform.position.y);
		} else {
			ball.transform.position = new Vector3(-this.transform.position.x, this.transform.position.y);
		}

		ballsSpawned++;

	}

    public void GameOver(GameObject failedBall) {

		Debug.Log("failedBall" + failedBall.name, failedBall);
		// Drops any BallStart calls still pending from SpawnStart.
		CancelInvoke();
		particlesPhysics.transform.position = failedBall.transform.position;
		particlesPhysics.gameObject.SetActive(true);

		foreach(GameObject g in ballsPool.activeObjects){
			if(g != failedBall)
				g.SetActive(false);
		}
	}

}
