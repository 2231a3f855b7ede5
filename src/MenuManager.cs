/*
 * Slides a side panel in and out with the M key, keeping a flag for which way it is. Sliding in
 * also closes any open GUIWindow. Quit loads scene index 0.
 */
using UnityEngine;



public class MenuManager : MonoBehaviour {

	public Animation sidePanel;

    bool sidePanelIn = false;
    bool inTransition = false;


    void Update(){
        GetKeyboardInput();
    }

    public void Quit()
    {
        Application.LoadLevel(0);
    }

    #region ANIMATE IN/OUT THE SIDE MENU
    void SlidePanelIn()
	{
		// Flips the same flags as the M handler and closes the open window the same way, but plays
		// no animation.
		if(!sidePanelIn) {
            inTransition = true;
            sidePanelIn = true;

			if(GUIWindow.currentWindow != null) {
				GUIWindow.currentWindow.Disable();
			}
        }
        else
        {
            inTransition = true;
            sidePanelIn = false;
        }
    }


    #endregion

    #region KEYBOARD SHORTCUTS
    private void GetKeyboardInput()
    {

        // One toggle per press of M, and none while the panel is still moving.
        if (Input.GetKeyDown(KeyCode.M) && !sidePanel.isPlaying) {
			// The first press plays SidePanelIn, and the next press plays SidePanelOut.
			if(!sidePanelIn) {
				inTransition = true;
            	sidePanel.Play("SidePanelIn");
            	sidePanelIn = true;
            	
				if(GUIWindow.currentWindow != null) {
					GUIWindow.currentWindow.Disable();
				}
			}
			else {
                inTransition = true;
				sidePanel.Play("SidePanelOut");
				sidePanelIn = false;
			}
		}
    }
    #endregion
}
