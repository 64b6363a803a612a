using UnityEngine;

/// <summary>
/// Test Ground: when a robot dies the console says who it was, then the Robot Editor is loaded
/// again after backToEditorDelay seconds.
/// </summary>
public class GameOverLogic : MonoBehaviour {

	public float backToEditorDelay;

	public void OnSomeoneDied(GameObject robot) {

		TestGround testGround = FindObjectOfType<TestGround>();

		// IMP events raise the console, so the line is shown even when it was moved down.
		if (robot == testGround.robot) {
			Collection.ConsoleEvent("IMPPlayerDied");
		} else if (robot == testGround.enemy) {
			Collection.ConsoleEvent("IMPEnemyDied");
		}

		StartCoroutine(Collection.LoadLevelIn("Robot Editor", backToEditorDelay));
	}
}
