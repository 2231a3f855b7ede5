/*
 * Each frame it checks whether the game should end; once it does, it shows the end camera and UI,
 * and from then on keeps Roach input suspended and the roach camera off.
 */
using UnityEngine;

public class EndFiesta : MonoBehaviour {
	
	public static bool PlayedTobogan =false;
	public static bool PlayedDarts;
	public static bool PlayedJumping;

	public GameObject EndUI;
	public GameObject EndCamera;

	public Camera RoachCamera;

	bool End = false;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {

		if(End)
		{
			Roach.suspendInput = true;
			RoachCamera.enabled = false;
			return;
		}

		// Ends when all three games are played with under 10 crumbles held, or when held plus left
		// totals under 10, e.g. 4 + 5 = 9.
		if((PlayedTobogan && PlayedDarts && PlayedJumping && StatsManager.Instance.crumbles < 10)||((StatsManager.Instance.crumbles + StatsManager.Instance.gameProgress.crumblesLeft) < 10))
		{
			End = true;
			EndCamera.SetActive(true);
			EndUI.SetActive(true);
			RoachCamera.enabled = false;
		}

	}
}
