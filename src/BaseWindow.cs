using UnityEngine;
using System.Collections;

/// <summary>
/// Pop-up window whose content DoGUI draws into canvasRect, in area coordinates, scaled in and out
/// around the screen centre. Roach input stays suspended from Enable until the shrink finishes.
/// </summary>
public class BaseWindow : MonoBehaviour
{
	public GUISkin guiSkin;
	// Window size as fractions of 1024x768.
	public Vector2 size = new Vector2(0.8f, 0.8f);
	public float scale = 1;

	protected bool windowEnabled = false;
	protected Rect canvasRect;

	private float startTime;
	private float _scale = 0;

	public virtual void Enable()
	{
		// Closes the current GUIWindow first, so only one window is open at a time; no longer
		// current, its shrink leaves the roach to this window.
		if (GUIWindow.currentWindow != null)
		{
			GUIWindow.currentWindow.Disable();
			GUIWindow.currentWindow = null;
		}

		gameObject.SetActive(true);

		StopAllCoroutines();
		StartCoroutine(GrowCoroutine());

		Roach.suspendInput = true;
	}

	public void Disable()
	{
		StopAllCoroutines();
		// Drops pending Invoke calls, such as a delayed Disable, before shrinking.
		CancelInvoke();
		StartCoroutine(ShrinkCoroutine());
	}

	IEnumerator GrowCoroutine()
	{
		startTime = Time.time;
		float t = 0.0f;
		windowEnabled = true;

		while (t < 0.25f)
		{
			t = Time.time - startTime;
			_scale = AnimationCurve.EaseInOut(0.0f, 0.0f, 0.25f, 1f).Evaluate(t);
			yield return new WaitForSeconds(1/60f);
		}

		_scale = 1;
	}

	IEnumerator ShrinkCoroutine()
	{
		startTime = Time.time;
		float t = 0.0f;

		while (t < 0.2f)
		{
			t = Time.time - startTime;
			_scale = AnimationCurve.EaseInOut(0.0f, 1f, 0.2f, 0.0f).Evaluate(t);
			yield return new WaitForSeconds(1/60f);
		}

		_scale = 0;
		windowEnabled = false;
		Roach.suspendInput = false;
	}

	public virtual void DoGUI()
	{
	}

	protected virtual void OnGUI()
	{
		if (!windowEnabled)
		{
			return;
		}

		GUI.skin = guiSkin;
		GUI.color = new Color(1f, 1f, 1f, _scale);

		Vector2 windowSize = new Vector2(1024 * size.x, 768 * size.y);
		Rect rect = new Rect((Screen.width - windowSize.x) * 0.5f, (Screen.height - windowSize.y) * 0.5f, windowSize.x, windowSize.y);

		_scale = Mathf.Max(_scale, 0.001f);
		GUIUtility.ScaleAroundPivot(Vector2.one * (Screen.width / 1024f) * _scale * scale, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));

		GUI.Label(rect, string.Empty, "box");

		canvasRect = new Rect(rect.x + rect.width * 0.05f, rect.y + rect.height * 0.05f, rect.width * 0.9f, rect.height * 0.9f);

		GUILayout.BeginArea(canvasRect);
		DoGUI();
		GUILayout.EndArea();
	}
}
