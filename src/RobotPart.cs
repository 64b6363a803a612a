/*
 * Abstract base for every robot part. Each frame it polls the part's one or two bound keys,
 * forwards them to ButtonOne or ButtonTwo and then to the child parts' MoveMe, and finally calls
 * the subclass's UpdateSpecific. It also tracks health; on death it detaches wheels and the parts
 * on its end objects. It writes and reads its pose and key bindings as XML attributes, then
 * appends the subclass's own attributes through its hooks.
 */
using UnityEngine;
using System.Xml;
using System;

public abstract class RobotPart : MonoBehaviour {

	public GameObject[] endObjects;
	public Transform[] allChildren;
	
	public GameObject mainParent;
	
	public RobotPart[] childPartScripts;
	
	public float weight;
	public string displayName;
	public float health;
	
	public bool recieveInput = true;
	
	/// <summary>
	/// keyCount sets which keys are polled, saved and loaded: 0 means none, 1 means key1, and 2 or
	/// more means both.
	/// </summary>
	public int keyCount = 0;
	
	public KeyCode key1;
	public KeyCode key2;
	
	public int endPartNumber;
		
	AudioSource hitPlayer;

	void Awake(){
		// End numbers are assigned before the subclass's AwakeSpecific runs.
		AssignEndPartNumbers();
		allChildren = GetComponentsInChildren<Transform>();
		
		hitPlayer = gameObject.AddComponent<AudioSource>();
		
		AwakeSpecific();
	}
	
	void FixedUpdate(){}
	
	void Update(){
		
		if( recieveInput ){
			// Escape is never forwarded as a part key.
			if( keyCount > 0 && Input.GetKey(key1) && key1 != KeyCode.Escape ) {
				ButtonOne();
				// MoveChildren runs once per held key, so with both keys held the children move
				// twice in one frame.
				MoveChildren();
			}
			if( keyCount > 1 && Input.GetKey(key2) && key2 != KeyCode.Escape ) {
				ButtonTwo();
				MoveChildren();
			}
		}
		
		UpdateSpecific();
	}
	
	public void TriggerButtonOne(){
		ButtonOne();
		MoveChildren();
	}
	
	public void TriggerButtonTwo(){
		ButtonTwo();
		MoveChildren();
	}
	
	public void Damage( float dmg ) {
		health -= dmg;
		if( health <= 0f ) {
			Die();
		}
	}
	
	void Die() {
		Wheel[] wheels = GetComponentsInChildren<Wheel>();
		foreach( Wheel w in wheels ) {
			if( w != null ) w.WheelUnparent();
		}
	
		foreach( GameObject end in endObjects ) {
			// A failure on one end object, such as an end with no child, is logged and the loop
			// moves on to the next.
			try {
				RobotPart partScript = end.transform.GetChild(0).GetComponent<RobotPart>();
				Collection.SeparateFromRobot( partScript );
			} catch {
				Debug.Log(end + " doesn't have children to cut off.");
			}
		}

		Instantiate( Collection.IngameLinker().partExplosion, transform.position, transform.rotation );
		Destroy( gameObject );

	}
	
	void OnCollisionEnter( Collision collision ){
		Debug.Log( gameObject + " collided with " + collision.collider.name );
		hitPlayer.PlayOneShot(Collection.IngameLinker().hitSounds.RandomClip());
	}

	public abstract void UpdateSpecific();
	
	public abstract void ButtonOne();
	public abstract void ButtonTwo();
	
	public abstract void MoveMe();
	
	void MoveChildren(){
		foreach( RobotPart rp in childPartScripts ){
			rp.MoveMe();
		}
	}
	
	public abstract void WriteToFileSpecific( XmlWriter writer );
	
	public void WriteToFile( XmlWriter writer ){
		// Position is saved as a world-axis offset from mainParent, while rotation is saved as the
		// absolute world rotation.
		Vector3 distance = ( transform.position - mainParent.transform.position );
		writer.WriteAttributeString( "X", distance.x.ToString() );
		writer.WriteAttributeString( "Y", distance.y.ToString() );
		writer.WriteAttributeString( "Z", distance.z.ToString() );

		Quaternion rotation = transform.rotation;
		writer.WriteAttributeString( "QX", rotation.x.ToString() );
		writer.WriteAttributeString( "QY", rotation.y.ToString() );
		writer.WriteAttributeString( "QZ", rotation.z.ToString() );
		writer.WriteAttributeString( "QW", rotation.w.ToString() );
		writer.WriteAttributeString( "EndPartNumber", endPartNumber.ToString() );
		
		if( keyCount > 0 ) writer.WriteAttributeString( "Button1", key1.ToString() );
		if( keyCount > 1 ) writer.WriteAttributeString( "Button2", key2.ToString() );
		
		WriteToFileSpecific( writer );		
	}
	
	public abstract void ReadFromFileSpecific( XmlReader reader );
	
	public void ReadFromFile( XmlReader reader ){
		// ParseFloat turns missing or unreadable attributes into 0.
		transform.position = new Vector3( ParseFloat(reader.GetAttribute("X")), ParseFloat(reader.GetAttribute("Y")), ParseFloat(reader.GetAttribute("Z")) );

		transform.rotation = new Quaternion( ParseFloat(reader.GetAttribute("QX")), ParseFloat(reader.GetAttribute("QY")), ParseFloat(reader.GetAttribute("QZ")), ParseFloat(reader.GetAttribute("QW")) );
		// EndPartNumber is parsed as a float and then cut to an int.
		endPartNumber = (int)ParseFloat( reader.GetAttribute("EndPartNumber") );
		
		// Enum.Parse throws if the Button1 attribute is missing or is not a KeyCode name.
		if( keyCount > 0 ) key1 = (KeyCode)Enum.Parse(typeof(KeyCode), reader.GetAttribute("Button1") );
		if( keyCount > 1 ) key2 = (KeyCode)Enum.Parse(typeof(KeyCode), reader.GetAttribute("Button2") );
		
		ReadFromFileSpecific( reader );
	}
	
	float ParseFloat( string s ){
		float f;
		// TryParse leaves f at 0 when it fails, so bad input quietly becomes 0.
		float.TryParse(s,out f);
		return f;
	}
	
	void AssignEndPartNumbers(){
		int c = 0;
		foreach( GameObject end in endObjects ) {
			// Each end object gets a RobotEndPTNumber holding its index in endObjects, starting at
			// 0.
			RobotEndPTNumber parentScript = end.AddComponent<RobotEndPTNumber>();
			parentScript.endPartNumber = c;
			c++;
		}
	}

	public void AssignChildRobotParts()
	{
		// GetComponentsInChildren includes this object's own component, so MoveChildren also calls
		// this part's MoveMe.
		childPartScripts = GetComponentsInChildren<RobotPart>();
	}

	public abstract void AwakeSpecific();
}
