using UnityEngine;
using System.Collections;

/// <summary>
/// The slide's course through its points. SlideDown carries the slide rig, the parent of
/// roachTobogan, from the first point to the last in duration seconds, facing the way it goes.
/// </summary>
public class Path : MonoBehaviour
{
	public Transform[] points;
	public float duration = 10f;
	public RoachTobogan roachTobogan;

	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke;

	[System.NonSerialized]
	public bool slidingDown;

	/// <summary>
	/// The point at t along the course, from 0 (first point) to 1 (last point), by distance.
	/// </summary>
	public Vector3 GetPosition(float t)
	{
		float length = 0;
		for (int i = 1; i < points.Length; i++)
		{
			length += Vector3.Distance(points[i - 1].position, points[i].position);
		}

		float distance = Mathf.Clamp01(t) * length;
		for (int i = 1; i < points.Length; i++)
		{
			float segment = Vector3.Distance(points[i - 1].position, points[i].position);
			if (distance <= segment && segment > 0)
			{
				return Vector3.Lerp(points[i - 1].position, points[i].position, distance / segment);
			}
			distance -= segment;
		}
		return points[points.Length - 1].position;
	}

	public void SlideDown()
	{
		slidingDown = true;
		StopAllCoroutines();
		StartCoroutine(SlideCoroutine());
	}

	IEnumerator SlideCoroutine()
	{
		Transform rig = roachTobogan.transform.parent;
		float startTime = Time.time;
		float t = 0;
		rig.position = GetPosition(0);

		while (t < 1)
		{
			yield return null;
			t = (Time.time - startTime) / duration;
			Vector3 next = GetPosition(t);
			if (next != rig.position)
			{
				rig.rotation = Quaternion.LookRotation(next - rig.position);
			}
			rig.position = next;
		}

		slidingDown = false;
		if (scriptWithMethodToInvoke != null)
		{
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0);
		}
	}
}
