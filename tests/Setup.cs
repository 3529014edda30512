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

	public static GameObject Trigger(string name, float z, string tag = "Untagged")
	{
		GameObject g = LevelScene.At(LevelScene.Add(name, null, tag), 0, 0, z);
		LevelScene.Box(g, new Vector3(12, 4, 1), true);
		return g;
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
