/*
 * Runs a store mini-game in which a crosshair aims thrown bullets at a scrolling store. Unless a
 * GUIWindow is open, each Update reads keyboard and mouse input. That input moves the crosshair
 * within the middle half of the screen and scrolls the store past the edges. Update also moves the
 * one live bullet along an arc to a point 32 units down the aim ray. OnGUI draws the crosshair and
 * counts taken products in StatsManager. It reopens the exit requirements every 50 seconds while
 * fewer than 7 are taken, and shows an exit button once 7 are.
 */
using UnityEngine;

public class StoreController : MonoBehaviour {
	
	public GUISkin guiSkin;
	public SceneManager sceneManager;
	
	public Texture crosshairTexture;
	public Texture errorTexture;
	public Texture checkTexture;
	public Texture salirButton;
	
	public GameObject store;
	public GameObject bulletPrefab;
	public GameObject disparador;
	
	
	private GameObject bullet;
	
	
	private Vector2 crosshairPos;
	
	private Vector3 newStorePos;
	
	private Vector3 bulletStartPos;
	private Vector3 bulletEndPos;
	private float 	bulletStartTime;
	
	/// <summary>
	/// Adds height to the bullet path over its normalised flight: 0 at the start, 5 at the midpoint
	/// and 0 at the end, which forms the arc.
	/// </summary>
	public AnimationCurve curve = new AnimationCurve(new Keyframe(0f,0f,0f,5f), new Keyframe(0.5f,5f), new Keyframe(1f,0f,-50f,0f));
	
	public GUIWindow StoreExitRequirements;
	public StoreProduct[] products;
	
	public AudioClip shotAudioClip;
	public AudioClip okAudioClip;
	public AudioClip errorAudioClip;
	public AudioClip productHitAudioClip;
	
	public GameObject sparksPrefab;
	
	/// <summary>
	/// Set to this object in Awake, so other scripts can reach it by the time their Start runs.
	/// </summary>
	public static StoreController Instance;
	
	private GUIWindow outOfCrumblesAlert;
	
	/// <summary>
	/// Timer for the exit reminder, reset each time it fires; startTime below is a separate timer
	/// for swipes.
	/// </summary>
	private float StartTime;
	
	private void Awake()
	{
		Instance = this;
		outOfCrumblesAlert = GetComponent<GUIWindow>();
		StartTime = Time.time;
	}
	
	private void Start()
	{
		crosshairPos 	= new Vector2(Screen.width / 2, Screen.height / 2);
		
		// newStorePos is the target the store eases toward; input shifts it and GetKeyboardInput
		// lerps the store to it.
		newStorePos = store.transform.position;
		
		// Bullet paths start from disparador's position, captured once here, although each bullet
		// is spawned at this object's position.
		bulletStartPos 	= disparador.transform.position;
	}
	
	private void Update()
	{
		GetKeyboardInput();
		
		if (bullet != null)
		{
			// The factor 1.5 makes a flight last about 0.67 s; 0.4 s after the shot, lerpVal is
			// 0.6.
			float lerpVal = (Time.time - bulletStartTime) * 1.5f;
			
			bullet.transform.position = Vector3.Lerp(bulletStartPos, bulletEndPos, lerpVal) + new Vector3(0f, curve.Evaluate(lerpVal), 0f);
			
			bullet.transform.Rotate(0f, 0f, 10f);
			
			if (lerpVal > 1f)
			{
				// Unity's null comparison then treats bullet as null, which allows the next shot.
				Destroy(bullet);
			}
		}
	}
	
	private int bulletCount;
	
	public void SetBulletCount(int count)
	{
		bulletCount = count;
	}
	
	private float startTime;
	
	private Vector2 StartPos;
	private Vector2 EndPos;
	
	private float Distance;
	
	/// <summary>
	/// A press records the start point and time. While held, the crosshair follows the mouse and is
	/// then nudged toward the middle. A quick release that has moved fires at the release point.
	/// </summary>
	private void Swipe()
	{
		if(Input.GetMouseButtonDown(0))
		{
			StartPos = Input.mousePosition;
			
			startTime = Time.time;
		}
		
		if(Input.GetMouseButton(0))
		{
			crosshairPos = Input.mousePosition;
			
			// In the middle half both nudges apply and cancel out. Right of 0.75 width, only the
			// leftward nudge runs and the store shifts -0.5 per frame; left of 0.25 width, the
			// opposite happens.
			if (crosshairPos.x < Screen.width * 0.75f)
			{
				crosshairPos.x += 500 * Time.deltaTime;
			}
			else
			{
				newStorePos += new Vector3(-0.5f, 0f, 0f);
			}	
			if (crosshairPos.x > Screen.width * 0.25f)
			{
				crosshairPos.x -= 500 * Time.deltaTime;
			}
			else
			{
				newStorePos += new Vector3(0.5f, 0f, 0f);
			}
		}
		
		if(Input.GetMouseButtonUp(0) && bullet == null)
		{
			EndPos = Input.mousePosition;
			
			Distance = Vector2.Distance(StartPos,EndPos); 
			
			
			// A flick counts only if it is short: a release 0.3 s after the press that moved 40
			// pixels fires, while a 0.6 s drag does not.
			if( Time.time - startTime < 0.5f)
			{
				if ( Mathf.Abs(Distance) > 1 )
				{	
					
					crosshairPos = Input.mousePosition;
			
					bulletStartTime = Time.time;
					bullet = Instantiate(bulletPrefab, transform.position, Quaternion.identity) as GameObject;
					bullet.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
					
					
					// Mouse positions have their origin at the bottom, as the crosshair has, so no y
					// flip is used here.
					Ray ray = Camera.main.ScreenPointToRay(crosshairPos);
					// The target is 32 world units from the camera along the ray through the
					// crosshair.
					bulletEndPos = ray.GetPoint(32f);
				
					AudioSource.PlayClipAtPoint(shotAudioClip, transform.position);
				}
			}
			
			
		}
		
	}
		
	private void GetKeyboardInput()
	{
		// An open GUIWindow freezes aiming, shooting and scrolling, including the store easing at
		// the end of this method.
		if(GUIWindow.currentWindow != null)
			return;
		
		Swipe();
		
		if (Input.GetKey(KeyCode.RightArrow))
		{
			// Arrows move the crosshair 500 pixels per second inside the middle half; at the edge
			// they scroll the store half a unit per frame instead.
			if (crosshairPos.x < Screen.width * 0.75f)
			{
				crosshairPos.x += 500 * Time.deltaTime;
			}
			else
			{
				newStorePos += new Vector3(-0.5f, 0f, 0f);
			}	
		}
		
		if (Input.GetKey(KeyCode.LeftArrow))
		{
			if (crosshairPos.x > Screen.width * 0.25f)
			{
				crosshairPos.x -= 500 * Time.deltaTime;
			}
			else
			{
				newStorePos += new Vector3(0.5f, 0f, 0f);
			}	
		}
		
		
		
		if (Input.GetKey(KeyCode.UpArrow))
		{
			// The crosshair y has its origin at the bottom, as mouse positions do, so Up adds.
			crosshairPos.y += 500 * Time.deltaTime;
		}
		
		if (Input.GetKey(KeyCode.DownArrow))
		{
			crosshairPos.y -= 500 * Time.deltaTime;			
		}
		
		// Holding Space fires again as soon as the previous bullet is gone.
		if (Input.GetKey(KeyCode.Space) && bullet == null)
		{
			
			
			bulletStartTime = Time.time;
			bullet = Instantiate(bulletPrefab, transform.position, Quaternion.identity) as GameObject;
			bullet.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
			
			Ray ray = Camera.main.ScreenPointToRay(crosshairPos);
			bulletEndPos = ray.GetPoint(32f);
		
			AudioSource.PlayClipAtPoint(shotAudioClip, transform.position);
			
		}
		
		// The store target stays between x -35 and 31, and each frame the store closes 5*deltaTime
		// of the gap to it.
		newStorePos.x = Mathf.Clamp(newStorePos.x, -35f, 31f);
		store.transform.position = Vector3.Lerp(store.transform.position, newStorePos, 5 * Time.deltaTime);
	}
	
	private void AllowOutOfCrublesAlertDisabling()
	{
		outOfCrumblesAlert.userCanDisable = true;	
	}
	
	void OnGUI()
	{
		int crosshairSize = 64;
		
		// GUI coordinates put y at the top, so the bottom-origin crosshair y is flipped; the
		// 128-pixel box is centred on the crosshair.
		Rect crosshairRect = new Rect(crosshairPos.x - crosshairSize, Screen.height - crosshairPos.y - crosshairSize, crosshairSize * 2, crosshairSize * 2);
		
		GUI.DrawTexture(crosshairRect, crosshairTexture);
		
		int takenProductsCount = 0;
		
		for (int i = 0; i < StatsManager.Instance.gameProgress.takenStoreProducts.Length; i++)
		{
			if(StatsManager.Instance.gameProgress.takenStoreProducts[i])
			{
				takenProductsCount = takenProductsCount + 1;
			}
		}
		
		// Every 50 s while fewer than 7 products are taken and no window is open, the requirements
		// window reopens and the timer restarts.
		if(Time.time - StartTime > 50 && takenProductsCount < 7 && GUIWindow.currentWindow == null)
		{
			StartTime = Time.time;
			StoreExitRequirements.Enable();
		}
		
		// The exit button appears once 7 products are taken, when the reminder stops.
		if(takenProductsCount >= 7)
		{	
			
			if(GUI.Button(new Rect(0, Screen.height - 60, 160, 60), salirButton, "label" ) ) 
			{
				sceneManager.ChangeScene();
			}
			
			
		}
		
		
	}
	
}
