/*
 * Once SlideDown is called, snaps the camera to a point above and behind the roach transform,
 * looking 0.5 units ahead of the roach, and from then on eases toward that pose each LateUpdate;
 * slidingDown is never cleared.
 */
using UnityEngine;

public class RoachCamTobogan : MonoBehaviour
{
	Transform myTransform;
	// Use this for initialization
	void Awake ()
	{
		myTransform = GetComponent<Transform>();
	}
	
	public Transform roachTransform;
	
	bool slidingDown = false;
	public void SlideDown()
	{
		myTransform.position = roachTransform.TransformPoint(new Vector3(0,0.5f,-0.25f));
		myTransform.rotation = Quaternion.LookRotation(roachTransform.TransformPoint(Vector3.forward*0.5f) - myTransform.position);
		
		slidingDown = true;
	}
	
	private float distance = 1.0f;
	private Vector3 newPosition = Vector3.zero;
	private Quaternion newRotation = Quaternion.identity;
	
	void LateUpdate()
	{
		if (slidingDown)
		{
			// The offset is in the roach's local space, so the camera turns and tilts with the
			// roach.
			newPosition = roachTransform.TransformPoint(new Vector3(0,0.5f,-0.25f));
			newRotation = Quaternion.LookRotation(roachTransform.TransformPoint(Vector3.forward*0.5f) - newPosition);
			myTransform.position = Vector3.Slerp(myTransform.position,newPosition,Time.deltaTime*5);
			myTransform.rotation = Quaternion.Lerp(myTransform.rotation,newRotation,Time.deltaTime*5);
		}
	}
}
