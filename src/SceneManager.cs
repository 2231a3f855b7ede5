/*
 * Connects a scene to the level flow. On start it records this level as current, and if the player
 * came back from nextLevelName it places the Roach at the return pose. When a Player-tagged
 * collider enters its trigger, it hides the player and fades out. A second later it stores the
 * level to load, saves progress and opens the Level Loader scene. Some keys act as debug
 * shortcuts.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour {
	
	public string levelName;
	public string nextLevelName;
	public bool UseDificult = false;
	
	public Vector3 returnPosition;
	public Vector3 returnRotation;
	
	
	void Start()
	{
		// Scenes without an object named Roach skip the repositioning.
		if(GameObject.Find("Roach"))
		{
			Roach nuevaRoach = GameObject.Find("Roach").GetComponent<Roach>();
			// A match means the player just left the level this one leads to, so they are
			// returning rather than arriving fresh.
			if(StatsManager.Instance.PreviousLevelName() == nextLevelName)
			{
				nuevaRoach.transform.position = returnPosition;
				nuevaRoach.transform.eulerAngles = returnRotation;
			}
		}
		
		StatsManager.Instance.SetCurrentLevelName(levelName);
	}
	
	void OnTriggerEnter(Collider other)
	{	
		if (other.CompareTag("Player"))
		{		
			// Deactivating the player takes it out of play while the fade and the delayed load
			// run.
			other.gameObject.SetActive(false);
			//End Level
			ChangeScene();
		}
	}
	
	private void CallLevelLoader()
	{
		StatsManager.Instance.SetPreviousLevelName(levelName);
		// With UseDificult a difficulty digit is added to the name: "Level" becomes Level0 on
		// Medio, Level1 on Facil and Level2 on Dificil. Any other difficulty leaves
		// StatsManager.nextLevelName as it was.
		if(UseDificult)
		{
			switch (StatsManager.GameDificult) 
			{
			case StatsManager.Dificult.Medio:
			{
				StatsManager.nextLevelName = nextLevelName + "0";
				break;
			}
			case StatsManager.Dificult.Facil:
			{
				StatsManager.nextLevelName = nextLevelName + "1";
				break;
			}
			case StatsManager.Dificult.Dificil:
			{
				StatsManager.nextLevelName = nextLevelName + "2";
				break;
			}
			}
		}
		else
		{
			StatsManager.nextLevelName = nextLevelName;	
		}
		StatsManager.Instance.SaveGameProgress();
		Application.LoadLevel("Level Loader");
	}
	
	public void ChangeScene()
	{
		Camera.main.SendMessage("StartFadeOut", SendMessageOptions.DontRequireReceiver);
		// The one-second delay gives the fade time to play before the scene changes.
		Invoke("CallLevelLoader", 1f);
	}

	private void Update()
	{
		
		// For Debugging
		if (Input.GetKeyDown(KeyCode.R)) {
			Application.LoadLevel(levelName);
		}
		// So I can erase my progress, if I wish to
		if (Input.GetKeyDown(KeyCode.P)) {
			StatsManager.Instance.ResetGameProgress();
		}

		if (Input.GetKeyDown(KeyCode.I)) {
			StatsManager.Instance.ResetInventory();
		}
		// So I can check my fade function, if I wish to
		if (Input.GetKeyDown(KeyCode.F)) {
			Camera.main.SendMessage("StartFadeIn");
		}
	}

}
