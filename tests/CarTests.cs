/*
 * Runs whole levels end to end: each test builds a scene with LevelScene.Build, adds objects, lets
 * their setup run with Engine.Frame, then advances time with Engine.Run or calls HUD handlers by
 * name through Press. It then checks the game state, the level state, UserPrefs and PlayerPrefs.
 * Much of what is checked lives in static fields, such as UserPrefs and the isLevelFinished and
 * bridgeCollider flags. So when a test builds a second scene partway through, it depends on the
 * new build clearing those fields, and one assertion checks that directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CarTests
{
	[Fact]
	public void FinishGivesBonusAndUnlocksTheNextLevel()
	{
		// Episode 1, level 1 with one level unlocked, so finishing should raise the saved
		// unlockLevels0 to 2.
		UserPrefs.currentEpisode = UserPrefs.currentLevel = 1;
		UserPrefs.unlockLevelsArrays[0] = 1;
		int coins = UserPrefs.totalCoins;
		LevelScene s = LevelScene.Build();
		// Placed close to the finish so a short drive under throttle reaches it; the loop then
		// steps single frames until the finish flag turns on.
		s.car.transform.position = new Vector3(0, 0, 290);
		Engine.Frame();
		s.Press("onPressAccelerateForward", true);
		while (!WheelControllerGenericNew.isLevelFinished) Engine.Frame();
		// The expected bonus is the remaining time at the finish divided by 1.5 and truncated: 90
		// s left gives 60, so the level total becomes 200 + 60 = 260.
		int bonus = (int)(s.hud.GetRemainingTime() / 1.5f);
		Engine.Run(1.5f);
		Assert.Equal(2, Object.FindObjectsOfType(typeof(GameObject)).Count(g => g.name == "Fireworks"));
		Engine.Run(2f);
		Assert.Equal(GameManager.GameState.LEVELCOMPLETE, s.game.GetCurrentGameState());
		Assert.Equal(bonus, UserPrefs.LEVELCOMPLETE_TIMEBONUS);
		Assert.Equal(200 + bonus, UserPrefs.LEVELCOMPLETE_TotalCoins);
		Assert.Equal(2, PlayerPrefs.GetInt("unlockLevels0"));
		Assert.Equal(coins + 200 + bonus, PlayerPrefs.GetInt("totalCoins"));
		// The car component converts to false once the car has been destroyed, which completing
		// the level is expected to do.
		Assert.False(s.car);
		// Set on purpose before rebuilding, so the next assertion shows that a new scene clears
		// both this flag and the finish flag.
		SmoothFollow.bridgeCollider = true;
		s = LevelScene.Build();
		Engine.Frame();
		Assert.False(SmoothFollow.bridgeCollider || WheelControllerGenericNew.isLevelFinished);
		// Ending by arrest completes the level 3.1 s later but awards nothing, so the saved total
		// stays at the figure from the first finish.
		s.Press("OnPressArrestButton");
		Engine.Run(3.1f);
		Assert.Equal(GameManager.GameState.LEVELCOMPLETE, s.game.GetCurrentGameState());
		Assert.Equal(0, UserPrefs.LEVELCOMPLETE_TotalCoins);
		Assert.Equal(coins + 200 + bonus, UserPrefs.totalCoins);
		Assert.Equal(coins + 200 + bonus, PlayerPrefs.GetInt("totalCoins"));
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
		// One second at 30 units per second reaches the thief 20 units ahead, leaving 70 health
		// and a 0.7 bar fill.
		s.carBody.velocity = new Vector3(0, 0, 30);
		Engine.Run(1f);
		Assert.Equal(70f, health.thiefCarCurrentHealth, 1);
		Assert.Equal(0.7f, bar.fillAmount, 2);
		// Back at the origin and sent at 80, the second ram destroys the thief while its object
		// stays active, and the level moves to ENEMYDESTROYED.
		s.car.transform.position = Vector3.zero;
		s.carBody.velocity = new Vector3(0, 0, 80);
		Engine.Run(0.5f);
		Assert.True(health.isDestroyed && thief.activeSelf);
		Assert.Equal(LevelHandler.LevelState.ENEMYDESTROYED, s.level.levelState);
		// Only 3 s are left on the clock, yet after 4 s the thief is hidden, and one second later
		// the state is LEVELCOMPLETE.
		s.hud.time = 3f;
		Engine.Run(4f);
		Assert.False(thief.activeSelf);
		Engine.Run(1f);
		Assert.Equal(GameManager.GameState.LEVELCOMPLETE, s.game.GetCurrentGameState());

		s = LevelScene.Build();
		// A wall tagged Crash sits 10 units ahead; at 20 units per second the car hits it within
		// the second, leaving an Explosion object, and the state is CRASHED 3 s later.
		LevelScene.Box(LevelScene.Add("Wall", null, "Crash"), new Vector3(10, 4, 1), false).transform.position = new Vector3(0, 0, 10);
		Engine.Frame();
		s.carBody.velocity = new Vector3(0, 0, 20);
		Engine.Run(1f);
		Assert.NotNull(GameObject.Find("Explosion"));
		Engine.Run(3f);
		Assert.Equal(GameManager.GameState.CRASHED, s.game.GetCurrentGameState());
	}

	[Fact]
	public void LevelUnlockWrapsToTheNextEpisode()
	{
		// Level 24 of episode 1 with 24 unlocked: finishing is expected to set the episode's
		// unlock count back to 1, unlock episode 2 and flag it as new.
		UserPrefs.currentEpisode = 1;
		UserPrefs.currentLevel = UserPrefs.unlockLevelsArrays[0] = 24;
		UserPrefs.episodeUnlockArray[1] = false;
		LevelScene s = LevelScene.Build();
		Engine.Frame();
		s.car.levelCompleted(0f);
		Engine.Run(2.1f);
		Assert.Equal(1, UserPrefs.unlockLevelsArrays[0]);
		Assert.True(UserPrefs.episodeUnlockArray[1] && UserPrefs.isNewEpisodeUnlocked);
		Assert.Equal(2, UserPrefs.unlockedEpisodeNumber);
		// Episode 2 with 5 unlocked while this test leaves currentLevel at 24: finishing must
		// leave that count at 5.
		UserPrefs.currentEpisode = 2;
		UserPrefs.unlockLevelsArrays[1] = 5;
		s = LevelScene.Build();
		Engine.Frame();
		s.car.levelCompleted(0f);
		Engine.Run(2.1f);
		Assert.Equal(5, UserPrefs.unlockLevelsArrays[1]);
	}

	/// <summary>
	/// The finder on the player car shares the car's own arrow. The scene's traffic car gets a
	/// chase controller with its own Arrow child, and its vehicle type is left at the default.
	/// </summary>
	static ChaseCarFinder ChaseLevel(LevelScene s, LevelHandler.VehicleType type)
	{
		s.level.chasedVehicleType = type;
		ChaseCarFinder finder = s.car.gameObject.AddComponent<ChaseCarFinder>();
		finder.arrow = s.car.arrow;
		s.trafficCar.gameObject.AddComponent<ChaseCarController>().arrow = LevelScene.Add("Arrow", s.trafficCar.transform);
		return finder;
	}

	[Fact]
	public void ChaseStartsFromTheLevelRetriesAndFailsWhenTheCarGetsAway()
	{
		LevelScene s = LevelScene.Build();
		ChaseCarFinder finder = ChaseLevel(s, LevelHandler.VehicleType.CarBlueVan);
		MapHandler map = LevelScene.Add<MapHandler>("Map");
		map.tag = "EnemyStop";
		(map.targetMarker = LevelScene.Add("Marker", map.transform)).SetActive(false);
		Engine.Frame();
		Assert.Null(finder.getChasedCarName());
		Engine.Run(1f);
		GameObject van = LevelScene.At(LevelScene.Add("Van", s.hud.traffic.transform), 6, 0, 30);
		van.AddComponent<TSTrafficAI>();
		van.AddComponent<TSSimpleCar>();
		ChaseCarController vanChase = van.AddComponent<ChaseCarController>();
		vanChase.vehicleType = LevelHandler.VehicleType.CarBlueVan;
		vanChase.arrow = LevelScene.Add("Arrow", van.transform);
		Engine.Run(1.5f);
		Assert.Equal("Van", finder.getChasedCarName());
		Assert.True(vanChase.arrow.activeSelf && van.GetComponent<TSTrafficAI>().reservedForEventTrigger && map.targetMarker.activeSelf);
		Assert.False(LevelHandler.isToChaseSpecificCar || van.GetComponent<TSSimpleCar>().isRespawnedIgnore);
		Assert.Equal(van.transform.position.z, map.targetMarker.transform.position.z, 3);
		// Sending the chased van 1000 units away loses it: 3.5 s later the state is CRASHED, which
		// is the state these levels use for failure.
		van.transform.position = new Vector3(0, 0, 1000);
		Engine.Run(3.5f);
		Assert.Equal(GameManager.GameState.CRASHED, s.game.GetCurrentGameState());

		s = LevelScene.Build();
		finder = ChaseLevel(s, LevelHandler.VehicleType.CarGreyMercedes);
		Engine.Frame();
		Assert.Equal("TrafficCar", finder.getChasedCarName());
		GameObject arrow = s.trafficCar.GetComponent<ChaseCarController>().arrow;
		Assert.True(arrow.activeSelf && s.trafficCar.GetComponent<TSTrafficAI>().reservedForEventTrigger);
		// DisableCarArrow hides both arrows and frees the reservation; after that, the car driving
		// far away no longer fails the level, which stays in GAMEPLAY.
		finder.DisableCarArrow();
		Assert.False(arrow.activeSelf || finder.arrow.activeSelf || s.trafficCar.GetComponent<TSTrafficAI>().reservedForEventTrigger);
		s.trafficCar.transform.position = new Vector3(0, 0, 1000);
		Engine.Run(4f);
		Assert.Equal(GameManager.GameState.GAMEPLAY, s.game.GetCurrentGameState());
	}

	[Fact]
	public void PlayerCarDropsTrapsAndOtherCarsDoNot()
	{
		LevelScene s = LevelScene.Build();
		HurdleDropSpikes spikes = LevelScene.Add<HurdleDropSpikes>("Spikes");
		spikes.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		Setup.Trigger("SpikesZone", 10).AddComponent<DropSpikesOnTrigger>().spikes = spikes;
		DropStones stones = Setup.Trigger("StonesZone", 20).AddComponent<DropStones>();
		stones.obj = LevelScene.Add("Stones");
		stones.obj.AddComponent<Rigidbody>().isKinematic = true;
		// The other car starts at z 8 with gravity off and moves at 20 units per second, so within
		// 1 s it passes z 10 and z 20, the values the zones were set up with, and neither trap may
		// drop.
		Rigidbody other = LevelScene.At(LevelScene.Add("OtherCar"), 0, 0, 8).AddComponent<Rigidbody>();
		LevelScene.Box(other.gameObject, Vector3.one, false);
		other.useGravity = false;
		other.velocity = new Vector3(0, 0, 20);
		Engine.Run(1f);
		Assert.True(spikes.GetComponent<Rigidbody>().isKinematic && stones.obj.GetComponent<Rigidbody>().isKinematic);
		// At 30 units per second the player car covers 45 units in 1.5 s, through both zones, so
		// both traps must have fallen below y -1.
		s.carBody.velocity = new Vector3(0, 0, 30);
		Engine.Run(1.5f);
		Assert.True(spikes.transform.position.y < -1 && stones.obj.transform.position.y < -1);
	}

	[Fact]
	public void OnTheWayCheckpointRingsLoopCameraPickupBridgeRespawnAndPause()
	{
		LevelScene s = LevelScene.Build();
		RingsManager rings = LevelScene.Add<RingsManager>("Rings");
		rings.rings = new[] { Setup.Trigger("Ring1", 110, "Ring"), Setup.Trigger("Ring2", 130, "Ring") };
		Setup.Trigger("LoopCamTrigger", 150).GetComponent<BoxCollider>().size = new Vector3(12, 4, 10);
		GameObject pickup = Setup.Trigger("BoostPickUp", 170);
		Setup.Trigger("BridgeStart", 180);
		Setup.Trigger("BridgeEnd", 200);
		// Moving at a steady 20 units per second from z 90, the car is at 116 after 1.3 s. That is
		// past the values 100 (the checkpoint, which becomes the respawn z) and 110 (ring 1), so
		// ring 2 is shown.
		s.car.transform.position = new Vector3(0, 0, 90);
		Engine.Frame();
		Assert.False(rings.rings[1].activeSelf);
		s.carBody.velocity = new Vector3(0, 0, 20);
		Engine.Run(1.3f);
		Assert.True(UserPrefs.isCheckpointCollected && rings.rings[1].activeSelf);
		Assert.False(s.checkpoint.activeSelf || rings.rings[0].activeSelf);
		Assert.Equal(100f, UserPrefs.respawnPosition.z);
		// At 2.9 s the car is at 148, near the loop-camera value of 150, and the camera holds
		// still for the next 0.1 s. At 4.6 s (z 182) it moves again, the pickup at 170 is gone and
		// bridgeCollider is set; at 5.6 s (z 202, past 200) it is cleared.
		Engine.Run(1.6f);
		Vector3 held = s.camera.transform.position;
		Engine.Run(0.1f);
		Assert.Equal(held, s.camera.transform.position);
		Engine.Run(1.6f);
		Assert.NotEqual(held, s.camera.transform.position);
		Assert.False(pickup.activeSelf);
		Assert.True(SmoothFollow.bridgeCollider);
		Engine.Run(1f);
		Assert.False(SmoothFollow.bridgeCollider);
		// Respawn returns the car to the checkpoint z of 100 with its renderer hidden; the
		// renderer is back on within 1.1 s, and the rigidbody is not left kinematic.
		s.car.Respawn();
		MeshRenderer body = s.car.GetComponentInChildren<MeshRenderer>();
		Assert.Equal(100f, s.car.transform.position.z);
		Assert.False(body.enabled);
		Engine.Run(1.1f);
		Assert.True(body.enabled);
		Assert.False(s.carBody.isKinematic);
		// Pausing sets the drive's brake and holds the car in place for 0.5 s; unpausing clears
		// all constraints.
		s.car.RigidBodyPause(true);
		float paused = s.car.transform.position.z;
		Engine.Run(0.5f);
		Assert.True(s.car.GetComponent<VehicleControl>().brake);
		Assert.Equal(paused, s.car.transform.position.z, 2);
		s.car.RigidBodyPause(false);
		Assert.Equal(RigidbodyConstraints.None, s.carBody.constraints);
	}

	[Fact]
	public void DriverOnFootTalksPunchesRunsAndIsArrested()
	{
		LevelScene s = LevelScene.Build();
		s.level.actionType = LevelHandler.ActionTypes.Run;
		Engine.Frame();
		DriverManager drivers = s.driverManager;
		drivers.ShowDriver(new Vector3(5, 0, 10), s.car.transform);
		GameObject driver = drivers.getDriver();
		Animator animator = driver.GetComponent<Animator>();
		Assert.True(driver.activeSelf && animator.GetBool("isTalking"));
		Assert.True(Vector3.Dot(driver.transform.forward, (s.car.transform.position - driver.transform.position).normalized) > 0.99f);
		// The punch flag is not set at once: it is still off at 3.9 s and on by 4.1 s.
		drivers.Punch();
		Engine.Run(3.9f);
		Assert.False(animator.GetBool("isPunch"));
		Engine.Run(0.2f);
		Assert.True(animator.GetBool("isPunch"));
		s.level.SetCurrentLevelState(LevelHandler.LevelState.PERFORMCHALLAN);
		Vector3 start = driver.transform.position;
		Engine.Run(1f);
		Assert.True(Vector3.Distance(start, driver.transform.position) > 3f);
		Assert.False(animator.GetBool("isPunch"));
		// The officer is moved onto the fleeing driver. Within 0.1 s the driver is hit, the arrest
		// button shows and the driver's policeDetector object is switched off.
		s.Press("onClickExitCar");
		s.hud.playermanager.transform.position = driver.transform.position;
		Engine.Run(0.1f);
		Assert.True(animator.GetBool("isHit") && s.hud.arrestBtn.activeSelf);
		Assert.False(driver.GetComponent<DriverAnimationController>().policeDetector.gameObject.activeSelf);
		driver.GetComponent<DriverAnimationController>().doFire();
		drivers.HandsUp();
		Assert.True(animator.GetBool("isFire") && animator.GetBool("isHandsUp"));
		s.hud.time = 2f;
		s.Press("OnPressArrestButton");
		Engine.Run(3.1f);
		Assert.Equal(GameManager.GameState.LEVELCOMPLETE, s.game.GetCurrentGameState());
	}
}
