/*
 * Runs the slide. While the player has more than 14 crumbles, the block and the not-enough alert
 * are hidden; otherwise they are shown, except while a slide is running. When the player enters
 * the trigger, 15 crumbles are spent, the walking roach and its camera are swapped for the slide
 * roach and slide camera, and the path starts sliding down. Reset swaps the roaches and cameras
 * back and records that the slide was played.
 */
using UnityEngine;

public class ToboganTrigger : MonoBehaviour {

	public GameObject roach;
	public GameObject roachCam;
	public GameObject roachTobogan;
	public GameObject toboganCamera;
	public Path path;
    public GUIWindow TiketMessage;
    public GameObject AlertNotEnoughCrumbles;
    public GameObject ToboganBlock;

    /// <summary>
    /// Counts how many times the trigger has fired.
    /// </summary>
    int times = 0;


    void Start(){
        roachTobogan.gameObject.SetActive(false);
    }

    void Update()
    {
        // More than 14 means at least the 15 the slide costs.
        if(StatsManager.Instance.crumbles>14)
        {
            AlertNotEnoughCrumbles.SetActive(false);
            ToboganBlock.SetActive(false);

        }else if(!path.slidingDown)
        {
            AlertNotEnoughCrumbles.SetActive(true);
            ToboganBlock.SetActive(true);

        }
    }

	void OnTriggerEnter (Collider other) {
		if(other.CompareTag("Player") && !path.slidingDown) {
            TiketMessage.Enable();
            // The trigger doesn't check the count itself: both the running total and maxCrunbles
            // drop by 15 each time it fires.
            StatsManager.Instance.gameProgress.maxCrunbles = StatsManager.Instance.gameProgress.maxCrunbles - 15;
            StatsManager.Instance.crumbles = StatsManager.Instance.crumbles - 15;
			roach.SetActive(false);
			// Translate works in the roach's own space, so this moves it 1.5 units backward while
			// it is inactive.
			roach.transform.Translate(-Vector3.fwd*1.5f);
			roachCam.SetActive(false);
			path.SlideDown();
			toboganCamera.SetActive (true);
			roachTobogan.SetActive(true);
			roachTobogan.GetComponentInChildren<RoachTobogan>().PlayAnims();
				toboganCamera.SendMessage("SlideDown");
                times++;
		}
	}

	void Reset () {
		roach.SetActive(true);
		roachCam.SetActive(true);
		roachTobogan.SetActive(false);
		toboganCamera.SetActive (false);
        EndFiesta.PlayedTobogan = true;
    }
}
