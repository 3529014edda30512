// The race parts' example (`dotnet run --project example -- race`): a small race scene built in code
// from the race system's components (Assets/IRDS) as a Unity race scene would hold them: a track of
// waypoints, three cars driving along it with two views each, the race camera, the per-car HUD and
// an obstacle in front of one car's sensor. The tests build their race scenes with the same pieces.
using System;
using System.Linq;
using UnityEngine;

public static class RaceScene
{
	/// <summary>A car at z on the track with its inputs, AI, body and the named camera views at its centre.</summary>
	public static IRDSCarControllerAI RaceCar(string name, float z, bool player, params string[] views)
	{
		GameObject car = LevelScene.Add(name);
		car.AddComponent<Rigidbody>().useGravity = false;
		car.AddComponent<IRDSCarControllInput>().aB = player;
		foreach (string view in views) LevelScene.Add<IRDSCameraPosition>(view, car.transform);
		return LevelScene.At(car, 0, 0, z).AddComponent<IRDSCarControllerAI>();
	}

	/// <summary>A race camera with its waypoints every 10 m along +z; the overview runs when asked.</summary>
	public static IRDSCarCamera RaceCamera(bool overview)
	{
		IRDSCarCamera.initialView = overview;
		IRDSStatistics.GN = null;
		IRDSWPManager track = LevelScene.Add<IRDSWPManager>("Track");
		for (int i = 0; i < 10; i++) LevelScene.At(LevelScene.Add("Waypoint" + i, track.transform), 0, 0, 10 * i);
		GameObject cam = LevelScene.At(LevelScene.Add("RaceCamera", null, "MainCamera"), 0, 5, -20);
		cam.AddComponent<Camera>();
		return cam.AddComponent<IRDSCarCamera>();
	}

	/// <summary>Drives the three cars for 8 s, printing each second; changes target and view once, then switches the roadside camera on.</summary>
	public static void Run()
	{
		Engine.Reset();
		IRDSCarCamera cam = RaceCamera(false);
		LevelScene.Add<IRDSStatistics>("Statistics");
		IRDSCarControllerAI[] cars = { RaceCar("PlayerCar", 0, true, "ExteriorViewFar", "Hood"),
			RaceCar("Rival1", 10, false, "ExteriorViewFar", "Hood"), RaceCar("Rival2", 20, false, "ExteriorViewFar", "Hood") };
		for (int i = 0; i < cars.Length; i++) {
			cars[i].GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 14 - 2 * i);
			Transform hood = cars[i].transform.FindChild("Hood");
			hood.localPosition = new Vector3(0, 1, 1);
			hood.GetComponent<IRDSCameraPosition>().b = 0;
		}
		IRDSPerCarGUI hud = cars[0].gameObject.AddComponent<IRDSPerCarGUI>();
		hud.carHud = new IRDSCarHUDSettings { dialRpmWidth = 200, dialRpmHeight = 100, dialSpeedoWidth = 250, dialSpeedoHeight = 250 };

		GameObject sensor = LevelScene.Add("Sensor", cars[1].transform);
		BoxCollider range = LevelScene.Box(sensor, new Vector3(4, 2, 20), true);
		range.center = new Vector3(0, 0, 10);
		sensor.AddComponent<IRDSObstacleSensor>().obstacleSensor = range;
		LevelScene.Box(LevelScene.At(LevelScene.Add("Cone", null, "obstacle"), 0, 0, 45), Vector3.one, false).gameObject.AddComponent<IRDSObstacle>();
		GameObject roadside = LevelScene.Add("RoadCamera_Pos");
		for (int i = 0; i < 3; i++) LevelScene.At(LevelScene.Add("RoadPoint" + i, roadside.transform), 12, 2, 20 + 100 * i);

		for (int second = 1; second <= 8; second++) {
			if (second == 3) cam.changeTarget();
			if (second == 4) cam.changeView();
			if (second == 6) cam.ActivateRoadCamera();
			Engine.Run(1f);
			Console.WriteLine("t={0}s  watching {1,-9}  camera {2} fov {3,4:F1}  rpm dial ({4:F0}, {5:F0})  speed dial ({6:F0}, {7:F0})  Rival1 obstacles [{8}]",
				second, IRDSStatistics.GN ? IRDSStatistics.GN.name : "none", cam.transform.position, cam.GetComponent<Camera>().fieldOfView,
				hud.carHud.rpmBarDialscreenWidth, hud.carHud.rpmBarDialscreenHeight, hud.carHud.speedGaugeDialscreenWidth, hud.carHud.speedGaugeDialscreenHeight,
				string.Join(", ", cars[1].obstacleVars.Select(o => o.name)));
		}
	}
}
