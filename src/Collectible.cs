/*
 * On pickup, deactivates the object, flags its cloneData entry by id in the spawner, has the
 * spawner store those flags and spawns pickupSFX.
 */
using UnityEngine;

public class Collectible : MonoBehaviour
{
	public GameObject pickupSFX;
	
	[System.NonSerialized]
	public CollectibleSpawner collectibleSpawner;
	
	[HideInInspector]
	public int id;
	
	public void GetPickedUp()
	{
		
    	gameObject.SetActiveRecursively(false);
		collectibleSpawner.cloneData[id].pickedUp = true;
		collectibleSpawner.StorePickedUpObjectStates();
		Instantiate(pickupSFX,transform.position,Quaternion.identity);
	}
}
