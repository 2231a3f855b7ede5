/*
 * Any collider entering the trigger is destroyed and pops the balloon, which plays the pop sound,
 * grows by 1.5 and gets a random spin.
 */
using UnityEngine;

public class Globo : MonoBehaviour {

	
	public AudioClip ballonPopAudioClip;
	
	private void OnTriggerEnter(Collider other) {
		//Hack, destroy whatever enters the balloon 
		Destroy(other.gameObject);
		
		Pop();
	}
	
	private void Pop() {
		AudioSource.PlayClipAtPoint(ballonPopAudioClip, transform.position);
		//Extra: Alter the visuals
		transform.localScale *= 1.5f;
		transform.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));
		renderer.material.mainTextureOffset = new Vector2(0.5f, 0);

		StatsManager.Instance.ballons++;
		
		// Invoke by name calls the parameterless Destroy below, which removes this balloon after
		// 0.25 s.
		Invoke("Destroy", .25f);
	}
	
	private void Destroy() {
		Destroy(gameObject);
	}
}
