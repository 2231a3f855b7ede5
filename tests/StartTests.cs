/*
 * Plays the title screen, the cover screen and the saved progress through the host. On the title
 * screen, the R key and the Fácil button reset crumbs and lives, and Fácil loads level 3. Space on
 * the cover loads level 3 after a second. Progress saved during play brings back Continue after a
 * fresh reload.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void TitleScreenShowsTheHudAndStartsAnEasyGameInTheKitchen()
	{
		Load("Start", 3);
		Assert.Equal("0/119", Stats.crumblesText.text);
		Assert.Equal(4, Lives);
		Assert.True(Host.Shows("Fácil"));
		Assert.False(Host.Shows("Continue"));

		Stats.crumbles = 5;
		Host.Press(KeyCode.R);
		Host.Frames(1);
		Assert.Equal(0, Stats.crumbles);

		Stats.crumbles = 5;
		Stats.lifes = 0;
		Host.Click("Fácil");
		Host.Frames(3);
		Assert.Equal(StatsManager.Dificult.Facil, StatsManager.GameDificult);
		// Crumbs and lives set by hand before the click are reset to 0 and 4.
		Assert.Equal("0/119", Stats.crumblesText.text);
		Assert.Equal(4, Lives);
		Assert.Equal(3, Application.loadedLevel);
		Assert.Null(GameObject.Find("Start Screen"));
	}

	[Fact]
	public void CoverScreenGoesToTheKitchenASecondAfterSpace()
	{
		Assert.NotNull(Stats);
		Load("Portada");
		Host.Press(KeyCode.Space);
		Host.Seconds(0.95f);
		Assert.Equal(1, Application.loadedLevel);
		Host.Seconds(0.1f);
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void PageKeepsTheProgressThroughAReloadAndQuittingSavesIt()
	{
		Load("Start", 3);
		Host.Click("Fácil");
		Host.Frames(3);
		Stats.score = 5;
		Host.Hold(KeyCode.UpArrow);
		// Holding Up walks the roach until progress is first saved or 600 frames pass.
		for (int frame = 0; frame < 600 && HostingPage.SavedProgress == null; frame++)
		{
			Host.Frames(1);
		}
		Host.Release(KeyCode.UpArrow);
		Assert.Contains("<crumbles>3</crumbles>", HostingPage.SavedProgress);
		Assert.Contains("<score>5</score>", HostingPage.SavedProgress);
		Assert.Contains("<currentLevelName>Cocina</currentLevelName>", HostingPage.SavedProgress);
		Assert.Contains("<currentDificult>Facil</currentDificult>", HostingPage.SavedProgress);

		// A reload of the page: a new engine, the game's statics fresh, the title screen first.
		Host.Reset();
		Program.FreshStatics();
		Scenes.Register();
		Application.LoadLevel("Start");
		Host.Frames(3);
		Assert.True(Host.Shows("Continue"));
		Host.Click("Continue");
		Host.Frames(3);
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(StatsManager.Dificult.Facil, StatsManager.GameDificult);
		Assert.Equal(3, Stats.crumbles);
		// 116 is the 119 of a new game less the 3 crumbs eaten.
		Assert.Equal("3/116", Stats.crumblesText.text);

		Stats.crumbles = 9;
		// Quitting writes the current crumbs, 9, not the 3 that were loaded.
		Host.Quit();
		Assert.Contains("<crumbles>9</crumbles>", HostingPage.SavedProgress);
	}
}
