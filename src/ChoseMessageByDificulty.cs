/*
 * Activates exactly one of the three message objects to match StatsManager.GameDificult, checked
 * once at Start, so later difficulty changes are not reflected.
 */
using UnityEngine;

public class ChoseMessageByDificulty : MonoBehaviour {

	public GameObject Facil;
	public GameObject Dificil;
	public GameObject Medio;
	// Use this for initialization
	void Start () {
		// There is no default case, so any other value leaves all three objects as the scene set
		// them.
		switch (StatsManager.GameDificult) {
				
		case StatsManager.Dificult.Facil:
				
				Facil.SetActive(true);
				Medio.SetActive(false);				
				Dificil.SetActive(false);
				break;
				
		case StatsManager.Dificult.Medio:				
				
				Facil.SetActive(false);
				Medio.SetActive(true);				
				Dificil.SetActive(false);
				break;
		case StatsManager.Dificult.Dificil:				
				
				Facil.SetActive(false);
				Medio.SetActive(false);				
				Dificil.SetActive(true);
				break;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
