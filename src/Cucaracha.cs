/*
 * Each frame until PagoPista is set, shows AlertaCon when at least 10 crumbles are held and
 * AlertaSin otherwise; after payment both stay as they are.
 */
using UnityEngine;

public class Cucaracha : MonoBehaviour {

	public GameObject AlertaSin;
	public GameObject AlertaCon;
	public static bool PagoPista = false;

	void Update () {

		if(PagoPista)
			return;

		if(StatsManager.Instance.crumbles >= 10)
		{
			AlertaSin.SetActive(false);
			AlertaCon.SetActive(true);
		}
		else
		{
			AlertaSin.SetActive(true);
			AlertaCon.SetActive(false);
		}

			}
		}
