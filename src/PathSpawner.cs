/*
 * Fills the inherited cloneData with cloneCount positions sampled along a path. Each position is
 * jittered within randomRange and raised by yOffset, then its height is snapped to any ground
 * found just below.
 */
using UnityEngine;

public class PathSpawner : CollectibleSpawner
{
    [System.Serializable]
    public class CloneData
    {
        public Vector3 position;
        public Vector3 rotation;
        public bool pickedUp;
    }
	
	public Path path;
	
	public int cloneCount;
	public Vector3 randomRange;
	public float yOffset;
	
    public void GenerateCloneData()
	{
	    cloneData.Clear();
	    
	    for(int i = 0; i < cloneCount; i++)
		{
		   	Vector3 random = new Vector3(Random.Range(-randomRange.x, randomRange.x), 
		   	                             yOffset + Random.Range(-randomRange.y, randomRange.y), 
		   	                             Random.Range(-randomRange.z, randomRange.z));
		   	// Samples at (i + 0.1) / cloneCount. For example, 4 clones sit at 0.025, 0.275, 0.525
		   	// and 0.775 of the path.
		   	Vector3 point = path.GetPosition((i + 0.1f) / cloneCount) + random;
		   	cloneData.Add(new CollectibleSpawner.CloneData());
		   	cloneData[i].position = point;
		   	RaycastHit result;
		   	
		   	// Only the height changes: a hit within 10 units below puts the item 0.25 above the
		   	// surface, and with no hit the jittered height is kept.
		   	if(Physics.Raycast(point, -Vector3.up, out result, 10f))
		   	{
		   	    point = result.point;
		   	    point.y += 0.25f;
		   	    cloneData[i].position.y = point.y;
		   	}
		}
	}
}
