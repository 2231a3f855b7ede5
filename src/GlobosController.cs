/*
 * Runs the shooting minigame: the space key or a quick mouse swipe fires one bullet at a time
 * toward the shaking crosshair, and aiming past a screen edge pans the store object. Start marks
 * PlayedDarts and sets StatsManager.maxDarts, which each shot then updates to the remaining count.
 * Update flies the live bullet. When none is in flight and none remain, Update invokes
 * methodToInvoke after 0.5 s and deactivates the object. OnGUI draws the crosshair at the same
 * shaken point the shots aim through.
 */
using UnityEngine;

public class GlobosController : MonoBehaviour {
	
	public Texture crosshairTexture;
	public Texture salirButton;
	public GameObject store;
	public GameObject bulletPrefab;
	public AudioClip shotAudioClip;
	public int bulletCount;
	public SceneManager sceneManager;
	/// <summary>
	/// bullet is the one in flight, or null when there is none, and every new shot requires it to
	/// be null.
	/// </summary>
	public MonoBehaviour scriptWithMethodToInvoke;	public string methodToInvoke;	private GameObject bullet;
	private float bulletStartTime;
	private Vector2 crosshairPos;
	private Vector3 newStorePos;
	private Vector3 bulletStartPos;
	private Vector3 bulletEndPos;
	/// <summary>
	/// shake eases toward shakeOffset, which Update picks again every 0.25 s; curve adds height
	/// during flight, 0 at both ends and 5 at the midpoint.
	/// </summary>
	private Vector2 shake;private float shakeUpdate;	private Vector2 shakeOffset;	public AnimationCurve curve = new AnimationCurve(		new Keyframe(0, 0, 0, 5),		new Keyframe(0.5f, 5),		new Keyframe(1, 0, -50, 0)	);
	
	private float startTime;private Vector2 StartPos;private Vector2 EndPos;private float Distance;
	
	private void Start() {
		crosshairPos = new Vector2(Screen.width / 2, Screen.height / 2);
		newStorePos = store.transform.position;
		// Flights start from the prefab's own position, not from where Instantiate places the
		// bullet.
		bulletStartPos = bulletPrefab.transform.position;

		StatsManager.Instance.CountDarts();
		StatsManager.Instance.maxDarts = bulletCount;
		EndFiesta.PlayedDarts = true;
	}	
	
	private void OnDestroy() {
		StatsManager.Instance.CountCrumbles();
	}
	
	private void Update() {
		
		GetKeyboardInput();
		
		if(bullet != null) {
			// Scaled by 1.5, so t reaches 1 after about 0.67 s; at t = 0.5 the bullet is halfway
			// along and 5 units up.
			float time = (Time.time - bulletStartTime) * 1.5f;
			bullet.transform.position = Vector3.Lerp(bulletStartPos, bulletEndPos, time) + new Vector3(0, curve.Evaluate(time), 0);
			bullet.transform.Rotate(0, 0, 10f);
			if(time > 1) {
				Destroy(bullet);
				
			}
		}
		
		// Runs only once, because deactivating the object stops Update.
		if(bullet == null && bulletCount == 0) {
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0.5f);
			gameObject.SetActive(false);
		}
				shakeUpdate += Time.deltaTime;
		shake = Vector2.Lerp(shake, shakeOffset, Time.deltaTime * 1f);
		
		if(shakeUpdate > 0.25f) {
			// Integer Random.Range excludes its upper bound, so each axis gets -200, -100, 0 or
			// 100 pixels.
			shakeOffset = new Vector2(Random.Range(-2, 2) * 100, Random.Range(-2, 2) * 100);
			shakeUpdate = 0;
		}
	}
	
	public void SetBulletCount(int count) {
		bulletCount = count;
	}	
	
	
	private void Swipe(){
		if(Input.GetMouseButtonDown(0))
		{
			StartPos =Input.mousePosition;
			startTime = Time.time;
			
		}
		
		if(Input.GetMouseButton(0))
		{
			crosshairPos = Input.mousePosition;
			// While the button is held the crosshair follows the mouse; in the middle band the two
			// 500 px/s nudges cancel, past 75% of the width the store pans left 0.5 per frame, and
			// below 25% it pans right.
			if (crosshairPos.x < Screen.width * 0.75f) {
				crosshairPos.x += 500 * Time.deltaTime;
			} else {
				newStorePos += new Vector3(-0.5f, 0, 0);
			}
			if (crosshairPos.x > Screen.width * 0.25f) {
				crosshairPos.x -= 500 * Time.deltaTime;
			} else {
				newStorePos += new Vector3(0.5f, 0, 0);
			}
		}

		if(Input.GetMouseButtonUp(0))
		{
			if(bullet == null && bulletCount > 0)
			{
				EndPos = Input.mousePosition;
				Distance = Vector2.Distance(StartPos, EndPos);
				// A shot needs a press shorter than 0.5 s that moved more than 1 pixel; a slow
				// drag only aims.
				if(Time.time - startTime < 0.5f && Mathf.Abs(Distance) > 1)
				{
					crosshairPos = Input.mousePosition;
					bulletStartTime = Time.time;
					bullet = Instantiate(bulletPrefab, transform.position, Quaternion.identity) as GameObject;
					bullet.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
					// Aims where OnGUI draws the crosshair, shake included.
					Ray ray = Camera.main.ScreenPointToRay(new Vector2(crosshairPos.x + shake.x, (crosshairPos.y - shake.y)));
					bulletEndPos = ray.GetPoint(32f);
					AudioSource.PlayClipAtPoint(shotAudioClip, transform.position);
					bulletCount--;
					StatsManager.Instance.maxDarts = bulletCount;
				}
			}
		}
		
	}
	
	private void GetKeyboardInput() {
		
		Swipe();
		
		if(Input.GetKey(KeyCode.RightArrow)) {
			if (crosshairPos.x < Screen.width * 0.75f) {
				crosshairPos.x += 500 * Time.deltaTime;
			} else {
				newStorePos += new Vector3(-0.5f, 0, 0);
			}
		}
		if(Input.GetKey(KeyCode.LeftArrow)) {
			if (crosshairPos.x > Screen.width * 0.25f) {
				crosshairPos.x -= 500 * Time.deltaTime;
			} else {
				newStorePos += new Vector3(0.5f, 0, 0);
			}
		}
		
		if(Input.GetKey(KeyCode.UpArrow)) {
			crosshairPos.y += 500 * Time.deltaTime;
		}
		if(Input.GetKey(KeyCode.DownArrow)) {
			crosshairPos.y -= 500 * Time.deltaTime;
		}
		
		// Space fires under the same bullet and count rules as a swipe, with no timing check.
		if(Input.GetKey(KeyCode.Space) && bullet == null && bulletCount > 0) {
			bulletStartTime = Time.time;
			bullet = Instantiate(bulletPrefab, transform.position, Quaternion.identity) as GameObject;
			bullet.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
			// The crosshair has its origin at the bottom, as the mouse has, so as in the swipe shot
			// y is not flipped.
			Ray ray = Camera.main.ScreenPointToRay(new Vector2(crosshairPos.x + shake.x, crosshairPos.y - shake.y));
			bulletEndPos = ray.GetPoint(32f);
			AudioSource.PlayClipAtPoint(shotAudioClip, transform.position);
			bulletCount--;
			StatsManager.Instance.maxDarts = bulletCount;
		}
		
		// The store's x is held to -35..31 and eased toward the target with a rate of 5 ×
		// deltaTime.
		newStorePos.x = Mathf.Clamp(newStorePos.x, -35, 31);
		store.transform.position = Vector3.Lerp(store.transform.position, newStorePos, 5f * Time.deltaTime);
	}
	
	private void OnGUI() {
		int centerOffset = 64;
		// A 128 px square centred on the crosshair; y is flipped because GUI rects count from the
		// top of the screen.
		Rect rect = new Rect(crosshairPos.x + shake.x - centerOffset, Screen.height - crosshairPos.y - centerOffset + shake.y, centerOffset * 2, centerOffset * 2);
		GUI.DrawTexture(rect, crosshairTexture);
		
	}
	
}
