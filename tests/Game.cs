// Starts the game as the example does: the example's assets and levels on the engine stand-in,
// with robots saved in a folder of the tests' own.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
	public static void Start()
	{
		string folder = Path.Combine(Path.GetTempPath(), "robot-game-tests");
		if (Directory.Exists(folder)) Directory.Delete(folder, true);
		GameAssets.Register(Path.Combine(folder, "Data"));
		GameAssets.WriteFirstRobot();
	}

	public static StateManagement Editor()
	{
		Start();
		Host.LoadLevel("Robot Editor");
		HostInput.Frames(1);
		return Object.FindObjectOfType<StateManagement>();
	}

	public static TestGround Ground()
	{
		Start();
		Host.LoadLevel("Test Ground");
		HostInput.Frames(1);
		return Object.FindObjectOfType<TestGround>();
	}

	public static string SavedText(string robotName) { return File.ReadAllText(Constants.SavePath() + robotName + ".txt"); }
}
