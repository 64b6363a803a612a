/*
 * Instantiates the console prefab at start unless a Console object already exists.
 */
using UnityEngine;

public class ConsoleSpawner : MonoBehaviour {
	
	public Transform console;

	void Start () {
		if (!GameObject.Find("Console"))
		{
			Instantiate(console);
		}
	}
	
	void Update () {
	
	}
}
