/*
 * A trigger volume whose hidden shotCamera supplies RoachCam's pose and field of view while a
 * collider stays inside it.
 */
using UnityEngine;

public class CameraShot : MonoBehaviour
{
	public Camera shotCamera;
	
	RoachCam roachCam;
	// Use this for initialization
	void Awake ()
	{
		roachCam = GameObject.Find("RoachCam").GetComponent<RoachCam>();
		shotCamera.gameObject.SetActive(false);
	}
	
	void OnTriggerEnter(Collider other)
	{
		roachCam.EnterShot(this);
	}
	
	void OnTriggerExit(Collider other)
	{
		roachCam.ExitShot();
	}
}
