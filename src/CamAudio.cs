/*
 * Gives the Audio component on the object named "Pause Button" this object's AudioListener, and
 * repeats the lookup in Update while that reference is still null.
 */
using UnityEngine;

public class CamAudio : MonoBehaviour {

	Audio MyAudio;

	void Awake () {
		MyAudio = GameObject.Find("Pause Button").GetComponent<Audio>();
		MyAudio.SceneAudioListener = GetComponent<AudioListener>();
	}

	void Update()
	{
		if(MyAudio == null)
		{
			MyAudio = GameObject.Find("Pause Button").GetComponent<Audio>();
			MyAudio.SceneAudioListener = GetComponent<AudioListener>();
		}
	}

}
