/*
 * Checks the party level's paid attractions (slide, bounce house, darts), the clue and store
 * charges, and the end of the party. PartyTest builds a floor, a roach at the origin and RoachCam.
 * Trigger lays a thin trigger box across the walk at a given z, and Block puts a wall just before
 * an entrance at z 3. WalkWith resets the roach, sets the crumbs and walks until they change, so a
 * return equal to the crumbs given means nothing was charged. Each attraction test first shows
 * that one crumb under the price charges nothing, then that the price is taken, then follows the
 * ride and checks the EndFiesta flag it sets.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The party's attractions and its end: a level where the roach walks along z from the origin
/// towards an entrance at z = 3, with a blocking wall just before it.
/// </summary>
public abstract class PartyTest : GameTest
{
	protected PartyTest()
	{
		// Fails at construction if no StatsManager instance is present, before any level is built.
		Assert.NotNull(Stats);
	}

	protected static Roach Level()
	{
		Roach roach = null;
		Host.Build(() =>
		{
			Scenes.Box("Floor", new Vector3(0, -0.5f, 5), new Vector3(40, 1, 30), "Floor");
			roach = Scenes.Roach(new Vector3(0, 0.3f, 0));
			Scenes.RoachCam();
		});
		// One frame lets the roach and camera start before a test builds on them.
		Host.Frames(1);
		return roach;
	}

	protected static GameObject Trigger(string name, float z)
	{
		// 4 wide and 0.5 deep, centred on x 0, so a trigger at z 3 spans z 2.75 to 3.25.
		return Scenes.Box(name, new Vector3(0, 0.5f, z), new Vector3(4, 1, 0.5f), "Untagged", true);
	}

	protected static GameObject Block()
	{
		// The wall spans z 2.1 to 2.3 across the whole walk. The attraction is expected to remove
		// it once paid.
		return Scenes.Box("Block", new Vector3(0, 1, 2.2f), new Vector3(4, 2, 0.2f));
	}

	protected static GUIWindow Ticket(string text, GUIWindow.Types type = GUIWindow.Types.Message)
	{
		return Window<GUIWindow>(text, type, Item(ContentItem.Types.Label, text));
	}

	/// <summary>With these crumbs, the roach walks from the start for 1.5 s or until charged; gives the crumbs left.</summary>
	protected static int WalkWith(Roach roach, int crumbs)
	{
		// Moves the roach back to the origin every call, so repeated walks start from the same
		// place.
		roach.transform.position = new Vector3(0, 0.3f, 0);
		Stats.crumbles = crumbs;
		Host.Frames(1);
		Host.Hold(KeyCode.UpArrow);
		// Stops as soon as the count changes. 90 frames is the 1.5 s cap.
		for (int frame = 0; frame < 90 && Stats.crumbles == crumbs; frame++)
		{
			Host.Frames(1);
		}
		Host.Release(KeyCode.UpArrow);
		return Stats.crumbles;
	}

	/// <summary>The roach steps into the trigger and out again.</summary>
	protected static void Visit(Roach roach, GameObject trigger)
	{
		// One frame inside the trigger and one back outside, without walking through anything
		// between.
		Vector3 from = roach.transform.position;
		roach.transform.position = trigger.transform.position;
		Host.Frames(1);
		roach.transform.position = from;
		Host.Frames(1);
	}
}

public class PartyTests : PartyTest
{
	[Fact]
	public void SlideOpensAtFifteenCarriesTheSlideRigAlongThePathAndGivesTheRoachBack()
	{
		Roach roach = Level();
		ToboganTrigger slide = null;
		RoachTobogan slider = null;
		Host.Build(() =>
		{
			Block();
			slide = Trigger("Tobogan", 3).AddComponent<ToboganTrigger>();
			slide.roach = roach.gameObject;
			// The rig's objects are found by the names given earlier in the same build.
			slide.roachCam = GameObject.Find("RoachCam");
			slide.ToboganBlock = GameObject.Find("Block");
			slide.AlertNotEnoughCrumbles = new GameObject("Faltan 15");
			slide.TiketMessage = Ticket("Boleto del tobogan");
			slide.roachTobogan = new GameObject("Tobogan Rig", typeof(Rigidbody));
			slider = Scenes.Box("Tobogan Roach", Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f), "ToboganRoach").AddComponent<RoachTobogan>();
			slider.gameObject.AddComponent<Animation>();
			slider.transform.parent = slide.roachTobogan.transform;
			slider.joint2 = new GameObject("Joint2").transform;
			slider.byteAudioClip = Scenes.Clip("Bite");
			slide.toboganCamera = new GameObject("Tobogan Cam", typeof(Camera));
			slide.toboganCamera.AddComponent<RoachCamTobogan>().roachTransform = slider.transform;
			slide.toboganCamera.SetActive(false);
			slide.path = new GameObject("Path").AddComponent<Path>();
			slide.path.points = new[] { new GameObject("P0").transform, new GameObject("P1").transform, new GameObject("P2").transform };
			slide.path.points[0].position = new Vector3(20, 4, 0);
			slide.path.points[1].position = new Vector3(20, 2, 10);
			slide.path.points[2].position = new Vector3(20, 0, 20);
			// The ride takes 2 s over the three points and calls the trigger's Reset at the end.
			slide.path.duration = 2;
			slide.path.roachTobogan = slider;
			slide.path.scriptWithMethodToInvoke = slide;
			slide.path.methodToInvoke = "Reset";
			// A crumb on the ride between P1 and P2, which the rider eats on the way down.
			Scenes.Box("Migaja", new Vector3(20, 1.5f, 12), new Vector3(0.5f, 0.5f, 0.5f), "Crumble", true);
		});

		// Fourteen crumbs charge nothing. Fifteen are taken in full, and maxCrunbles reads 104.
		Assert.Equal(14, WalkWith(roach, 14));
		Assert.Equal(0, WalkWith(roach, 15));
		Assert.Equal(104, Stats.gameProgress.maxCrunbles);
		// Paying swaps the walking roach and its camera for the slide rig and its camera.
		Assert.False(roach.gameObject.activeSelf || slide.roachCam.activeSelf);
		Assert.True(slide.roachTobogan.activeSelf && slide.toboganCamera.activeSelf);

		// Half a second of Right moves the rider sideways more than 0.1 in local x.
		Host.Hold(KeyCode.RightArrow);
		Host.Seconds(0.5f);
		Host.Release(KeyCode.RightArrow);
		Assert.True(slider.transform.localPosition.x > 0.1f, "the roach does not lean");
		Host.Seconds(0.5f);
		// One second into the 2 s ride, the rider is within 1 of the middle point, and the slide
		// camera follows within 3.
		Assert.True(Vector3.Distance(new Vector3(20, 2, 10), slider.transform.position) < 1);
		Assert.True(Vector3.Distance(slide.toboganCamera.transform.position, slider.transform.position) < 3);
		Assert.True(Host.Shows("Boleto del tobogan"));
		Host.Seconds(0.5f);
		// The crumb on the track gives one crumble, one point and one slide crumble.
		Assert.Equal(new[] { 1, 1, 1 }, new[] { Stats.crumbles, Stats.score, Stats.toboganCrumbles });

		// By 2.1 s the ride is over. The roach and its camera are back, and the rig rests at the
		// last point.
		Host.Seconds(0.6f);
		Assert.True(roach.gameObject.activeSelf && slide.roachCam.activeSelf);
		Assert.False(slide.roachTobogan.activeSelf || slide.toboganCamera.activeSelf);
		Assert.True(Vector3.Distance(new Vector3(20, 0, 20), slide.roachTobogan.transform.position) < 0.01f);
		Assert.True(EndFiesta.PlayedTobogan);
	}

	[Fact]
	public void BounceHouseOpensAtTenMovesTheRoachInAndEndsAtTheExit()
	{
		Roach roach = Level();
		JumpingTriger entrance = null;
		GameObject bouncer = null;
		Camera roachCam = Camera.main;
		Host.Build(() =>
		{
			Block();
			entrance = Trigger("Brincolin", 3).AddComponent<JumpingTriger>();
			entrance.BrincolinBlock = GameObject.Find("Block");
			entrance.AlertNotEnoughCrumbles = new GameObject("Faltan 10");
			entrance.TiketMessage = Ticket("Boleto del brincolin");
			entrance.Roach = roach.transform;
			entrance.RoachNewPos = new GameObject("Salida del brincolin").transform;
			// The roach is moved to this exit pose as soon as it pays.
			entrance.RoachNewPos.position = new Vector3(-5, 0.3f, 0);
			bouncer = Scenes.Box("Brincolin Roach", new Vector3(10, 0.5f, 0), new Vector3(0.3f, 0.3f, 0.3f));
			bouncer.AddComponent<Rigidbody>();
			JumpingCamera jumping = bouncer.AddComponent<JumpingCamera>();
			jumping.CameraTrans = new GameObject("Brincolin Cam", typeof(Camera)).transform;
			jumping.CameraTrans.parent = bouncer.transform;
			jumping.target = bouncer.transform;
			jumping.MainCam = roachCam;
			jumping.Player = roach.transform;
			jumping.Speed = 3;
			bouncer.SetActive(false);
			entrance.JumpingRoach = bouncer;
			// The JumpExit box spans z 1.75 to 2.25 at the bouncer's x of 10.
			Scenes.Box("Exit", new Vector3(10, 0.5f, 2), new Vector3(2, 2, 0.5f), "JumpExit", true);
		});

		Assert.Equal(9, WalkWith(roach, 9));
		// Ten crumbs are taken in full, and maxCrunbles reads 109.
		Assert.Equal(0, WalkWith(roach, 10));
		Assert.Equal(109, Stats.gameProgress.maxCrunbles);
		Assert.Equal(new Vector3(-5, 0.3f, 0), roach.transform.position);
		Assert.True(bouncer.activeSelf);
		Assert.False(roachCam.enabled);
		Host.Seconds(0.3f);
		Assert.True(Host.Shows("Boleto del brincolin"));

		// While the bounce house runs, Up moves the bouncer and the roach stays at the exit pose.
		Host.Hold(KeyCode.UpArrow);
		Host.Seconds(0.2f);
		Assert.Equal(new Vector3(-5, 0.3f, 0), roach.transform.position);
		Assert.True(bouncer.transform.position.z > 0.3f, "the bouncer does not move");
		Host.Seconds(0.5f);
		Host.Release(KeyCode.UpArrow);
		// Within 0.7 s of holding Up, the bouncer reaches the exit. It is turned off, the ride is
		// marked played, and the roach camera is back on.
		Assert.False(bouncer.activeSelf);
		Assert.True(EndFiesta.PlayedJumping);
		Assert.True(roachCam.enabled);
	}

	[Fact]
	public void DartsOpenAtTwentyPopBalloonsAndEndAfterTheLastDart()
	{
		Roach roach = Level();
		Host.Build(() =>
		{
			Block();
			GlobosManger entrance = Trigger("Globos", 3).AddComponent<GlobosManger>();
			entrance.GlobosBlock = GameObject.Find("Block");
			entrance.AlertNotEnoughCrumbles = new GameObject("Faltan 20");
			entrance.TiketMessage = Ticket("Boleto de los globos");
		});
		Assert.Equal(19, WalkWith(roach, 19));
		// Twenty of the 25 crumbs are charged, leaving 5.
		Assert.Equal(5, WalkWith(roach, 25));
		// A second body entering the paid trigger charges nothing more.
		Scenes.Box("Caja", new Vector3(1.5f, 0.5f, 3), Vector3.one).AddComponent<Rigidbody>();
		Host.Frames(1);
		Assert.Equal(5, Stats.crumbles);
		Assert.Equal(99, Stats.gameProgress.maxCrunbles);
		Host.Seconds(0.3f);
		Assert.True(Host.Shows("Boleto de los globos"));

		GlobosController game = null;
		GameObject balloon = null;
		// Runs when the "Globos" level is loaded. The dart becomes the prefab that each throw
		// clones.
		Host.RegisterScene("Globos", () =>
		{
			new GameObject("Globos Cam", typeof(Camera)).tag = "MainCamera";
			GameObject dart = Scenes.Box("Dardo", Vector3.zero, new Vector3(0.2f, 0.2f, 0.5f));
			dart.AddComponent<Rigidbody>();
			Host.MakePrefab(dart);
			// The lower balloon is where a plain Space throw lands. The wide balloon above is what
			// the later mouse throw hits.
			balloon = Scenes.Box("Globo", new Vector3(0, 4, 16), new Vector3(3, 8, 2), "Untagged", true);
			balloon.AddComponent<MeshRenderer>();
			balloon.AddComponent<Globo>().ballonPopAudioClip = Scenes.Clip("Pop");
			GameObject high = Scenes.Box("Globo alto", new Vector3(0, 13, 16), new Vector3(10, 8, 2), "Untagged", true);
			high.AddComponent<MeshRenderer>();
			high.AddComponent<Globo>();
			game = new GameObject("Dardos").AddComponent<GlobosController>();
			game.store = new GameObject("Tablero");
			game.bulletPrefab = dart;
			// With two darts, the HUD's crumbles label shows the darts left, starting at "2".
			game.bulletCount = 2;
			SceneManager exit = new GameObject("Salida").AddComponent<SceneManager>();
			exit.nextLevelName = "Cocina";
			game.scriptWithMethodToInvoke = exit;
			game.methodToInvoke = "ChangeScene";
		});
		Application.LoadLevel("Globos");
		Host.Frames(2);
		Assert.Equal("2", Stats.crumblesText.text);
		Assert.True(EndFiesta.PlayedDarts);

		// A balloon is popped and counted within 0.4 s.
		Host.Press(KeyCode.Space);
		Host.Seconds(0.4f);
		Assert.Equal(1, Stats.ballons);
		Assert.Contains("Pop", Host.Sounds);
		Assert.Equal("1", Stats.crumblesText.text);
		// Unity's bool conversion is false for a destroyed object, so the popped balloon is gone
		// between 0.4 and 0.7 s.
		Assert.True(balloon);
		Host.Seconds(0.3f);
		Assert.False(balloon);

		// A click too short to throw puts the crosshair high up; Space throws there, not at its mirror.
		Host.MouseMove(new Vector2(512, 700));
		Host.MouseClick(0);
		Host.Frames(2);
		Host.Press(KeyCode.Space);
		Host.Seconds(0.8f);
		// The second dart is the last. The game object turns off, and 1.5 s later ChangeScene
		// loads level 3.
		Assert.Equal(2, Stats.ballons);
		Assert.Equal("0", Stats.crumblesText.text);
		Assert.False(game.gameObject.activeSelf);
		Host.Seconds(1.5f);
		Assert.Equal(3, Application.loadedLevel);
		// Back in that level, the label shows the 5 crumbs left, and the balloon count of 2 is
		// kept.
		Assert.Equal("5/94", Stats.crumblesText.text);
		Assert.Equal(2, Stats.ballons);
	}

	/// <summary>
	/// Builds an EndFiesta whose end camera and UI start inactive. The fireworks have a 1 s
	/// duration, so they can burst several times during the test.
	/// </summary>
	static EndFiesta Party()
	{
		EndFiesta end = null;
		Host.Build(() =>
		{
			end = new GameObject("Fin de la fiesta").AddComponent<EndFiesta>();
			end.RoachCamera = Camera.main;
			end.EndCamera = new GameObject("End Cam", typeof(Camera));
			GameObject fireworks = new GameObject("Fuegos", typeof(ParticleSystem), typeof(FireWorks));
			fireworks.GetComponent<ParticleSystem>().duration = 1;
			fireworks.transform.parent = end.EndCamera.transform;
			end.EndUI = new GameObject("End UI");
			new GameObject("End Score", typeof(UILabel), typeof(EndScoreLabel)).transform.parent = end.EndUI.transform;
			new GameObject("End Button", typeof(UIButton), typeof(EndButton)).transform.parent = end.EndUI.transform;
			end.EndCamera.SetActive(false);
			end.EndUI.SetActive(false);
		});
		return end;
	}

	[Fact]
	public void PartyEndsOnceAllThreeArePlayedWithUnderTenCrumbsAndItsButtonStartsAgain()
	{
		Roach roach = Level();
		EndFiesta end = Party();
		// All three attractions are played. Ten crumbs do not end the party, and nine do.
		EndFiesta.PlayedDarts = EndFiesta.PlayedTobogan = EndFiesta.PlayedJumping = true;
		Stats.score = 12;
		Stats.crumbles = 10;
		Host.Frames(1);
		Assert.False(end.EndUI.activeSelf);

		Stats.crumbles = 9;
		Host.Frames(1);
		Assert.True(end.EndUI.activeSelf && end.EndCamera.activeSelf);
		// The end screen shows the score of 12 on its label and turns the roach camera off.
		Assert.False(end.RoachCamera.enabled);
		Assert.Equal("12", GameObject.Find("End Score").GetComponent<UILabel>().text);
		Host.Hold(KeyCode.UpArrow);
		Host.Seconds(0.5f);
		Host.Release(KeyCode.UpArrow);
		// Once the party has ended, Up no longer moves the roach.
		Assert.True(roach.transform.position.z < 0.1f, "the roach still walks");

		ParticleSystem fireworks = GameObject.Find("Fuegos").GetComponent<ParticleSystem>();
		int bursts = 0;
		// Counts the frames where the fireworks go from stopped to playing over 720 frames. The
		// test expects 2 to 4 of these bursts.
		for (int frame = 0; frame < 720; frame++)
		{
			bool was = fireworks.isPlaying;
			Host.Frames(1);
			bursts += fireworks.isPlaying && !was ? 1 : 0;
		}
		Assert.InRange(bursts, 2, 4);

		GameObject.Find("End Button").SendMessage("OnClick");
		Host.Frames(1);
		Assert.Equal(0, Application.loadedLevel);
		// The button loads level 0 and resets score and crumbles to 0, and maxCrunbles to 119.
		Assert.Equal(new[] { 0, 0, 119 }, new[] { Stats.score, Stats.crumbles, Stats.gameProgress.maxCrunbles });
	}

	[Fact]
	public void PartyAlsoEndsWhenTooFewCrumbsAreLeftButNotWhileAnAttractionIsUnplayed()
	{
		Level();
		// Case by case, the end shows only when the second case's values are given. Two played
		// with 5 crumbs and a max of 119 shows nothing. None played with 3 crumbs shows the end at
		// a max of 9 but not at 10.
		foreach (var (played, crumbs, max, ends) in new[] { (2, 5, 119, false), (0, 3, 9, true), (0, 3, 10, false) })
		{
			EndFiesta.PlayedDarts = played > 0;
			EndFiesta.PlayedTobogan = played > 1;
			Stats.gameProgress.maxCrunbles = max;
			Stats.crumbles = crumbs;
			EndFiesta end = Party();
			Host.Frames(1);
			Assert.Equal(ends, end.EndUI.activeSelf);
			// Each case's EndFiesta is destroyed, so only the next case's instance runs.
			Object.Destroy(end.gameObject);
		}
	}

	[Fact]
	public void ClueOpensAtTenChargesItAndShowsItsAlertScoreAndTheMessageForTheDifficulty()
	{
		// Difficulty is set before the level is built, so the message object picks Dificil.
		StatsManager.GameDificult = StatsManager.Dificult.Dificil;
		Roach roach = Level();
		Cucaracha clue = null;
		ChoseMessageByDificulty messages = null;
		Host.Build(() =>
		{
			clue = new GameObject("Cucaracha").AddComponent<Cucaracha>();
			clue.AlertaSin = new GameObject("Sin pista");
			clue.AlertaCon = Trigger("Con pista", 3);
			clue.AlertaCon.AddComponent<CucaCobra>().MyAlert = Ticket("Busca bajo la mesa", GUIWindow.Types.Alert);
			clue.AlertaCon.AddComponent<ClueScore>().ScoreTable = 5;
			messages = new GameObject("Mensajes").AddComponent<ChoseMessageByDificulty>();
			messages.Facil = new GameObject("Facil");
			messages.Medio = new GameObject("Medio");
			messages.Dificil = new GameObject("Dificil");
		});
		Assert.Equal(9, WalkWith(roach, 9));
		// With 9 crumbs, the no-clue alert is active and the clue trigger is not.
		Assert.True(clue.AlertaSin.activeSelf);
		Assert.False(clue.AlertaCon.activeSelf);
		// With 10, the clue trigger charges all 10, maxCrunbles reads 109, and its ClueScore adds
		// 5 to the score.
		Assert.Equal(0, WalkWith(roach, 10));
		Assert.Equal(109, Stats.gameProgress.maxCrunbles);
		Assert.Equal(5, Stats.score);
		Host.Seconds(0.3f);
		Assert.True(Host.Shows("Busca bajo la mesa"));
		Assert.True(messages.Dificil.activeSelf);
		Assert.False(messages.Facil.activeSelf || messages.Medio.activeSelf);
	}

	[Fact]
	public void StoreAndClueChargeOnceAndTheClueScoresOnce()
	{
		Roach roach = Level();
		GameObject door = null, clue = null, score = null;
		Host.Build(() =>
		{
			// The triggers sit behind the start at z -3, -6 and -9, so only Visit reaches them,
			// never WalkWith.
			door = Trigger("Puerta", -3);
			door.AddComponent<EntroTienda>();
			clue = Trigger("Pista", -6);
			clue.AddComponent<CucaCobra>().MyAlert = Ticket("Busca bajo la mesa", GUIWindow.Types.Alert);
			score = Trigger("Puntos", -9);
			score.AddComponent<ClueScore>().ScoreTable = 5;
		});
		Stats.crumbles = 50;
		// Each trigger is visited twice in a row.
		foreach (GameObject trigger in new[] { door, door, clue, clue, score, score })
		{
			Visit(roach, trigger);
		}
		// The door and clue together charge 40 of the 50, once each, and maxCrunbles reads 79. The
		// score of 5 is added only once.
		Assert.Equal(new[] { 10, 79, 5 }, new[] { Stats.crumbles, Stats.gameProgress.maxCrunbles, Stats.score });
	}
}
