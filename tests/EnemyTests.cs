/*
 * Checks enemies and their triggers on a flat level. A Rat leaves its spot while the roach is in
 * its area, goes back when the roach leaves, and costs a life on a catch. Losing the last life
 * leads to the game-over button, and a Spider and a Tupper play their own sequences. Level builds
 * the floor, the roach and RoachCam in the same Host.Build as the caller's enemies, then steps one
 * frame so they start. Enemy pairs an enemy with an alert window carrying an EnemyTrigger. Walk
 * and Until step time, and Field reads private camera state by reflection.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
	/// <summary>
	/// Set by Level and read by the tests after it returns.
	/// </summary>
	Roach roach;
	RoachCam cam;

	void Level(System.Action enemies)
	{
		Assert.NotNull(Stats);
		Host.Build(() =>
		{
			Scenes.Box("Floor", new Vector3(0, -0.5f, 10), new Vector3(40, 1, 60), "Floor");
			roach = Scenes.Roach(new Vector3(0, 0.3f, 0));
			cam = Scenes.RoachCam();
			// The camera gets a clip named "Wipe" so Host.Sounds can show that the death wipe
			// played.
			cam.audio.clip = Scenes.Clip("Wipe");
			enemies();
		});
		Host.Frames(1);
	}

	// An enemy at its spot and, apart from it, its trigger: an alert and an area from 2 to 6 ahead
	// of the roach.
	static T Enemy<T>(string name, Vector3 spot, float timer, params string[] clips) where T : Enemy
	{
		// The enemy is a half-unit trigger box tagged "Enemy" at its spot. Its own AudioSource
		// clip carries the enemy's name, which is what Host.Sounds reports.
		T enemy = Scenes.Box(name, spot, Vector3.one * 0.5f, "Enemy", true).AddComponent<T>();
		enemy.gameObject.AddComponent<Animation>();
		enemy.gameObject.AddComponent<AudioSource>().clip = Scenes.Clip(name);
		enemy.audioClips = System.Array.ConvertAll(clips, Scenes.Clip);
		GUIWindow alert = Window<GUIWindow>(name + " Trigger", GUIWindow.Types.Alert, Item(ContentItem.Types.Label, "¡Cuidado! " + name));
		alert.tag = "Trigger";
		EnemyTrigger trigger = alert.gameObject.AddComponent<EnemyTrigger>();
		trigger.enemy = enemy;
		trigger.timer = timer;
		Scenes.Box(name + " Area", new Vector3(0, 0.5f, 4), new Vector3(4, 2, 4), "EnemyArea", true).transform.parent = alert.transform;
		return enemy;
	}

	static void Walk(KeyCode key, float seconds)
	{
		Host.Hold(key);
		Host.Seconds(seconds);
		Host.Release(key);
	}

	static void Until(System.Func<bool> done)
	{
		// Steps up to 300 frames, then asserts, so a timeout fails with the condition still false
		// instead of hanging.
		for (int frame = 0; frame < 300 && !done(); frame++)
		{
			Host.Frames(1);
		}
		Assert.True(done());
	}

	static object Field(object target, string name)
	{
		// GetField returns null for an unknown or non-matching name, and GetValue then throws, so
		// a wrong name fails the test.
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}

	[Fact]
	public void RatComesOutForTheRoachInItsAreaGoesBackWhenItLeavesAndACatchCostsALife()
	{
		Rat rat = null;
		Level(() => rat = Enemy<Rat>("Rata", new Vector3(0, 0.3f, 30), 0.5f));
		Walk(KeyCode.UpArrow, 0.3f);
		Until(() => Host.Shows("¡Cuidado! Rata"));
		// 0.45 s is still under the trigger's 0.5 s timer, so the rat has not moved. By 0.95 s it
		// is between z 20 and 29, heading for the roach.
		Host.Seconds(0.45f);
		Assert.Equal(30, rat.transform.position.z);
		Host.Seconds(0.5f);
		Assert.InRange(rat.transform.position.z, 20, 29);
		Assert.Contains("Rata", Host.Sounds);

		// Backing out of the area sends the rat home. After 1.5 s it is back on its spot, turned
		// to yaw 180.
		Walk(KeyCode.DownArrow, 0.3f);
		Host.Seconds(1.5f);
		Assert.Equal(new Vector3(0, 0.3f, 30), rat.transform.position);
		Assert.Equal(180, rat.transform.eulerAngles.y, 1);

		Walk(KeyCode.UpArrow, 0.3f);
		Until(() => roach.dead);
		// The catch drops the count of active life buttons to 3. The wipe sound and the private
		// inWipe flag show the death transition is running.
		Assert.Equal(3, Lives);
		Assert.Contains("Wipe", Host.Sounds);
		Assert.True((bool)Field(cam, "inWipe"));
		// After 1.05 s the roach is alive again at its start, and the rat is back on its spot.
		Host.Seconds(1.05f);
		Assert.False(roach.dead);
		Assert.Equal(new Vector3(0, 0.3f, 0), roach.transform.position);
		Assert.Equal(new Vector3(0, 0.3f, 30), rat.transform.position);
		Host.Seconds(1.5f);
		Assert.True((bool)Field(cam, "inFade"));
		// 1.5 s later the camera is in its fade, partway between 0.2 and 0.8.
		Assert.InRange((float)Field(cam, "fade"), 0.2f, 0.8f);
	}

	[Fact]
	public void LastLifeLostShowsGameOverWhoseButtonGoesToTheTitle()
	{
		// With a timer of 0 and a spot at z 10, the rat comes straight out, and the single life is
		// lost.
		Level(() => Enemy<Rat>("Rata", new Vector3(0, 0.3f, 10), 0));
		Stats.lifes = 1;
		Walk(KeyCode.UpArrow, 0.3f);
		Until(() => roach.dead);
		Assert.Equal(0, Lives);
		// The game-over button appears between 0.8 and 0.85 s after the death.
		Host.Seconds(0.8f);
		Assert.Null(GameObject.Find("Game Over Button"));
		Host.Seconds(0.05f);
		GameObject gameOver = GameObject.Find("Game Over Button");
		Assert.NotNull(gameOver);
		Host.Seconds(2);
		// Two more seconds pass and the roach stays dead, so no life is handed back.
		Assert.True(roach.dead, "the last life was given back");
		gameOver.SendMessage("OnClick");
		Host.Frames(2);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void SpiderDropsAttacksAndClimbsAndTupperFallsThenTurnsToWall()
	{
		Spider spider = null;
		Tupper tupper = null;
		Level(() =>
		{
			spider = Enemy<Spider>("Araña", new Vector3(3, 0.3f, 4), 0, "Baja", "Ataca");
			tupper = Enemy<Tupper>("Tupper", new Vector3(-3, 0.3f, 4), 0, "Cae");
		});
		// The spider starts 5 above its 0.3 spot and drops once the roach triggers it.
		Assert.Equal(5.3f, spider.transform.position.y, 2);
		Walk(KeyCode.UpArrow, 0.3f);
		Host.Seconds(0.6f);
		Assert.InRange(spider.transform.position.y, 0.31f, 5.2f);
		Assert.True(tupper.CompareTag("Enemy"));
		Assert.True(tupper.GetComponent<Animation>().IsPlaying("Cae"));
		Host.Seconds(1);
		// After 1.6 s the spider is down at 0.3 and attacking, and the Tupper has turned from
		// Enemy into a Wall. 1.5 s later the spider is climbing.
		Assert.Equal(0.3f, spider.transform.position.y, 2);
		Assert.True(spider.currentState == spider.stateAttack);
		Assert.True(tupper.CompareTag("Wall"));
		Host.Seconds(1.5f);
		Assert.True(spider.currentState == spider.stateUp);

		Walk(KeyCode.DownArrow, 0.3f);
		Host.Seconds(1);
		Assert.True(spider.currentState == spider.stateIdle);
		Assert.Equal(5.3f, spider.transform.position.y, 2);
		// Leaving "Walk" out, the sounds come in exactly this order, with no attack landing on the
		// roach.
		Assert.Equal(new[] { "Baja", "Cae", "Ataca" }, Host.Sounds.FindAll(s => s != "Walk"));
		Assert.False(roach.dead);
	}
}
