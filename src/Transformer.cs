/*
 * Moves targetTransform to this object's position and rotation, then runs the named method on the
 * given script by Invoke with no delay.
 */
using UnityEngine;

public class Transformer : MonoBehaviour
{
	public Transform targetTransform;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke;
	
	private void ApplyTransform()
	{
		targetTransform.position = transform.position;
		targetTransform.rotation = transform.rotation;

		scriptWithMethodToInvoke.Invoke(methodToInvoke, 0);
	}
}
