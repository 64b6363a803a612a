/*
 * Drives an enemy robot. Awake collects its weapon, joint and wheel parts from its children and
 * sets up two stopped Countdowns for melee timing. It then starts two self-rescheduling coroutine
 * chains, one pulsing the turn joints and one picking a new driving action every two seconds.
 * Update reads the resulting flags every frame to hold triggers and wheel commands, fires melee
 * when the player is near and keeps the head aimed at the player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DirtyAI : MonoBehaviour {
	
	private bool canUseMelee = true;
	
	public List<RobotPart> saws;
	public List<RobotPart> flameThrowers;
	public List<RobotPart> turnJoints;
	public List<RobotPart> extenders;
	public RobotPart rocketLauncher;
	public Object[] wheels;
	private bool sawing;
	private bool turningOut;
	private bool turningIn;
	public bool forward;
	public bool turnRight;
	public bool turnLeft;
	public Countdown meleeCD;
	public Countdown meleeCooler;
	
	public float playerDistance;
	public Transform player;
	private Transform head;
	
	void Awake () {
		saws = new List<RobotPart>();
		flameThrowers = new List<RobotPart>();
		turnJoints = new List<RobotPart>();
		extenders = new List<RobotPart>();
		// Each list holds the RobotPart on the objects carrying that weapon or joint script.
		saws = TurnToRobotParts(GetComponentsInChildren<Saw>());
		flameThrowers = TurnToRobotParts(GetComponentsInChildren<Flamethrower>());
		turnJoints = TurnToRobotParts(GetComponentsInChildren<RotatableArm>());
		extenders = TurnToRobotParts(GetComponentsInChildren<ExtendableArm>());
		// Expects a RocketLauncher among the children with a RobotPart on the same object.
		rocketLauncher = GetComponentInChildren<RocketLauncher>().gameObject.GetComponent<RobotPart>();
		head = this.GetComponent<RobotBody>().FindHead().transform;
		// The object two levels below the head is the one that LookAt turns toward the player.
		head = head.GetChild(0).GetChild(0);
		wheels = GetComponentsInChildren<Wheel>();
		// Initialize calls Start, which loads the time, so Stop right after keeps the timers from
		// running until StartMelee.
		meleeCD = gameObject.AddComponent<Countdown>();
		meleeCD.Initialize(this, "EndMelee", 2);
		meleeCD.Stop();
		meleeCooler = gameObject.AddComponent<Countdown>();
		meleeCooler.Initialize(this, "CanUseMelee", 3);
		meleeCooler.Stop();
		
		// Turning first starts after 1 s and driving first changes after 2 s; both chains then
		// reschedule themselves.
		StartCoroutine(StartTurningInIn(1));
		StartCoroutine(ChangeDrivingIn(2));
	}
	
	private List<RobotPart> TurnToRobotParts(Object[] scripts)
	{
		List<RobotPart> robotParts = new List<RobotPart>();
		foreach (MonoBehaviour script in scripts)
		{
			// An object lacking RobotPart adds null, which the TriggerButton helpers skip.
			robotParts.Add(script.gameObject.GetComponent<RobotPart>());
		}
		return robotParts;
	}
	void Update () {
		
		if(player != null){
		// Without a player the distance keeps its last value, which starts at 0 unless set in the
		// inspector.
		playerDistance = (this.transform.position - player.transform.position).magnitude; //ermittelt den Abstand bei jedem Gegner, ist Zahl klein, erkennt der den Spieler und haut drauf
		}
		
		// Melee needs the player within 65 units and the cooler having re-enabled it.
		if((playerDistance < 65) && canUseMelee) {
			StartMelee();
		}
		if(sawing){
			TriggerButtonOne(saws);
		}
		if(turningIn == true){
			TriggerButtonOne(turnJoints);
		}
		
		if(turningOut == true){
			TriggerButtonTwo(turnJoints);
		}
		
		if(forward == true){
		WheelsForward();
		}
		if(turnLeft == true){
		WheelsLeft();
		}
		if(turnRight == true) {
		WheelsRight();
		}
		if(player != null){
		head.LookAt(player.position);
		}
	}

	private void StartMelee()
	{
		TriggerButtonOne(flameThrowers);
		
		// The flamethrowers fire once here, the saws every frame for 2 s until EndMelee, and
		// CanUseMelee returns after 3 s.
		meleeCD.Start();
		meleeCooler.Start();
		sawing = true;
		canUseMelee = false;
	}
	
	public void EndMelee()
	{
		sawing = false;
	}
	
	public void CanUseMelee()
	{
		canUseMelee = true;
	}
	
	private void TriggerButtonOne(List<RobotPart> partList)
	{
		foreach (RobotPart p in partList) 
		{
			if(p != null){
				p.TriggerButtonOne();
			}
		}
	}

	private void TriggerButtonTwo(List<RobotPart> partList)
	{
		foreach (RobotPart p in partList) 
		{
			if(p != null){
			p.TriggerButtonTwo();
			}
		}
	}
	
	IEnumerator StopTurningOutIn(float seconds)
	{
    // suspend execution for "seconds" seconds
	
		yield return new WaitForSeconds(seconds);
		turningOut = false;
		// The cycle runs: turn in for 0.2 s, wait 1 to 9 s, turn out for 0.2 s, wait 1 to 14 s,
		// repeat; the int Range overloads exclude the upper bound.
		StartCoroutine(StartTurningInIn(Random.Range(1, 15)));
	}
	
	IEnumerator StartTurningOutIn(float seconds)
	{
    // suspend execution for "seconds" seconds
	
		yield return new WaitForSeconds(seconds);
		turningOut = true;
		StartCoroutine(StopTurningOutIn(0.2f));
	}
	
	IEnumerator StopTurningInIn(float seconds)
	{
    // suspend execution for "seconds" seconds
	
		yield return new WaitForSeconds(seconds);
		turningIn = false;
		StartCoroutine(StartTurningOutIn(Random.Range(1, 10)));
	}
	
	IEnumerator StartTurningInIn(float seconds)
	{
    // suspend execution for "seconds" seconds
	
		yield return new WaitForSeconds(seconds);
		turningIn = true;
		StartCoroutine(StopTurningInIn(0.2f));
	}
	
	void NewDrivingAction()
	{
		// Wheels and all driving flags are reset before a new action is chosen.
		foreach(Wheel w in wheels)
		{
			w.Nothing();
		}
		
		forward = false;
		turnLeft = false;
		turnRight = false;
		
		
		// rand is 0 to 5. Within 70 units: 0 to 2 turns left, 3 goes forward, 4 and 5 turn right.
		// Farther out: 0 and 1 go forward and fire the rocket once, 2 goes forward, 3 turns left,
		// 4 turns right, and 5 leaves the wheels idle.
		int rand = Random.Range(0, 6);
		
		if(playerDistance < 70)
		{
			if(rand == 0)
			{
				turnLeft = true;
			}
			else if(rand == 1)
			{
				turnLeft = true;
			}
			else if(rand == 2)
			{
				turnLeft = true;
			}
			else if(rand == 3)
			{
				forward = true;
			}
			else if(rand == 4)
			{
				turnRight = true;
			}
			else if(rand == 5)
			{
				turnRight = true;
			}
		}
		else
		{
			if(rand == 0)
			{
				forward = true;
				rocketLauncher.TriggerButtonOne();
			}
			else if(rand == 1)
			{
				forward = true;
				rocketLauncher.TriggerButtonOne();
			}
			else if(rand == 2)
			{
				forward = true;
			}
			else if(rand == 3)
			{
				turnLeft = true;
			}
			else if(rand == 4)
			{
				turnRight = true;
			}
		
		}
	}
	
	IEnumerator ChangeDrivingIn(float seconds)
	{
    // suspend execution for "seconds" seconds
	
		yield return new WaitForSeconds(seconds);
		this.NewDrivingAction();
		// Reschedules itself, so a new action is chosen every 2 s for the object's lifetime.
		StartCoroutine(ChangeDrivingIn(2));
	}
	

	void WheelsForward()
	{
		// Called every frame while its flag is set, so the command is repeated rather than
		// latched.
		foreach(Wheel w in wheels)
		{
			w.Forward();
		}
	}
	
	void WheelsRight()
	{
		foreach(Wheel w in wheels)
		{
			w.Right();
		}
	}
	
	void WheelsLeft()
	{
		foreach(Wheel w in wheels)
		{
			w.Left();
		}
	}
}
