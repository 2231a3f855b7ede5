/*
 * A GUIWindow that a Crumble-tagged collider opens by entering its trigger, unless the window
 * already has a child or its product is taken. A check-mark child records the product as taken in
 * StatsManager by id. Update writes the weighted total of the text inputs into the third item from
 * the end. On Return, OnGUI grades that total against "32" and beeps; on a right answer with no
 * child yet, it adds the check mark, crumbles and score, and closes after a second.
 */
using UnityEngine;

public class StoreProductWindow : GUIWindow
{
	public int id;
	public GameObject checkPrefab;
	
	public int[] itemValues;

	void Start ()
	{
		// id -1 means no stored state; otherwise a product already taken gets its check mark back
		// on load.
		if (id != -1)
		{
			if (StatsManager.Instance.TakenStoreProductState(id))
			{
				AddCheckMark();
			}
		}
	}
	
	protected override void	OnTriggerEnter(Collider other)
	{
		// Any child counts as occupied, and the check mark added by AddCheckMark is one.
		bool crumbleOccupied = transform.childCount > 0? true : false;
		if (other.CompareTag("Crumble") && !crumbleOccupied)
		{
			if (id == -1)
			{
				Destroy(other.gameObject);
				Enable();
			}
			else if (!StatsManager.Instance.TakenStoreProductState(id))
			{

				if (textInputsCount==0)
				{
					AddCheckMark();
				}
				Destroy(other.gameObject);
				Enable();
			}
			
			
		}
	}
	
	void AddCheckMark()
	{
		GameObject go = (Instantiate(checkPrefab) as GameObject);
		go.transform.parent = transform;
		go.transform.position = transform.position - new Vector3(0,0,0.5f);
		go.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
		go.transform.localEulerAngles = new Vector3(0,90,0);
		StatsManager.Instance.SetTakenStoreProductState(id,true);
	}
	
	protected override void AllOk()
	{
		AddCheckMark();
	}
	
	void Update()
	{
		int index = 0;
		int totalValue = 0;
		if (itemValues.Length==0)
		{
			return;
		}
		// index counts only TextInput items, so itemValues pairs with the inputs in order; e.g.
		// inputs "3" and "x" with values 5 and 2 give 15 + 0 = 15, since an unparsable entry
		// counts as 0.
		for (int i=0; i<guiWindowContent.items.Count; i++)
		{
			if ((guiWindowContent.items[i].type == ContentItem.Types.TextInput))
			{
				int value = 0;
				try
				{
					value = int.Parse(textInputs[i]);
				}
				catch
				{}
				
				totalValue += value * itemValues[index];
				index++;
			}
		}
		
		// The total goes into the third item from the end, the one the grade compares with "32".
		guiWindowContent.items[guiWindowContent.items.Count-3].text = totalValue.ToString();
		
	}

	
	private float globalEvaluationAlpha = 0;
	protected override void OnGUI()
	{
		base.OnGUI();
		if (windowEnabled || debug)
		{
			if (!evaluateInputs)
			{
				GUI.skin = guiSkin;
				Event e = Event.current;
				GUI.color = new Color(1,1,1,globalEvaluationAlpha);
				// Return sets this to 2, and it drops by deltaTime on each OnGUI call, fading the
				// grade icon.
				globalEvaluationAlpha -= Time.deltaTime;
				Rect r = new Rect(_canvasRect.x + _canvasRect.width - 50,_canvasRect.y + _canvasRect.height - 50,50,50);
				r = new Rect(r.x + r.width - r.height,r.y,r.height,r.height);
				GUI.Label(r,string.Empty,(guiWindowContent.items[guiWindowContent.items.Count - 3].text == "32")?"ok":"wrong");
				GUI.color = Color.white;
				if (e.isKey && e.keyCode == KeyCode.Return)
				{
					globalEvaluationAlpha = 2f;
					if (guiWindowContent.items[guiWindowContent.items.Count - 3].text == "32")
					{
						AudioSource.PlayClipAtPoint(okBeep,Vector3.zero);
					}
					else
					{
						AudioSource.PlayClipAtPoint(wrongBeep,Vector3.zero);
					}
					
					// The check mark, a child, shows the counter is done, so a later Return pays no more.
					if (guiWindowContent.items[guiWindowContent.items.Count - 3].text == "32" && transform.childCount == 0)
					{
						AddCheckMark();
					
						StatsManager.Instance.crumbles += questionParameters.crumbleValue;
						StatsManager.Instance.score += questionParameters.pointValue;
						Invoke("Disable",1.0f);
					}
				}
			}
		}
	}
}
