using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts on an empty engine with the project's assets and the tour's scenes
/// registered, the hosting page open and empty, and the game's own statics at their start values.
/// </summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Host.Reset();
		Scenes.Register();
		HostingPage.Open();
		HostingPage.SavedProgress = null;
		HostingPage.ReportedScores.Clear();
		Random.seed = 7;
		Program.FreshStatics();
	}

	protected static StatsManager Stats { get { return StatsManager.Instance; } }

	protected static int Lives { get { return Stats.lifeButtons.Count(b => b.gameObject.activeSelf); } }

	protected static ContentItem Item(ContentItem.Types type, string text = "")
	{
		return new ContentItem(type) { text = text };
	}

	protected static T Window<T>(string name, GUIWindow.Types type, params ContentItem[] items) where T : GUIWindow
	{
		T window = null;
		Host.Build(() =>
		{
			window = new GameObject(name).AddComponent<T>();
			window.type = type;
			window.guiSkin = ScriptableObject.CreateInstance<GUISkin>();
			window.guiWindowContent = ScriptableObject.CreateInstance<GUIWindowContent>();
			window.guiWindowContent.items.AddRange(items);
		});
		return window;
	}

	// Types into the focused field and presses Return.
	protected static void Answer(string typed)
	{
		Host.Type(typed);
		Host.Press(KeyCode.Return);
		Host.Frames(2);
	}

	// The HUD is alive before any level loads, as when the game comes from its title screen.
	protected static void Load(string level, int frames = 2)
	{
		Assert.NotNull(Stats);
		Application.LoadLevel(level);
		Host.Frames(frames);
	}
}
