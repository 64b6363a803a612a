/*
 * Launcher part that spawns one rocket at each spawn point and fires them one per key press, in
 * array order. After the last rocket is fired, it waits refillCooldown seconds and then spawns a
 * full new set. ButtonOne sets a flag, and UpdateSpecific acts only on the frame the press begins.
 */
using UnityEngine;
using System.Xml;

public class RocketLauncher : RobotPart {
	
	public Transform[] rocketSpawns;
	public GameObject rocketPrefab;
	public GameObject[] rockets;
	public int rocketCount;
	public int rocketsLeft;
	
	public bool getButton;
	public bool gotButton;
	
	public float refillCooldown;
	private float refillCD;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public override void AwakeSpecific(){
		FillWithRockets();
		refillCD = refillCooldown;
	}
	
	void FillWithRockets(){
		int c = 0;
		foreach( Transform t in rocketSpawns ) {
			// rockets must be at least as long as rocketSpawns; new rockets overwrite the old
			// slots.
			rockets[c] = (GameObject)Instantiate( rocketPrefab, t.position, t.rotation);
			rockets[c].transform.parent = transform;
			c++;
		}
		rocketCount = rocketSpawns.Length;
		rocketsLeft = rocketCount;

	}
	
	public override void MoveMe(){

	}
	
	public override void UpdateSpecific () {
		if( getButton ) {
		}
		if( getButton && !gotButton ) {
			if( rocketsLeft > 0 ) {
				// The index is length minus rocketsLeft; e.g. with 4 rockets, the first shot uses
				// slot 0 and the last uses slot 3.
				rockets[rockets.Length - rocketsLeft].GetComponent<RocketLauncherRocket>().ShootMe( mainParent.rigidbody );
				rocketsLeft--;
			} else {
				Debug.Log ( "No rockets left!" );
			}
		}
		
		gotButton = getButton;
		getButton = false;
		
		// The refill countdown runs only while the launcher is empty, and it is reset to full
		// before each refill.
		if( rocketsLeft == 0 ) {
			if( refillCD > 0f ) {
				refillCD -= Time.deltaTime;
			} else {
				refillCD = refillCooldown;
				FillWithRockets();
			}
		}
		
	}
	
	public override void ButtonOne(){

		getButton = true;
	}

	public override void ButtonTwo(){
	}
	
	public override void WriteToFileSpecific(XmlWriter writer){
	}
	
	public override void ReadFromFileSpecific(XmlReader reader){
	}
}
