/*
 * Turns the head transform from accumulated mouse motion while the part receives input. rotX
 * gathers horizontal and rotY vertical motion, each scaled by turnSpeed per second.
 */
using UnityEngine;
using System.Xml;

public class Head : RobotPart {

	public Transform head;

	public float turnSpeed;

	public Transform camAnchor;
	
	public float rotX;
	public float rotY;

	public override void AwakeSpecific() {

	}
	
	public override void MoveMe() {
		
	}
	
	public override void UpdateSpecific() {
		
		if (recieveInput) {
			rotX += Input.GetAxis("Mouse X") * turnSpeed * Time.deltaTime;
			rotY += Input.GetAxis("Mouse Y") * turnSpeed * Time.deltaTime;
		}

		// This is applied every frame even without input, so the head holds its last angles.
		head.localRotation = Quaternion.Euler(rotY, rotX, 0);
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
