/*
 * Covers the life of a GUIWindow. A question reached by walking into its trigger freezes the
 * roach, beeps and marks each answer, pays crumbs and score once and then stays shut. Messages
 * close on Space or on the dismiss button, alerts leave the roach free, and a tabbed help window
 * switches its content. Listener counts the callbacks a window makes by method name, and Mark
 * checks whether any drawn item used a given style.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WindowTests : GameTest
{
	/// <summary>
	/// The window calls Answered by name through methodToInvoke, and calls counts how often that
	/// happens.
	/// </summary>
	public class Listener : MonoBehaviour
	{
		public int calls;
		void Answered() { calls++; }
	}

	static bool Mark(string style) { return Host.Drawn.Any(r => r.style == style); }

	[Fact]
	public void QuestionOpensOnTheRoachFreezesItRewardsTheRightAnswerAndStaysShut()
	{
		Load("Cocina");
		GUIWindow window = Window<GUIWindow>("Pregunta", GUIWindow.Types.Message, Item(ContentItem.Types.Label, "6 + 6 ="), Item(ContentItem.Types.TextInput, "12"));
		Listener listener = window.gameObject.AddComponent<Listener>();
		window.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		// The trigger sits one unit ahead of the roach at its height, so walking forward reaches
		// it.
		window.transform.position = new Vector3(0, 0.3f, 1);
		window.useCollider = true;
		window.delay = 0.5f;
		window.points = 3;
		window.questionParameters.crumbleValue = 5;
		window.questionParameters.scriptWithMethodToInvoke = listener;
		window.questionParameters.methodToInvoke = "Answered";
		Transform roach = GameObject.Find("Roach").transform;

		Host.Hold(KeyCode.UpArrow);
		// Walks until the window suspends input, for up to 120 frames; the held key must then move
		// the roach no further.
		for (int frame = 0; frame < 120 && !Roach.suspendInput; frame++) Host.Frames(1);
		Vector3 frozen = roach.position;
		Host.Seconds(0.5f);
		Assert.Equal(frozen, roach.position);
		Host.Release(KeyCode.UpArrow);
		Assert.True(Host.Shows("6 + 6 ="));
		int crumbles = Stats.crumbles;

		Answer("11");
		Assert.True(Mark("wrong"));
		Assert.Equal("Wrong Beep", Host.Sounds.Last());
		Assert.Equal(crumbles, Stats.crumbles);

		Answer("\b\b12");
		Host.Press(KeyCode.Return);
		Host.Frames(1);
		Assert.True(Mark("ok"));
		Assert.Equal("OK Beep", Host.Sounds.Last());
		// Five crumbs, not ten, after two Returns on the right answer show that it pays once.
		Assert.Equal(crumbles + 5, Stats.crumbles);
		Assert.Equal(3, Stats.score);
		Assert.True(Stats.AnsweredQuestionsListContains("Pregunta"));
		Host.Seconds(1.3f);
		Assert.False(Host.Shows("6 + 6 ="));
		Assert.Equal(1, listener.calls);
		Assert.False(Roach.suspendInput);

		window.Enable();
		Host.Seconds(0.5f);
		// The window's name is now in the answered list, and Enable leaves it shut.
		Assert.False(Host.Shows("6 + 6 ="));
	}

	[Fact]
	public void MovingTheFocusAfterTheRightAnswersPaysNoMore()
	{
		Assert.NotNull(Stats);
		GUIWindow window = Window<GUIWindow>("Dos preguntas", GUIWindow.Types.Message, Item(ContentItem.Types.TextInput, "4"), Item(ContentItem.Types.TextInput, "8"));
		window.questionParameters.crumbleValue = 5;
		window.Enable();
		Host.Seconds(0.5f);
		Answer("4");
		Host.Focus("TextInput1");
		Answer("8");
		// Two right answers make 5 crumbs in all, and moving the focus back to the first field
		// pays nothing more.
		Assert.Equal(5, Stats.crumbles);
		Host.Focus("TextInput0");
		Host.Frames(2);
		Assert.Equal(5, Stats.crumbles);
	}

	[Fact]
	public void SpaceAndTheDismissButtonCloseMessagesAlertsLeaveTheRoachFreeAndShownWindowsStayShut()
	{
		Assert.NotNull(Stats);
		GameObject dismiss = Stats.transform.root.GetComponent<CloseWindowManager>().DissmisWindowButton;
		GUIWindow message = Window<GUIWindow>("Aviso", GUIWindow.Types.Message, Item(ContentItem.Types.Label, "Hola"));
		// Setting showOnce to false lets this message open again and again.
		message.showOnce = false;
		message.Enable();
		Host.Seconds(0.5f);
		Assert.True(Roach.suspendInput && dismiss.activeSelf);
		Host.Press(KeyCode.Space);
		Host.Seconds(0.3f);
		Assert.False(Host.Shows("Hola") || Roach.suspendInput || dismiss.activeSelf);

		message.Enable();
		Host.Seconds(0.5f);
		dismiss.SendMessage("OnClick");
		Host.Seconds(0.3f);
		Assert.False(Host.Shows("Hola") || dismiss.activeSelf);

		GUIWindow alert = Window<GUIWindow>("Alerta", GUIWindow.Types.Alert, Item(ContentItem.Types.Label, "Cuidado"));
		alert.Enable();
		Host.Seconds(0.5f);
		Assert.True(Host.Shows("Cuidado"));
		Assert.False(Roach.suspendInput || dismiss.activeSelf);
		alert.Disable();
		Host.Seconds(0.3f);

		// A new window with the shown alert's name stays hidden, and so does one whose name is in
		// the answered list.
		GUIWindow again = Window<GUIWindow>("Alerta", GUIWindow.Types.Alert, Item(ContentItem.Types.Label, "Cuidado"));
		again.Enable();
		Host.Seconds(0.5f);
		Assert.False(Host.Shows("Cuidado"));
		Stats.AddToAnsweredQuestionsList("Pregunta");
		Assert.False(Window<GUIWindow>("Pregunta", GUIWindow.Types.Message).gameObject.activeSelf);

		// A window opened over another, even one still growing, closes it and keeps the roach.
		GUIWindow second = Window<GUIWindow>("Otro aviso", GUIWindow.Types.Message, Item(ContentItem.Types.Label, "Adiós"));
		second.showOnce = false;
		message.Enable();
		Host.Seconds(0.5f);
		second.Enable();
		Host.Seconds(0.5f);
		Assert.True(Host.Shows("Adiós") && Roach.suspendInput);
		message.Enable();
		Host.Frames(5);
		second.Enable();
		Host.Seconds(0.5f);
		Assert.False(Host.Shows("Hola"));
	}

	/// <summary>
	/// Builds window content holding one label with the given text, for the help tabs.
	/// </summary>
	static GUIWindowContent Content(string text)
	{
		GUIWindowContent content = ScriptableObject.CreateInstance<GUIWindowContent>();
		content.items.Add(Item(ContentItem.Types.Label, text));
		return content;
	}

	[Fact]
	public void HelpShowsTheClickedTabAndCerrarGivesTheRoachBack()
	{
		GUIWindowWithTabs help = null;
		Host.Build(() =>
		{
			help = new GameObject("Ayuda").AddComponent<GUIWindowWithTabs>();
			help.guiSkin = ScriptableObject.CreateInstance<GUISkin>();
			help.tabs = new[] { new GUIWindowWithTabs.Tab { tabName = "Mover", guiWindowContent = Content("Usa las flechas") },
				new GUIWindowWithTabs.Tab { tabName = "Comer", guiWindowContent = Content("Busca migajas") } };
		});
		Window<GUIWindow>("Aviso", GUIWindow.Types.Message, Item(ContentItem.Types.Label, "Hola")).Enable();
		Host.Seconds(0.5f);
		help.Enable();
		Host.Seconds(0.5f);
		// Opened over the Aviso message, the help window shows its first tab and freezes the
		// roach.
		Assert.True(Roach.suspendInput && Host.Shows("Usa las flechas"));

		Host.Click("Comer");
		Host.Frames(2);
		Assert.True(Host.Shows("Busca migajas"));
		Assert.False(Host.Shows("Usa las flechas"));

		Host.Click("Cerrar");
		Host.Seconds(0.3f);
		Assert.False(Roach.suspendInput || Host.Shows("Busca migajas"));
	}
}
