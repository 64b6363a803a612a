using UnityEngine;
using System.IO;
using System.Xml;

public class RobotLoadSave : MonoBehaviour {

	static private string path;

	//EITHER SAVE OR LOAD
	public GameObject robot;

	public Transform spawnPos;

	/// <summary>
	/// Builds a robot from nested XML. Each element is a part attached to the end object chosen by
	/// its endPartNumber on the current parent, and each end tag climbs back up one level.
	/// </summary>
	static public GameObject LoadRobot(string robotName, Vector3 position) {

		path = Constants.SavePath();

		GameObject root = null;
		
		//The current number of End Points where the other objects will be attached to
		GameObject[] endObjects = null;
		
		//The current position where the next objects will be attached
		Transform currentPoint = null;
		
		//The latest created object
		RobotPart newObj = null;
		
		int depth = 0;

		string loadPath = path + robotName + ".txt";
				
		Debug.Log("Loading robot from " + loadPath);

		// A missing file only queues a level load, which does not take effect until later, so the
		// Create below still throws for the missing file.
		try {
			XmlReader test = XmlReader.Create(loadPath);
			test.Close();
		} catch {
			Debug.Log("" + loadPath + " doesn't exist. Switching to Robot Creator.");
			Application.LoadLevel("Robot Creator");
		}

		using (XmlReader reader = XmlReader.Create(loadPath)) {

			while (reader.Read()) {

				if (reader.NodeType == XmlNodeType.Element) {
					
					
					//Assign stuff from the file

					//If current name is a bodypart, initialize it and set vars
					//Else, it's a temporary robot part
					if (Collection.IsRobotBody(reader.Name)) {

						// The element name has to match a prefab name under Resources.
						root = (GameObject)GameObject.Instantiate(Resources.Load("Robot Bodies/" + reader.Name, typeof(GameObject)), Vector3.zero, Quaternion.identity);

						endObjects = root.GetComponent<RobotBody>().endObjects;

						currentPoint = root.transform;

						// Attributes are read while the reader is still on the start element,
						// before Read moves it on.
						root.GetComponent<RobotBody>().ReadFromFile(reader);

						depth++;

					} else {

						// The part file is expected to have the body as its outer element, because
						// root and endObjects come from it.
						depth++;

						GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Robot Parts/" + reader.Name, typeof(GameObject)));

						newObj = go.GetComponent<RobotPart>();
						newObj.mainParent = root;

						newObj.ReadFromFile(reader);

						//Parenting
						go.transform.parent = endObjects[newObj.endPartNumber].transform;

						//Set new parent to be able to attach other objects to this object
						endObjects = newObj.endObjects;

						//Set the new currentpoint for next objects
						currentPoint = go.transform;

					}
				}

				//If at any time we leave an object (e.g. we're at a leaf)
				//traverse back to how far we need to go back
				if (reader.NodeType == XmlNodeType.EndElement) {

					// Empty elements produce no EndElement, which is why the writer adds a space
					// to every element so each one gets a closing tag.
					depth--;

					if (depth > 0) {
						currentPoint = Collection.NextHigherStartpart(currentPoint);
						if (Collection.IsRobotBody(currentPoint.name)) {
							endObjects = currentPoint.GetComponent<RobotBody>().endObjects;
						} else {
							endObjects = currentPoint.GetComponent<RobotPart>().endObjects;
						}
					}
				}
			}
		}

		root.transform.position = position;

		// Runs after the whole tree is parented so every part can find its children.
		FindChildPartsForEveryone(root);

		root.GetComponent<RobotBody>().Initialize();
		
		return root;
	}

	//Tell all new created objects to look for their children robot objects (endparts are saved in objects)
	static private void FindChildPartsForEveryone(GameObject obj) {
		
		RobotPart[] children = obj.GetComponentsInChildren<RobotPart>();
		foreach (RobotPart child in children) {
			child.AssignChildRobotParts();
		}
		
	}

	static private Transform NextHigherEndpart(Transform t) {

		t = t.parent;

		//Traverse up until we reach an endpart : this is the spawnPoint of the last robot part
		while (!IsEndPart(t.name) && t.parent != null) {
			t = t.parent;
		}

		return t;
	}



	//Save a robot to txt file
	static public void SaveRobot(GameObject parent, string robotName) {

		path = Constants.SavePath();

		//Save Rotations
		Quaternion tmpRotation = parent.transform.rotation;
		// Saved with the rotation reset so the positions written are not rotated by the body's
		// pose, then restored afterwards.
		parent.transform.rotation = Quaternion.identity;

		string savePath = path + robotName + ".txt";

		Debug.Log("Saving robot to " + savePath);

		using (XmlWriter writer = XmlWriter.Create(savePath)) {

			writer.WriteStartDocument();

			//Root name
			writer.WriteStartElement(parent.name.Replace("(Clone)",string.Empty));
			parent.GetComponent<RobotBody>().WriteToFile(writer);
			writer.WriteString(" ");

			RobotBody rbScript = parent.GetComponent<RobotBody>();

			foreach (GameObject endObj in rbScript.endObjects) {
				WriteChildren(endObj, writer);
			}

			writer.WriteEndElement();

			writer.WriteEndDocument();

		}
		
		parent.transform.rotation = tmpRotation;
	}


	//Write all children of a certain object (called recursively)
	static private void WriteChildren(GameObject obj, XmlWriter writer) {
		//All children of this object
		foreach (Transform part in obj.transform) {
			
			//Get the RobotPart script
			RobotPart partScript = part.GetComponent<RobotPart>();
			
			//Set the name of the element to write down
			string partName = part.name.Replace("(Clone)",string.Empty);
                        
			// Part order follows endObjects order, which is what endPartNumber indexes into on
			// load.
			writer.WriteStartElement(partName);
			partScript.WriteToFile(writer);

			
			//Call 'write children' for the new object
			foreach (GameObject endPart in partScript.endObjects) {
				WriteChildren(endPart, writer);
			}
			
			writer.WriteString(" ");
			writer.WriteEndElement();
		}
	}
			
	static private GameObject NextLowerEndpart(GameObject obj) {
		
		while (!IsEndPart(obj.name) && obj.transform.GetChildCount() > 0) {
			obj = obj.transform.GetChild(0).gameObject;
		}
		
		return obj;
	}

	static bool IsEndPart(string s) {
		return s.LastIndexOf("End") >= 0;
	}
	
	static float ParseFloat(string s) {
		float f;
		
		// Unparseable text gives 0.
		float.TryParse(s, out f);
		return f;
	}
			
	
}
