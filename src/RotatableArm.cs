/*
 * Hinged arm part that turns rotatePart about local z, within angleMin and angleMax, while either
 * key is held. Each move restarts a Countdown that is set up with StopSound. The angle is saved
 * and restored as an XML attribute.
 */
using UnityEngine;
using System.Xml;

public class RotatableArm : RobotPart {
	
	public float angle;
	
	public float speed;
	public float angleMin;
	public float angleMax;
	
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
		// The countdown is set up with StopSound and 0.1, then stopped, so it does nothing until
		// the first ActivateSound restarts it.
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
		angle -= Time.deltaTime * speed;
		DoMovementThings();
	}
	
	public override void ButtonTwo(){
		angle += Time.deltaTime * speed;
		DoMovementThings();
	}
	
	void DoMovementThings(bool withSound = true){
		// Reaching a limit clamps angle but skips both the rotation and the sound that frame; e.g.
		// with angleMax 45 and angle 46, angle becomes 45 and rotatePart keeps its last pose.
		if( angle < angleMin ){
			angle = angleMin;
		}else
		if( angle > angleMax ){
			angle = angleMax;
		}else{
		
			rotatePart.localRotation = Quaternion.Euler(0f,0f,angle);
			
			//Sound effects:
			if( withSound ) ActivateSound();
		}
	}
	
	public override void WriteToFileSpecific(XmlWriter writer){
		writer.WriteAttributeString("Angle",angle.ToString());
	}
	
	public override void ReadFromFileSpecific(XmlReader reader){
		angle = Collection.ParseFloat(reader.GetAttribute("Angle"));
		// Passing false lets loading set the pose without playing the move sound.
		DoMovementThings(false);
	}
}
