/*
 * Returns to the Start scene and resets the shared game progress.
 */
using UnityEngine;

public class EndButton : MonoBehaviour {

	void OnClick()
	{
		Application.LoadLevel("Start");
		StatsManager.Instance.ResetGameProgress();

	}
}
