/*
 * Drive wheel part that runs its hinge joint motor straight from the Vertical and Horizontal input
 * axes, not from the RobotPart keys. ReadFromFileSpecific calls StartWheel, which links the joint
 * to mainParent's rigidbody and sets the motor force, break force and wheel mass. Orientation
 * works out which side of the robot the wheel sits on, which sets the sign of turning. It runs on
 * the first frame after a run of MoveMe calls ends. RobotPart.Die calls WheelUnparent to let the
 * wheel come off.
 */
using UnityEngine;
using System.Xml;

public class Wheel : RobotPart {
	
	public float force;
	public float driveSpeed;
	public float turnSpeed;
	
	public float wheelMass;
	
	public float breakForce;
	
	public HingeJoint wheelJoint;
	
	public GameObject wheel;
	public Transform wheelTransform;
	
	public float cheatForce;
	public float cheatTurnForce;
	
	public bool rightSide;
	public bool leftSide; 
	
	bool imBeingMoved = false;
	bool storeImBeingMoved = false;
	
	int orientationCount = 0;

	AudioSource audioSource;
	public AudioClip wheelMoveSound;
	
	bool buttonPressed;
	
	// Use this for initialization
	void Start () {}
	
	public override void AwakeSpecific(){
		
		// The motor stays off from Awake until input turns it on.
		Nothing();
		
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.clip = wheelMoveSound;
		audioSource.loop = true;
	}
	
	void SetWheelPosition( Transform newPos ){
		Transform wj = wheelJoint.transform;
		wj.position = newPos.position;
		wj.rotation = newPos.rotation;
	}
	
	void StartWheel(){
		
		wheelJoint.connectedBody = mainParent.GetComponent<Rigidbody>();
		wheelJoint.motor = SetMotorForce( wheelJoint.motor, force );
		// Each StartWheel call flips driveSpeed, and the second Orientation run flips it again;
		// the combined sign sets which way Forward turns the motor.
		driveSpeed = -driveSpeed;
		
		wheelJoint.breakForce = breakForce;
		wheelJoint.useMotor = false;
		
		wheel.GetComponent<Rigidbody>().mass = wheelMass;
		
	}
	
	JointMotor SetMotorForce( JointMotor motor, float f ){
		motor.force = f;
		return motor;
	}
	
	JointMotor SetMotorTargetSpeed( JointMotor motor, float s ){
		motor.targetVelocity = s;
		return motor;
	}

	public override void UpdateSpecific(){
	}
	
	public void Orientation(){ //Calculate whether we're on the right or left side of the robot 

		Quaternion storedRobotRotation = mainParent.transform.rotation;
		// The robot is briefly set to zero rotation so the angle test sees the unrotated layout;
		// the stored rotation is put back below.
		mainParent.transform.rotation = Quaternion.Euler(0f,0f,0f); //Rotating for a second so that we can get the correct values here...
		
		float difference = 0.3f; // Ugh, this works but it's not PRECISE
		
		rightSide = false;
		leftSide = false;
		
		Vector3 tempVector = mainParent.GetComponent<RobotBody>().forwardVector;
		// NormalVector rotates a vector 90 degrees in the x-z plane: (x, y, z) becomes (-z, y, x);
		// e.g. (0, 0, 1) becomes (-1, 0, 0).
		tempVector = NormalVector( tempVector );	
		Vector3 vec = transform.position - mainParent.transform.position;
		float angle = Vector3.Angle( tempVector, vec );
		
		// Within 0.3 degrees of 90, neither side is set, so a centred wheel takes no part in
		// turning.
		if( angle < (90f - difference) ) rightSide = true;
		if( angle > (90f + difference) ) leftSide = true;
		
		mainParent.transform.rotation = storedRobotRotation;
		
		orientationCount++;
		// Only the second run flips driveSpeed and turnSpeed; later runs leave them as they are.
		if( orientationCount == 2 ){
			driveSpeed = -driveSpeed;
			turnSpeed = -turnSpeed;
		}
		
	}
	
	Vector3 NormalVector( Vector3 v ){
		float fz = v.z;
		v.z = v.x;
		v.x = -fz;
		return v;
	}
	
	Vector3 Make2D( Vector3 v ){
		v.y = 0f;
		return v;
	}
	
	Vector2 Vector3To2( Vector3 v ){
		return new Vector2( v.x, v.z );
	}

	public override void MoveMe(){
		
		wheel.SetActive(false);
		
		SetWheelPosition( wheelTransform );
		
		wheel.SetActive(true);
		
		// Update reads this flag one frame later; the first frame it stays unset after being set,
		// Update calls Orientation.
		imBeingMoved = true;
	}
	
	public void WheelUnparent(){
		Debug.Log ( "Unparented wheel." );
		// A near-zero break force lets the joint break under almost any load, and clearing the
		// parent frees the wheel object.
		wheelJoint.breakForce = 0.001f;
		wheel.transform.parent = null;
	}
	
	void SoundOn(){
		if(!audioSource.isPlaying) audioSource.Play();
	}
	
	void SoundOff(){
		if(audioSource.isPlaying) audioSource.Stop();
	}
	
	// Update is called once per frame
	void Update () {

		buttonPressed = false;

		if( wheelJoint && recieveInput ){
			
			// The axes are checked in order, so forward or back wins over turning and only one
			// action runs per frame.
			if( Input.GetAxis("Vertical") > 0 ) {
				Forward();
				buttonPressed = true;
			}else
			if( Input.GetAxis("Vertical") < 0 ) {
				Backwards();
				buttonPressed = true;
			}else
			if( Input.GetAxis("Horizontal") < 0 ) {
				Right();
				buttonPressed = true;
			}else
			if( Input.GetAxis("Horizontal") > 0 ) {
				Left();
				buttonPressed = true;
			}else{
				Nothing();
			}
		}

		if( buttonPressed ){
			SoundOn();
		}else{
			SoundOff();
		}
		
		if( storeImBeingMoved && !imBeingMoved ) Orientation(); //Here, "storeImBeingMoved" is the previous frame!
		
		storeImBeingMoved = imBeingMoved;
		imBeingMoved = false;
	}
	
	public void Forward () {
		wheelJoint.useMotor = true;
		wheelJoint.motor = SetMotorTargetSpeed( wheelJoint.motor, driveSpeed );
	}
	
	public void Backwards () {
		wheelJoint.useMotor = true;
		wheelJoint.motor = SetMotorTargetSpeed( wheelJoint.motor, -driveSpeed );
	}
	
	/// <summary>
	/// Turning runs the motor of a wheel on either side with the turn speed, signed by its side.
	/// </summary>
	public void Left () {
		if( leftSide || rightSide ) wheelJoint.useMotor = true;
		if( leftSide ) wheelJoint.motor = SetMotorTargetSpeed( wheelJoint.motor, turnSpeed );
		else if( rightSide ) wheelJoint.motor = SetMotorTargetSpeed( wheelJoint.motor, -turnSpeed );
	}
	
	/// <summary>
	/// Right mirrors Left with the signs swapped; a wheel on neither side leaves its motor as it
	/// was, because Nothing is not called on that path.
	/// </summary>
	public void Right () {
		if( leftSide || rightSide ) wheelJoint.useMotor = true;
		if( leftSide ) wheelJoint.motor = SetMotorTargetSpeed( wheelJoint.motor, -turnSpeed );
		else if( rightSide ) wheelJoint.motor = SetMotorTargetSpeed( wheelJoint.motor, turnSpeed );
	}

	public void Nothing(){
		wheelJoint.useMotor = false;
	}
	
	bool PositiveSpeed(){
		return ( wheelJoint.motor.targetVelocity > 0f );
	}
	
	void RevertSpeed() {
		wheelJoint.motor = SetMotorTargetSpeed( wheelJoint.motor, -wheelJoint.motor.targetVelocity );
	}

	public override void ButtonOne(){	
	}

	public override void ButtonTwo(){
	}
	
	public override void WriteToFileSpecific(XmlWriter writer){
	}
	
	public override void ReadFromFileSpecific(XmlReader reader){
	
		// The wheel is set up only when its part is loaded from a file.
		StartWheel();
	}
}
