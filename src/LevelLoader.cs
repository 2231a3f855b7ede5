/*
 * Runs in the loading scene. It asks the main camera to fade out, then keeps itself alive while
 * the scene named in StatsManager.nextLevelName loads. Once the load finishes it saves the score
 * and destroys itself. While the load runs, OnGUI draws a full-screen background and a label that
 * cycles through four texts.
 */
using UnityEngine;
using System.Collections;

public class LevelLoader : MonoBehaviour
{	
	IEnumerator Start()
	{
		Camera.main.SendMessage("StartFadeOut", SendMessageOptions.DontRequireReceiver);
	
		System.GC.Collect();
		// Without this the object and its coroutine would end with this scene, and SaveScore after
		// the load would never run.
		DontDestroyOnLoad(gameObject);
		AsyncOperation async = Application.LoadLevelAsync(StatsManager.nextLevelName);
		yield return async;
		
		StatsManager.Instance.SaveScore();
		Destroy(gameObject);
	}

	//-----aniadido para la imagen mientras carga el nivel
	private Vector2 buttonSize = new Vector2(600, 50);
	
	public GUISkin guiSkin;

	public Texture background;

	private float time;
	

	private string[] texts = { "Cucarachas trabajando...", "Cucarachas trabajando", "Cucarachas trabajando.", "Cucarachas trabajando.." };

	private void OnGUI()
	{

		GUI.skin = guiSkin;
		// The label index is (int)(time*2)%4, so at time 1.3 it is 2, and the text changes every
		// half unit of accumulated time.
		time = time + Time.deltaTime;

		// draw background
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background);

		// draw text
		GUI.Label(new Rect(Screen.width * 0.5f - (buttonSize.x * 0.5f) + 80f, Screen.height * 0.5f - 30f, buttonSize.x, buttonSize.y), texts[(int)(time * 2f) % 4], "whiteLabel");
	
	}
}
