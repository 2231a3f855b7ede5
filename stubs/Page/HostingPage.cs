// Stand-in for the web page that hosts the game: it answers the game's Application.ExternalCall.
// setGameInfo keeps the player's progress, GetInitialInfo answers on a later frame (as a browser
// does) with the kept progress, the player's id and the user name, and GameEnded records the
// reported score. Sign-in is not rebuilt: the id and the name are settings. What the page keeps
// outlives a reload of the game (an engine reset), as a page does.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class HostingPage
{
	public static string PlayerId = "player-1";
	public static string UserName = "Jugador";

	public static string SavedProgress;
	public static int SavedScore;
	public static readonly List<int> ReportedScores = new List<int>();

	public static void Open()
	{
		Host.Page(Call);
	}

	static void Call(string function, object[] args)
	{
		switch (function)
		{
			case "setGameInfo":
				SavedProgress = (string)args[0];
				SavedScore = Convert.ToInt32(args[1]);
				break;
			case "GetInitialInfo":
				Host.OnNextFrame(() =>
				{
					GameObject game = GameObject.Find((string)args[0]);
					if (game == null) return;
					if (SavedProgress != null) game.SendMessage((string)args[1], SavedProgress);
					game.SendMessage((string)args[2], PlayerId);
					game.SendMessage((string)args[3], UserName);
				});
				break;
			case "GameEnded":
				ReportedScores.Add(Convert.ToInt32(args[2]));
				break;
		}
	}
}
