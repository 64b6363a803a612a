/*
 * Frame-driven timer: Initialize stores a creator, method name and duration and loads the time.
 * Update counts it down and sends the method name to the creator once it reaches zero. Stop zeroes
 * it without sending.
 */
using UnityEngine;

public class Countdown : MonoBehaviour {

	private MonoBehaviour myCreator;
	private string myEndMethod;
	
	public float myMaxTime;
	public float time;
	
//Initializiert diesen Countdown in einer Methode in anderen Partikeln
	public void Initialize(MonoBehaviour creator, string endMethod, float maxTime)
	{
		myCreator = creator;
		myEndMethod = endMethod;
		myMaxTime = maxTime;		
		Start ();
	}
	
	void Update ()
	{
		if(time > 0)
		{ 
			time -= Time.deltaTime;
			if(time <= 0) {
				myCreator.SendMessage(myEndMethod);
				time = 0;
			}	
		}
	}
	
	public void Start()
	{
		time = myMaxTime;
	}
	
	public void Restart()
	{
		time = myMaxTime;
	}
	
	public bool TimeLeft()
	{
		if(time > 0)
		{
			return true;	
		}
		else
		{
			return false;
		}
	}
	
	public void Stop()
	{
		time = 0;
	}
}
