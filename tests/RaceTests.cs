/*
 * Exercises the racing HUD, obstacle sensing and race camera in the shared static scene. Each test
 * calls Engine.Reset, builds cars, cameras and level objects with the RaceScene and LevelScene
 * helpers, then advances time only through Engine.Frame and Engine.Run, so each assertion reads
 * state after a known number of frames or seconds. Camera tests find the followed car through
 * IRDSStatistics.GN and also check the camera's own transform, field of view and AudioListener
 * volume.
 */
using UnityEngine;
using Xunit;

public class RaceTests
{
	/// <summary>
	/// Compares positions by distance rather than axis by axis, so a smoothed camera that has
	/// nearly settled still passes; the default 0.2 suits followers, and tests pass 0.01 where a
	/// position must be exact.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.2f)
	{
		Assert.True(Vector3.Distance(expected, actual) < tolerance, expected + " != " + actual);
	}

	[Fact]
	public void HudDialsAreLaidOutAgainstTheEdges()
	{
		Engine.Reset();
		Screen.SetResolution(1200, 600, true);
		IRDSPerCarGUI withTire = LevelScene.Add<IRDSPerCarGUI>("Hud1"), plain = LevelScene.Add<IRDSPerCarGUI>("Hud2");
		withTire.carHud = new IRDSCarHUDSettings { dialRpmWidth = 200, dialRpmHeight = 100, tireTexture = new Texture2D(100, 50), tireSize = 2 };
		plain.carHud = new IRDSCarHUDSettings { dialFuelGaugeWidth = 50 };
		Engine.Frame();
		// The layout is computed from the 1200 × 600 resolution during the frame; this later
		// switch to 1280 × 720 leaves the asserted values unchanged, so they are not recomputed
		// when read.
		Screen.SetResolution(1280, 720, true);
		Assert.Equal(0.8f, withTire.carHud.proportionalSize, 3);
		// The expected values fit the screen edge minus the dial size scaled by proportionalSize:
		// 1200 − 200 × 0.8 = 1040, 600 − 100 × 0.8 = 520, and for the fuel gauge 1200 − 50 × 0.8 =
		// 1160.
		Assert.Equal(1040f, withTire.carHud.rpmBarDialscreenWidth, 2);
		Assert.Equal(520f, withTire.carHud.rpmBarDialscreenHeight, 2);
		Assert.Equal(1040f, withTire.carHud.tireScreenWidth, 2);
		Assert.Equal(1160f, plain.carHud.fuelGaugeDialscreenWidth, 2);
		// With no tire texture the tire position stays 0, and with no gear size the gear height
		// stays at the full 600.
		Assert.Equal(0f, plain.carHud.tireScreenWidth);
		Assert.Equal(600f, plain.carHud.gearScreenHeight);
	}

	[Fact]
	public void SensorListsObstaclesAndDropsThoseOutsideOneASecond()
	{
		Engine.Reset();
		IRDSCarControllerAI car = RaceScene.RaceCar("Car", 0, false);
		GameObject sensor = LevelScene.Add("Sensor", car.transform);
		IRDSObstacleSensor sensing = sensor.AddComponent<IRDSObstacleSensor>();
		// The sensor trigger is 10 × 4 × 30 around the car, so all three obstacles at z 5, 6 and 7
		// lie inside it.
		sensing.obstacleSensor = LevelScene.Box(sensor, new Vector3(10, 4, 30), true);
		IRDSObstacle[] obstacles = new IRDSObstacle[3];
		string[] tags = { "obstacle", "flag", "Untagged" };
		for (int i = 0; i < 3; i++) {
			obstacles[i] = LevelScene.At(LevelScene.Add("Obstacle" + i, null, tags[i]), 0, 0, 5 + i).AddComponent<IRDSObstacle>();
			LevelScene.Box(obstacles[i].gameObject, Vector3.one, false);
		}
		Engine.Run(1.5f);
		// Only the obstacle- and flag-tagged objects are listed, in that order; the Untagged one
		// is left out even though it overlaps.
		Assert.Equal(new[] { obstacles[0], obstacles[1] }, car.obstacleVars);
		// Moving both out to z 100 does not clear the list at once: one entry goes after a second
		// and the other after the next.
		obstacles[0].transform.position = obstacles[1].transform.position = new Vector3(0, 0, 100);
		Engine.Run(1f);
		Assert.Single(car.obstacleVars);
		Engine.Run(1f);
		Assert.Empty(car.obstacleVars);
	}

	[Fact]
	public void ObstacleMeasuresItsSolidCollidersAndLocalSpeed()
	{
		Engine.Reset();
		GameObject root = LevelScene.Add("Truck");
		GameObject chassis = LevelScene.Add("Chassis", root.transform);
		Rigidbody body = chassis.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.velocity = new Vector3(10, 0, 0);
		GameObject cab = LevelScene.At(LevelScene.Add("Cab", chassis.transform), 0, 0, 0);
		// After a 90° yaw the cab faces world +x, which sets how its local box offset and the
		// chassis velocity appear in the asserts below.
		cab.transform.eulerAngles = new Vector3(0, 90, 0);
		IRDSObstacle obstacle = cab.AddComponent<IRDSObstacle>();
		BoxCollider box = LevelScene.Box(cab, new Vector3(2, 1, 4), false);
		box.center = new Vector3(0, 0, 1);
		// This large trigger box must not count toward the measured size; only the solid 2 × 1 × 4
		// box does.
		LevelScene.Box(cab, new Vector3(20, 20, 20), true);
		// The expected speed below still matches the chassis body, not this root body.
		root.AddComponent<Rigidbody>();
		IRDSObstacle wall = LevelScene.Add<IRDSObstacle>("Wall");
		Engine.Run(0.1f);
		// Depth and width come from the box's local z and x sizes, 4 and 2, not from its rotated
		// world extent.
		Assert.Equal(4f, obstacle.CarDepth, 3);
		Assert.Equal(2f, obstacle.CarWidth, 3);
		// The box center (0, 0, 1) in the cab's frame lands one unit along world +x after the yaw.
		Near(cab.transform.position + new Vector3(1, 0, 0), obstacle.Center.position, 0.01f);
		// The world velocity (10, 0, 0), seen from the cab whose forward is world +x, reads as (0,
		// 0, 10).
		Near(new Vector3(0, 0, 10), obstacle.Speed, 0.01f);
		// An obstacle with no Rigidbody marks itself static and disables itself.
		Assert.True(wall.isStatic);
		Assert.False(wall.enabled);
	}

	[Fact]
	public void CameraFollowsBehindAtTheViewsHeightAndDistance()
	{
		Engine.Reset();
		IRDSCarCamera cam = RaceScene.RaceCamera(false);
		IRDSCarControllerAI car = RaceScene.RaceCar("Car", 0, true, "ExteriorViewFar");
		LevelScene.Add<IRDSLevelLoadVariables>("Level").preferredCameraView = "ExteriorViewFar";
		Engine.Run(3f);
		// With the car at the origin, the far exterior view settles 2 up and 6 behind.
		Near(new Vector3(0, 2, -6), cam.transform.position);
		Assert.Same(car, IRDSStatistics.GN);
		// At speed 70 the camera keeps the same offset from the moving car, and its field of view
		// widens past 69.
		car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 70);
		Engine.Run(2f);
		Near(car.transform.position + new Vector3(0, 2, -6), cam.transform.position);
		Assert.True(cam.GetComponent<Camera>().fieldOfView > 69f);
	}

	[Fact]
	public void CameraMountsSidesAndObstaclePullIn()
	{
		Engine.Reset();
		IRDSCarCamera cam = RaceScene.RaceCamera(false);
		IRDSCarControllerAI car = RaceScene.RaceCar("Car", 0, true, "ExteriorViewFar", "Hood", "Side");
		Transform hood = car.transform.FindChild("Hood");
		hood.localPosition = new Vector3(0, 1, 1);
		hood.GetComponent<IRDSCameraPosition>().b = 0;
		hood.GetComponent<IRDSCameraPosition>().fieldOfView = 45;
		car.transform.FindChild("Side").GetComponent<IRDSCameraPosition>().distanceSides = new Vector3(4, 1, 0);
		// The wall's near face is at z −2.75, in front of the usual −6, so the camera is pulled in
		// to about −2.47 instead of sitting behind the wall.
		LevelScene.Box(LevelScene.At(LevelScene.Add("Wall"), 0, 0, -3), new Vector3(10, 10, 0.5f), false);
		Engine.Run(3f);
		Near(new Vector3(0, 1, -2.47f), cam.transform.position, 0.05f);
		// With b at 0, the hood view reaches its mount in one frame and takes the mount's 45°
		// field of view.
		cam.changeView();
		Engine.Frame();
		Near(hood.position, cam.transform.position, 0.01f);
		Assert.Equal(45f, cam.GetComponent<Camera>().fieldOfView);
		cam.changeView();
		Engine.Run(3f);
		// The side view places the camera at distanceSides relative to the car, which sits at the
		// origin.
		Near(new Vector3(4, 1, 0), cam.transform.position);
	}

	[Fact]
	public void CameraChangesTargetsByIdPlayerAndRacePosition()
	{
		Engine.Reset();
		IRDSCarCamera cam = RaceScene.RaceCamera(false);
		LevelScene.Add<IRDSStatistics>("Statistics");
		IRDSCarControllerAI a = RaceScene.RaceCar("A", 0, true, "V"), b = RaceScene.RaceCar("B", 40, false, "V"), c = RaceScene.RaceCar("C", 20, true, "V");
		int changes = 0;
		cam.onTargetChanged = () => changes++;
		Engine.Run(0.2f);
		Assert.Same(c, IRDSStatistics.GN);
		cam.changeTarget();
		Assert.Same(a, IRDSStatistics.GN);
		cam.changeTarget(b.GetCarInputs().GetInstanceID());
		Assert.Same(b, IRDSStatistics.GN);
		cam.ChangeToPlayerCar();
		Assert.Same(c, IRDSStatistics.GN);
		cam.changeTargetbyPosition();
		Assert.Same(a, IRDSStatistics.GN);
		cam.changeTargetbyPositionBackwards();
		Assert.Same(c, IRDSStatistics.GN);
		// Each of the five selection calls above fired onTargetChanged once.
		Assert.Equal(5, changes);
		IRDSCarControllerAI d = RaceScene.RaceCar("D", 60, false, "V");
		// D can be selected only after AddOpponent; once it is removed, cycling from it lands on
		// B.
		cam.AddOpponent(d.GetCarInputs());
		cam.changeTarget(d.GetCarInputs().GetInstanceID());
		Assert.Same(d, IRDSStatistics.GN);
		Assert.True(cam.RemoveOpponent(d.GetCarInputs()));
		cam.changeTarget();
		Assert.Same(b, IRDSStatistics.GN);
		// Destroying the followed car moves the camera to another car within 0.1 s, here C.
		Object.Destroy(b.gameObject);
		Engine.Run(0.1f);
		Assert.Same(c, IRDSStatistics.GN);
	}

	[Fact]
	public void CameraViewsSkipEmptySlotsAndExteriorsFollowTheCar()
	{
		Engine.Reset();
		IRDSCarCamera cam = RaceScene.RaceCamera(false);
		IRDSCarControllerAI a = RaceScene.RaceCar("A", 0, true, "ExteriorViewFar", "Hood", "Roof");
		IRDSCarControllerAI b = RaceScene.RaceCar("B", 20, false, "ExteriorViewNear");
		Engine.Run(0.1f);
		// Views cycle through the car's named mounts, Hood then Roof, and the exterior view
		// returns the car's own transform.
		Assert.Equal("Hood", cam.changeView().name);
		Assert.Equal("Roof", cam.changeView().name);
		Assert.Same(a.transform, cam.changeView());
		Assert.Equal("Roof", cam.changeView("Roof").name);
		// An unknown view name falls back to the car transform.
		Assert.Same(a.transform, cam.changeView("Missing"));
		cam.changeView("Roof");
		// Target changes still work while the roadside camera is on, and switching it off leaves
		// the camera on B.
		cam.ActivateRoadCamera();
		cam.changeTarget();
		Assert.Same(b.transform, cam.GetTarget());
		cam.DeactivateRoadCamera();
		Assert.Same(b, IRDSStatistics.GN);
		// B has only an exterior view, so changeView skips the empty mount slots and returns B's
		// transform.
		Assert.Same(b.transform, cam.changeView());
	}

	[Fact]
	public void RoadsideCameraJumpsToTheNearestPointAndZooms()
	{
		Engine.Reset();
		IRDSCarCamera cam = RaceScene.RaceCamera(false);
		IRDSCarControllerAI car = RaceScene.RaceCar("Car", 0, true, "V");
		GameObject points = LevelScene.Add("RoadCamera_Pos");
		// Three roadside points under RoadCamera_Pos, at x 10 and z 0, 50 and 100.
		for (int i = 0; i < 3; i++) LevelScene.At(LevelScene.Add("Point" + i, points.transform), 10, 0, 50 * i);
		Engine.Run(0.2f);
		// Switching the roadside camera on mutes the listener at once; the camera moves on the
		// next frame.
		cam.ActivateRoadCamera();
		Assert.Equal(0f, AudioListener.volume);
		Engine.Frame();
		Near(new Vector3(10, 0, 0), cam.transform.position, 0.01f);
		// At z 45 the nearest point is (10, 0, 50), about 11.2 away, against about 46.1 for (10,
		// 0, 0).
		car.transform.position = new Vector3(0, 0, 45);
		Engine.Frame();
		Engine.Frame();
		Near(new Vector3(10, 0, 50), cam.transform.position, 0.01f);
		// Zoom follows distance over 100: Lerp(5, 25, 1 − 11.18 / 100) ≈ 22.8 degrees.
		Assert.Equal(Mathf.Lerp(5, 25, 1 - Vector3.Distance(car.transform.position, cam.transform.position) / 100), cam.GetComponent<Camera>().fieldOfView, 2);
		cam.DeactivateRoadCamera();
		// Switching off returns to the follow view, 1 up and 4 behind the car at z 45, and
		// restores the volume.
		Engine.Run(3f);
		Near(new Vector3(0, 1, 41), cam.transform.position);
		Assert.True(AudioListener.volume >= 1f);
		cam.ActivateRoadCamera();
		Engine.Frame();
		Near(new Vector3(10, 0, 50), cam.transform.position, 0.01f);
	}

	[Fact]
	public void OverviewFliesTheTrackUntilAKeyThenWatchesTheStartCar()
	{
		Engine.Reset();
		// RaceCamera(true) starts with the track overview, which follows a DummyCamTarget that
		// moves along the track.
		IRDSCarCamera cam = RaceScene.RaceCamera(true);
		IRDSCarControllerAI car = RaceScene.RaceCar("Car", 0, true, "V");
		Engine.Run(1f);
		Transform dummy = GameObject.Find("DummyCamTarget").transform;
		Assert.Same(dummy, cam.GetTarget());
		Assert.True(dummy.position.z > 5, dummy.position.ToString());
		// Any key ends the overview, clears the initial-view flag and targets the car; anyKey is
		// reset so later frames see no key.
		Input.anyKey = true;
		Engine.Run(0.1f);
		Input.anyKey = false;
		Assert.False(IRDSCarCamera.GetInitialView());
		Assert.Same(car.transform, cam.GetTarget().root);
		cam.changeView();
		// Setting the flag and calling Initialize restarts the overview on the same dummy, and a
		// key again hands over to the car.
		IRDSCarCamera.SetInitialView(true);
		cam.Initialize();
		Assert.Same(dummy, cam.GetTarget());
		Input.anyKey = true;
		Engine.Run(0.1f);
		Assert.Same(car, IRDSStatistics.GN);
	}
}
