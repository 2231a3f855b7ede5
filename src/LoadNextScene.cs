/*
 * Shows a full-screen cover image and, on Space or Escape, uses up the key event and loads the
 * scene Cocina one second later.
 */
using UnityEngine;

public class LoadNextScene : MonoBehaviour 
{
	public Texture portada;
	
	private void LoadNext()
	{
		Application.LoadLevel("Cocina");
	}
	
	private void OnGUI()
	{
		Event e = Event.current;
		
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), portada);
		
		if(e.isKey)
		{
			if(e.keyCode == KeyCode.Space || e.keyCode == KeyCode.Escape)
			{
				UnityEngine.Event.current.Use();
				
				Invoke("LoadNext", 1.0f);
			}
		}
	}
}
