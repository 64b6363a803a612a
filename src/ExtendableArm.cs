/*
 * Slides extendPart along its local y axis while the part's buttons are held, changing offset by
 * speed per second. DoMovementThings clamps the offset to offsetMin and offsetMax, moves the
 * transform and keeps a looping move sound going through a countdown that calls StopSound. The
 * offset is saved as an XML attribute and reapplied without sound on load.
 */
using UnityEngine;
using System.Xml;

public class ExtendableArm : RobotPart {

	public float offset;
	public float speed;

	public float offsetMin;
	public float offsetMax;

	private Vector3 offsetVector;

	public Transform extendPart;

	private AudioSource audioSource;
	public AudioClip moveSound;
	public AudioClip clickSound;
	private Countdown soundCD;

	// Use this for initialization
	void Start () {
	}


	public override void AwakeSpecific() {

		// Start value comes from the prefab's y, which is what movement writes.
		offset = extendPart.localPosition.y;
		offsetVector = extendPart.localPosition;

		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.clip = moveSound;
		audioSource.loop = true;

		soundCD = gameObject.AddComponent<Countdown>();
		soundCD.Initialize(this, "StopSound", 0.1f);
		soundCD.Stop();
	}

	public override void MoveMe() {

	}

	void ActivateSound() {
		if (!audioSource.isPlaying) {
			audioSource.Play();
		}
		// Each movement frame restarts the 0.1 second countdown.
		soundCD.Restart();
	}

	public void StopSound() {
		audioSource.Stop();
	}



	public override void ButtonOne() {
		
		offset += Time.deltaTime * speed;
		
		DoMovementThings();
	}
	
	public override void ButtonTwo() {
		
		offset -= Time.deltaTime * speed;
		
		DoMovementThings();
	}

	public override void UpdateSpecific() {
		
	}

	void DoMovementThings(bool withSound = true) {

		// Past a limit the offset is clamped, but the transform is not moved in that call. For
		// example, with offsetMax 2, an offset of 2.03 becomes 2 and extendPart stays where the
		// previous call put it.
		if (offset < offsetMin) {
		
			offset = offsetMin;
		
		} else if (offset > offsetMax) {
		
			offset = offsetMax;
		
		} else {
			
			// offsetVector starts at extendPart's own position, so its x and z stay as they are.
			offsetVector.y = offset;
			extendPart.localPosition = offsetVector;
		
			if (withSound) {
				ActivateSound();
			}

		}		
	}
	
	public override void WriteToFileSpecific(XmlWriter writer) {
		writer.WriteAttributeString("Offset", offset.ToString());
	}
	
	public override void ReadFromFileSpecific(XmlReader reader) {	

		offset = Collection.ParseFloat(reader.GetAttribute("Offset"));

		DoMovementThings(false);
	}


	
}
