using System.Linq;
using UnityEngine;
using Xunit;

public class CarTests
{
	[Fact]
	public void FinishGivesBonusAndUnlocksTheNextLevel()
	{
		UserPrefs.currentEpisode = UserPrefs.currentLevel = 1;
		UserPrefs.unlockLevelsArrays[0] = 1;
		LevelScene s = LevelScene.Build();
		s.car.transform.position = new Vector3(0, 0, 290);
		Engine.Frame();
		s.Press("onPressAccelerateForward", true);
		while (!WheelControllerGenericNew.isLevelFinished) Engine.Frame();
		int bonus = (int)(s.hud.GetRemainingTime() / 1.5f);
		Engine.Run(1.5f);
		Assert.Equal(2, Object.FindObjectsOfType(typeof(GameObject)).Count(g => g.name == "Fireworks"));
		Engine.Run(2f);
		Assert.Equal(GameManager.GameState.LEVELCOMPLETE, s.game.GetCurrentGameState());
		Assert.Equal(bonus, UserPrefs.LEVELCOMPLETE_TIMEBONUS);
		Assert.Equal(200 + bonus, UserPrefs.LEVELCOMPLETE_TotalCoins);
		Assert.Equal(2, PlayerPrefs.GetInt("unlockLevels0"));
		Assert.False(s.car);
	}

	[Fact]
	public void RammingLowersThiefHealthAndCrashFailsTheLevel()
	{
		LevelScene s = LevelScene.Build();
		GameObject thief = LevelScene.Add("ThiefCar", null, "Player");
		thief.transform.position = new Vector3(0, 0, 20);
		thief.AddComponent<Rigidbody>().useGravity = false;
		LevelScene.Box(thief, new Vector3(2, 1.5f, 4.5f), false);
		UISprite bar = LevelScene.Add<UISprite>("HealthBar", thief.transform);
		EnemyHealth health = bar.gameObject.AddComponent<EnemyHealth>();
		Engine.Frame();
		s.carBody.velocity = new Vector3(0, 0, 30);
		Engine.Run(1f);
		Assert.Equal(70f, health.thiefCarCurrentHealth, 1);
		Assert.Equal(0.7f, bar.fillAmount, 2);
		s.car.transform.position = Vector3.zero;
		s.carBody.velocity = new Vector3(0, 0, 80);
		Engine.Run(0.5f);
		Assert.True(health.isDestroyed && thief.activeSelf);
		Assert.Equal(LevelHandler.LevelState.ENEMYDESTROYED, s.level.levelState);
		Engine.Run(4f);
		Assert.False(thief.activeSelf);
		Engine.Run(1f);
		Assert.Equal(GameManager.GameState.LEVELCOMPLETE, s.game.GetCurrentGameState());

		s = LevelScene.Build();
		LevelScene.Box(LevelScene.Add("Wall", null, "Crash"), new Vector3(10, 4, 1), false).transform.position = new Vector3(0, 0, 10);
		Engine.Frame();
		s.carBody.velocity = new Vector3(0, 0, 20);
		Engine.Run(1f);
		Assert.NotNull(GameObject.Find("Explosion"));
		Engine.Run(3f);
		Assert.Equal(GameManager.GameState.CRASHED, s.game.GetCurrentGameState());
	}
}
