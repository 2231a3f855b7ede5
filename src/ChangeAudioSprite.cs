/*
 * Switches the sprite between audioSprite and noAudioSprite on each click, using its own flag; the
 * flag starts as enabled, so the first click shows noAudioSprite.
 */
using UnityEngine;

[RequireComponent (typeof(UISprite))]
public class ChangeAudioSprite : MonoBehaviour {

	public string audioSprite;
	public string noAudioSprite;
	bool audioEnabled = true;
	                          
	UISprite _sprite;

	// Use this for initialization
	void Start () {
		_sprite = GetComponent<UISprite>();
	}

	void OnClick () {
		if(audioEnabled){
			audioEnabled = false;
			_sprite.spriteName = noAudioSprite;
			Debug.Log("HEy");
		}else{
			audioEnabled = true;
			_sprite.spriteName = audioSprite;
		}

	}
}
