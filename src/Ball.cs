/*
 * Controls one pooled ball. When enabled during a game it resets and blinks in as a kinematic
 * body, then bounces off objects tagged platform and ends the game on touching a gameover
 * collider. ballID, read from the CurrentBall preference, indexes canRotate and loweredPitch and
 * picks the bounce sound, so both arrays need an entry for every ball ID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Ball : MonoBehaviour {

    public ParticleSystem iapBallParticle;
    public Rigidbody2D rigidbody2d;
    public TrailRenderer trailRenderer;
    public SpriteRenderer spriteRenderer, spriteRendererWnetrze;
    private Animator anim;
    /// <summary>
    /// Time the ball began its current fall, or -1 while it rises or before any fall; kept by
    /// Update.
    /// </summary>
    public float topTime;
    public bool isTutorialBall;
    public int bounces;
    private Vector2 side;
    private int ballID;
    private float lastBounceTime;
    public bool[] canRotate, loweredPitch;

    void Awake() {
        rigidbody2d = GetComponent<Rigidbody2D>();
        trailRenderer.sortingLayerName = "background";
    }

    public void OnEnable() {
        isTutorialBall = false;
		lastBounceTime = Time.time;
        ballID = Prefs.GetInt("CurrentBall");
        if (GameController.instance.isGameStarted) {
            topTime = -1f;
            rigidbody2d.drag = 0;
            bounces = 0;
            GetComponent<Collider2D>().enabled = true;
            spriteRenderer.enabled = true;
            trailRenderer.enabled = true;
            CancelInvoke();
            StopAllCoroutines();
            StartCoroutine("BornCor");
        }
        if (!canRotate[ballID]) {
            transform.rotation = Quaternion.identity;
        }
        if (ballID == 60) {
            iapBallParticle.gameObject.SetActive(true);
        }
        else {
            iapBallParticle.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Three off/on cycles make six waits of blinkTime, so the body stays kinematic, untouched by
    /// gravity, for about BallSpawner's prewarm time before physics resumes.
    /// </summary>
    public IEnumerator BornCor() {
        rigidbody2d.isKinematic = true;
        int blinks = 3;
        float blinkTime = BallSpawner.instance.prewarm / blinks / 2;
        for (int i = 0; i < blinks; i++) {
            spriteRenderer.enabled = false;
            yield return new WaitForSeconds(blinkTime);
            spriteRenderer.enabled = true;
            yield return new WaitForSeconds(blinkTime);
        }
        rigidbody2d.isKinematic = false;
    }

    private void SetTrailColors() {
        Level level = GameController.instance.guiGame.currentLevel.GetComponent<Level>();
        trailRenderer.material = level.trailMaterial;
		spriteRendererWnetrze.color = level.trailColor;
    }

    void Update() {
        if (rigidbody2d.velocity.y < 0f) {
            if (topTime == -1f) {
                topTime = Time.time;
            }
        }
        else {
            topTime = -1f;
        }
    }

    public void Pop() {
        rigidbody2d.angularVelocity = 0;
        gameObject.SetActive(false);
    }

    public void Die() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The first three bounces get fixed pushes of +0.4, -0.8 and +0.8 times 120, zigzagging the
    /// ball. Later pushes follow its offset from the platform centre: 0.2 units right gives a force
    /// of 24 rightward and, if it can rotate, torque -1.2.
    /// </summary>
    public void Bounce(GameObject platform) {
        bounces++;
        if (bounces == 1) {
            side = new Vector2(+0.4f, 0);
        }
        else if (bounces == 2) {
            side = new Vector2(-0.8f, 0);
        }
        else if (bounces == 3) {
            side = new Vector2(+0.8f, 0);
        }
        else {
            side = new Vector2(transform.position.x - platform.transform.position.x, 0);
        }
        if (isTutorialBall) {
            if (bounces == 1) {
                GameController.instance.guiTutorial.Invoke("ShowHand", 2.3f);
            }
            else if (bounces == 2) {
                GameController.instance.guiTutorial.gameObject.SetActive(false);
            }
            else if (bounces == 3) {
                isTutorialBall = false;
                GameController.instance.TutorialPassed();
            }
        }
        // Horizontal speed is capped at ±3 and vertical speed replaced, so the rebound does not
        // depend on fall speed.
        rigidbody2d.velocity = new Vector2(Mathf.Clamp(rigidbody2d.velocity.x, -3f, 3f), rigidbody2d.velocity.y);
        rigidbody2d.velocity = new Vector2(rigidbody2d.velocity.x, BallSpawner.instance.vSpeedBounce);
        rigidbody2d.AddForce(side * 120);
        if (canRotate[ballID]) {
            rigidbody2d.AddTorque(-side.x * 6);
        }
    }

    void OnCollisionEnter2D(Collision2D col) {
        if (col.gameObject.tag == "gameover") {
            if (!GameController.instance.isGameOver) {
                Pop();
                GameController.instance.GameOver();
                BallSpawner.instance.GameOver(gameObject);
            }
        }
    }


    void OnTriggerEnter2D(Collider2D other) {
        // The 0.5 s cooldown stops one contact from bouncing repeatedly. Because OnEnable sets
        // lastBounceTime, a newly enabled ball cannot bounce in its first half second.
        if (other.tag == "platform" && Time.time > lastBounceTime + 0.5f) {
            float pitch = 1;
            if (loweredPitch[ballID]) {
                // Pitch rises with the ball's index among active balls: index 2 gives 1.0 here or
                // 1.4 on the normal path.
                pitch = 0.8f + (BallSpawner.instance.ballsPool.activeObjects.IndexOf(gameObject) * 0.1f);
            }
            else {
                pitch = 1 + (BallSpawner.instance.ballsPool.activeObjects.IndexOf(gameObject) * 0.2f);
            }
            AudioController.instance.Play("bounce_"+ballID, 1, pitch);
            Bounce(other.gameObject);
            GameController.instance.AddScore(1);
            lastBounceTime = Time.time;
            // side is recomputed after Bounce, so the platform tilt follows where the ball hit,
            // even on the three scripted bounces.
            side = new Vector2(transform.position.x - other.transform.position.x, 0);
            other.GetComponent<Platform>().RotateBy(side.x * 5);
            other.GetComponent<Platform>().BumpDown();
        }
    }

    void OnDisable() {
        // Clears a kinematic state left by an interrupted BornCor, so a reused ball starts with
        // normal physics.
        rigidbody2d.isKinematic = false;
        CancelInvoke();
        StopAllCoroutines();
    }



}
