/*
 * Adds ScoreTable to the shared score the first time a Player-tagged collider enters, and never
 * again after that.
 */
using UnityEngine;

public class ClueScore : MonoBehaviour {

	public int ScoreTable;
	bool FirstColl = true;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player") && FirstColl)
		{
			StatsManager.Instance.score += ScoreTable;
			FirstColl = false;
		}
	}
}
