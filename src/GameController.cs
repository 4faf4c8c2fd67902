/*
 * Runs one round of the game and the menus around it. GoToMainMenu resets to the menu, StartGame
 * begins a round, and GameOver ends it, pays out diamonds and schedules the game-over screen.
 * While isGameStarted is set, Update turns each new touch into a platform at a clamped height and
 * raises Time.timeScale as the score grows. StartScore resets the score and diamondsCount,
 * AddScore raises them together, and GameOver adds diamondsCount to the stored Diamonds total.
 * GameOver is guarded by isGameOver, so it pays out once per round, and StartGame clears the flag
 * again.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;


public class GameController : MonoBehaviour
{
    /// <summary>
    /// Touch and click heights are clamped to the band from SPAWN_LIMIT_BOT to SPAWN_LIMIT_TOP
    /// before a platform is spawned; x is not limited.
    /// </summary>
    private const float SPAWN_LIMIT_TOP = 2;

    private const float SPAWN_LIMIT_BOT = -3.5f;
    public bool isGameOver;

    public PlatformController platformController;

    public BallSpawner ballSpawner;

    public bool isGameStarted;

    public GUI_Game guiGame;

    public GUI_Tutorial guiTutorial;

    public GUI_Shop guiShop;

    public GUI_Main guiMain;

    public int diamondsCount;

    public CanvasGroup pause;

    public GameObject platformLine;

    public GameObject newUpdatePopup;

    public Sprite santaBallSprite;

    /// <summary>
    /// Held as ObscuredInt so the score is not stored as a plain int in memory; it converts back to
    /// int implicitly.
    /// </summary>
    private ObscuredInt score;

    private static GameController _instance;

    /// <summary>
    /// Resolved lazily: the first read with nothing cached searches the scene with FindObjectOfType
    /// and keeps the result, so later reads skip the search.
    /// </summary>
    public static GameController instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<GameController>();
            return _instance;
        }
    }

    /// <summary>
    /// Ball 0 is marked bought on every launch. The score, the game-over flag, the time scale and
    /// the pause overlay are reset here, in Awake, before Start calls GoToMainMenu.
    /// </summary>
    void Awake()
    {
        ObscuredPrefs.SetBool("BoughtBall0", true);

        HandleNewUpdate();

        isGameOver = false;
        score = 0;

        Time.timeScale = 1;
        pause.alpha = 0;
    }

    /// <summary>
    /// All GUIs are switched off first, so only the Game GUI and then the Main menu opened by
    /// GoToMainMenu end up visible.
    /// </summary>
    void Start()
    {
        GUIs.instance.TurnOffAll();
        GUIs.instance.SetActiveGUI("Game", true, GUIs.Transition.Cut, 1);

        GoToMainMenu();
    }

    /// <summary>
    /// The popup shows only while the persisted UpdatePopupSeen flag is false, and the flag is set
    /// at once, so it appears a single time for as long as the saved prefs last.
    /// </summary>
    void HandleNewUpdate()
    {
        if(!ObscuredPrefs.GetBool(Prefs.UpdatePopupSeen))
        {
            newUpdatePopup.SetActive(true);
            ObscuredPrefs.SetBool(Prefs.UpdatePopupSeen, true);
        }
    }

    /// <summary>
    /// Marks ball 61 as bought, stores it as the current ball and hands the number straight to the
    /// spawner.
    /// </summary>
    void SelectSantaBall()
    {
        ObscuredPrefs.SetBool("BoughtBall61", true);
        int ballNr = 61;
        Prefs.SetInt("CurrentBall", ballNr);
        BallSpawner.instance.ballImageNr = ballNr;
    }

    /// <summary>
    /// Input and difficulty are processed only during a round. The space key calls Debug.Break,
    /// which pauses play mode in the editor, and the back button is checked every frame.
    /// </summary>
    void Update()
    {
        if(isGameStarted)
        {
            ProcessInputTouch();
            UpdateTimescaleDifficulty();
        }

        if(Input.GetKeyDown("space"))
        {
            Debug.Break();
        }

        HandleBackButton();
    }

    /// <summary>
    /// Checks panels in a fixed priority and handles only the first active one: Settings, Shop,
    /// Game Over, Rate, then Main, where Escape quits the application. Closing Settings, Shop or
    /// Game Over goes through GoToMainMenu, which also resets the round state.
    /// </summary>
    void HandleBackButton()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Back button pressed");
            AudioController.instance.PlayButtonClick();

            if(GUIs.instance.Get("Settings").activeSelf == true)
            {
                GUIs.instance.SetActiveGUI("Settings", false, GUIs.Transition.Cut, 1);
                GUIs.instance.SetActiveGUI("Main", true, GUIs.Transition.Cut, 1);
                instance.GoToMainMenu();
            }
            else if(GUIs.instance.Get("Shop").activeSelf == true)
            {
                GUIs.instance.SetActiveGUI("Shop", false, GUIs.Transition.Cut, 1);
                GUIs.instance.SetActiveGUI("Main", true, GUIs.Transition.Cut, 1);
                instance.GoToMainMenu();
            }
            else if(GUIs.instance.Get("Game Over").activeSelf == true)
            {
                GUIs.instance.Get("Game Over").SetActive(false);
                GoToMainMenu();
            }
            else if(GUIs.instance.Get("Rate").activeSelf == true)
            {
                GUIs.instance.Get("Rate").SetActive(false);
            }
            else if(GUIs.instance.Get("Main").activeSelf == true)
            {
                Application.Quit();
            }
            else
            {
                UnityAndroidExtras.instance.makeToast("Back button is not available on this screen", 0);
                Debug.Log("Nothing to close");
            }
        }
    }

    /// <summary>
    /// Speeds the game linearly once the score passes 50. At 140 the scale is 1 + 90 / 450 = 1.2,
    /// and at 500 it reaches 2.0. The float divisor keeps the result fractional.
    /// </summary>
    void UpdateTimescaleDifficulty()
    {
        if(score > 50)
        {
            Time.timeScale = 1f + ((score - 50) / 450f);
        }
        else
        {
            Time.timeScale = 1f;
        }
    }

    /// <summary>
    /// Returns to the menu from any state. It puts the time scale back to 1, stops input and hides
    /// the score and platform line. It re-applies the theme and the level colour by calling
    /// Level.Start directly, then brings back the logo ball and the music.
    /// </summary>
    public void GoToMainMenu()
    {
        Time.timeScale = 1;
        isGameStarted = false;
        platformLine.SetActive(false);
        guiGame.scoreText.gameObject.SetActive(false);
        GUIs.instance.SetActiveGUI("Game Over", false, GUIs.Transition.Cut, 1);
        GUIs.instance.SetActiveGUI("Main", true, GUIs.Transition.Cut, 1);
        BallSpawner.instance.particlesPhysics.gameObject.SetActive(false);
        guiGame.SetTheme();
        guiGame.currentLevel.GetComponent<Level>().Start();

        BallSpawner.instance.ShowLogoBall();
        AudioController.instance.FadeInMusic();
    }

    void StopSounds()
    {
        AudioController.instance.StopAllSources();
    }

    public void StartGame()
    {
        Debug.Log("StartGame");
        pause.alpha = 1;
        platformLine.SetActive(true);
        isGameOver = false;
        isGameStarted = true;
        GUI_Diamonds.instance.HideDiamonds();

        guiMain.ButtonsSetActive(false);

        Ball logoBall = ballSpawner.logoBall.GetComponent<Ball>();

        logoBall.StartCoroutine("BornCor");

        // The menu fade is scheduled with zero delay and the score reset half a second later. If
        // the round ends first, GameOver's CancelInvoke drops whichever is still pending.
        Invoke("MainMenuFadeOff", 0);
        Invoke("StartScore", 0.5f);

        // Once the tutorial is passed, spawning waits for prewarm plus the time the logo ball
        // takes to fall to platform A. Otherwise the tutorial GUI opens, and spawning starts from
        // TutorialPassed.
        if(ObscuredPrefs.GetBool("TutorialPassed") == true)
        {
            float g = Physics2D.gravity.magnitude * logoBall.rigidbody2d.gravityScale;
            float distance = BallSpawner.instance.logoBallTransform.position.y - PlatformController.instance.platformA.transform.position.y;
            // Falling from rest through distance d under g takes sqrt(2d / g), computed here as v
            // / g with v = sqrt(2gd). For g = 9.81 and d = 4.9, v is about 9.81 and the time about
            // 1 second.
            float velocityY = Mathf.Sqrt(2f * g * distance);

            float time = velocityY / g;

            Invoke("StartGamePost", BallSpawner.instance.prewarm + time);
        }
        else
        {
            GUIs.instance.SetActiveGUI("Tutorial", true, GUIs.Transition.Cut, 1);
        }
        AudioController.instance.FadeOutMusic();
    }

    public void MainMenuFadeOff()
    {
        GUIs.instance.SetActiveGUI("Main", false, GUIs.Transition.Fade, .5f);
    }

    public void StartScore()
    {
        score = 0;
        guiGame.scoreText.gameObject.SetActive(true);
        guiGame.scoreText.text = "0";
        diamondsCount = 0;
    }

    public void StartGamePost()
    {
        ballSpawner.SpawnStart();
    }

    /// <summary>
    /// Persists the flag so later StartGame calls take the timed spawn path, and starts spawning at
    /// once because this path scheduled no StartGamePost.
    /// </summary>
    public void TutorialPassed()
    {
        ObscuredPrefs.SetBool("TutorialPassed", true);
        guiTutorial.gameObject.SetActive(false);
        ballSpawner.SpawnStart();
        guiTutorial.platformsCount = 0;
    }

    /// <summary>
    /// Time scale is reset even on repeated calls; everything else runs once per round because of
    /// the isGameOver guard.
    /// </summary>
    public void GameOver()
    {
        Time.timeScale = 1;

        if(isGameOver == false)
        {
            guiTutorial.platformsCount = 0;

            platformLine.SetActive(false);
            pause.alpha = 0;
            Debug.Log("GameOver");
            AdsController.instance.HandleInterstitial();
            Prefs.AddInt("GamesPlayed", 1);

            // With current ball 60 stored, collected diamonds count double: 12 collected adds 24
            // to Diamonds.
            if(ObscuredPrefs.GetInt("CurrentBall") == 60)
            {
                Prefs.AddInt("Diamonds", diamondsCount * 2);
            }
            else
            {
                Prefs.AddInt("Diamonds", diamondsCount);
            }

            GUI_Diamonds.instance.UpdateDiamondsText();

            isGameOver = true;
            isGameStarted = false;
            platformController.HideAllPlatforms();
            guiGame.currentLevel.GetComponent<Level>().SetGameOverColor();

            // Both CancelInvoke calls drop pending spawner and controller invokes such as
            // StartScore or StartGamePost. The two delayed calls below must be scheduled after
            // them, or they would be cancelled too.
            ballSpawner.CancelInvoke();
            CancelInvoke();
            Invoke("ShowDiamondsDelayed", 1f);

            GUIs.instance.SetActiveGUI("Tutorial", false, GUIs.Transition.Cut, 1);
            Invoke("ShowGameOverGUI", .75f);
        }
    }

    private void ShowDiamondsDelayed()
    {
        Debug.Log("Show diamonds delayed");
        GUI_Diamonds.instance.ShowDiamonds();
    }

    public void ShowGameOverGUI()
    {
        GUIs.instance.SetActiveGUI("Game Over", true, GUIs.Transition.Cut, 1);
    }

    /// <summary>
    /// Score grows by a, but diamondsCount grows by exactly one per call, whatever a is.
    /// </summary>
    public void AddScore(int a)
    {
        score += a;
        guiGame.scoreText.text = score.ToString();
        diamondsCount++;
        GUI_Diamonds.instance.UpdateDiamondsText();
    }

    /// <summary>
    /// Same clamping as touch input: y is limited to the spawn band and x follows the pointer.
    /// </summary>
    void ProcessInputMouse()
    {
        if(Input.GetMouseButtonDown(0))
        {
            Vector2 pos = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Mathf.Clamp(Camera.main.ScreenToWorldPoint(Input.mousePosition).y, SPAWN_LIMIT_BOT, SPAWN_LIMIT_TOP));
            SpawnPlatform(pos);            
        }
    }

    void ProcessInputTouch()
    {
        // Every touch that begins this frame spawns its own platform, so two fingers down together
        // give two platforms. A touch at world y 5 lands at y 2, and one at y -6 lands at -3.5.
        if(Input.touchCount > 0)
        {
            for(int ii = 0; ii < Input.touchCount; ii++)
            {
                Touch touch = Input.touches[ii];

                if(touch.phase == TouchPhase.Began)
                {
                    var pos = new Vector2(Camera.main.ScreenToWorldPoint(touch.position).x, Mathf.Clamp(Camera.main.ScreenToWorldPoint(touch.position).y, SPAWN_LIMIT_BOT, SPAWN_LIMIT_TOP));
                    SpawnPlatform(pos);
                }
            }
        }
    }

    /// <summary>
    /// While the tutorial GUI is active in the hierarchy, platforms go to the tutorial instead of
    /// the platform controller.
    /// </summary>
    public void SpawnPlatform(Vector2 pos)
    {
        if(guiTutorial.gameObject.activeInHierarchy)
        {
            guiTutorial.SpawnPlatform(pos);
        }
        else
        {
            platformController.SpawnPlatform(pos);
        }
    }

    /// <summary>
    /// The ObscuredInt score converts implicitly to a plain int on return.
    /// </summary>
    public int GetScore()
    {
        return score;
    }


}
