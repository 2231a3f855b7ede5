using UnityEngine;

public class GlobosManger : MonoBehaviour {

	public GameObject AlertNotEnoughCrumbles;
	public GameObject GlobosBlock;
	public GUIWindow TiketMessage;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// 20 or more crumbs unblocks the dart game.
		if(StatsManager.Instance.crumbles > 19)
		{
			AlertNotEnoughCrumbles.SetActive(false);
			GlobosBlock.SetActive(false);
		}
		else
		{
			AlertNotEnoughCrumbles.SetActive(true);
			GlobosBlock.SetActive(true);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// Charges 20 when the player enters, as the other entrances do.
		if (!other.CompareTag("Player")) return;
		StatsManager.Instance.gameProgress.maxCrunbles -= 20;
		StatsManager.Instance.crumbles -= 20;
		TiketMessage.Enable();
	}
}
