/*
 * Thruster part that, on a key press, pushes the robot's main rigidbody along the part's negative
 * right axis for pushTime seconds, then waits coolDownTime before it can fire again. ButtonOne
 * starts the push, UpdateSpecific ramps pushPower from 0 to 1, and FixedUpdate applies the force.
 */
using UnityEngine;
using System.Xml;

public class JetEngine : RobotPart {
	
	bool isRunning;

	private float pushCD;
	public float pushTime;
	public float coolDownTime;
	public float pushPowerFactor;	
	
	private float coolDownCD;

	private float pushPower;
	
	public ParticleBatch engineFlame;
	
	AudioSource audioSource;
	public AudioClip jetSound;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public override void AwakeSpecific(){
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.clip = jetSound;
	}
	
	public override void MoveMe(){
		
	}
	
	// Update is called once per frame
	public override void UpdateSpecific () {
	
		// Pushing:
		if( pushCD > 0f ){
			pushCD -= Time.deltaTime;
			// pushPower rises linearly with time; e.g. with pushTime 2, it is 0.25 after 0.5 s,
			// and FixedUpdate squares it, so the force is 0.0625 times pushPowerFactor.
			pushPower = ( pushTime - pushCD ) / pushTime;
			if( pushCD <= 0f ){
				coolDownCD = coolDownTime;
				pushPower = 0;
				engineFlame.Stop();
			}
		}
		
		// Cooling down:
		if( coolDownCD > 0f ){
			coolDownCD -= Time.deltaTime;
			// isRunning clears only when the cooldown ends, so ButtonOne ignores presses during
			// the push and the cooldown.
			if( coolDownCD <= 0f ) isRunning = false;
		}
	}
	
	void FixedUpdate(){
		Vector3 dirVector = -transform.right * pushPower * pushPower * pushPowerFactor;
		if( mainParent != null ) mainParent.rigidbody.AddForce( dirVector );
	}
	
	public override void ButtonOne(){
		if( !isRunning ) {
			isRunning = true;
			pushCD = pushTime;

			engineFlame.Play();
			
			audioSource.PlayOneShot(jetSound);
		}
	}

	public override void ButtonTwo(){
	}
	
	public override void WriteToFileSpecific(XmlWriter writer){
	}
	
	public override void ReadFromFileSpecific(XmlReader reader){
	}
}
