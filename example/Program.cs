// The start: what Unity would do for one level. It builds the level's scene from the real scripts,
// holds the HUD's accelerate button and runs the frame loop until the level ends. With "race", it
// runs the race parts' example (RaceScene) instead.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "race") {
			RaceScene.Run();
			return;
		}
		LevelScene scene = LevelScene.Build();
		Engine.Run(0.5f);
		scene.Press("onPressAccelerateForward", true);
		for (int second = 1; second <= 60 && scene.game.GetCurrentGameState() == GameManager.GameState.GAMEPLAY; second++) {
			Engine.Run(1f);
			Console.WriteLine("t={0,2}s  timer {1,3}  car {2}  state {3}", second, scene.hud.timerLabel.text,
				scene.car ? scene.car.transform.position.ToString() : "removed", scene.game.GetCurrentGameState());
		}
		Console.WriteLine("Final state: " + scene.game.GetCurrentGameState());
		Console.WriteLine("Time bonus: " + UserPrefs.LEVELCOMPLETE_TIMEBONUS);
		Console.WriteLine("Coins: " + UserPrefs.LEVELCOMPLETE_TotalCoins);
		Console.WriteLine("Total coins: " + UserPrefs.totalCoins);
		Console.WriteLine("Unlocked level in episode " + UserPrefs.currentEpisode + ": " + UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1]);
	}
}
