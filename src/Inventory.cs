/*
 * Draws the inventory window as two columns: key objects two per row and store products four per
 * row. Each icon is white when its taken flag in StatsManager is set and dimmed otherwise.
 * Clicking a key object either puts back the one being held or swaps it for the clicked one. Each
 * click updates StatsManager's currentKeyObject and the taken flags together and plays a sound,
 * and picking an object up also closes the window a moment later. Store products are only shown,
 * and the Cerrar button closes the window.
 */
using UnityEngine;

public class Inventory : BaseWindow
{
    public Texture[] storeProducts;
    public Texture[] keyObjects;

    public AudioClip itemPickupAudioClip;
    public AudioClip itemDropOffAudioClip;

    #region GUI
    public override void DoGUI()
    {
        GUILayout.BeginHorizontal();

        GUILayout.BeginVertical(GUILayout.Width(canvasRect.width * 0.4f));
        GUILayout.Label(" Mis Objetos", "smallLabel");

        GUILayout.BeginHorizontal();
            int n = 0;
            for (int i = 0; i < keyObjects.Length; i++) {
			

				// A set taken flag means the object sits in the inventory. The held object
				// (currentKeyObject) has its flag cleared, so it is drawn dimmed.
				GUI.color = StatsManager.Instance.TakenKeyObjectState (i) ? Color.white : new Color (0, 0, 0, 0.25f);

				// Objects whose lock is solved are still drawn but can't be clicked. GUI.enabled
				// is reset after every button, so this never carries over to the next icon.
				if (StatsManager.Instance.SolvedKeyLocksListContains (i)) {
					GUI.enabled = false;
				}

                if (GUILayout.Button(keyObjects[i], "label", GUILayout.Width(115.5f), GUILayout.Height(104.5f))) {
					
					// Clicking the object already held returns it to the inventory and leaves
					// nothing held (-1).
					if(StatsManager.Instance.currentKeyObject == i) {
						// PUT BACK INTO THE INVENTORY
						StatsManager.Instance.currentKeyObject = -1;
						StatsManager.Instance.SetTakenKeyObjectState(i, true);
						AudioSource.PlayClipAtPoint(itemDropOffAudioClip, Vector3.zero);
					}
					else if(StatsManager.Instance.TakenKeyObjectState(i)) {
						// REMOVE FROM THE INVENTORY
						if(StatsManager.Instance.currentKeyObject > -1) {
							StatsManager.Instance.SetTakenKeyObjectState(StatsManager.Instance.currentKeyObject, true);
							StatsManager.Instance.currentKeyObject = -1;
						}
						
						StatsManager.Instance.currentKeyObject = i;
						StatsManager.Instance.SetTakenKeyObjectState(i, false);

                        // Closes the window a quarter second after the pickup.
                        Invoke("Disable", 0.25f);
						AudioSource.PlayClipAtPoint(itemPickupAudioClip, Vector3.zero);
					}

				}
                GUI.enabled = true;

                n++;
                // n counts buttons in the current row; after the second, the row is closed and a
                // new one begun. The product grid below wraps the same way after four.
                if (n > 1)
                {
                    GUILayout.EndHorizontal();
                    GUILayout.BeginHorizontal();
                    n = 0;
                }
                
            }
        GUILayout.EndHorizontal();

         GUILayout.EndVertical();
        GUILayout.BeginVertical(GUILayout.Width(canvasRect.width * 0.6f));
     
        GUI.color = Color.white;
        GUILayout.Label(" Mis Compras", "smallLabel");

        GUILayout.BeginHorizontal();
            n = 0;
			for(int i = 0; i < storeProducts.Length; i++) {
			

				GUI.color = StatsManager.Instance.TakenStoreProductState(i) ? Color.white : new Color(0, 0, 0, 0.25f);

				// The return value is ignored, and the label style makes the button a plain
				// picture.
				GUILayout.Button(storeProducts[i], "label", GUILayout.Width(105f), GUILayout.Height(95f));

				n++;
				if (n > 3)
				{
					GUILayout.EndHorizontal();
					GUILayout.BeginHorizontal();
					n = 0;
				}
            
            }
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();

		GUILayout.EndHorizontal();
		
		GUI.color = Color.white;

		GUILayout.BeginHorizontal();	
		
		GUILayout.FlexibleSpace();

        // A 100x40 button pinned to the canvas's bottom-right corner, placed outside the layout
        // flow.
        if (GUI.Button(new Rect(canvasRect.width - 100, canvasRect.height - 40, 100, 40), "Cerrar"))
        {
            Disable();
        }

		GUILayout.EndHorizontal();
	}
	#endregion
}
