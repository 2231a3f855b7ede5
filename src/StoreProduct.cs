/*
 * Opens a card for a store item when a crumble touches it, takes a typed answer, and marks the
 * item taken when the answer is right. Enable starts a grow animation, which hides
 * StoreController's object and turns the card on. OnGUI then draws the card at the animated scale
 * and handles input. Disable shrinks the card and shows StoreController again when it ends. scale,
 * startTime and productEnabled are shared by both coroutines and OnGUI. A taken item gets a
 * check-mark child, and any child stops more crumbles from opening the card.
 */
using UnityEngine;
using System.Collections;

public class StoreProduct : OptimizedGameObject
{
    public int id = 0;
    public Texture card;

    /// <summary>
    /// The length of itemCount chooses the card: 1 gives one field, 2 gives two, and any other
    /// length draws no field.
    /// </summary>
    public int[] itemCount;
    public int[] answer;

    public bool grabOnce = false;

    public GameObject checkPrefab;

    /// <summary>
    /// Input for one opening of the card; Enable clears all of it.
    /// </summary>
    private string[] answerStr = new string[2] { string.Empty, string.Empty };
    private string labelString = string.Empty;
    private int[] answerInt = new int[2];
    private int answerIndex = 0;

    private Color effectColor = Color.clear;
    private Texture checkTexture;
    private Rect checkTextureRect = new Rect(0, 0, 0, 0);

    private float scale = 0;
    private float startTime = 0;
    private bool productEnabled = false;
    private bool ok = false;

    #region ENABLE/DISABLE STORE PRODUCT
    /// <summary>
    /// Grow overshoots to 1.15 and settles at 1 by 1.25 s. Shrink pops up to 1.25 and then falls to
    /// 0 by 0.5 s.
    /// </summary>
    private static AnimationCurve growCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(0.25f, 1.15f), new Keyframe(0.5f, 0.9f), new Keyframe(0.75f, 1.05f), new Keyframe(1.0f, 0.975f), new Keyframe(1.25f, 1.0f));
    private static AnimationCurve shrinkCurve = new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.25f, 1.25f), new Keyframe(0.5f, 0.0f));

    void OnTriggerEnter(Collider other)
    {
        // Any child counts, the check mark included.
        bool crumbleOccupied = transform.childCount > 0 ? true : false;

        // The crumble is used up only when it actually opens the card.
        if ((other.CompareTag("Crumble") && !crumbleOccupied) && !StatsManager.Instance.TakenStoreProductState(id))
        {
            Destroy(other.gameObject);
            Enable();
        }
    }

    void Start()
    {
        if (StatsManager.Instance.TakenStoreProductState(id))
        {
            AddCheckMark();
        }
    }

    public void Enable()
    {
        // Stops a running grow or shrink, so two coroutines never write scale at once.
        StopAllCoroutines();
        StartCoroutine(GrowCoroutine());
        AudioSource.PlayClipAtPoint(StoreController.Instance.productHitAudioClip, StoreController.Instance.transform.position);

        answerStr = new string[2] { string.Empty, string.Empty };
        labelString = string.Empty;
        answerInt = new int[2];
        answerIndex = 0;
    }

    public void Disable()
    {
        StopAllCoroutines();
        StartCoroutine(ShrinkCoroutine());
    }

    IEnumerator GrowCoroutine()
    {
        startTime = Time.time;
        float t = 0.0f;
        productEnabled = true;

        StoreController.Instance.gameObject.SetActive(false);

        // t is tested before it is updated, so the last pass may evaluate past the final key.
        // scale is then pinned to exactly 1.
        while (t < growCurve.keys[growCurve.keys.Length - 1].time)
        {
            t = Time.time - startTime;
            scale = growCurve.Evaluate(t);
            yield return new WaitForSeconds(1/60f);
        }

        scale = 1;
    }

    IEnumerator ShrinkCoroutine()
    {
        startTime = Time.time;
        float t = 0.0f;

        while (t < shrinkCurve.keys[shrinkCurve.keys.Length - 1].time)
        {
            t = Time.time - startTime;
            scale = shrinkCurve.Evaluate(t);
            yield return new WaitForSeconds(1/60f);
        }

        scale = 0;
        productEnabled = false;
        StoreController.Instance.gameObject.SetActive(true);       
    }
    #endregion

    private void AddCheckMark()
    {
        // The taken flag is set alongside the check mark.
        GameObject checkInstance = Instantiate(checkPrefab) as GameObject;
        checkInstance.transform.parent = transform;
        checkInstance.transform.position = transform.position + new Vector3(0, 0, -0.5f);
        checkInstance.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        checkInstance.transform.localEulerAngles = new Vector3(0, 90f, 0);

        StatsManager.Instance.SetTakenStoreProductState(id, true);
    }

    private void OneAnswerGUI()
    {

    }

	void OnGUI()
    {
		if (productEnabled == false) {
			return;
		}

        if (checkTexture == null) {
			checkTexture = StoreController.Instance.checkTexture;
		}

        Vector2 center = new Vector2(Screen.width / 2, Screen.height / 2);

        // The card is 512x640 on a 1024-pixel-wide screen and grows with screen width. Example: at
        // 1920 wide the ratio is 1.875, giving 960x1200.
        Vector2 size = new Vector2(512, 640) * (Screen.width / 1024.0f);

        GUI.skin = StoreController.Instance.guiSkin;
        GUI.color = Color.white;
        
        // Keeps the scale above zero so ScaleAroundPivot never gets a zero factor. The screen ratio
        // is already in the sizes, so only the grow or shrink scale is applied here.
        scale = Mathf.Max(scale, 0.001f);
        GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), center);

        Rect rect = new Rect(center.x - (size.x / 2), center.y - (size.y / 2), size.x, size.y);

        GUI.DrawTexture(rect, card);

        float ratio = Screen.width / 1024.0f; 

        Vector2 textFieldSize = new Vector2(150 * ratio * scale, 50 * ratio * scale);

        // Field offsets are in card pixels of a 1024-wide screen, all 470 down: the single field
        // at x 185, the pair at 90 and 285.
        Rect textFieldRect = new Rect((185 * ratio) + rect.x, (470 * ratio) + rect.y, textFieldSize.x, textFieldSize.y);
        Rect textField0Rect = new Rect((90 * ratio) + rect.x, (470 * ratio) + rect.y, textFieldSize.x, textFieldSize.y);
        Rect textField1Rect = new Rect((285 * ratio) + rect.x, (470 * ratio) + rect.y, textFieldSize.x, textFieldSize.y);

        // The total sits under the single field, or lower right when there are two fields.
        Rect labelRect = itemCount.Length == 1 ? new Rect((185 * ratio) + rect.x, (530 * ratio) + rect.y, textFieldSize.x, textFieldSize.y) : new Rect((300 * ratio) + rect.x, (520 * ratio) + rect.y, textFieldSize.x, textFieldSize.y);



        // Backspace clears the shown total, not what is typed in the fields.
        if(Event.current.isKey && Event.current.keyCode == KeyCode.Backspace) {
			labelString = string.Empty;
		}

		// A grabOnce product is marked taken, once, as soon as the card is drawn, without an answer.
		if(grabOnce && !StatsManager.Instance.TakenStoreProductState(id)) {
            AddCheckMark();
		}

		switch(itemCount.Length) {
		case 1: // HALF PRODUCTS
			GUI.SetNextControlName("TextField0");
			answerStr[0] = GUI.TextField(textFieldRect, answerStr[0]);

			// Focuses the first field when nothing has focus, so typing goes there without a
			// click.
			if(GUI.GetNameOfFocusedControl() == string.Empty) {
				GUI.FocusControl("TextField0");
			}

			// Once the right answer is in, Return is not evaluated again.
			if(Event.current.isKey && Event.current.keyCode == KeyCode.Return && !ok) {
				// Text that isn't a number empties the field and sets -1, which skips showing a
				// total. The check against answer[0] still runs in finally. Example: with
				// itemCount[0] = 4, typing 3 shows 12.
				try { answerInt[0] = int.Parse(answerStr[0]); }
				catch {
					answerStr[0] = string.Empty;
					answerInt[0] = -1;
				}
				finally {
					if(answerInt[0] != -1) {
						labelString = string.Empty + answerInt[0] * itemCount[0];
					}

					// A right answer plays the ok clip, shrinks the card after 0.75 s, flashes a
					// check above the field and marks the item. ok then stops Return from being
					// checked again.
					if(answerInt[0] == answer[0]) {
						AudioSource.PlayClipAtPoint(StoreController.Instance.okAudioClip, StoreController.Instance.transform.position);
						Invoke ("Disable", 0.75f);
						effectColor = Color.white;
						checkTexture = StoreController.Instance.checkTexture;
						checkTextureRect = new Rect (textFieldRect.x, textFieldRect.y - 60, textFieldRect.width, textFieldRect.height * 3);

                        AddCheckMark();
						ok = true;
					}
					else {
						AudioSource.PlayClipAtPoint(StoreController.Instance.errorAudioClip, StoreController.Instance.transform.position);
						effectColor = Color.red;
						checkTexture = StoreController.Instance.errorTexture;
                        checkTextureRect = new Rect(textFieldRect.x, textFieldRect.y - 60, textFieldRect.width, textFieldRect.height * 3);
					}
				}
			}



			break;
		case 2: // FULL PRODUCTS 
			GUI.SetNextControlName("TextField0");
			answerStr[0] = GUI.TextField(textField0Rect, answerStr[0]);

			GUI.SetNextControlName("TextField1");
			answerStr[1] = GUI.TextField(textField1Rect, answerStr[1]);

			if(GUI.GetNameOfFocusedControl() == string.Empty) {
				GUI.FocusControl("TextField0");
			}

			if(Event.current.isKey && Event.current.keyCode == KeyCode.LeftArrow) {
				answerIndex = 0;
			}

			if(Event.current.isKey && Event.current.keyCode == KeyCode.RightArrow) {
				answerIndex = 1;
			}
	
			// Empty or non-numeric fields count as zero, so the total shown updates on every GUI
			// event.
			try { answerInt[0] = int.Parse(answerStr[0]); }
			catch { answerInt[0] = 0; }
			finally { }
			
			try { answerInt[1] = int.Parse(answerStr[1]); }
			catch { answerInt[1] = 0; }
			finally { }

			labelString = string.Empty + (answerInt[0] * itemCount[0] + answerInt[1] * itemCount[1]);

			if(Event.current.isKey && Event.current.keyCode == KeyCode.Return && !ok) {
				// The two-field card checks the total against 32 rather than against answer.
				// Example: itemCount {5, 3} with entries 4 and 4 gives 20 + 12 = 32.
				if(answerInt[0] * itemCount[0] + answerInt[1] * itemCount[1] == 32) {
					AudioSource.PlayClipAtPoint(StoreController.Instance.okAudioClip, StoreController.Instance.transform.position);
					Invoke ("Disable", 0.75f);
					effectColor = Color.white;
					checkTexture = StoreController.Instance.checkTexture;
                    checkTextureRect = new Rect(textFieldRect.x, textFieldRect.y - 60, textFieldRect.width, textFieldRect.height * 3);
					AddCheckMark();
					ok = true;
				}
				else {
					AudioSource.PlayClipAtPoint(StoreController.Instance.errorAudioClip, StoreController.Instance.transform.position);
					effectColor = Color.red;
					checkTexture = StoreController.Instance.errorTexture;
                    checkTextureRect = new Rect(textFieldRect.x, textFieldRect.y - 60, textFieldRect.width, textFieldRect.height * 3);
				}
			}
			break;
		}
		
        GUI.color = Color.white;
		GUI.Label(labelRect, labelString);
		
        // Alpha drops on every OnGUI call, which can run several times a frame, so a flash fades
        // out within about 1.3 s.
        effectColor.a = effectColor.a - Time.deltaTime * 0.75f;
        GUI.color = effectColor;
		
        GUI.DrawTexture(checkTextureRect, checkTexture);

        // Space or Escape closes the card, but only after more than a second since the last grow
        // or shrink began.
        if (productEnabled && Event.current.isKey) {

            if (Event.current.keyCode == KeyCode.Space || Event.current.keyCode == KeyCode.Escape)
            {
                if (Time.time - startTime > 1)
                {
                    Disable();
                }
            }
        }
    }
}
