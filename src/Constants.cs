using UnityEngine;
using System.IO;

public class Constants : MonoBehaviour {


	void Start () {
	
	}

	void Update () {
	
	}

	public static string SavePath()
	{
		string ret = Application.dataPath;
		// hasSubFolders is always false, so the result is the folder holding Application.dataPath
		// plus a slash.
		bool hasSubFolders = false;
		if (hasSubFolders == false)
		{
			// If the application is not a subdirectory of a place to save, a "Data" folder will be created; unfortunately it is not avoidable.
			ret = Path.GetDirectoryName(ret);
		}
		ret += "/";
		return ret;
	}

	public static string CurrentRobot()
	{
		return "currentRobot";
	}
	
	public static float RobotWeightScale()
	{
		return 0.1f;
	}
}
