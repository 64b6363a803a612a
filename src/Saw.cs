/*
 * Drives a saw robot part. ButtonOne spins the blade and sets getButton, and each physics step
 * FixedUpdate damages every collider the SawBlade trigger holds, shows sparks while anything is
 * being cut, and switches the looping audio between running and sawing clips. FixedUpdate clears
 * getButton at the end of the step, so the saw counts as running only while ButtonOne keeps
 * setting it between steps.
 */
using UnityEngine;
using System.Xml;

public class Saw : RobotPart
{
	
	public Transform blade;
	public float speed;
	public float damage;
	private float rotation = 0.0f;
	public bool getButton = false;
	private bool gotButton = false;
	public SawBlade bladeTrigger;
	public GameObject sawSparks;
	private bool shouldEmitSparks = false;
	private bool emittingSparks = false;
	private AudioSource audioSource;
	private AudioSource audioOneShot;
	public AudioClip sawRunningSound;
	public AudioClip sawSawingSound;
	public AudioClip sawStart;
	public AudioClip sawEnd;
	
	void Start()
	{
		
	}
	public override void AwakeSpecific()
	{
		// The looping source carries the motor sound, and a second source plays the start and end
		// clips so they do not replace the loop.
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.clip = sawRunningSound;
		audioSource.loop = true;
		audioOneShot = gameObject.AddComponent<AudioSource>();
	}
	public override void MoveMe()
	{
		
	}
	
	public override void UpdateSpecific()
	{
		
	}
	
	void FixedUpdate()
	{
		shouldEmitSparks = false;
		if(getButton)
		{
			foreach(Collider c in bladeTrigger.collidersInSaw)
			{
				if(c != null)
				{
					Collection.DamageCollider(c, damage);
				}	
			}
			if(bladeTrigger.collidersInSaw.Count > 0)
			{
				shouldEmitSparks = true;
			}
		}
		else
		{
			// Layer 8 is set by ButtonOne only while the button is held, so a released blade goes
			// back to the default layer.
			blade.gameObject.layer = 0;
		}
		if(!emittingSparks && shouldEmitSparks)
		{
			StartSparks();
		}
		if(emittingSparks && !shouldEmitSparks)
		{
			StopSparks();
		}
		// Comparing with last step's value finds the press and release edges, so each one-shot
		// plays once per press or release.
		if(getButton && !gotButton)
		{
			audioOneShot.PlayOneShot(sawStart);
			audioSource.Play();
		}
		// On release, StopSparks may first restart the running clip in this same step, and Stop
		// then silences it.
		if(!getButton && gotButton)
		{
			audioOneShot.PlayOneShot(sawEnd);
			audioSource.Stop();
		}
		
		gotButton = getButton;
		getButton = false;
	}
	
	void StartSparks()
	{
		emittingSparks = true;
		sawSparks.transform.rotation = RandomRotation();
		sawSparks.SetActive(true);
		// Cutting restarts the loop with the sawing clip; StopSparks swaps the running clip back
		// in.
		audioSource.clip = sawSawingSound;
		audioSource.Play();
	}
	void StopSparks()
	{
		emittingSparks = false;
		sawSparks.SetActive(false);
		audioSource.clip = sawRunningSound;
		audioSource.Play();
	}
	
	public override void ButtonOne()
	{
		
		
		rotation -= speed * Time.deltaTime;
		// Keeps the angle in the range 0 to 360, so -5 becomes 355.
		while(rotation < 0)
		{
			rotation += 360;
		}
		blade.localRotation = Quaternion.Euler(rotation, 0, 0);
		blade.gameObject.layer = 8;
		getButton = true;
	}
	
	public override void ButtonTwo()
	{
		
		
		
	}
	
	Quaternion RandomRotation()
	{
		return Quaternion.Euler(Random.Range(0, 360),Random.Range(0, 360),Random.Range(0, 360));
	}
	
	public override void WriteToFileSpecific(XmlWriter writer)
	{
		
	}
	public override void ReadFromFileSpecific(XmlReader reader)
	{
		
	}
}
