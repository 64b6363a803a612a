/*
 * Spinning part that turns rotatePart about local y, with no limits, while either key is held. It
 * plays a looping sound that a Countdown set up with StopSound is linked to, and it saves and
 * restores its angle as an XML attribute.
 */
using UnityEngine;
using System.Xml;

public class SpinningArm : RobotPart {
	
	public float angle;
	
	public float speed;

	public Transform rotatePart;

	AudioSource audioSource;
	
	public AudioClip moveSound;
	
	Countdown soundCD;

	// Use this for initialization
	void Start () {
	}
	
	public override void AwakeSpecific(){
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.clip = moveSound;
		audioSource.loop = true;
		
		//Countdown:
		soundCD = gameObject.AddComponent<Countdown>();
		soundCD.Initialize(this,"StopSound",0.1f);
		soundCD.Stop();
	}
	
	public override void MoveMe(){
		
	}
	
	void ActivateSound(){
		if( !audioSource.isPlaying ) audioSource.Play();
		soundCD.Restart();
	}
	
	public void StopSound(){
		audioSource.Stop();
	}

	public override void UpdateSpecific(){
		
	}
	
	public override void ButtonOne(){
		angle += Time.deltaTime * speed;
		DoMovementThings();
		// Unlike RotatableArm, the sound restarts on every move, because DoMovementThings here has
		// no limits to stop at.
		ActivateSound();
	}
	
	public override void ButtonTwo(){
		angle -= Time.deltaTime * speed;
		DoMovementThings();
		ActivateSound();
	}
	
	void DoMovementThings(){
		// One correction step keeps the angle within -360 to 360; e.g. 361 becomes 1. A 360-degree
		// shift gives the same rotation, so the pose does not change.
		if( angle < -360f ) angle += 360f;
		if( angle > 360f ) angle -= 360f;
		
		rotatePart.localRotation = Quaternion.Euler(0f,angle,0f);
	}
	
	public override void WriteToFileSpecific(XmlWriter writer){
		writer.WriteAttributeString("Angle",angle.ToString());
	}
	
	public override void ReadFromFileSpecific(XmlReader reader){
		angle = Collection.ParseFloat(reader.GetAttribute("Angle"));
		// Loading sets the pose and skips ActivateSound.
		DoMovementThings();
	}
}
