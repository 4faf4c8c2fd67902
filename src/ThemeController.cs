/*
 * Switches the game's look: SetTheme loads world, ball and platform prefabs from Resources and
 * hands the ball and platform prefabs to BallSpawner and PlatformController. It then replaces the
 * scene's World with a fresh instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class ThemeController : MonoBehaviour {

	public static ThemeController Instance;

	#region References
	public PlatformController platformController;
	public BallSpawner ballSpawner;
	public GameObject worldPrefab;
	public GameObject ballPrefab;
	public GameObject platformPrefab;
	public Color buttonsColor;
	public Image uiBackground;
	#endregion

	private Button[] buttons;

	#region Unity methods

	private void Awake () {
		Instance = this;
	}

	private void Start () {

	}
	#endregion

	#region Public methods
	public void SetTheme (string name) {
		// Paths follow Levels/<name>/<kind><name>, so the name Forest loads
		// Levels/Forest/worldForest.
		worldPrefab = Resources.Load<GameObject>("Levels/"+name + "/world" + name);
		ballPrefab = Resources.Load<GameObject>("Levels/"+name + "/ball" + name);
		platformPrefab = Resources.Load<GameObject>("Levels/"+name + "/platform" + name);

		platformController.SetPlatformPrefab(platformPrefab);
		ballSpawner.SetBallPrefab(ballPrefab);
		SpawnNewWorld ();
	}
	#endregion

	private void SpawnNewWorld () {
		// Only the first World found is destroyed.
		if (FindObjectOfType<World>()) {
			Destroy(FindObjectOfType<World>().gameObject); 
		}
		GameObject.Instantiate (worldPrefab);
	}

	private void UpdateUIColors () {
        buttons = FindObjectsOfType<Button>();

        foreach (Button b in buttons) {
			// Every Button in the scene gets buttonsColor on its Image.
			b.gameObject.GetComponent<Image>().color = buttonsColor;
		}
	}

	public static ThemeController GetInstance() {
		return Instance;
	}
}
