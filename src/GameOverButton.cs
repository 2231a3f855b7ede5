/*
 * Loads the Start scene on click, without the progress reset that EndButton does.
 */
using UnityEngine;

public class GameOverButton : MonoBehaviour {

	void OnClick()
    {
        Application.LoadLevel("Start");
    }
}
