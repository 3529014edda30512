using UnityEngine;
using Xunit;

public class HudTests
{
	[Fact]
	public void ButtonsDriveTheCarOnlyInPlay()
	{
		// Factor 2 selects button steering; isAccel is set true beforehand to show that starting
		// the scene clears it.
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
		// At -25 the car is past the reverse limit of -20 (half of maxSpeed 40), yet forward
		// throttle still applies: 0.5 s at power 10 brings it to about -20, above -24.
		s.carBody.velocity = s.car.transform.forward * -25f;
		s.Press("onReleaseAccelerateBack");
		s.Press("onPressAccelerateForward", true);
		Engine.Run(0.5f);
		Assert.True(Vector3.Dot(s.carBody.velocity, s.car.transform.forward) > -24f);
		s.Press("onReleaseAccelerateForward");
		// Likewise at 50, past the top limit of 40, reverse throttle still applies, and 0.5 s
		// brings it to about 45.
		s.carBody.velocity = s.car.transform.forward * 50f;
		s.Press("onPressAccelerateBack", true);
		Engine.Run(0.5f);
		Assert.True(Vector3.Dot(s.carBody.velocity, s.car.transform.forward) < 49f);
		s.Press("onReleaseAccelerateBack");
		s.game.gameState = GameManager.GameState.PAUSED;
		s.Press("onPressAccelerateForward", true);
		s.Press("onPressBrake", true);
		Assert.False(HUDMenuEventListner.isAccel || HUDMenuEventListner.isBrakePressed);
		s.game.gameState = GameManager.GameState.GAMEPLAY;
		s.Press("onPressAccelerateForward", true);
		Object.Destroy(s.hud.gameObject);
		Engine.Frame();
		Assert.Equal(1f, GameObject.Find("SoundManager").GetComponent<AudioSource>().volume);
	}

	/// <summary>Drives up behind the traffic car until the front trigger offers the stop, then brakes and stops it.</summary>
	static void DriveUpAndStop(LevelScene s)
	{
		s.Press("onReleaseBrake");
		s.Press("onPressAccelerateForward", true);
		// Capped at 600 frames, so the loop ends even if the stop button never appears.
		for (int i = 0; i < 600 && !s.hud.btnCarStop.activeSelf; i++) Engine.Frame();
		Assert.Same(s.trafficCar, s.hud.trafficCar);
		s.Press("onReleaseAccelerateForward");
		s.Press("onPressBrake", true);
		s.Press("OnPressStopCarButton");
	}

	[Fact]
	public void StoppedCarIsCheckedOnceAndLetGo()
	{
		LevelScene s = LevelScene.Build();
		s.level.actionType = LevelHandler.ActionTypes.Dialogue;
		s.trafficCar.transform.position = new Vector3(0, 0, 15);
		Engine.Frame();
		DriveUpAndStop(s);
		Engine.Run(0.5f);
		GameObject driver = s.driverManager.getDriver();
		Assert.True(s.trafficCar.stopCar && driver.activeSelf && s.hud.btnCarGo.activeSelf && s.hud.challanBtn.activeSelf && s.hud.issueWarningBtn.activeSelf);
		Assert.False(s.hud.btnCarStop.activeSelf || s.hud.exitCarBtn.activeSelf);
		// Issuing a warning marks the car as stopped before, keeps the driver talking and replaces
		// the two choice buttons with the exit button.
		s.Press("onClickEIssueWarning");
		Assert.True(s.trafficCar.isStoppedBefore && driver.GetComponent<Animator>().GetBool("isTalking") && s.hud.exitCarBtn.activeSelf);
		Assert.False(s.hud.challanBtn.activeSelf || s.hud.issueWarningBtn.activeSelf);
		// Once checked, the car stays stopped past 20 s until Go is pressed; an unchecked car
		// drives on by itself, as the next test shows.
		Engine.Run(21f);
		Assert.True(s.trafficCar.stopCar);
		s.Press("OnPressGoCarButton");
		Engine.Run(0.5f);
		Assert.False(s.trafficCar.stopCar || driver.activeSelf || s.hud.btnCarGo.activeSelf);
		DriveUpAndStop(s);
		Engine.Run(1.5f);
		Assert.False(s.trafficCar.stopCar);
		Assert.True(s.hud.tutorialPanel.activeSelf);
	}

	[Fact]
	public void UncheckedStoppedCarDrivesOnAfterTwentySeconds()
	{
		LevelScene s = LevelScene.Build();
		s.trafficCar.transform.position = new Vector3(0, 0, 6);
		Engine.Frame();
		DriveUpAndStop(s);
		// With no choice made, the car is still held at 19.5 s and released by 20.5 s, and only
		// the exit button is left showing.
		Engine.Run(19.5f);
		Assert.True(s.trafficCar.stopCar);
		Engine.Run(1f);
		Assert.False(s.trafficCar.stopCar || s.driverManager.getDriver().activeSelf || s.hud.btnCarGo.activeSelf);
		Assert.False(s.hud.challanBtn.activeSelf || s.hud.issueWarningBtn.activeSelf);
		Assert.True(s.hud.exitCarBtn.activeSelf);
	}

	[Fact]
	public void SteeringFollowsWheelTiltWithDeadZoneOrButtons()
	{
		UserPrefs.accelerometerFactor = 0;
		LevelScene s = LevelScene.Build();
		Engine.Frame();
		// With factor 0 the wheel steers: a 100-unit drag gives 0.5, and releasing it returns
		// steering to 0 within 1 s.
		s.hud.steeringWheel.gameObject.SendMessage("OnPress", true);
		s.hud.steeringWheel.gameObject.SendMessage("OnDrag", new Vector2(100, 0));
		Engine.Frame();
		Assert.Equal(0.5f, HUDMenuEventListner.steerPressedTime, 2);
		s.hud.steeringWheel.gameObject.SendMessage("OnPress", false);
		Engine.Run(1f);
		Assert.Equal(0f, HUDMenuEventListner.steerPressedTime);
		UserPrefs.accelerometerFactor = 1;
		// Tilt steering has a dead zone: x 0.15 gives no steer, while -0.3 gives -0.45.
		Input.acceleration = new Vector3(0.15f, 0, 0);
		Engine.Run(0.1f);
		Assert.Equal(0f, HUDMenuEventListner.steerPressedTime);
		Input.acceleration = new Vector3(-0.3f, 0, 0);
		Engine.Run(0.1f);
		Assert.Equal(-0.45f, HUDMenuEventListner.steerPressedTime, 3);
		UserPrefs.accelerometerFactor = 2;
		// Button steering adds to the current value rather than starting from 0: 10 steps of
		// -0.025 take -0.45 to -0.7, and releasing sets 0 at once.
		s.Press("onPressTurnLeft", true);
		Engine.Run(0.2f);
		Assert.Equal(-0.45f - 10 * 0.025f, HUDMenuEventListner.steerPressedTime, 3);
		s.Press("onReleaseTurnLeft");
		Assert.Equal(0f, HUDMenuEventListner.steerPressedTime);
	}

	[Fact]
	public void BoostDrainsPushesAndRefills()
	{
		LevelScene s = LevelScene.Build();
		Engine.Frame();
		// One second of boost is 50 steps draining 0.005 each, so the bar falls from 1 to 0.75,
		// with motion blur on and the car pushed forward.
		s.Press("onPressBoost", true);
		Engine.Run(1f);
		MotionBlur blur = s.camera.GetComponent<MotionBlur>();
		Assert.Equal(1f - 50 * 0.005f, s.hud.boostSprite.fillAmount, 3);
		Assert.True(blur.enabled && s.carBody.velocity.z > 5);
		// Once released, the bar refills 0.0008 per step, so 50 steps take it from 0.75 to 0.79,
		// and both blur and acceleration stop.
		s.Press("onReleaseBoost");
		Engine.Run(1f);
		Assert.Equal(0.75f + 50 * 0.0008f, s.hud.boostSprite.fillAmount, 3);
		Assert.False(blur.enabled || HUDMenuEventListner.isAccel);
		// Held again, 0.79 lasts 158 steps, about 3.16 s, so within 3.5 s the boost runs out and
		// switches itself off.
		s.Press("onPressBoost", true);
		Engine.Run(3.5f);
		Assert.False(HUDMenuEventListner.isBoost || blur.enabled);
	}

	[Fact]
	public void TimerCountsDownPausesForTutorialAndStopsAtTimeUp()
	{
		UserPrefs.currentEpisode = 2;
		UserPrefs.currentLevel = 24;
		LevelScene s = LevelScene.Build();
		Engine.Run(2f);
		Assert.Equal("157", s.hud.timerLabel.text);
		s.hud.ShowTutorial("Stop the red car", 0.5f);
		Engine.Run(1f);
		Assert.Equal("Stop the red car", s.hud.tutorialPanel.transform.FindChild("tutorialLabel").GetComponent<UILabel>().text);
		float paused = s.hud.GetRemainingTime();
		Engine.Run(2f);
		Assert.Equal(paused, s.hud.GetRemainingTime());
		// Input reports a press only on the step where the held flag first rises. Holding for one
		// 0.02 s frame and then releasing makes a single tap, which dismisses the tutorial and
		// restarts the timer.
		Input.SetMouseButton(true);
		Engine.Frame(0.02f);
		Input.SetMouseButton(false);
		Engine.Run(1f);
		Assert.False(s.hud.tutorialPanel.activeSelf);
		Assert.True(s.hud.GetRemainingTime() < paused);
		s.Press("onClickExitCar");
		// With 0.1 s left after getting out, time runs out: TIMEOVER, time scale 0 and the
		// joystick hidden. Adding 30 s and restoring GAMEPLAY shows 28 one second later.
		s.hud.time = 0.1f;
		Engine.Run(0.5f);
		Assert.Equal(GameManager.GameState.TIMEOVER, s.game.GetCurrentGameState());
		Assert.Equal(0f, Time.timeScale);
		Assert.False(s.hud.joystick.activeSelf);
		s.hud.AddTime(30);
		s.game.ChangeState(GameManager.GameState.GAMEPLAY);
		Engine.Run(1f);
		Assert.Equal("28", s.hud.timerLabel.text);
	}

	[Fact]
	public void PauseCameraRespawnAndIndicators()
	{
		LevelScene s = LevelScene.Build();
		Engine.Frame();
		HUDMenuEventListner.boostIndicator = HUDMenuEventListner.respawnIndicator = true;
		Engine.Frame(0.02f);
		Assert.True(s.hud.boostBtn.GetComponent<TweenScale>().enabled && s.hud.boostArrowIndicator.activeSelf && s.hud.respawnArrowIndicator.activeSelf);
		s.Press("onPressBoost", true);
		s.Press("onReleaseBoost");
		// Tipped over and moving, the car is respawned upright, keeping its 30-degree heading,
		// with its velocity zeroed.
		s.car.transform.eulerAngles = new Vector3(0, 30, 80);
		s.carBody.velocity = new Vector3(5, 5, 5);
		s.Press("onPressRespawn", true);
		Engine.Frame();
		Assert.False(s.hud.boostArrowIndicator.activeSelf || s.hud.respawnArrowIndicator.activeSelf);
		Assert.Equal(30f, s.car.transform.eulerAngles.y, 2);
		Assert.Equal(0f, s.car.transform.eulerAngles.z, 2);
		Assert.Equal(0f, s.carBody.velocity.magnitude, 2);
		SmoothFollow follow = s.camera.GetComponent<SmoothFollow>();
		// Eight presses reach distance index 8 and the ninth wraps to 0; while paused, a press
		// leaves it at index 0.
		for (int i = 0; i < 8; i++) s.Press("onClickCameraButton");
		Assert.Equal(follow.angleDistances[8], follow.distance);
		s.Press("onClickCameraButton");
		Assert.Equal(follow.angleDistances[0], follow.distance);
		s.Press("onClickPauseButton");
		Assert.Equal(GameManager.GameState.PAUSED, s.game.GetCurrentGameState());
		Assert.Equal(0f, Time.timeScale);
		s.Press("onClickCameraButton");
		Assert.Equal(follow.angleDistances[0], follow.distance);
	}

	[Fact]
	public void TrafficAmountStaysInOneToFiveAndTrafficFollows()
	{
		LevelScene s = LevelScene.Build();
		// Four cars are added, yet 3 remain after the first frame. Three increases from 3 stop at
		// 5 and five decreases stop at 1, as shown on camheightLabel and by the number of cars.
		for (int i = 0; i < 4; i++) LevelScene.Add<TSSimpleCar>("Car" + i, s.hud.traffic.transform);
		Engine.Frame();
		Assert.Equal(3, s.hud.traffic.GetComponentsInChildren<TSSimpleCar>().Length);
		for (int i = 0; i < 3; i++) s.Press("onIncreaseTraffic");
		Engine.Frame();
		Assert.Equal("5", s.hud.camheightLabel.text);
		Assert.Equal(5, s.hud.traffic.GetComponentsInChildren<TSSimpleCar>().Length);
		for (int i = 0; i < 5; i++) s.Press("onDecreaseTraffic");
		Engine.Frame();
		Assert.Equal("1", s.hud.camheightLabel.text);
		Assert.Equal(1, s.hud.traffic.totalAmountOfCars);
		Assert.Single(s.hud.traffic.GetComponentsInChildren<TSSimpleCar>());
	}

	[Fact]
	public void PoliceGetsOutWalksAwayAndBackAndGetsIn()
	{
		LevelScene s = LevelScene.Build();
		Engine.Frame();
		GameObject police = s.hud.playermanager.gameObject;
		s.Press("onClickExitCar");
		Assert.True(police.activeSelf && s.hud.joystick.activeSelf && s.hud.enterCarBtn.activeSelf);
		Assert.False(s.hud.exitCarBtn.activeSelf);
		Assert.Equal(2f, Vector3.Distance(police.transform.position, s.car.transform.position), 3);
		Rigidbody walk = police.GetComponent<Rigidbody>();
		// Walking away at 5 units per second for 1.5 s (7.5 units) leaves detection range; walking
		// back for as long brings the officer back within it.
		walk.velocity = new Vector3(-5, 0, 0);
		Engine.Run(1.5f);
		Assert.False(s.hud.enterCarBtn.activeSelf || PlayerDetection.playerDetected);
		walk.velocity = new Vector3(5, 0, 0);
		Engine.Run(1.5f);
		Assert.True(s.hud.enterCarBtn.activeSelf && PlayerDetection.playerDetected);
		s.Press("onClickEnterCar");
		Assert.False(police.activeSelf || s.hud.joystick.activeSelf || s.hud.enterCarBtn.activeSelf);
		Assert.True(s.hud.exitCarBtn.activeSelf);
		Assert.Equal(LevelHandler.LevelState.ENTERCAR, s.level.levelState);
	}
}
