/*
 * Writes the score to the label once, in Start; later score changes are not shown.
 */
using UnityEngine;

public class EndScoreLabel : MonoBehaviour {

	UILabel _myLabel;

	void Start () {
		_myLabel = GetComponent<UILabel>();
		_myLabel.text = StatsManager.Instance.score.ToString();
	}
}
