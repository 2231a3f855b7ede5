/*
 * Checks level changes. Walking through the registered "Cocina" level's exit saves progress to the
 * hosting page, shows the loader, reports the score and loads the next level. Walking back places
 * the roach at its return pose. The tests also check how difficulty picks the next level's name,
 * and what the debug keys do.
 */
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	static void WalkThroughTheExit()
	{
		Host.Hold(KeyCode.UpArrow);
		// Walks until the Roach object is gone, which happens when the level unloads. The cap of
		// 600 frames stops a failing run.
		for (int frame = 0; frame < 600 && GameObject.Find("Roach") != null; frame++)
		{
			Host.Frames(1);
		}
		Host.Release(KeyCode.UpArrow);
	}

	[Fact]
	public void ExitSavesShowsTheLoaderLoadsTheNextLevelAndComingBackUsesTheReturnPose()
	{
		Stats.score = 4;
		Load("Cocina");
		WalkThroughTheExit();
		// Progress is not saved within 0.9 s, only once the loader's "Cucarachas trabajando..."
		// text shows.
		Host.Seconds(0.9f);
		Assert.Null(HostingPage.SavedProgress);
		for (int frame = 0; frame < 60 && !Host.Shows("Cucarachas trabajando..."); frame++)
		{
			Host.Frames(1);
		}
		Assert.NotNull(HostingPage.SavedProgress);
		Host.Frames(2);
		// The next level is index 4. The score of 4 set before loading is reported once.
		Assert.Equal(4, Application.loadedLevel);
		Assert.Equal(new[] { 4 }, HostingPage.ReportedScores);
		Assert.Null(GameObject.Find("Level Loader"));

		WalkThroughTheExit();
		// That level's exit leads back to level 3.
		for (int frame = 0; frame < 600 && Application.loadedLevel != 3; frame++)
		{
			Host.Frames(1);
		}
		Host.Frames(1);
		Transform roach = GameObject.Find("Roach").transform;
		// The roach still carries the walk's speed for its first step.
		Assert.True(Vector3.Distance(new Vector3(0, 0.3f, 7), roach.position) < 0.2f);
		// The return pose faces yaw 180, back the way the roach came.
		Assert.Equal(180, roach.eulerAngles.y, 1);
	}

	[Fact]
	public void DifficultyPicksTheNextLevelSuffix()
	{
		// With UseDificult, the suffix is 0 for Medio, 1 for Facil and 2 for Dificil. Without it,
		// the name stays "Patio".
		foreach (var (useDificult, dificult, level) in new[] {
			(true, StatsManager.Dificult.Medio, "Patio0"), (true, StatsManager.Dificult.Facil, "Patio1"),
			(true, StatsManager.Dificult.Dificil, "Patio2"), (false, StatsManager.Dificult.Facil, "Patio") })
		{
			SceneManager exit = null;
			Host.Build(() =>
			{
				new GameObject("Camera", typeof(Camera)).tag = "MainCamera";
				exit = new GameObject("Exit").AddComponent<SceneManager>();
				exit.nextLevelName = "Patio";
				exit.UseDificult = useDificult;
			});
			// Set after the build and before ChangeScene. Each case builds its own exit.
			StatsManager.GameDificult = dificult;
			exit.ChangeScene();
			// nextLevelName is read after 1.1 s.
			Host.Seconds(1.1f);
			Assert.Equal(level, StatsManager.nextLevelName);
		}
	}

	[Fact]
	public void DebugKeysReloadResetFillTheInventoryAndFadeIn()
	{
		Load("Cocina");
		Host.Press(KeyCode.I);
		Host.Frames(1);
		Assert.True(Stats.TakenKeyObjectState(6) && Stats.TakenStoreProductState(14));

		Stats.crumbles = 3;
		// P clears key 6 and the crumbles again.
		Host.Press(KeyCode.P);
		Host.Frames(1);
		Assert.False(Stats.TakenKeyObjectState(6));
		Assert.Equal(0, Stats.crumbles);

		GameObject roach = GameObject.Find("Roach");
		Host.Press(KeyCode.R);
		Host.Frames(2);
		// Unity's == reports a destroyed object as null, so this is true for the old roach even
		// though the reference is kept. R reloaded the level with a new roach.
		Assert.True(roach == null);
		Assert.NotNull(GameObject.Find("Roach"));

		Host.Press(KeyCode.F);
		Host.Frames(1);
		// F's fade-in must run without logging errors.
		Assert.Empty(Host.Errors);
	}
}
