using UnityEngine;

public class ResetPrefabs : MonoBehaviour {
	
	void Awake()
	{
	}

	// Update is called once per frame
	void Update () {
	
	}
}
