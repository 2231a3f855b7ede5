/*
 * Checks the HUD that StatsManager keeps alive: labels and life buttons that follow its fields,
 * score particles, the clock, the side panel toggled with M, the side pause and play buttons, and
 * the pause button's sound switch.
 */
using UnityEngine;
using Xunit;

public class HudTests : GameTest
{
	[Fact]
	public void LabelsParticlesAndClockFollowTheGame()
	{
		StatsManager stats = Stats;
		// The clock label is found before any frame runs, since it exists along with the HUD.
		UILabel clock = GameObject.Find("Reloj Label").GetComponent<UILabel>();
		Host.Frames(1);
		stats.crumbles = 5;
		stats.score = 3;
		stats.lifes = 2;
		// The texts change as soon as the fields are set, without a frame.
		Assert.Equal("5/114", stats.crumblesText.text);
		Assert.Equal("3", stats.scoreText.text);
		Assert.Equal(2, Lives);

		// The score particles are still off at 1.2 s and playing by 1.3 s.
		Host.Seconds(1.2f);
		Assert.False(stats.ScoreParticles.isPlaying);
		Host.Seconds(0.1f);
		Assert.True(stats.ScoreParticles.isPlaying);

		// About 59.5 s have now passed, counting the earlier 1.3 s and one frame, so the clock
		// still shows 00:59.
		Host.Seconds(58.2f);
		Assert.Equal("00:59", clock.text);
		// Read every frame, the clock goes from 00:59 straight to 01:00.
		for (int frame = 0; frame < 60 && clock.text == "00:59"; frame++) Host.Frames(1);
		Assert.Equal("01:00", clock.text);
	}

	[Fact]
	public void MenuKeySlidesThePanelInClosingTheOpenWindowAndOut()
	{
		Assert.NotNull(Stats);
		Animation panel = GameObject.Find("Side Panel").GetComponent<Animation>();
		GUIWindow window = Window<GUIWindow>("Aviso", GUIWindow.Types.Message, Item(ContentItem.Types.Label, "Hola"));
		window.Enable();
		Host.Seconds(0.5f);
		Assert.True(GUIWindow.currentWindow == window);

		// M starts the panel's slide-in. Within 1.1 s the message window opened above is no longer
		// the current window.
		Host.Press(KeyCode.M);
		Host.Frames(1);
		Assert.True(panel.IsPlaying("SidePanelIn"));
		Host.Seconds(1.1f);
		Assert.True(GUIWindow.currentWindow == null);

		Host.Press(KeyCode.M);
		Host.Frames(1);
		Assert.True(panel.IsPlaying("SidePanelOut"));
	}

	[Fact]
	public void SideButtonsPauseAndPlayAndThePauseButtonFlipsEverySound()
	{
		Assert.NotNull(Stats);
		GameObject pauseButton = GameObject.Find("Pause Button");
		AudioSource music = new GameObject("Music").AddComponent<AudioSource>();
		AudioSource silent = new GameObject("Silent").AddComponent<AudioSource>();
		// A disabled source lets the test see that the pause button flips every source's enabled
		// flag rather than just turning them all off.
		silent.enabled = false;
		Host.Frames(1);

		GameObject.Find("Side Pause").SendMessage("OnClick");
		// SendMessage runs OnClick at once, so timeScale can be checked without a frame.
		Assert.Equal(0, Time.timeScale);
		GameObject.Find("Side Play").SendMessage("OnClick");
		Assert.Equal(1, Time.timeScale);

		pauseButton.SendMessage("OnClick");
		Assert.False(music.enabled);
		Assert.True(silent.enabled);
		Assert.Equal("No Audio", pauseButton.GetComponent<UISprite>().spriteName);
	}
}
