/*
 * Checks crumb collectibles in the registered "Cocina" level and in hand-built scenes. It covers
 * crumbs the roach eats and counts, and how their taken states survive a reload. It also covers
 * when a respawning spawner brings eaten crumbs back, and where a PathSpawner places its clones.
 * Shown reads each spawner child's active flag in hierarchy order. These arrays are the inverse of
 * StatsManager's taken states for the same spawner name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CrumbTests : GameTest
{
	static bool[] Shown(Transform spawner)
	{
		// Enumerates only direct children, in sibling order. A spawner with no children gives an
		// empty array.
		return spawner.Cast<Transform>().Select(crumb => crumb.gameObject.activeSelf).ToArray();
	}

	[Fact]
	public void EatenCrumbsCountStayEatenThroughAReloadAndARespawningSpawnerBringsThemBackOnceAPaymentLeavesNone()
	{
		Load("Cocina");
		Host.Hold(KeyCode.UpArrow);
		// Walks forward until two crumbles are counted or 300 frames pass.
		for (int frame = 0; frame < 300 && Stats.crumbles < 2; frame++)
		{
			Host.Frames(1);
		}
		Host.Release(KeyCode.UpArrow);
		Host.Frames(1);
		Assert.Equal("2/117", Stats.crumblesText.text);
		Assert.NotNull(GameObject.Find("Pickup Sound(Clone)"));
		Assert.Equal(new[] { "Bite", "Bite" }, Host.Sounds.Where(s => s == "Bite"));
		// The first two crumbs are marked taken and the third is not. After the reload, Shown
		// gives the inverse.
		Assert.Equal(new[] { true, true, false }, Stats.TakenCrumblesStatesFor("Cocina Crumbs"));

		Load("Cocina");
		Assert.Equal(new[] { false, false, true }, Shown(GameObject.Find("Cocina Crumbs").transform));

		// Each call builds a fresh spawner under the level's own name "Cocina Crumbs", so it reads
		// the same taken states. The one frame lets it lay out its three crumbs before returning.
		CollectibleSpawner Respawning()
		{
			CollectibleSpawner spawner = null;
			Host.Build(() =>
			{
				spawner = new GameObject("Cocina Crumbs").AddComponent<CollectibleSpawner>();
				spawner.respawnIfOutOfCrumbles = true;
				spawner.objectToClone = Scenes.Crumb();
				spawner.cloneData.AddRange(Enumerable.Range(0, 3).Select(i => new CollectibleSpawner.CloneData { position = new Vector3(5, 0.3f, i) }));
			});
			Host.Frames(1);
			return spawner;
		}
		// While the player still has crumbles, a respawning spawner keeps the eaten ones eaten.
		Assert.Equal(new[] { false, false, true }, Shown(Respawning().transform));
		// A payment that leaves no crumbles: the next load brings every crumb back.
		Stats.crumbles = 10;
		// The clue trigger is built on the roach's own position, so the roach is inside it on the
		// next frame. Its charge takes all 10 crumbles, which leaves the 0 shown in the HUD.
		GUIWindow alert = Window<GUIWindow>("Pista", GUIWindow.Types.Alert, Item(ContentItem.Types.Label, "Busca bajo la mesa"));
		Host.Build(() => Scenes.Box("Pista", GameObject.Find("Roach").transform.position, Vector3.one, "Untagged", true).AddComponent<CucaCobra>().MyAlert = alert);
		Host.Frames(1);
		Assert.Equal("0/109", Stats.crumblesText.text);
		CollectibleSpawner respawning = Respawning();
		Assert.Equal(new[] { true, true, true }, Shown(respawning.transform));
		// After the respawn, every taken state is cleared and the out-of-crumbles flag is reset.
		Assert.Equal(new[] { false, false, false }, Stats.TakenCrumblesStatesFor("Cocina Crumbs"));
		Assert.False(Stats.outOfCrumbles);
	}

	[Fact]
	public void PathSpawnerPutsCrumbsAlongThePathAQuarterAboveTheFloorUnderThem()
	{
		PathSpawner spawner = null;
		Host.Build(() =>
		{
			// The floor spans z from -5 to 5 with its top at y 0. The path goes on past its end to
			// z 10.
			Scenes.Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(4, 1, 10), "Floor");
			Path path = new GameObject("Path").AddComponent<Path>();
			path.points = new[] { new GameObject("A").transform, new GameObject("B").transform };
			path.points[0].position = new Vector3(0, 3, 0);
			path.points[1].position = new Vector3(0, 3, 10);
			spawner = new GameObject("Path Crumbs").AddComponent<PathSpawner>();
			spawner.path = path;
			spawner.cloneCount = 4;
		});
		// Called directly after the build instead of waiting for a frame.
		spawner.GenerateCloneData();
		// Clones step 2.5 along z (the 10 units of the path over 4 clones), starting at 0.25. The
		// first two lie over the floor and sit 0.25 above its top. The last two are past z 5 with
		// no floor under them, so they keep the path's height of 3.
		Assert.Equal(new[] { new Vector3(0, 0.25f, 0.25f), new Vector3(0, 0.25f, 2.75f), new Vector3(0, 3, 5.25f), new Vector3(0, 3, 7.75f) },
			spawner.cloneData.Select(c => c.position));
	}
}
