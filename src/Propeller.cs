/*
 * Rotor part whose spin speed builds while its key is held and fades when the key is released.
 * Above minLiftSpeed, it lifts the robot at the rotor's position until the body reaches
 * maxLiftHeight above the ground. UpdateSpecific turns acceleration into speed and spins the
 * visible rotor; FixedUpdate applies lift, may start the Balancer, and clears the key flag.
 * ReadFromFileSpecific must run before any lift, because it fetches the RobotBody used for the
 * height check.
 */
using UnityEngine;
using System.Xml;

public class Propeller : RobotPart {
	
	public Transform turnPart;
	public float rotation;
	public float speed;
	public float acceleration;
	public float maxSpeed;
	public float minSpeed;
	public float accelerationFactor;
	
	public float forceFactor;
	
	public float maxLiftHeight;
	public float minLiftSpeed;
	
	public float balanceAngle;

	private float timeSinceChange;
	
	private bool getButton;
	private bool gotButton;
	
	RobotBody bodyScript;

	AudioSource audioSource;
	public AudioClip propellerSound;

	// Use this for initialization
	void Start () {
		
	}
	
	public override void AwakeSpecific(){
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.clip = propellerSound;
		audioSource.loop = true;
	}
	
	void StartPropeller(){
		bodyScript = mainParent.GetComponent<RobotBody>();	
	}

	// Update is called once per frame
	public override void UpdateSpecific () {
	
		// Accelerates if the motor's on:
		
		if( getButton && !gotButton ){
			// A press or a release resets timeSinceChange and acceleration, so each press starts a
			// fresh ramp and a release stops adding speed.
			timeSinceChange = 0f;
			acceleration = 0f;
		}
		if( !getButton && gotButton ) {
			timeSinceChange = 0f;
			acceleration = 0f;
		}
		
		timeSinceChange += Time.deltaTime;
		
		if( getButton ) {
				// Each frame adds deltaTime/timeSinceChange times accelerationFactor, so
				// acceleration grows roughly like the log of hold time; e.g. with factor 100 and
				// 0.02 s frames, the first frame adds 100 and the second adds 50.
				acceleration += 1f / ( timeSinceChange ) * Time.deltaTime * accelerationFactor;
				gotButton = true;
		}else{
			// After release, speed eases toward zero by 0.4 of the gap per second, and the clamp
			// below keeps it at or above minSpeed.
			speed = Mathf.Lerp( speed,0f, 0.4f * Time.deltaTime );
			gotButton = false;
		}
		
		speed += acceleration * Time.deltaTime;
		
		speed = Mathf.Clamp( speed, minSpeed, maxSpeed );

		
		// Rotating the propeller game object:
	
		rotation -= speed * Time.deltaTime * 0.8f;
		while( rotation < 0 ) rotation += 360f;
		
		turnPart.localRotation = Quaternion.Euler( 0f, rotation, 0f );
		
		if( speed > 500f ) {
			SoundOn();
		}else{
			SoundOff();
		}
	}

	void SoundOn(){
		if(!audioSource.isPlaying) audioSource.Play();
	}

	void SoundOff(){
		if(audioSource.isPlaying) audioSource.Stop();
	}

	void FixedUpdate(){
		if( speed > minLiftSpeed ){
			Vector3 dirVector = transform.up * speed * forceFactor;
			// Only the sign of heightFactor is used, so lift is at full strength below
			// maxLiftHeight and zero at or above it.
			float heightFactor = (maxLiftHeight - bodyScript.distanceFromGround ) / maxLiftHeight;
		
			if( heightFactor > 0f ) mainParent.rigidbody.AddForceAtPosition( dirVector, turnPart.transform.position );
		}
		
		// Balancer:
		if( getButton && Vector3.Angle( transform.up, Vector3.up ) < balanceAngle )
		mainParent.GetComponentInChildren<Balancer>().StartBalancing();
		
		
		// The flag is cleared in the physics step instead of in Update, so a ButtonOne call stays
		// visible until the next FixedUpdate.
		if( getButton ) getButton = false;
	}
	
	Vector3 NoUp( Vector3 v ){
		Vector3 vec = Vector3.zero;
		vec.x = v.x; vec.z = v.z;
		return vec;
	}
	
	
	
	public override void MoveMe(){
	
	}
	
	public override void ButtonOne(){
		getButton = true;
	}

	public override void ButtonTwo(){
	}
	
	public override void WriteToFileSpecific(XmlWriter writer){
	}
	
	public override void ReadFromFileSpecific(XmlReader reader){
		// Loading is where the RobotBody reference gets set; FixedUpdate reads it once speed
		// passes minLiftSpeed.
		StartPropeller();
	}
}
