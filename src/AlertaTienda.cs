using UnityEngine;

public class AlertaTienda : MonoBehaviour {

	public GUIWindow CobroTienda;

	// Use this for initialization
	void Start () 
	{
		// Runs once per session: the static flag is cleared before showing the charge window, so
		// later store loads skip it.
		if(TiendaAlerta.FirstTimeInStore)
		{
			TiendaAlerta.FirstTimeInStore = false;
			CobroTienda.Enable();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
