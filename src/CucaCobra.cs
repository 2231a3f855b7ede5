/*
 * Charges the player 10 crumbles, from both the current and the max totals, and shows the alert,
 * once while the static Cucaracha.PagoPista is false.
 */
using UnityEngine;

public class CucaCobra : MonoBehaviour {
	
	public GUIWindow MyAlert;
	
	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player") && !Cucaracha.PagoPista)
		{
			StatsManager.Instance.gameProgress.maxCrunbles -= 10;
			StatsManager.Instance.crumbles -= 10;
			Cucaracha.PagoPista = true;
			MyAlert.Enable();
		}
	}
}
