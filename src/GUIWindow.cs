/*
 * Shows a popup over the game that Enable opens, either by a direct call or from a trigger after a
 * delay, and Disable closes. GrowCoroutine and ShrinkCoroutine animate a 0–1 scale that OnGUI
 * reads every pass. OnGUI draws the window through MessageGUI or AlertGUI, which call
 * GUIContentList, which calls DoGUIForItem for each content item in order. Text the user types is
 * kept per item in textInputs and compared with each item's text when focus leaves a field, on
 * Return or on the Ok button. When every field matches, points and crumbles go to StatsManager and
 * the window closes itself. The static currentWindow lets only one window stay open, and each
 * window blocks roach input while it is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIWindow : MonoBehaviour {

	/// <summary>
	/// Message and Ballon share MessageGUI and differ only in the skin style; Alert is drawn by
	/// AlertGUI.
	/// </summary>
	public enum Types {Message, Alert, Ballon}
	public Types type;
	public enum OperationTypes {Difference, Mult, MultAndSum, MultAndDiv, Division, ModeAndMedian, Average}
	public GUIWindowContent guiWindowContent;
	public GUISkin guiSkin;
	public
	Vector2 offset;
	/// <summary>
	/// Extra zoom used only by MessageGUI; AlertGUI ignores it.
	/// </summary>
	public float scale = 1;
	/// <summary>
	/// A value of zero or less means the window stays until closed; a positive value schedules
	/// Disable that many seconds after Enable.
	/// </summary>
	public float duration = -1;
	
	/// <summary>
	/// Fractions of the window rect that inset the content area; with left and right at 0.1 and an
	/// 800-wide window, content starts 80 in and is 640 wide.
	/// </summary>
	public ContentOffset margin;
	
	public bool useCollider;
	public float delay;
	
	public OperationTypes operationType;
	public int points;

	public AudioClip appearSFX;
	public AudioClip dimissSFX;
	
	/// <summary>
	/// After a full correct answer, crumbleValue is added to the crumbles count and methodToInvoke
	/// is called by name on scriptWithMethodToInvoke one second later.
	/// </summary>
	[System.Serializable]
	public class QuestionParameters {
		public MonoBehaviour scriptWithMethodToInvoke;
		public string methodToInvoke;
		public int pointValue;
		public int crumbleValue;
	}
	
	public QuestionParameters questionParameters;
	
	[System.Serializable]
	public class ContentOffset {
		public float left = 0.1f;
		public float right = 0.1f;
		public float top = 0.05f;
		public float bottom = 0.05f;
	}
	
	/// <summary>
	/// Together with timesShown, makes Enable return early once the window has been shown.
	/// </summary>
	public bool showOnce = true;

	/// <summary>
	/// Lets the Space key close Message and Ballon windows; AlertGUI does not check it.
	/// </summary>
	public bool userCanDisable = true;
	/// <summary>
	/// Controls evaluation on focus change and on Return; the Ok button evaluates either way.
	/// </summary>
	public bool evaluateInputs = true;

	public bool debug = false;
	private float startTime;
	/// <summary>
	/// Animation factor from 0 to 1 set by the coroutines; it sets the scale and dimming of
	/// messages and the slide of alerts.
	/// </summary>
	private float _scale;
	
	/// <summary>
	/// Starts at 1 when StatsManager already lists this window as shown, so a showOnce window does
	/// not open again.
	/// </summary>
	private int timesShown = 0;
	protected bool windowEnabled;
	protected bool enabling;
	protected bool disabling;
	protected Rect _rect;
	protected Rect _canvasRect;
	
	/// <summary>
	/// Shared by all windows; holds the one that is open or opening.
	/// </summary>
	public static GUIWindow currentWindow;
	
	protected Roach roach {
		get {
			GameObject roachObj = GameObject.Find("Roach");
			if (roachObj != null) {
				return roachObj.GetComponent<Roach>();
			}
			return null;
		}
	}
	
	protected int textInputsCount = 0;
	/// <summary>
	/// Item indices, not positions among text inputs; -1 means none yet.
	/// </summary>
	private int currentTextInputIndex = -1;
	protected List<string> textInputs = new List<string>();
	private int firstTextInputIndex = -1;
	private int previousTextInputIndex = -1;
	
	private int evaluatedTextInputIndex = -1;
	
	// Evaluation beeps
	protected AudioClip okBeep;
	protected AudioClip wrongBeep;
	
	private void Awake() {
		if (okBeep == null) {
			okBeep = Resources.Load("Sounds/OK Beep", typeof(AudioClip)) as AudioClip;
		}
		if (wrongBeep == null) {
			wrongBeep = Resources.Load("Sounds/Wrong Beep", typeof(AudioClip)) as AudioClip;
		}
		
		if (StatsManager.Instance.WindowsShownListContains(gameObject.name)) {
			timesShown++;
		}

		// Evaluate all text input components of window, the first one will receive focus (cursor) after windows is enabled
		
		if (guiWindowContent != null) {
			// firstTextInputIndex holds the item index of the first TextInput, which
			// GUIContentList focuses while the window grows.
			for (int n=0; n < guiWindowContent.items.Count; n++) {
				if (guiWindowContent.items[n].type == ContentItem.Types.TextInput) {
					textInputsCount++;
					if (firstTextInputIndex == -1) {
						firstTextInputIndex = n;
					}
				}
			}
		}
		
		// Creates the array to store the text input data (whatever text the user typed)
		
		textInputs.Clear();
		// One slot per content item, not per text input, so textInputs[n] lines up with items[n].
		if (guiWindowContent != null) {
			for (int n=0; n < guiWindowContent.items.Count; n++) {
				textInputs.Add(string.Empty);
			}
		}
		

		// If window was already answered, hide it
		if (StatsManager.Instance.AnsweredQuestionsListContains(gameObject.name)) {
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Only Player or ToboganRoach colliders open the window, only when useCollider is set, and
	/// only when it is not already open.
	/// </summary>
	protected virtual void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Player") || other.CompareTag("ToboganRoach")) {
			if (useCollider) {
				if (!windowEnabled) {
					if (StatsManager.Instance.AnsweredQuestionsListContains(gameObject.name) && showOnce && timesShown > 0) {
						return;
					}
					// Enable runs after delay seconds; Disable's CancelInvoke drops it if the
					// window closes first.
					Invoke("Enable", delay);
				}
			}
		}
	}
	

	private static Texture2D _whiteTexture;
	/// <summary>
	/// A 1x1 white texture made once and shared by all windows, tinted through GUI.color to draw
	/// the dimming overlay.
	/// </summary>
	private Texture2D whiteTexture {
		get {
			if (_whiteTexture == null) {
				_whiteTexture = new Texture2D(1, 1);
				_whiteTexture.SetPixel(0, 0, Color.white);
				_whiteTexture.Apply();				
			}
			return _whiteTexture;

		}
	}
	
	/// <summary>
	/// Hook called at the start of each Enable, before the showOnce check, so subclasses can fill
	/// item text before drawing.
	/// </summary>
	public virtual void SetValues() {
		
	}	
	
	public void Enable() {
		SetValues();
		
		// Makes the text fields editable again after an earlier correct answer.
		allOk = false;

		if (showOnce && timesShown > 0) {
			return;
		}
		
		// Only one window is open at a time, and the previous one starts shrinking, even while it
		// still grows: this one is current from now on.
		if (currentWindow != null) {
			currentWindow.Disable();
		}
		currentWindow = this;
		
		StatsManager.Instance.AddToWindowsShownList(gameObject.name);
		
		gameObject.SetActive(true);
		
		if (appearSFX != null) {
			AudioSource.PlayClipAtPoint(appearSFX, transform.position);
		}
		
		timesShown++;
		
		// Stops a shrink still running on this window so that it cannot fight the grow.
		StopAllCoroutines();
		StartCoroutine(GrowCoroutine());
		if (duration > 0) {
			Invoke("Disable", duration);
		}
		
		// Suspend roach input
		
		if (type != Types.Alert) {
			// Alerts leave the player moving, and every other type freezes it. ShrinkCoroutine
			// sets suspendInput back to false while this window is current, even for alerts.
			Roach.suspendInput = true;
			Roach.currentSpeed = 0;
			Roach.rotationSpeed = 0;
		}

	}
	
	public void Disable() {
		// Removes keyboard focus from the window's text fields as it closes.
		GUI.FocusControl(string.Empty);
		
		if (dimissSFX != null) {
			AudioSource.PlayClipAtPoint(dimissSFX, transform.position);
		}
		
		StopAllCoroutines();
		// Cancels a pending Enable, the duration timer and the Disable set by GlobalEvaluate, so
		// none of them fires during or after the shrink.
		CancelInvoke();
		StartCoroutine(ShrinkCoroutine());
	}
	
	/// <summary>
	/// Eases _scale from 0 to 1 over 0.25 s at about 60 steps a second; for example at t = 0.125
	/// the ease-in-out gives 0.5. windowEnabled is set first so OnGUI draws from the first step.
	/// </summary>
	IEnumerator GrowCoroutine() {
		
		startTime = Time.time;
		float t = 0;
		windowEnabled = true;
		enabling = true;
		
		while (t < 0.25f) {
			t = Time.time - startTime;
			
			_scale = AnimationCurve.EaseInOut(0, 0, 0.25f, 1).Evaluate(t);
			
			yield return new WaitForSeconds(1/60f);
		}
		
		currentWindow = this;
		
		enabling = false;
		// The last step can pass 0.25 s, so the scale is set to exactly 1.
		_scale = 1;
	}
	
	/// <summary>
	/// Eases _scale from 1 to 0 over 0.2 s; windowEnabled stays true until the end so the window is
	/// still drawn while it shrinks.
	/// </summary>
	IEnumerator ShrinkCoroutine() {
		startTime = Time.time;
		float t = 0;
		
		disabling = true;
		
		while (t < 0.2f) {
			t = Time.time - startTime;
			
			_scale = AnimationCurve.EaseInOut(0, 1, 0.2f, 0).Evaluate(t);
			
			yield return new WaitForSeconds(1/60f);
		}

		_scale = 0;
		windowEnabled = false;
		// A window that a newer one replaced leaves the roach and currentWindow to it, unless that
		// one is an alert, which never holds the roach.
		if (currentWindow == this || (currentWindow != null && currentWindow.type == Types.Alert)) {
			Roach.suspendInput = false;
		}
		disabling = false;
		if (currentWindow == this) {
			currentWindow = null;
		}
	}
	
	/// <summary>
	/// Half-transparent black; MessageGUI multiplies its alpha by _scale so the dimming fades with
	/// the window.
	/// </summary>
	protected Color dimColor {
		get { return Color.black * 0.5f;}
	}
	
	/// <summary>
	/// index is the item's position in items; it names the control and picks the textInputs slot.
	/// Begin and End items must pair up, because GUILayout needs matched groups.
	/// </summary>
	public void DoGUIForItem(ContentItem item, int index) {
		
		switch (item.type) {
			case ContentItem.Types.BeginHorizontal:
				GUILayout.BeginHorizontal();
				break;
			case ContentItem.Types.EndHorizontal:
				GUILayout.EndHorizontal();
				break;
			case ContentItem.Types.BeginVertical:
				GUILayout.BeginVertical();	
				break;
			case ContentItem.Types.EndVertical:
				GUILayout.EndVertical();	
				break;
			case ContentItem.Types.Space:
				// A width of -1 means flexible or natural size; any other value is a fixed width
				// in pixels.
				if (item.width == -1) {
					GUILayout.FlexibleSpace();
				} else {
					GUILayout.Space(item.width);
				}
				break;
			case ContentItem.Types.Label:
				if (item.width == -1) {
					// The name of the ControlStyles value is used as the GUISkin style name.
					GUILayout.Label(item.text, item.controlStyle.ToString());
				} else {
					GUILayout.Label(item.text, item.controlStyle.ToString(), GUILayout.Width(item.width));
				}
				break;
			case ContentItem.Types.Image:
				if (item.width == -1) {
					GUILayout.Label(item.image);
				} else {
					GUILayout.Label(item.image, "imageView", GUILayout.Width(item.width));
				}
				break;
			case ContentItem.Types.TextInput:
				// GUIContentList turns this name back into the index by cutting off the nine
				// characters of "TextInput".
				GUI.SetNextControlName("TextInput" + index);
				
				// Once all answers match, the field is still drawn but edits are discarded, so the
				// answer stays fixed.
				if (allOk) {
					if (item.width == -1) {
						GUILayout.TextField(textInputs[index]);
					} else {
						GUILayout.TextField(textInputs[index], GUILayout.Width(item.width));
					}
				} else {
					if (item.width == -1) {
						textInputs[index] = GUILayout.TextField(textInputs[index]);
					} else {
						textInputs[index] = GUILayout.TextField(textInputs[index], GUILayout.Width(item.width));
					}
				}
				
				
				// Component has focus, draw "cursor"
				if (currentTextInputIndex == index) {
					Rect _lastRect = GUILayoutUtility.GetLastRect();
					
					Vector2 textSize = guiSkin.GetStyle("textfield").CalcSize(new GUIContent(textInputs[index]));
					
					// Puts the cursor at the field's centre plus 8 px per character, up to 6
					// characters; "42" puts it 16 px right of centre. The sine makes it blink.
					_lastRect = new Rect(_lastRect.x + _lastRect.width/2 + Mathf.Clamp(textInputs[index].Length, 0, 6) * 8, _lastRect.y + 10, 20, _lastRect.height - 20);
					GUI.color = new Color(1, 1, 1, Mathf.Sin(Time.time * 10));
					GUI.Label(_lastRect, string.Empty, "cursor");
					GUI.color = Color.white;
				}
				
				
				// CHECK DATA
				// Draw checkmark at the end of component
				if (evaluatedTextInputIndex == index) {
					GUI.color = new Color(1, 1, 1, evaluationAlpha);
					evaluationAlpha -= Time.deltaTime;
					Rect _lastRect = GUILayoutUtility.GetLastRect();
					_lastRect = new Rect(_lastRect.x + _lastRect.width - _lastRect.height, _lastRect.y, _lastRect.height, _lastRect.height);
					// item.text of a TextInput is the expected answer; the match is exact and
					// case-sensitive.
					GUI.Label(_lastRect, string.Empty, textInputs[index] == item.text ? "ok" : "wrong");
					GUI.color = Color.white;
				}
				break;
			case ContentItem.Types.Button:
				if (item.width == -1) {
					// Clicks are ignored once all answers match; the mark beside the button fades
					// like the field marks.
					if (GUILayout.Button("Ok") && !allOk) {
						GlobalEvaluate();
						evaluationAlpha = 2;
					}
				}
				GUI.color = new Color(1, 1, 1, evaluationAlpha);
				evaluationAlpha -= Time.deltaTime;
				Rect _rect = GUILayoutUtility.GetLastRect();
				
				_rect = new Rect(_rect.x + _rect.width - _rect.height, _rect.y, _rect.height, _rect.height);
				
				GUI.Label(_rect, string.Empty, allOk ? "ok" : "wrong");
				GUI.color = Color.white;
				break;
		}
	}
	
	
	protected virtual void AllOk() {
		
	}
	
	private bool allOk;
	
	/// <summary>
	/// allOk becomes true only if each TextInput's typed text equals its item text; the loop stops
	/// at the first mismatch, and a window with no text inputs passes at once.
	/// </summary>
	private void GlobalEvaluate() {
		
		allOk = true;
		
		// Evaluate all components
		for (int n=0; n < guiWindowContent.items.Count; n++) {
			if (guiWindowContent.items[n].type == ContentItem.Types.TextInput) {
				if (guiWindowContent.items[n].text != textInputs[n]) {
					allOk = false;
					break;
				}
			}
		}
		
		if (allOk) {
			AllOk();
			// Points and crumbles are given once: after allOk the fields are read-only and neither
			// the button, Return nor a focus move evaluates again.
			StatsManager.Instance.crumbles += questionParameters.crumbleValue;
			StatsManager.Instance.score += points;
			StatsManager.Instance.AddToAnsweredQuestionsList(gameObject.name);
			
			Invoke("Disable", 1);
			
			if (questionParameters.scriptWithMethodToInvoke != null) {
				questionParameters.scriptWithMethodToInvoke.Invoke(questionParameters.methodToInvoke, 1f);
			}
		}
		
	}
	
	private void FocusNextControl() {
	}
	
	private float evaluationAlpha;
	
	/// <summary>
	/// Marks which field shows the ok or wrong mark, plays the matching beep at the world origin,
	/// and then checks the whole window again.
	/// </summary>
	private void EvaluateTextInput(int index) {
		evaluatedTextInputIndex = index;
		evaluationAlpha = 2;
		if (textInputs[evaluatedTextInputIndex] == guiWindowContent.items[evaluatedTextInputIndex].text) {
			AudioSource.PlayClipAtPoint(okBeep, Vector3.zero);
		} else {
			AudioSource.PlayClipAtPoint(wrongBeep, Vector3.zero);
		}	

		GlobalEvaluate();
	}
	
	/// <summary>
	/// Window size is a fraction of a 1024x768 reference: size (0.5, 0.5) gives 512x384, centred on
	/// screen and then scaled around the screen centre by Screen.width/1024 times _scale times
	/// scale, so a 2048-wide screen doubles it.
	/// </summary>
	private void MessageGUI(string style) {
		
		GUI.skin = guiSkin;
		
		GUI.color = new Color(dimColor.r, dimColor.g, dimColor.b, _scale * dimColor.a);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), whiteTexture);
		
		GUI.color = new Color(1, 1, 1, _scale);
		
		float _scaleRatio = Screen.width/1024f;
		Vector2 windowSize = new Vector2(1024 * guiWindowContent.size.x, 768 * guiWindowContent.size.y);		
		_rect = new Rect((Screen.width - windowSize.x) * 0.5f, (Screen.height - windowSize.y) * 0.5f, windowSize.x, windowSize.y);
		
		_rect.x += offset.x;
		_rect.y += offset.y;
		
		// Keeps the scale factor above zero so the GUI matrix stays invertible during the shrink.
		_scale = Mathf.Max(_scale, 0.001f);
		GUIUtility.ScaleAroundPivot(Vector2.one * _scaleRatio * _scale * scale, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		
		GUI.Label(_rect, string.Empty, style);

		_canvasRect = new Rect(_rect.x + _rect.width * margin.left, 
		                                _rect.y + _rect.height * margin.top, 
		                                _rect.width - (_rect.width * margin.right + _rect.width * margin.left), 
		                                _rect.height - (_rect.height * margin.bottom + _rect.height * margin.top));
		
		GUILayout.BeginArea(_canvasRect);
		if (guiWindowContent != null) {
			GUIContentList();
		}
		GUILayout.EndArea();

		Event currentEvent = Event.current;
		if (userCanDisable && currentEvent.isKey && currentEvent.keyCode == KeyCode.Space) {
			// Repeated Space events during the shrink do not restart it.
			if (!disabling && windowEnabled) {
				Disable();
			}
		}
	}

	
	/// <summary>
	/// Slides the panel up from the bottom: y = screen height − h + (1 − _scale)·h, so at _scale 0
	/// its top edge sits at the screen bottom and at 1 it is fully visible. It has no dimming, no
	/// extra zoom and no Space dismissal.
	/// </summary>
	private void AlertGUI() {
		float _scaleRatio = Screen.width/1024f;
		
		Vector2 windowSize = new Vector2(1024 * guiWindowContent.size.x, 768 * guiWindowContent.size.y);		
		
		_rect = new Rect((Screen.width - windowSize.x) * 0.5f, Screen.height - windowSize.y + (1 - _scale) * windowSize.y, windowSize.x, windowSize.y);

		GUI.skin = guiSkin;

		GUIUtility.ScaleAroundPivot(Vector2.one * _scaleRatio, new Vector2(Screen.width * 0.5f, Screen.height));
		
		GUI.color = Color.yellow;
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.8f);
		GUI.Label(_rect, string.Empty, "alert");
		
		Rect _canvasRect = new Rect(_rect.x + _rect.width * margin.left, 
		                                _rect.y + _rect.height * margin.top, 
		                                _rect.width - (_rect.width * margin.right + _rect.width * margin.left), 
		                                _rect.height - (_rect.height * margin.bottom + _rect.height * margin.top));
		GUI.color = Color.white;
		GUILayout.BeginArea(_canvasRect);
		if (guiWindowContent != null) {
			GUIContentList();
		}
		GUILayout.EndArea();
	}

	public void GUIContentList() {
		// Read before drawing, so it is the focus left by the previous GUI pass.
		string nextControl = GUI.GetNameOfFocusedControl();
		
		GUILayout.BeginVertical();
		{
			// The flexible spaces around the items centre them vertically in the canvas.
			GUILayout.FlexibleSpace();
			for (int n=0; n<guiWindowContent.items.Count; n++) {
				DoGUIForItem(guiWindowContent.items[n], n);
			}
			GUILayout.FlexibleSpace();
		}
		GUILayout.EndVertical();
		
		if (enabling) {
			// While the window grows, focus keeps going to the first text input.
			GUI.FocusControl("TextInput" + firstTextInputIndex);
		}
		
		// With nothing focused, the first TextInput item gets focus; the loop ends because
		// textInputsCount > 0 means one exists.
		if (nextControl == string.Empty) {
			if (textInputsCount > 0) {
				currentTextInputIndex = 0;
				while (guiWindowContent.items[currentTextInputIndex].type != ContentItem.Types.TextInput) {
					currentTextInputIndex++;
				}
				GUI.FocusControl("TextInput" + currentTextInputIndex);
				previousTextInputIndex = currentTextInputIndex;
			}
		} else {
			// Any focused control is taken to be "TextInput" followed by an index.
			int newInput = int.Parse(nextControl.Substring(9));
			// When focus moves from field 2 to 4, previous becomes 2 and current 4, so field 2 is
			// evaluated; on the next pass previous becomes 4 too, so the check runs once.
			if (newInput != previousTextInputIndex) {
				previousTextInputIndex = currentTextInputIndex;
				currentTextInputIndex = newInput;
			}
		}
		
		// Only allow evaluation if there is a text input and the index changed
		if (evaluateInputs && !allOk && currentTextInputIndex != previousTextInputIndex && previousTextInputIndex > -1) {
			EvaluateTextInput(previousTextInputIndex);
		}
		
		Event currentEvent = Event.current;
		// Return checks the focused field at once, without waiting for focus to move.
		if (evaluateInputs && !allOk && currentEvent.isKey && currentEvent.keyCode == KeyCode.Return) {
			if (GUI.GetNameOfFocusedControl().StartsWith("TextInput")) {
				EvaluateTextInput(int.Parse(GUI.GetNameOfFocusedControl().Substring(9)));
			}
		}
	}
	

	
	protected virtual void OnGUI() {
		if (windowEnabled || debug) {
			
			// debug draws the window at full size even when it is not enabled.
			if (debug) {
				_scale = 1;
			}
			
			switch (type) {
				case Types.Message:
					MessageGUI("box");
					break;
				case Types.Alert:
					AlertGUI();
					break;
				case Types.Ballon:
					MessageGUI("ballon");
					break;
			}
		}
	}
}
