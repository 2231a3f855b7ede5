/*
 * Closes the current GUIWindow and hides itself on click, and Update also hides it once no window
 * is current.
 */
using UnityEngine;

public class CloseWindowButton : MonoBehaviour {
	
	void OnClick()
	{
		GUIWindow.currentWindow.Disable();
		gameObject.SetActive(false);
	}
	
	void Update()
	{
		if(GUIWindow.currentWindow != null)
			return;
		gameObject.SetActive(false);
	}
}
