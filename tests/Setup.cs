// Scene pieces shared by the tests. The engine is one static scene, so tests run one at a time;
// saved prefs go to a fresh folder.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Setup
{
	[ModuleInitializer]
	internal static void UseTemporaryPrefs()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Path.GetRandomFileName());
	}

	public static GameObject At(GameObject g, float x, float y, float z)
	{
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	public static GameObject Trigger(string name, float z, string tag = "Untagged")
	{
		GameObject g = At(LevelScene.Add(name, null, tag), 0, 0, z);
		LevelScene.Box(g, new Vector3(12, 4, 1), true);
		return g;
	}

	public static IRDSCarControllerAI RaceCar(string name, float z, bool player, params string[] views)
	{
		GameObject car = At(LevelScene.Add(name), 0, 0, z);
		car.AddComponent<Rigidbody>().useGravity = false;
		car.AddComponent<IRDSCarControllInput>().aB = player;
		foreach (string view in views) LevelScene.Add<IRDSCameraPosition>(view, car.transform);
		return car.AddComponent<IRDSCarControllerAI>();
	}

	/// <summary>A race camera with its waypoints every 10 m along +z; the overview runs when asked.</summary>
	public static IRDSCarCamera RaceCamera(bool overview)
	{
		IRDSCarCamera.K = overview;
		IRDSStatistics.GN = null;
		IRDSWPManager track = LevelScene.Add<IRDSWPManager>("Track");
		for (int i = 0; i < 10; i++) At(LevelScene.Add("Waypoint" + i, track.transform), 0, 0, 10 * i);
		GameObject cam = At(LevelScene.Add("RaceCamera", null, "MainCamera"), 0, 5, -20);
		cam.AddComponent<Camera>();
		return cam.AddComponent<IRDSCarCamera>();
	}

	public static string Output(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter written = new StringWriter();
		Console.SetOut(written);
		try { action(); } finally { Console.SetOut(console); }
		return written.ToString();
	}
}
