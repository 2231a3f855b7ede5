/*
 * Toggles every AudioSource in the scene on each click; the search is repeated at click time, so
 * sources created after Awake are toggled too.
 */
using UnityEngine;

public class Audio : MonoBehaviour {

	public AudioListener SceneAudioListener;
	AudioSource[] SceneAudioSources;

	void Awake()
	{
		SceneAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
	}
	
	void OnClick()
	{
		SceneAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		foreach (AudioSource SceneAudioSource in SceneAudioSources) {
			SceneAudioSource.enabled = SceneAudioSource.enabled ? false : true;
			
			}
	}
}
