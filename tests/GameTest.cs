using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts on an empty engine, with the game's own statics back at their start values.
/// </summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Host.Reset();
		Random.seed = 7;
		Roach.suspendInput = false;
		Roach.currentSpeed = Roach.rotationSpeed = 0;
	}

	protected static GameObject Box(string name, Vector3 position, Vector3 size, string tag = "Untagged", bool trigger = false)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.position = position;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}
}
