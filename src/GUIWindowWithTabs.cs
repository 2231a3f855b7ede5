/*
 * Draws a modal tabbed window with immediate-mode GUI. Enable closes any current GUIWindow,
 * activates the object, suspends roach input and starts a 0.25 s grow. Disable runs when Space is
 * released or the window's button is pressed, and starts a 0.2 s shrink that ends drawing and
 * restores input. Both coroutines drive _scale, which OnGUI uses to fade the dimmed backdrop and
 * the window and to scale them about the screen centre. The selected tab's GUIWindowContent sets
 * the window size as a fraction of a 1024x768 layout and supplies the items that DoGUIForItem
 * renders inside a scroll view.
 */
using UnityEngine;
using System.Collections;
using System;

public class GUIWindowWithTabs : MonoBehaviour
{
	[Serializable]
	public class Tab
	{
		public string tabName;
		public GUIWindowContent guiWindowContent;
	}
	
	public Tab[] tabs;
	public GUISkin guiSkin;
	public Vector2 offset = Vector2.zero;
	
	[Serializable]
	public class ContentOffset
	{
		public float left  = 0.1f;
		public float right = 0.1f;
		public float top   = 0.05f;
		public float bottom= 0.05f;
	}
	
	public ContentOffset margin;
	public AudioClip appearSFX;
	
	public bool debug = false;

	
	private float startTime;
	private float _scale = 0;
	public float scale = 1;
	
	/// <summary>
	/// windowEnabled stays true from the start of the grow to the end of the shrink, and OnGUI
	/// draws only while it, or debug, is set.
	/// </summary>
	protected bool windowEnabled = false;
	protected bool enabling = false;
	protected bool disabling = false;
	
	protected Rect _rect;
	protected Rect _canvasRect;
	
	private static Texture2D _whiteTexture;
	
	private float evaluationAlpha;
	
	/// <summary>
	/// Shared by all instances through the static field and tinted with GUI.color to paint the
	/// full-screen dim.
	/// </summary>
	private Texture2D whiteTexture
	{
		get
		{
			if (_whiteTexture == null)
			{
				_whiteTexture = new Texture2D(1,1);
				_whiteTexture.SetPixel(0,0,Color.white);
				_whiteTexture.Apply();
			}
			return _whiteTexture;
		}
	}
	
	protected Color dimColor
	{
		get
		{
			return Color.black*0.5f;
		}
	}
	
	public void Enable()
	{	
		// Closes the current GUIWindow first, so only one window is open at a time; no longer
		// current, its shrink leaves the roach to this window.
		if (GUIWindow.currentWindow != null)
		{
			GUIWindow.currentWindow.Disable();
			GUIWindow.currentWindow = null;
		}
		
		gameObject.SetActive(true);
		
		if (appearSFX != null)
		{
			AudioSource.PlayClipAtPoint(appearSFX,transform.position);
		}
		
		// A shrink still running must be stopped here, or it would later clear windowEnabled and
		// Roach.suspendInput while this window is open.
		StopAllCoroutines();
		StartCoroutine(GrowCoroutine());
		
		Roach.suspendInput = true;
	}
	
	void Update ()
	{
		if (Input.GetKeyUp(KeyCode.Space))
		{
			Disable();
		}
	}
	
	public void Disable()
	{
		// Stops a grow midway and drops pending Invoke calls on this component, so neither runs
		// after the shrink.
		StopAllCoroutines();
		CancelInvoke();
		StartCoroutine(ShrinkCoroutine());
	}
	
	IEnumerator GrowCoroutine()
	{
		startTime   = Time.time;
		float t = 0.0f;
		
		windowEnabled = true;
		enabling = true;
		
		while (t < 0.25f)
		{
			t = Time.time - startTime;
			// The ease-in-out curve is flat at both ends and gives 0.5 halfway, at t = 0.125; t
			// can overshoot 0.25, so _scale is pinned to 1 after the loop.
			_scale = AnimationCurve.EaseInOut(0.0f, 0.0f, 0.25f, 1f).Evaluate(t);
            yield return new WaitForSeconds(1/60f);
		}
		
		enabling = false;
		_scale = 1;
	}
	
	IEnumerator ShrinkCoroutine()
	{
		startTime   = Time.time;
		float t = 0.0f;

		disabling = true;
		
		while (t < 0.2f)
		{
			t = Time.time - startTime;
			_scale = AnimationCurve.EaseInOut(0.0f, 1f, 0.2f, 0.0f).Evaluate(t);
            yield return new WaitForSeconds(1/60f);
		}
		
		_scale = 0;
		windowEnabled = false;
		Roach.suspendInput = false;
		
		disabling = false;
	}
	
		
	/// <summary>
	/// Maps one ContentItem to one GUILayout call; Begin and End items must pair up in the list,
	/// and width -1 means natural or flexible size rather than fixed pixels.
	/// </summary>
	public void DoGUIForItem(ContentItem item, int index)
	{
		switch (item.type)
		{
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
			if (item.width == -1)
			{
				GUILayout.FlexibleSpace();
			}
			else
			{
				GUILayout.Space(item.width);
			}
			break;
			
		case ContentItem.Types.Label:
			if (item.width == -1)
			{
				GUILayout.Label(item.text,item.controlStyle.ToString());
			}
			else
			{
				GUILayout.Label(item.text,item.controlStyle.ToString(), GUILayout.Width(item.width));
				
			}
			break;
		case ContentItem.Types.Image:
				if (item.width == -1)
				{
					GUILayout.Label(item.image);
				}
				else
				{
					GUILayout.Label(item.image,"imageView", GUILayout.Width(item.width));
				}
				break;
		case ContentItem.Types.TextInput:

			break;
		}
	}
	
	// gui methods
	public void GUIContentList()
	{
		// Flexible spaces above and below centre the items vertically when they are shorter than
		// the scroll view.
		GUILayout.BeginVertical();
		{
			GUILayout.FlexibleSpace();
			for (int i=0; i<tabs[currentTabIndex].guiWindowContent.items.Count; i++)
			{
				DoGUIForItem(tabs[currentTabIndex].guiWindowContent.items[i], i);
			}
			GUILayout.FlexibleSpace();
		}
		GUILayout.EndVertical();
	}
	
	/// <summary>
	/// Rebuilt on each call in tabs order, so the toolbar index maps straight back to tabs.
	/// </summary>
	private string[] tabNames 
	{
		get 
		{
			string[] n = new string[tabs.Length];
			
			int j = 0;
			foreach (Tab t in tabs)
			{
				n[j] = t.tabName;
				j++;
			}
			
			return n;
		}
	}
	
	int currentTabIndex = 0;
	
	Vector2 scrollPosition = Vector2.zero;
	
	void MessageGUI(string style)
	{
		GUI.skin = guiSkin;
		
		// darken background
		GUI.color = new Color(dimColor.r,dimColor.g,dimColor.b,(_scale*(dimColor.a)));
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),whiteTexture);
		
		GUI.color = new Color(1f,1f,1f,_scale);
		// compute proper size
		float cs = Screen.width/1024f;
		// cs fits the 1024-wide layout to the screen, e.g. 1.25 on a 1280-wide screen; size
		// fractions of (0.5, 0.5) give a 512x384 window, centred and then moved by offset.
		Vector2 size = new Vector2(1024*tabs[currentTabIndex].guiWindowContent.size.x,768*tabs[currentTabIndex].guiWindowContent.size.y);
		// set general rect
		_rect = new Rect((Screen.width - size.x)*0.5f,(Screen.height - size.y)*0.5f,size.x,size.y);
		
		_rect.x += offset.x;
		_rect.y += offset.y;
		
		// scale
		_scale = Mathf.Max(_scale,0.001f);
		// The floor of 0.001 keeps the GUI matrix from collapsing to zero scale at the ends of the
		// animation.
		GUIUtility.ScaleAroundPivot(Vector2.one*cs*(_scale)*scale,new Vector2(Screen.width*0.5f,Screen.height*0.5f));
		int previousTabIndex = currentTabIndex;
		// The toolbar sits 35 px above the window top, inset 10 px on each side; changing tabs
		// resets the scroll to the top.
		currentTabIndex = GUI.Toolbar(new Rect(_rect.x + 10,_rect.y - 35,_rect.width-20,50),currentTabIndex,tabNames,"tab");
		
		if (previousTabIndex != currentTabIndex)
		{
			scrollPosition = Vector2.zero;
		}
		
		GUI.Label(_rect,string.Empty,style);
		
		// set content
		_canvasRect = new Rect(_rect.x + _rect.width*margin.left, _rect.y + _rect.height*margin.top,
		                    _rect.width - (_rect.width*margin.right + _rect.width*margin.left), _rect.height - (_rect.height*margin.bottom + _rect.height*margin.top));
		
		// E.g. a 512-wide window with 0.1 side margins gives a canvas 409.6 wide, starting 51.2 px
		// in.
		GUILayout.BeginArea(_canvasRect);
		{
			scrollPosition = GUILayout.BeginScrollView(scrollPosition);
			{
				if (tabs[currentTabIndex].guiWindowContent != null)	GUIContentList();
			}
			GUILayout.EndScrollView();
			
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (GUILayout.Button("Cerrar"))
			{
				Disable();
			}
			GUILayout.EndHorizontal();
		}
		GUILayout.EndArea();
	
	}
	
	protected virtual void OnGUI()
	{
		if (windowEnabled || debug)
		{
			if (debug)
			{
				_scale = 1;
			}
			
			MessageGUI("box");
		}
	}
}
