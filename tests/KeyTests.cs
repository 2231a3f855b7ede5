/*
 * Checks key items: picking one up, the inventory window that opens and closes around it, choosing
 * a key and using it on locks, and returning or swapping a held key. Key builds a trigger box
 * tagged Collectible with the renderer and emitter a KeyObject uses. Lock builds a solid box with
 * a KeyLock. WalkInto holds Up until the key's renderer turns off, which marks the pickup. ClickOn
 * projects a lock through Camera.main and clicks there. InventoryOpen looks for the window's
 * label, leading space included.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class KeyTests : GameTest
{
	static KeyObject Key(int id, Vector3 position)
	{
		GameObject go = Scenes.Box("Key " + id, position, new Vector3(0.5f, 0.5f, 0.5f), "Collectible", true);
		go.AddComponent<ParticleEmitter>();
		go.AddComponent<MeshRenderer>();
		KeyObject key = go.AddComponent<KeyObject>();
		key.id = id;
		key.addToInventoryAudioClip = Scenes.Clip("Add To Inventory");
		return key;
	}

	static KeyLock Lock(int id, Vector3 position)
	{
		KeyLock keyLock = Scenes.Box("Lock " + id, position, new Vector3(0.5f, 0.5f, 0.5f)).AddComponent<KeyLock>();
		keyLock.id = id;
		return keyLock;
	}

	static void WalkInto(KeyObject key)
	{
		Host.Hold(KeyCode.UpArrow);
		for (int frame = 0; frame < 300 && key.GetComponent<MeshRenderer>().enabled; frame++) Host.Frames(1);
		Host.Release(KeyCode.UpArrow);
	}

	static void ClickOn(KeyLock keyLock)
	{
		// Needs a camera tagged MainCamera. The first test adds one behind the start point.
		Vector3 screen = Camera.main.WorldToScreenPoint(keyLock.transform.position);
		Host.MouseMove(new Vector2(screen.x, screen.y));
		Host.MouseClick(0);
		Host.Frames(2);
	}

	static bool InventoryOpen { get { return Host.Shows(" Mis Objetos"); } }

	[Fact]
	public void PickedKeyGoesToTheInventoryAndOpensItsLockOnly()
	{
		Assert.NotNull(Stats);
		KeyObject key2 = null, key3 = null, key4 = null;
		KeyLock lock2 = null, lock3 = null;
		Host.Build(() =>
		{
			Scenes.Box("Floor", new Vector3(0, -0.5f, 5), new Vector3(20, 1, 30), "Floor");
			Scenes.Roach(new Vector3(0, 0.3f, 0));
			// A fixed camera, tagged so Camera.main finds it, keeps ClickOn's screen projections
			// steady.
			GameObject camera = new GameObject("Camera", typeof(Camera));
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0, 1, -2);
			key2 = Key(2, new Vector3(0, 0.3f, 1));
			key3 = Key(3, new Vector3(0, 0.3f, 3));
			key4 = Key(4, new Vector3(0, 0.3f, 5));
			lock2 = Lock(2, new Vector3(-1, 1, 4));
			lock3 = Lock(3, new Vector3(1, 1, 4));
		});

		WalkInto(key2);
		// The inventory opens between 0.4 and 0.6 s after the pickup.
		Host.Seconds(0.4f);
		Assert.False(InventoryOpen);
		Host.Seconds(0.2f);
		Assert.True(InventoryOpen);
		// The taken state is set between 0.6 and 1.1 s. The key object is deactivated only half a
		// second later.
		Assert.False(Stats.TakenKeyObjectState(2));
		Host.Seconds(0.5f);
		Assert.True(Stats.TakenKeyObjectState(2) && key2.gameObject.activeSelf);
		Host.Seconds(0.5f);
		Assert.False(key2.gameObject.activeSelf);
		// About 6.2 s after the pickup the inventory is still up. By 6.7 s it has closed and input
		// is released.
		Host.Seconds(4.6f);
		Assert.True(InventoryOpen);
		Host.Seconds(0.5f);
		Assert.False(InventoryOpen || Roach.suspendInput);

		WalkInto(key3);
		Host.Seconds(1.1f);
		// Clicking key 2 in the inventory makes it the held key. Within half a second the window
		// closes, and the key is drawn as a texture.
		Host.Click("Key 2");
		Host.Frames(1);
		Assert.Equal(2, Stats.currentKeyObject);
		Host.Seconds(0.5f);
		Assert.False(InventoryOpen);
		Assert.Contains(Host.Drawn, r => r.kind == "texture" && r.text == "Key 2");

		// The wrong lock beeps and keeps the key. The right one takes it, clears the held key to
		// -1, and marks lock 2 solved.
		ClickOn(lock3);
		Assert.Equal("Wrong Beep", Host.Sounds.Last());
		Assert.Equal(2, Stats.currentKeyObject);
		ClickOn(lock2);
		Assert.Equal("OK Beep", Host.Sounds.Last());
		Assert.Equal(-1, Stats.currentKeyObject);
		Assert.True(Stats.SolvedKeyLocksListContains(2));
		Assert.True(Stats.TakenKeyObjectState(2));
		Assert.DoesNotContain(Host.Drawn, r => r.kind == "texture" && r.text == "Key 2");

		// Closing the inventory dropped key 3's pending close: key 4's stays up until its own.
		WalkInto(key4);
		// 5.8 s is within the 6.2 s the first inventory stayed open, so key 4's window must still
		// be showing.
		Host.Seconds(5.8f);
		Assert.True(InventoryOpen);
	}

	[Fact]
	public void HeldKeyGoesBackSwapsWithAnotherAndUsedOrTakenKeysStayPut()
	{
		Assert.NotNull(Stats);
		// Keys 2, 4 and 5 start taken, and key 5's lock is already solved.
		Stats.SetTakenKeyObjectState(2, true);
		Stats.SetTakenKeyObjectState(4, true);
		Stats.SetTakenKeyObjectState(5, true);
		Stats.AddToSolvedKeyLocksList(5);
		// Each pass opens the inventory from the side button and clicks one key, half a second
		// apart.
		foreach (string key in new[] { "Key 2", "Key 2", "Key 4", "Key 2", "Key 5" })
		{
			GameObject.Find("Side Enable").SendMessage("OnClick");
			Host.Seconds(0.5f);
			Host.Click(key);
			Host.Seconds(0.5f);
		}
		// In the end key 2 is held and no longer marked taken. Keys 4 and 5 stay taken, and the
		// drop-off sound shows a held key went back.
		Assert.Equal(2, Stats.currentKeyObject);
		Assert.True(Stats.TakenKeyObjectState(4) && Stats.TakenKeyObjectState(5));
		Assert.False(Stats.TakenKeyObjectState(2));
		Assert.Contains("Item Drop Off", Host.Sounds);
		Host.Click("Cerrar");
		Host.Seconds(0.3f);
		Assert.False(InventoryOpen || Roach.suspendInput);

		// A key whose taken state is set is gone by the first frame after it is built.
		Host.Build(() => Key(4, Vector3.zero));
		Host.Frames(1);
		Assert.Null(GameObject.Find("Key 4"));
	}
}
