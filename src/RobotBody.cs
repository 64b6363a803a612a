/*
 * Holds the robot's root body: its attachment points, mass, health and play state. Awake numbers
 * the children whose names contain "End" as attachment points and attaches a Balancer instance.
 * Initialize sets the mass from the body and its parts, averages the wheel directions into
 * forwardVector and records the lowest collider point, from which Update raycasts down to refresh
 * distanceFromGround. Damage that brings health to zero or below runs Die once, which cuts off the
 * parts, spawns an explosion and destroys the robot.
 */
using UnityEngine;
using System.Xml;

public class RobotBody : MonoBehaviour {

	public GameObject[] endObjects;

	public string fileName;
	public string displayName;
	public float weight;
	public float distanceFromGround;

	public Vector3 forwardVector;
	public Vector3 lowestPointVector;

	public bool hasHead;

	public Transform camAnchor;

	public float health;
	private bool hasDied;

	private AudioSource hitPlayer;

	// Use this for initialization
	void Start () {
	}

	void Awake() {
		
		FindEndObjects();

		GameObject obj = (GameObject)Instantiate(Resources.Load("Balancer", typeof(GameObject)));
		obj.GetComponent<Balancer>().AttachTo(this.gameObject);
		hitPlayer = gameObject.AddComponent<AudioSource>();
	}

	void SetPhysicsProperties() {
		rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
		rigidbody.angularDrag = 5;
		rigidbody.drag = 0;

		float rbWeight = CalculateRobotWeight();
		Debug.Log("This robot has a weight of " + rbWeight.ToString());
		rigidbody.mass = rbWeight;
	}
	float CalculateRobotWeight() {

		RobotPart[] parts = GetComponentsInChildren<RobotPart>();

		float val = weight;

		foreach (RobotPart part in parts) {
			val += part.weight;
		}

		// Example: body weight 10 plus parts of 2 and 3 gives 15, which is then multiplied by the
		// scale constant.
		val = val * Constants.RobotWeightScale();

		return val;
	}


	public void Initialize() {

		SetPhysicsProperties();

		forwardVector = CommonForwardVector();

		AllWheelOrientation();

		// This is stored as an offset from the body's position, so DistanceFromGround can follow
		// the body as it moves.
		lowestPointVector = FindLowestPoint(gameObject) - transform.position;

		Collider[] cols = GetComponentsInChildren<Collider>();
		foreach (Collider col in cols) {
		}
	}

	//Set the Orientation of all wheels found within the body
	void AllWheelOrientation() {

		Wheel[] wheels = GetComponentsInChildren<Wheel>();

		foreach (Wheel wheel in wheels) {
			wheel.Orientation();
		}

	}

	// Update is called once per frame
	void Update () {

		distanceFromGround = DistanceFromGround();
	}


	void FixedUpdate() {
		rigidbody.AddForce(Vector3.zero);
	}

	public void Damage(float dmg) {

		health -= dmg;

		if (health <= 0) {
			Die();
		}

		Debug.Log(gameObject + " recieved " + dmg + " damage. Health: " + health);

	}

	void Die() {

		// Destroy takes effect only at the end of the frame, so damage arriving before then would
		// otherwise run Die again.
		if (!hasDied) {

			hasDied = true;

			//Cut off all endParts
			foreach (var item in endObjects) {
				try {
					// Only the first child of each attachment point is cut off. A point with no
					// children throws from GetChild, and that is logged instead.
					RobotPart cutOff = item.transform.GetChild(0).GetComponent<RobotPart>();
					Collection.SeparateFromRobot(cutOff);
				} catch {
					Debug.Log(item + " doesn't have children to cut off.");
				}
				
			}
			
			Instantiate(Collection.IngameLinker().robotExplosion, transform.position, transform.rotation);
			
			GameOverLogic logic = FindObjectOfType<GameOverLogic>();
			if (logic) {
				logic.OnSomeoneDied(gameObject);
			}
			Destroy(gameObject);
		}
	}

	void OnCollisionEnter(Collision collision) {
		
		Debug.Log(gameObject + " collided with " + collision.collider.name);
		
		hitPlayer.PlayOneShot(Collection.IngameLinker().hitSounds.RandomClip());
	}
	
	void FindEndObjects() {

		int count = 0;

		// The first pass counts and numbers the matching children and the second fills the array,
		// so endObjects[i] has endPartNumber i.
		foreach (Transform child in transform) {
			if (IsEndPart(child.name)) {

				RobotEndPTNumber ptScript = child.gameObject.AddComponent<RobotEndPTNumber>();
				ptScript.endPartNumber = count;

				count++;
			}
		}

		endObjects = new GameObject[count];

		int innerCount = 0;
		foreach (Transform child in transform) {
			if (IsEndPart(child.name)) {
				endObjects[innerCount] = child.gameObject;

				innerCount++;
			}
		}
	}

	bool IsEndPart(string s) {
		return s.LastIndexOf("End") >= 0;
	}

	public void WriteToFile(XmlWriter writer) {
		writer.WriteAttributeString("Name", fileName);
		writer.WriteAttributeString("hasHead", hasHead.ToString());
	}
	
	public void ReadFromFile(XmlReader reader) {
		fileName = reader.GetAttribute("Name");
		
		string a = reader.GetAttribute("hasHead");
		// Any value other than "True", including a missing attribute, reads as false. This matches
		// bool.ToString as written by WriteToFile.
		if (a == "True") {
			hasHead = true;
		} else {
			hasHead = false;
		}	
	}

	public void StartPlayMode() {
		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;		
	}

	public void StopPlayMode() {
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
	}

	public void DontRecieveInput() {
		RobotPart[] parts = GetComponentsInChildren<RobotPart>();
		foreach (RobotPart part in parts) {
			part.recieveInput = false;
		}
	}
	public void DoRecieveInput() {
		RobotPart[] parts = GetComponentsInChildren<RobotPart>();
		foreach (RobotPart part in parts) {
			part.recieveInput = true;
		}
	}

	Vector3 CommonForwardVector() {
		
		Wheel[] wheels = transform.GetComponentsInChildren<Wheel>();

		// Without wheels, the body's own forward is used. Otherwise the negated right axes of the
		// wheels are averaged and not normalised; two wheels with right (1,0,0) give (-1,0,0).
		Vector3 val = transform.forward;

		if (wheels.Length > 0) {
			val = Vector3.zero;

			foreach (Wheel wheel in wheels) {
				Vector3 vec = -wheel.transform.right;
				val += vec;
			}

			val /= wheels.Length;
		}

		return val;
	}

	Vector3 FindLowestPoint(GameObject obj) {

		// The whole min corner of the collider that reaches lowest is returned, not just its y.
		Vector3 point = obj.collider.bounds.min;

		Collider[] cols = obj.GetComponentsInChildren<Collider>();

		foreach (Collider col in cols) {
			if (col.bounds.min.y < point.y) {
				point = col.bounds.min;
			}
		}

		return point;		
	}

	//Returns the distance of the object from the ground (raycast)
	float DistanceFromGround() {
		Ray ray = new Ray(transform.position + lowestPointVector, Vector3.down);
		RaycastHit hit;
		// The raycast result is ignored; when nothing is hit, the default hit gives a distance of
		// zero.
		Physics.Raycast(ray, out hit);

		return hit.distance;
	}

	public GameObject FindHead () {

		GameObject ret = null;

		Transform[] trans = GetComponentsInChildren<Transform>();

		// The last matching transform in hierarchy order wins, and the result is null when none
		// matches.
		foreach (Transform tran in trans) {
			if (Collection.IsHeadPart(tran.name)) {
				ret = tran.gameObject;
			}
		}

		return ret;
	}

}
