/*
 * A robot part with no behaviour of its own: every RobotPart hook, including both buttons and the
 * XML read and write, is left empty.
 */
using UnityEngine;
using System.Xml;

public class Connector : RobotPart {

	// Use this for initialization
	void Start () {
	
	}


	public override void AwakeSpecific() {
		
	}
	
	public override void MoveMe() {
		
	}
	
	public override void UpdateSpecific() {
		
	}
	
	public override void ButtonOne() {
		
	}
	public override void ButtonTwo() {
		
	}
	
	public override void WriteToFileSpecific(XmlWriter writer) {

	}
	public override void ReadFromFileSpecific(XmlReader reader) {

	}

}
