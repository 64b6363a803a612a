using UnityEngine;

/// <summary>
/// Index of an end part within its body, assigned in FindEndObjects.
/// </summary>
public class RobotEndPTNumber : MonoBehaviour {

	public int endPartNumber;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
