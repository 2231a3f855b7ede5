/*
 * Slides a side panel in or out by alternating two animation clips; clicks during playback are
 * ignored, so the flag matches the panel.
 */
using UnityEngine;

public class CosasButton : MonoBehaviour {

	public Animation Cosas;
	bool sidePanelIn;

	void OnClick()
	{
		if(!Cosas.isPlaying)
		{
			if(!sidePanelIn)
			{
				Cosas.Play("SidePanelIn");
				sidePanelIn = true;
			}
			else
			{
				Cosas.Play("SidePanelOut");
				sidePanelIn = false;
			}
		}

	}
}
