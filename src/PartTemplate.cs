/*
 * Empty RobotPart subclass that gives every abstract hook a body with no behaviour, so it acts as
 * an inert part.
 */
using UnityEngine;
using System.Xml;

public class PartTemplate : RobotPart {
	
	public override void AwakeSpecific(){

	}
	
	public override void MoveMe(){

	}
	
	public override void UpdateSpecific(){

	}
	
	public override void ButtonOne(){

	}

	public override void ButtonTwo(){
	}
	
	public override void WriteToFileSpecific(XmlWriter writer){

	}
	
	public override void ReadFromFileSpecific(XmlReader reader){

	}
}
