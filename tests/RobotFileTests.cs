using System.IO;
using UnityEngine;
using Xunit;

public class RobotFileTests
{
	static string Layout(GameObject robot)
	{
		string s = "";
		foreach (RobotPart p in robot.GetComponentsInChildren<RobotPart>())
			s += p.name + "@" + p.transform.parent.name + ":" + p.key1 + "," + p.key2 + ";";
		return s;
	}

	[Fact]
	public void Save_and_load_keep_nested_parts_keys_and_angle()
	{
		Game.Start();
		GameObject robot = RobotLoadSave.LoadRobot("Rover", Vector3.zero);
		RotatableArm arm = robot.GetComponentInChildren<RotatableArm>();
		arm.key1 = KeyCode.K;
		arm.angle = 30;
		arm.TriggerButtonTwo();
		string before = Layout(robot);

		RobotLoadSave.SaveRobot(robot, "Saved");
		GameObject loaded = RobotLoadSave.LoadRobot("Saved", new Vector3(5, 0, 0));

		Assert.Equal(before, Layout(loaded));
		Assert.Equal("RocketLauncher(Clone)@EndArm", loaded.GetComponentInChildren<RocketLauncher>().name + "@" + loaded.GetComponentInChildren<RocketLauncher>().transform.parent.name);
		Assert.Equal(arm.angle, loaded.GetComponentInChildren<RotatableArm>().angle, 3);
		Assert.Equal(KeyCode.K, loaded.GetComponentInChildren<RotatableArm>().key1);
		Assert.Equal(5, loaded.transform.position.x);
	}
}
