/*
 * Spawns one copy of the Collectible prefab for each cloneData entry and parents the copies under
 * this object. Each entry's picked-up flag is kept in StatsManager, keyed by this GameObject's
 * name. Start first loads the saved flags into cloneData, then writes them back, then builds the
 * clones, so clones already taken start inactive. Each clone is given this spawner and its list
 * index as id, which links a Collectible back to its cloneData entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectibleSpawner : MonoBehaviour 
{
    [System.Serializable]
    public class CloneData
    {
        public Vector3 position;
        public Vector3 rotation;
        public bool pickedUp;
    }

    public int id;
	public Collectible objectToClone;
	public List<CloneData> cloneData = new List<CloneData>();    
	public bool respawnIfOutOfCrumbles;
	public float cloneScale = 1f;
	
	/// <summary>
	/// Holds the spawned instances in cloneData order, so clones[x], cloneData[x] and the clone's
	/// id all refer to the same item.
	/// </summary>
	protected List<GameObject> clones = new List<GameObject>();
	
	void RetrievePickedUpObjectStates()
	{
	    // A null result means nothing is stored for this name yet, so the serialized flags are
	    // kept. The saved array is read against cloneData by index, so it must not be longer than
	    // the list.
	    bool[] temp = StatsManager.Instance.TakenCrumblesStatesFor(gameObject.name);
	    if(temp != null)
	    {
	        for(int i = 0; i < temp.Length; i++)
	        {
	            cloneData[i].pickedUp = temp[i];
	        }
	        
	        // When respawning is on and the player is out of crumbles, saved state is read and then
	        // cleared so every crumb comes back.
	        if(respawnIfOutOfCrumbles && StatsManager.Instance.outOfCrumbles)
	        {
	            StatsManager.Instance.outOfCrumbles = false;
	            for(int i = 0; i < temp.Length; i++)
	            {
	               cloneData[i].pickedUp = false;
	            }
	        }
	    }
	}
	
	public void StorePickedUpObjectStates()
	{
	    bool[] temp = new bool[cloneData.Count];
	    for(int i = 0; i < cloneData.Count; i++)
	    {
	        temp[i] = cloneData[i].pickedUp;
	    }
	    StatsManager.Instance.SetTakenCrumblesStateFor(gameObject.name, temp);
	}
	
	void Start()
	{
	    RetrievePickedUpObjectStates();
	    StorePickedUpObjectStates();
	    CreateClones(cloneScale);
	}
	
	protected void DestroyClones()
	{
	    // Children are removed first, which includes the clones parented by CreateClones; the
	    // second loop then empties the list. DestroyImmediate lowers childCount at once, which is
	    // what lets this while loop end.
	    while(transform.childCount > 0)
	    	DestroyImmediate(transform.GetChild(0).gameObject);
	    
	    while(clones.Count > 0)
	    {
	        GameObject go = clones[0];
	        clones.RemoveAt(0);
	        DestroyImmediate(go);
	    }
	}
	
	public virtual void UpdateTransforms()
	{
	    for(int i = 0; i < cloneData.Count; i++)
	    {
	        // Assumes child i is the clone for cloneData[i], which holds when the only children
	        // are those made by CreateClones.
	        transform.GetChild(i).transform.position = cloneData[i].position;
	        transform.GetChild(i).transform.rotation = Quaternion.Euler(cloneData[i].rotation);
	    }
	}
	
	public void CreateClones(float scale)
	{
	    // Clearing first lets this be called again, for example with a new scale, without leaving
	    // duplicates behind.
	    DestroyClones();
	    
	    if(objectToClone != null)
	    {
		    for(int x = 0; x < cloneData.Count; x++)
			{
			   	GameObject c = Instantiate(objectToClone.gameObject, cloneData[x].position, 
			   	                                    Quaternion.Euler(cloneData[x].rotation)) as GameObject;
			   	c.name = objectToClone.name + x.ToString();
			   	c.transform.localScale = Vector3.one * scale;
			   	clones.Add(c);
			   	Collectible colectible = clones[x].GetComponent<Collectible>();
			   	colectible.collectibleSpawner = this;
			   	colectible.id = x;
		       	clones[x].transform.parent = transform;
		       	
		       	// Entries already picked up are still spawned, so ids stay aligned with indexes,
		       	// but they start inactive.
		       	clones[x].SetActiveRecursively(!cloneData[x].pickedUp);
			}
	    }
	}
}
