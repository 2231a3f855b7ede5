/*
 * Shows the dismiss button whenever the current window is not an Alert; once it is active, this
 * code leaves it alone.
 */
using UnityEngine;

public class CloseWindowManager : MonoBehaviour {

	public GameObject DissmisWindowButton;

	void Update()
	{
		if(DissmisWindowButton.activeInHierarchy)
			return;
		if(GUIWindow.currentWindow != null && GUIWindow.currentWindow.type != GUIWindow.Types.Alert)
		{
			DissmisWindowButton.SetActive(true);
		}
	}
}
