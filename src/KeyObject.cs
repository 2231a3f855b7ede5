/*
 * A key item whose taken state StatsManager stores by id, so a key already taken is destroyed in
 * Awake. GetPickedUp hides the key, then schedules the inventory opening, the recording of the
 * key, its deactivation and the inventory closing.
 */
using UnityEngine;

public class KeyObject : MonoBehaviour
{
	public int id;
	public AudioClip addToInventoryAudioClip;
	
	void Awake()
	{
		if (StatsManager.Instance.TakenKeyObjectState(id))
		{
			Destroy(gameObject);
		}
	}
	
	void AddToInventory()
	{
		StatsManager.Instance.SetTakenKeyObjectState(id,true);
		AudioSource.PlayClipAtPoint(addToInventoryAudioClip,Vector3.zero);
	}
	
	void Disable()
	{
		gameObject.SetActive(false);
	}
	
	public void GetPickedUp()
	{
		GetComponentInChildren<ParticleEmitter>().emit = false;
		GetComponentInChildren<MeshRenderer>().enabled = false;
		StatsManager.Instance.inventory.Invoke("Enable",0.5f);
		// Invoke finds these methods by name, so renaming them breaks the sequence without a
		// compile error.
		Invoke("AddToInventory",1.0f);
		Invoke("Disable",1.5f);
		StatsManager.Instance.inventory.Invoke("Disable",6.0f);
	}
}
