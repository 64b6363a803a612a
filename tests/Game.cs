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
		Host.echoLog = false;
		GameAssets.WriteFirstRobot();
	}

	// The first robot with a part on its free end (EndFront, number 3), saved as the current robot.
	public static void WithFront(string kind, string attributes, string inner = " ")
	{
		string text = SavedText(Constants.CurrentRobot()).Replace("</RoverBody>", "<" + kind + " X=\"0\" Y=\"0\" Z=\"1\" QX=\"0\" QY=\"0\" QZ=\"0\" QW=\"1\" EndPartNumber=\"3\" " + attributes + ">" + inner + "</" + kind + "></RoverBody>");
		File.WriteAllText(Constants.SavePath() + Constants.CurrentRobot() + ".txt", text);
	}

	public static StateManagement Editor()
	{
		Start();
		return Open<StateManagement>("Robot Editor");
	}

	public static TestGround Ground()
	{
		Start();
		return Open<TestGround>("Test Ground");
	}

	public static T Open<T>(string level) where T : Object
	{
		Host.LoadLevel(level);
		HostInput.Frames(1);
		return Object.FindObjectOfType<T>();
	}

	public static string SavedText(string robotName) { return File.ReadAllText(Constants.SavePath() + robotName + ".txt"); }
}
