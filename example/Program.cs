using System;
using UnityEngine;

/// <summary>
/// The start: opens the hosting page, loads the title screen, picks "Fácil", holds Up until the
/// roach has eaten the crumbs and left the kitchen, then quits and loads the game again (its
/// statics fresh, as a reload of the page leaves them) to continue, printing at each step what the
/// screen shows and what the page keeps.
/// </summary>
public static class Program
{
	public static void Main()
	{
		HostingPage.Open();
		Start();
		Show("Title screen");

		Host.Click("Fácil");
		Host.Frames(2);
		Show("Cocina");

		Host.Hold(KeyCode.UpArrow);
		string crumbs = StatsManager.Instance.crumblesText.text;
		bool loading = false;
		for (int frame = 0; frame < 600 && Application.loadedLevel != 4; frame++)
		{
			Host.Frames(1);
			if (StatsManager.Instance.crumblesText.text != crumbs)
			{
				crumbs = StatsManager.Instance.crumblesText.text;
				Show("Crumb eaten");
			}
			if (!loading && Host.Shows("Cucarachas trabajando..."))
			{
				loading = true;
				Show("Loading screen, drawn as the next level loads");
			}
		}
		Host.Release(KeyCode.UpArrow);
		Host.Frames(2);
		Show("Sala");
		Console.WriteLine("Page's reported scores: " + string.Join(", ", HostingPage.ReportedScores));

		Host.Quit();
		Console.WriteLine("Quit; the page keeps: " + HostingPage.SavedProgress);
		Start();
		Show("Title screen after a reload");
		Host.Click("Continue");
		Host.Frames(3);
		Show("Continued");
		Console.WriteLine("   Difficulty: " + StatsManager.GameDificult);
	}

	static void Start()
	{
		Host.Reset();
		FreshStatics();
		Scenes.Register();
		Application.LoadLevel("Start");
		Host.Frames(3);
	}

	/// <summary>
	/// The game's statics back at the values a new load of the page gives them: the difficulty, the
	/// next level, the roach's input, the attractions played and paid, the open window and store.
	/// </summary>
	public static void FreshStatics()
	{
		StatsManager.GameDificult = StatsManager.Dificult.Medio;
		StatsManager.nextLevelName = null;
		Roach.suspendInput = false;
		Roach.currentSpeed = Roach.rotationSpeed = 0;
		Cucaracha.PagoPista = EndFiesta.PlayedDarts = EndFiesta.PlayedTobogan = EndFiesta.PlayedJumping = false;
		TiendaAlerta.FirstTimeInStore = true;
		TiendaAlerta.EnteredStore = false;
		GUIWindow.currentWindow = null;
		StoreController.Instance = null;
	}

	static void Show(string step)
	{
		Console.WriteLine("== " + step + " (level " + Application.loadedLevel + ")");
		foreach (GUIRecord record in Host.Drawn)
		{
			Console.WriteLine("   " + record);
		}
		StatsManager stats = StatsManager.Instance;
		Console.WriteLine("   HUD: crumbs " + stats.crumblesText.text + ", score " + stats.scoreText.text + ", lives " + stats.lifes + ", clock " + GameObject.Find("Reloj Label").GetComponent<UILabel>().text);
	}
}
