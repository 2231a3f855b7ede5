/*
 * Holds one float and an empty LateUpdate, so it does nothing per frame.
 */
using UnityEngine;

public class RoachCam2 : MonoBehaviour {
	
	float accumulatedSpeed;
	
	void LateUpdate()
	{
	}
}
