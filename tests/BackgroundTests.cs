/*
 * Each test builds a scene inside Host.Build, advances simulated time with Host.Seconds or
 * Host.Frames, and then checks the roach scripts only through their animation, transform and
 * component state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BackgroundTests : GameTest
{
	[Fact]
	public void BackgroundRoachesDanceTalkJumpWanderAndFillTheGrid()
	{
		DancingRoach dancer = null;
		TalkingRoach talker = null;
		JumpingRoach jumper = null;
		GridSpawner grid = null;
		Host.Build(() =>
		{
			dancer = new GameObject("Dancer", typeof(Animation)).AddComponent<DancingRoach>();
			talker = new GameObject("Talker", typeof(Animation)).AddComponent<TalkingRoach>();
			jumper = new GameObject("Jumper", typeof(Animation)).AddComponent<JumpingRoach>();

			Scenes.Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40));
			Scenes.Box("Wall N", new Vector3(0, 1, 4), new Vector3(8, 4, 0.2f));
			Scenes.Box("Wall S", new Vector3(0, 1, -4), new Vector3(8, 4, 0.2f));
			Scenes.Box("Wall E", new Vector3(4, 1, 0), new Vector3(0.2f, 4, 8));
			Scenes.Box("Wall W", new Vector3(-4, 1, 0), new Vector3(0.2f, 4, 8));
			GameObject roachPrefab = new GameObject("Agent", typeof(Animation), typeof(AudioSource), typeof(RoachAgent));
			Host.MakePrefab(roachPrefab);
			RoachAgents agents = new GameObject("Agents").AddComponent<RoachAgents>();
			agents.roachPrefab = roachPrefab;
			agents.roachCount = 4;

			grid = new GameObject("Grid").AddComponent<GridSpawner>();
			GameObject chair = new GameObject("Chair");
			Host.MakePrefab(chair);
			grid.prefabs = new[] { chair };
			grid.rows = 2;
			grid.columns = 3;
		});

		HashSet<string> moves = new HashSet<string>();
		List<Vector3> starts = null;
		// Sixty one-second steps: on each step, Single requires exactly one of Baile1 to Baile6 to
		// be playing on the dancer, and throws on zero or on two. The set must end up holding all
		// six names.
		for (int second = 0; second < 60; second++)
		{
			Host.Seconds(1);
			// The ??= pattern fills starts only on the first pass, once one second has run. Those
			// positions are the reference for the movement check further down.
			starts = starts ?? Agents().Select(a => a.transform.position).ToList();
			moves.Add(Enumerable.Range(1, 6).Select(i => "Baile" + i).Single(n => dancer.GetComponent<Animation>().IsPlaying(n)));
		}

		Assert.Equal(6, moves.Count);
		Assert.True(talker.GetComponent<Animation>().IsPlaying("Platica1") || talker.GetComponent<Animation>().IsPlaying("Platica2"));
		Assert.True(jumper.GetComponent<Animation>().IsPlaying("Brinco"));
		Assert.Equal(4, Agents().Count());
		// Zip pairs each agent with the position recorded for the agent at the same index. At
		// least one of them must have moved more than 0.5 units.
		Assert.Contains(Agents().Zip(starts), p => Vector3.Distance(p.First.transform.position, p.Second) > 0.5f);
		// The walls stand at ±4 on x and z, so every agent must still be strictly inside that
		// square.
		Assert.All(Agents(), a => Assert.True(Mathf.Abs(a.transform.position.x) < 4 && Mathf.Abs(a.transform.position.z) < 4, "an agent left the pen"));
		// rows 2 times columns 3 gives 6 chairs, and each one must end up as a child of the grid.
		Assert.Equal(6, grid.transform.childCount);
		Assert.Equal(UISprite.Type.Tiled, new GameObject("Tiles").AddComponent<UITiledSprite>().type);
	}

	[Fact]
	public void AWandererMetOftenStillChangesItsWayAtMostOnceASecond()
	{
		RoachAgent agent = null;
		GameObject player = null;
		Host.Build(() =>
		{
			Scenes.Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(400, 1, 400));
			agent = new GameObject("Agent", typeof(Animation), typeof(AudioSource), typeof(BoxCollider), typeof(RoachAgent)).GetComponent<RoachAgent>();
			agent.GetComponent<BoxCollider>().isTrigger = true;
			player = Scenes.Box("Roach", new Vector3(0, 0, -50), Vector3.one, "Player");
			player.AddComponent<Rigidbody>();
		});
		// Five visits: the player, which has a Rigidbody so the trigger pair counts, is put on the
		// agent's trigger box for one frame and then moved back to z = -50. This gives five enter
		// and exit rounds in quick succession.
		for (int visit = 0; visit < 5; visit++)
		{
			player.transform.position = agent.transform.position;
			Host.Frames(1);
			player.transform.position = new Vector3(0, 0, -50);
			Host.Frames(1);
		}
		int changes = 0;
		float speed = agent.currentSpeed;
		// Over 1200 frames this counts each frame on which currentSpeed differs from the frame
		// before. It must change at least once and at most 20 times, even after all the repeated
		// meetings.
		for (int frame = 0; frame < 1200; frame++)
		{
			Host.Frames(1);
			changes += agent.currentSpeed != speed ? 1 : 0;
			speed = agent.currentSpeed;
		}
		Assert.InRange(changes, 1, 20);
	}

	static IEnumerable<RoachAgent> Agents()
	{
		return (RoachAgent[])Object.FindObjectsOfType(typeof(RoachAgent));
	}
}
