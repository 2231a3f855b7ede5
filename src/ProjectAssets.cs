/*
 * Builds the two HUD prefabs and the game-over prefab inside Host.Build and registers them,
 * together with two beep clips, under Resources paths. Hud assembles one root whose children carry
 * the StatsManager with its labels, life sprites and particles, the Inventory, the audio toggle,
 * the clock, the side panel with its relay buttons and the window-dismiss button, wiring each
 * reference by field. Each root becomes a prefab before Build returns. Build afterwards wakes only
 * what is still in the scene list, which these roots no longer are.
 */
using UnityEngine;

/// <summary>
/// The project's own assets in their plainest working form, registered for Resources.Load: the HUD
/// (with touch controls on Android), the game-over screen and the evaluation beeps. Art is blank
/// placeholders.
/// </summary>
public static class ProjectAssets
{
	public static void Register()
	{
		Host.Build(() =>
		{
			Host.RegisterAsset("Prefabs/UI", Prefab(Hud("UI", false)));
			// Only the "UI Android" variant gets touchControls, which adds the UserInput child.
			Host.RegisterAsset("Prefabs/UI Android", Prefab(Hud("UI Android", true)));
			Host.RegisterAsset("Prefabs/GameOverUI", Prefab(GameOverUI()));
		});
		Host.RegisterAsset("Sounds/OK Beep", new AudioClip { name = "OK Beep" });
		Host.RegisterAsset("Sounds/Wrong Beep", new AudioClip { name = "Wrong Beep" });
	}

	static GameObject Prefab(GameObject root)
	{
		Host.MakePrefab(root);
		return root;
	}

	/// <summary>
	/// Parenting to the root puts each piece in the subtree that MakePrefab removes and Instantiate
	/// copies.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static UILabel Label(GameObject parent, string name)
	{
		return Child(parent, name).AddComponent<UILabel>();
	}

	/// <summary>
	/// The textures are named by index, for example "Key 0" to "Key 6" for a count of 7.
	/// </summary>
	static Texture[] Textures(string name, int count)
	{
		Texture[] textures = new Texture[count];
		for (int i = 0; i < count; i++)
		{
			textures[i] = new Texture { name = name + " " + i };
		}
		return textures;
	}

	static void SideButton(GameObject panel, string method, GameObject target)
	{
		GameObject button = Child(panel, "Side " + method);
		button.AddComponent<UIButton>();
		SidePanelButton relay = button.AddComponent<SidePanelButton>();
		relay.Target = target;
		relay.Method = method;
	}

	static GameObject Hud(string name, bool touchControls)
	{
		GameObject root = new GameObject(name);
		GUISkin skin = ScriptableObject.CreateInstance<GUISkin>();

		StatsManager stats = Child(root, "Stats Manager").AddComponent<StatsManager>();
		stats.crumblesText = Label(root, "Crumbles Label");
		stats.scoreText = Label(root, "Score Label");
		stats.timerText = Label(root, "Timer Label");
		stats.ScoreParticles = Child(root, "Score Particles").AddComponent<ParticleSystem>();
		// Four life sprites, at indices 0 to 3.
		stats.lifeButtons = new UISprite[4];
		for (int i = 0; i < 4; i++)
		{
			stats.lifeButtons[i] = Child(root, "Life " + i).AddComponent<UISprite>();
		}
		stats.topBarCrumble = Child(root, "Top Bar Crumble");
		stats.topBarDart = Child(root, "Top Bar Dart");
		// Copies made by Instantiate keep each object's active flag, so the dart bar starts hidden
		// in every HUD instance.
		stats.topBarDart.SetActive(false);

		Inventory inventory = Child(root, "Inventory").AddComponent<Inventory>();
		inventory.guiSkin = skin;
		inventory.keyObjects = Textures("Key", 7);
		inventory.storeProducts = Textures("Product", 15);
		inventory.itemPickupAudioClip = new AudioClip { name = "Item Pickup" };
		inventory.itemDropOffAudioClip = new AudioClip { name = "Item Drop Off" };
		stats.inventory = inventory;

		GameObject pauseButton = Child(root, "Pause Button");
		pauseButton.AddComponent<UIButton>();
		pauseButton.AddComponent<Audio>();
		ChangeAudioSprite audioSprite = pauseButton.AddComponent<ChangeAudioSprite>();
		audioSprite.audioSprite = "Audio";
		audioSprite.noAudioSprite = "No Audio";
		pauseButton.GetComponent<UISprite>().spriteName = "Audio";

		Stats clock = Child(root, "Clock").AddComponent<Stats>();
		clock.vida = Child(root, "Vida").AddComponent<UIButton>();
		clock.migajas = Child(root, "Migajas").AddComponent<UIButton>();
		clock.reloj = Child(root, "Reloj").AddComponent<UIButton>();
		// Program finds this label by its name "Reloj Label" to print the clock.
		clock.relojText = Label(root, "Reloj Label");

		GameObject panel = Child(root, "Side Panel");
		MenuManager menu = panel.AddComponent<MenuManager>();
		menu.sidePanel = panel.AddComponent<Animation>();
		SideButton(panel, "Pause", stats.gameObject);
		SideButton(panel, "Play", stats.gameObject);
		// Pause and Play go to the StatsManager's object, Quit to the panel that holds
		// MenuManager, and Enable to the Inventory.
		SideButton(panel, "Quit", panel);
		SideButton(panel, "Enable", inventory.gameObject);
		CosasButton cosas = Child(root, "Cosas Button").AddComponent<CosasButton>();
		cosas.Cosas = Child(root, "Cosas").AddComponent<Animation>();

		GameObject dismissButton = Child(root, "Dismiss Window Button");
		dismissButton.AddComponent<UIButton>();
		dismissButton.AddComponent<CloseWindowButton>();
		// The dismiss button starts inactive; CloseWindowManager on the root keeps it in
		// DissmisWindowButton.
		dismissButton.SetActive(false);
		root.AddComponent<CloseWindowManager>().DissmisWindowButton = dismissButton;

		if (touchControls)
		{
			UserInput touch = Child(root, "Touch Controls").AddComponent<UserInput>();
			touch.acctionButton = new Texture { name = "Action Button" };
			touch.arrowButton = new Texture { name = "Arrow Button" };
		}
		return root;
	}

	static GameObject GameOverUI()
	{
		GameObject root = new GameObject("GameOverUI");
		Label(root, "Game Over Label").text = "Game Over";
		GameObject button = Child(root, "Game Over Button");
		button.AddComponent<UIButton>();
		button.AddComponent<GameOverButton>();
		return root;
	}
}
