/*
 * Stops the particle system at start, waits a random 0.5–4.5 s, then loops: if not playing it
 * plays and waits 2.5–6.5 s, otherwise it checks again next frame.
 */
using UnityEngine;
using System.Collections;

public class FireWorks : MonoBehaviour {

	ParticleSystem MyFireworks;

	void Start()
	{
		MyFireworks = GetComponent<ParticleSystem>();
		MyFireworks.Stop();
		StartCoroutine("PlayFireWork");
	}

	IEnumerator PlayFireWork()
	{
		yield return new WaitForSeconds(Random.Range(0.5f,4.5f));
		while(gameObject.activeInHierarchy)
		{
			if(MyFireworks.isPlaying == false)
			{
				MyFireworks.Play();
				yield return new WaitForSeconds(Random.Range(2.5f,6.5f));
			}
			
			else
				yield return null;
		}
	}
}
