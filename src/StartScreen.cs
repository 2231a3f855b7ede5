/*
 * Shows the title screen and stays alive across scene loads until a GameObject named Roach exists,
 * then destroys itself. Start sets up StatsManager and resets progress. Each difficulty button
 * resets progress again, sets the difficulty, picks the saved level name (using Cocina when it is
 * Start) and loads that level asynchronously. Continue shows when StatsManager's continueGame is
 * set or a First preference exists. It keeps progress and takes the difficulty from the Dificult
 * preference. After any button, an animated loading label replaces the buttons.
 */
using UnityEngine;
using System.Collections;

public class StartScreen : MonoBehaviour {

	public Texture portada;
	public GUISkin guiSkin;
	
	private Vector2 buttonSize = new Vector2(150f, 50f);
	/// <summary>
	/// Once set, the buttons are no longer drawn, so only one load can start.
	/// </summary>
	private bool started;

	private string[] texts = new string[] {"Cucarachas trabajando...", "Cucarachas trabajando", "Cucarachas trabajando.", "Cucarachas trabajando.."};

	void Awake() {

		Application.targetFrameRate = 60;

		// Kept through the load, so OnGUI keeps drawing the loading label while the level comes
		// in.
		DontDestroyOnLoad(gameObject);
	}

	void Start(){

		StatsManager.Instance.AwakeScript();
		StatsManager.Instance.ResetGameProgress();

	}
	
	IEnumerator LoadFirstScene() {

		System.GC.Collect();
		AsyncOperation async = Application.LoadLevelAsync(StatsManager.nextLevelName);
		yield return async;
	}

	void Update(){

		// R resets saved progress at any time while this screen exists.
		if(Input.GetKeyDown(KeyCode.R)) {
			StatsManager.Instance.ResetGameProgress();
		}

		// Runs every frame, so the screen goes away in the first frame the loaded level has an
		// object named Roach.
		if (GameObject.Find ("Roach") != null) {
			Destroy (gameObject);
		}
	}

	void OnGUI () {

 		GUI.skin = guiSkin;

		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), portada);
	
		if(!started) {
			
			// The three buttons sit side by side at the bottom, each buttonSize.x wide: Fácil on
			// the left, Medio centred, Difícil on the right.
			if(GUI.Button(new Rect(Screen.width * 0.5f - buttonSize.x * 0.5f, Screen.height - buttonSize.y - 10, buttonSize.x, buttonSize.y), "Medio")) {
				started = true;
				StatsManager.Instance.ResetGameProgress();
				StatsManager.nextLevelName = StatsManager.Instance.CurrentLevelName();
				StatsManager.GameDificult = StatsManager.Dificult.Medio;
				if(StatsManager.nextLevelName == "Start") {
					StatsManager.nextLevelName = "Cocina";
				}
				StartCoroutine(LoadFirstScene());
			}

			if(GUI.Button(new Rect(Screen.width * 0.5f - buttonSize.x * 1.5f, Screen.height - buttonSize.y - 10, buttonSize.x, buttonSize.y), "Fácil")) {
				started = true;
				StatsManager.Instance.ResetGameProgress();
				StatsManager.nextLevelName = StatsManager.Instance.CurrentLevelName();
				StatsManager.GameDificult = StatsManager.Dificult.Facil;
				if(StatsManager.nextLevelName == "Start") {
					StatsManager.nextLevelName = "Cocina";
				}
				StartCoroutine(LoadFirstScene());
			}

			if(GUI.Button(new Rect(Screen.width * 0.5f + buttonSize.x * 0.5f, Screen.height - buttonSize.y - 10, buttonSize.x, buttonSize.y), "Difícil")) {
				started = true;
				StatsManager.Instance.ResetGameProgress();
				StatsManager.nextLevelName = StatsManager.Instance.CurrentLevelName();
				StatsManager.GameDificult = StatsManager.Dificult.Dificil;
				if(StatsManager.nextLevelName == "Start") {
					StatsManager.nextLevelName = "Cocina";
				}
				StartCoroutine(LoadFirstScene());
			}

			if(StatsManager.Instance.continueGame || PlayerPrefs.HasKey("First")) {
				// Centred in the middle of the screen, above the difficulty row.
				if(GUI.Button(new Rect(Screen.width * 0.5f - buttonSize.x/2, Screen.height * 0.5f - buttonSize.y/2, buttonSize.x, buttonSize.y), "Continue")) {
					started = true;
					StatsManager.nextLevelName = StatsManager.Instance.CurrentLevelName();
					// As for a new game, the title scene itself is never the level to continue in.
					if(StatsManager.nextLevelName == "Start") {
						StatsManager.nextLevelName = "Cocina";
					}
					// If the preference holds none of the three names, GameDificult keeps whatever
					// value it already had.
					switch (PlayerPrefs.GetString ("Dificult")) {
					case "Dificil":
						StatsManager.GameDificult = StatsManager.Dificult.Dificil;
						break;
					case "Facil":
						StatsManager.GameDificult = StatsManager.Dificult.Facil;
						break;
					case "Medio":
						StatsManager.GameDificult = StatsManager.Dificult.Medio;
						break;
					}
					StartCoroutine(LoadFirstScene());
				}
			}
		} else {
			// (int)(Time.time * 2) % 4 steps through the four strings twice a second. Example: at
			// 1.7 s, (int)3.4 = 3 picks the text with two dots.
			GUI.Label(new Rect(Screen.width * 0.5f - 200, Screen.height - buttonSize.y - 10, 600, buttonSize.y), texts[((int)(Time.time * 2)) % 4], "whiteLabel");
		}
	}
}
