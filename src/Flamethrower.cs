/*
 * Robot weapon part that fires a timed burst of flame when its key is pressed, then ignores
 * presses until a cooldown ends. UpdateSpecific runs a burn timer, then a cooldown timer, then
 * checks for a new press using the flag that ButtonOne sets. The child FlamethrowerFlame deals
 * damage while its burning flag is on.
 */
using UnityEngine;
using System.Xml;

public class Flamethrower : RobotPart {
	
	public float damage;

	FlamethrowerFlame flameScript;
	
	public GameObject flameParticlesPrefab;

	public GameObject fxLight;

	public ParticleSystem[] particleSystems;
	
	/// <summary>
	/// ButtonOne sets getButton during the frame, and the end of UpdateSpecific clears it;
	/// gotButton keeps last frame's value, so holding the key starts only one burst.
	/// </summary>
	private bool getButton;
	private bool gotButton;
	
	public float burnTime;
	public float coolDownTime;
	
	private float burnCD;
	private float coolDownCD;

	AudioSource audioSource;
	AudioSource audioOneShot;

	private bool takeInput = true;
	
	public AudioClip flameLoopSound;
	public AudioClip flameStartSound;

	public override void AwakeSpecific(){
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.clip = flameLoopSound;
		audioSource.loop = true;

		audioOneShot = gameObject.AddComponent<AudioSource>();

		flameScript = GetComponentInChildren<FlamethrowerFlame>();
		// The damage value is passed once at Awake, so later changes to damage on this part do not
		// reach the flame.
		flameScript.damage = this.damage;
		PauseFlame();
		burnCD = 0f;
	}
	
	void PlayFlame() {
		foreach( ParticleSystem ps in particleSystems ) {
			ps.Play();
		}

		audioOneShot.PlayOneShot(flameStartSound);
		audioSource.Play();
	}
	
	void PauseFlame() {
		foreach( ParticleSystem ps in particleSystems ) {
			ps.Stop();
		}
		audioSource.Stop();
	}

	public override void MoveMe(){

	}
	
	public override void UpdateSpecific () {
	
		// Burning:
		if( burnCD > 0f ){
			burnCD -= Time.deltaTime;
			if( burnCD <= 0f ) {
				PauseFlame();
				coolDownCD = coolDownTime;
			}
		}
		
		// Cooling down:
		if( coolDownCD > 0f ){
			coolDownCD -= Time.deltaTime;
			// Damage and light stay on for the first second of cooldown; e.g. with coolDownTime 3
			// they turn off once coolDownCD drops below 2.
			if( coolDownCD < coolDownTime - 1f ) {
				flameScript.burning = false;
				fxLight.SetActive(false);
			}
			// Input opens again only after the full cooldown, so presses made during the burn or
			// the cooldown are dropped.
			if( coolDownCD <= 0f ) takeInput = true;
		}
	
		if( getButton && !gotButton ){
			Debug.Log ( "Start press" );
			if( takeInput ){ 
				takeInput = false;
				flameScript.burning = true;
				fxLight.SetActive(true);
				PlayFlame();
				burnCD = burnTime;
			}
		}
				
		gotButton = getButton;
		getButton = false;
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
