/*
 * Drives two kinds of result window through the game host: a slide result with its percentage
 * question, and a balloon table with a score table that asks two questions. Result builds each
 * question inactive. The test wires it to a Listener, whose Answered count shows the callback runs
 * once, and then opens it with Enable. Answers are typed in, and the beeps, the drawn textures,
 * the crumbs and score in Stats, and Roach.suspendInput show what each answer did and that the
 * window closes and stays shut.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultWindowTests : GameTest
{
	/// <summary>
	/// Builds an inactive window of type T inside Host.Build, with an empty skin and the shared
	/// text lines; callers set the remaining fields and open it with Enable.
	/// </summary>
	static T Result<T>(string name) where T : Message
	{
		T window = null;
		Host.Build(() =>
		{
			window = new GameObject(name).AddComponent<T>();
			window.guiSkin = ScriptableObject.CreateInstance<GUISkin>();
			window.textLines = new[] { "Resultados", "", "¿Qué porcentaje es?" };
			window.smallTextLines = new[] { "de 40 migajas" };
			window.gameObject.SetActive(false);
		});
		return window;
	}

	[Fact]
	public void SlideResultShowsTheCrumbsEatenAndItsQuestionPaysOnceAndNeverReopens()
	{
		Assert.NotNull(Stats);
		Stats.toboganCrumbles = 10;
		GUIWindowTobogan result = Window<GUIWindowTobogan>("Resultado Tobogan", GUIWindow.Types.Message,
			Enumerable.Range(0, 7).Select(i => Item(ContentItem.Types.Label)).ToArray());
		// Invoke with a delay of 0 runs Enable by name on a later frame, so half a second passes
		// before the text is checked; 25 is the percentage that 10 crumbs make of 40.
		result.Invoke("Enable", 0);
		Host.Seconds(0.5f);
		Assert.True(Host.Shows("tu te comiste 10") && Host.Shows("25"));

		QuestionTobogan question = Result<QuestionTobogan>("Pregunta Tobogan");
		WindowTests.Listener listener = question.gameObject.AddComponent<WindowTests.Listener>();
		question.answers = new[] { "" };
		question.points = 2;
		question.crumblePoints = 4;
		question.checkTexture = new Texture { name = "Paloma" };
		question.crossTexture = new Texture { name = "Cruz" };
		question.okAudioClip = Scenes.Clip("OK Beep");
		question.errorAudioClip = Scenes.Clip("Wrong Beep");
		question.scriptWithMethodToInvoke = listener;
		question.methodToInvoke = "Answered";
		question.Enable();
		Host.Seconds(0.5f);
		Assert.True(Host.Shows("tu te comiste 10"));

		Answer("50");
		Assert.Equal("Wrong Beep", Host.Sounds.Last());
		Assert.Contains(Host.Drawn, r => r.kind == "texture" && r.text == "Cruz");
		Assert.Equal(0, Stats.crumbles);

		// Two backspaces erase the wrong 50 before 25 is typed; the extra Return after it must
		// still leave crumbs at 4 and score at 2, so the answer pays only once.
		Answer("\b\b25");
		Host.Press(KeyCode.Return);
		Host.Frames(1);
		Assert.Equal("OK Beep", Host.Sounds.Last());
		Assert.Contains(Host.Drawn, r => r.kind == "texture" && r.text == "Paloma");
		Assert.Equal(4, Stats.crumbles);
		Assert.Equal(2, Stats.score);
		Host.Seconds(1.2f);
		Assert.False(Host.Shows("tu te comiste 10") || Roach.suspendInput);
		Assert.Equal(1, listener.calls);

		// A second Enable after the right answer leaves the question shut and the crumbs
		// unchanged.
		question.Enable();
		Host.Seconds(0.5f);
		Assert.False(Host.Shows("tu te comiste 10"));
		Assert.Equal(4, Stats.crumbles);
	}

	[Fact]
	public void BalloonTablesShowTheBalloonsAndTheMedianAndCloseOnBothRightAnswers()
	{
		Assert.NotNull(Stats);
		Stats.ballons = 8;
		BalloonScoreTable balloons = Window<BalloonScoreTable>("Tabla Globos", GUIWindow.Types.Message,
			Enumerable.Range(0, 16).Select(i => Item(ContentItem.Types.Label)).ToArray());
		balloons.Enable();
		Host.Seconds(0.5f);
		// 35 for the other players: (35 + 8) / 7.
		Assert.True(Host.Shows("8") && Host.Shows("6"));
		balloons.Disable();
		Host.Seconds(0.3f);

		ScoreTable table = Result<ScoreTable>("Tabla Puntos");
		WindowTests.Listener listener = table.gameObject.AddComponent<WindowTests.Listener>();
		table.rowNames = new[] { "Globos" };
		table.columnNames = new[] { "Ana", "Beto", "Tú" };
		table.points = new[] { 2, 5, 0 };
		table.question1text = new[] { "Primera pregunta" };
		table.question2text = new[] { "Segunda", "pregunta" };
		table.okAudioClip = Scenes.Clip("OK Beep");
		table.errorAudioClip = Scenes.Clip("Wrong Beep");
		table.scriptWithMethodToInvoke = listener;
		table.methodToInvoke = "Answered";
		table.Enable();
		Host.Seconds(0.5f);
		// The player's column shows the 8 balloons from Stats although its points entry is 0, and
		// the open table freezes the roach.
		Assert.True(Host.Shows("8") && Roach.suspendInput);

		Answer("6");
		Assert.Equal("OK Beep", Host.Sounds.Last());
		Host.Focus("Textfield1");
		Answer("6");
		Assert.Equal("Wrong Beep", Host.Sounds.Last());
		Assert.Equal(0, listener.calls);
		// The mean of the cells shown: (2 + 5 + 8) / 3.
		Answer("\b5");
		Assert.Equal("OK Beep", Host.Sounds.Last());
		// Return again before the table closes schedules nothing more.
		Host.Press(KeyCode.Return);
		Host.Seconds(0.8f);
		Assert.Equal(1, listener.calls);
		Assert.False(Host.Shows("Tú") || Roach.suspendInput);
	}
}
