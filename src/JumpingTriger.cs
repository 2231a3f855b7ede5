/*
 * Shows the not-enough-crumbles alert and block while 9 or fewer crumbles are held. On Player
 * entry it starts the jump: it activates JumpingRoach, moves Roach to RoachNewPos, shows the
 * ticket message and charges 10 crumbles, on every entry.
 */
using UnityEngine;

public class JumpingTriger : MonoBehaviour {
	
	public GameObject AlertNotEnoughCrumbles;
	public GameObject BrincolinBlock;

	public GameObject JumpingRoach;
	public Transform RoachNewPos;
	public Transform Roach;
	public GUIWindow TiketMessage;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Skipped while JumpingRoach is active, so the alert and block stay as they were during
		// the ride, even after the charge.
		if(JumpingRoach.activeInHierarchy)
			return;

		if(StatsManager.Instance.crumbles > 9)
		{
			AlertNotEnoughCrumbles.SetActive(false);
			BrincolinBlock.SetActive(false);
		}
		else
		{
			AlertNotEnoughCrumbles.SetActive(true);
			BrincolinBlock.SetActive(true);
		}
	}

	void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
		{
			JumpingRoach.SetActive(true);
			Roach.position = RoachNewPos.position;
			TiketMessage.Enable();
			StatsManager.Instance.gameProgress.maxCrunbles -= 10;
			StatsManager.Instance.crumbles -= 10;
        }
    }
}
