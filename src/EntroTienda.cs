/*
 * Charges 30 crumbles on the first Player entry, guarded by the static TiendaAlerta.EnteredStore,
 * then deactivates its own object 3 seconds later through Invoke.
 */
using UnityEngine;

public class EntroTienda : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player") && !TiendaAlerta.EnteredStore)
		{
			StatsManager.Instance.gameProgress.maxCrunbles -= 30;
			StatsManager.Instance.crumbles -= 30;
			TiendaAlerta.EnteredStore = true;
			Invoke("Deactivate",3);
		}
	}

	void Deactivate()
	{
		gameObject.SetActive(false);
	}
}
