/*
 * At Start, spawns roachCount copies of the prefab around this object. Each copy sits at a random
 * point inside a sphere of emiterRadius with a fixed height offset and gets a random uniform
 * scale; for example, sizeVariation 0.2 gives scales between 0.8 and 1.2.
 */
using UnityEngine;

public class RoachAgents : MonoBehaviour 
{
    public GameObject roachPrefab;
    public float sizeVariation;
    public int roachCount = 10;
    public int emiterRadius = 1;
    public int height = 1;    
    
	// Use this for initialization
	void Start () 
    {
        for(int i = 0; i < roachCount; i++)
        {
            Vector3 posOffset = Random.insideUnitSphere * emiterRadius;
            posOffset.y = height;
            GameObject go = Instantiate(roachPrefab,transform.position + posOffset, Quaternion.identity) as GameObject;
            go.transform.localScale = Vector3.one * (1f + Random.Range(-sizeVariation, sizeVariation));
        }
	} 
}
