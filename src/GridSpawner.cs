/*
 * Fills a rows-by-columns grid with random picks from prefabs and parents each one to this object.
 * The grid is centred on this object and turned by orientation. Each piece gets random jitter in
 * position, rotation and uniform scale.
 */
using UnityEngine;

public class GridSpawner : MonoBehaviour {
	public GameObject[] prefabs;
	
	public int rows = 1;
	public int columns = 1;
	
	public float width = 1;
	public float height = 1;
	
	public Vector3 offsetVariation;
	
	public Vector3 orientation;
	public Vector3 orientationVariation;
	
	public float size = 1;
	public float sizeVariation;
	
	/// <summary>
	/// Each component is drawn on its own in [-range, range], so a zero component always gives
	/// zero.
	/// </summary>
	Vector3 RandomVector(Vector3 range)
	{
		return new Vector3(Random.Range(-range.x, range.x), Random.Range(-range.y, range.y), Random.Range(-range.z, range.z));	
	}
	
	// Use this for initialization
	void Start () {
		// Cell spacing; with width 4 and 2 columns, stepX is 2, so the columns sit at local x -2
		// and 0 before jitter.
		float stepX = width / columns;
		float stepY = height / rows;
		
		Matrix4x4 mat = Matrix4x4.TRS(transform.position, Quaternion.Euler(orientation), Vector3.one);
		
		for(int row=0; row<rows; ++row)
		{
			for(int col=0; col<columns; ++col)
			{
				Vector3 pos = mat.MultiplyPoint(new Vector3((col * stepX) - width * 0.5f,(row * stepY) - height * 0.5f, 0f) + RandomVector(offsetVariation));
				// An instance's rotation comes from orientationVariation alone; orientation only
				// turns the layout through mat.
				GameObject go = (GameObject) Instantiate(prefabs[Random.Range(0, prefabs.Length)], pos, Quaternion.Euler(RandomVector(orientationVariation)));
				// Scale is uniform: size 1 with sizeVariation 0.2 gives each axis a scale between
				// 0.8 and 1.2.
				go.transform.localScale = Vector3.one * (size + Random.Range(-sizeVariation, sizeVariation));
				go.transform.parent = transform;
			}
		}
	}
}
