/*
 * Opens the store door once 30 crumbles are held, until the store has been entered. The static
 * flags keep their values across scene loads; EntroTienda sets EnteredStore and AlertaTienda
 * clears FirstTimeInStore.
 */
using UnityEngine;

public class TiendaAlerta : MonoBehaviour {

	public GUIWindow NotEnoughCrumblesAlert;
	public GameObject EnoughCrumblesAlert;
	public GameObject StoreDoor;
	public static bool FirstTimeInStore = true;
	public static bool EnteredStore;

	void Start () {
		
		if(EnteredStore)
		{
			// Once the store has been entered, the door stays open and both alerts stay off
			// whatever the crumble count.
			NotEnoughCrumblesAlert.enabled = false;
			EnoughCrumblesAlert.SetActive(false);
			StoreDoor.SetActive(true);
		}
		
	}
	
	void FixedUpdate () {
	
		if(EnteredStore)
			return;

		if(StatsManager.Instance.crumbles >= 30)
		{
			// NotEnoughCrumblesAlert is switched through its component's enabled flag, and the
			// other two objects through SetActive.
			NotEnoughCrumblesAlert.enabled = false;
			EnoughCrumblesAlert.SetActive(true);
			StoreDoor.SetActive(true);
		}
		else
		{
			NotEnoughCrumblesAlert.enabled = true;
			EnoughCrumblesAlert.SetActive(false);
			StoreDoor.SetActive(false);
		}
	}


}
