using UnityEngine;
using Xunit;

public class HudTests
{
	[Fact]
	public void ButtonsDriveTheCarOnlyInPlay()
	{
		UserPrefs.accelerometerFactor = 2;
		HUDMenuEventListner.isAccel = true;
		LevelScene s = LevelScene.Build();
		Engine.Frame();
		Assert.False(HUDMenuEventListner.isAccel);
		s.Press("onPressAccelerateForward", true);
		s.Press("onPressTurnRight", true);
		Engine.Run(2f);
		Vector3 p = s.car.transform.position;
		Assert.True(p.z > 5 && p.x > 0.5f, p.ToString());
		s.Press("onReleaseAccelerateForward");
		s.Press("onReleaseTurnRight");
		s.Press("onPressBrake", true);
		Engine.Run(2f);
		Assert.Equal(0f, s.carBody.velocity.magnitude, 2);
		s.Press("onReleaseBrake");
		s.Press("onPressAccelerateBack", true);
		Engine.Run(1f);
		Assert.True(Vector3.Dot(s.carBody.velocity, s.car.transform.forward) < -1f);
		s.Press("onReleaseAccelerateBack");
		s.game.gameState = GameManager.GameState.PAUSED;
		s.Press("onPressAccelerateForward", true);
		s.Press("onPressBrake", true);
		Assert.False(HUDMenuEventListner.isAccel || HUDMenuEventListner.isBrakePressed);
	}

	[Fact]
	public void StoppedCarIsCheckedOnceAndLetGo()
	{
		LevelScene s = LevelScene.Build();
		s.level.actionType = LevelHandler.ActionTypes.Dialogue;
		Engine.Frame();
		s.hud.EnableStopCarButton(true, s.trafficCar);
		Assert.True(s.hud.btnCarStop.activeSelf);
		s.Press("OnPressStopCarButton");
		Engine.Run(0.5f);
		GameObject driver = s.driverManager.getDriver();
		Assert.True(s.trafficCar.stopCar && driver.activeSelf && s.hud.btnCarGo.activeSelf && s.hud.challanBtn.activeSelf && s.hud.issueWarningBtn.activeSelf);
		Assert.False(s.hud.btnCarStop.activeSelf);
		s.Press("onClickEIssueWarning");
		Assert.True(s.trafficCar.isStoppedBefore && driver.GetComponent<Animator>().GetBool("isTalking"));
		Assert.False(s.hud.challanBtn.activeSelf || s.hud.issueWarningBtn.activeSelf);
		Engine.Run(21f);
		Assert.True(s.trafficCar.stopCar);
		s.Press("OnPressGoCarButton");
		Engine.Run(0.5f);
		Assert.False(s.trafficCar.stopCar || driver.activeSelf || s.hud.btnCarGo.activeSelf);
		s.hud.EnableStopCarButton(true, s.trafficCar);
		s.Press("OnPressStopCarButton");
		Engine.Run(1.5f);
		Assert.False(s.trafficCar.stopCar);
		Assert.True(s.hud.tutorialPanel.activeSelf);
	}
}
