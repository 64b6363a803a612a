using UnityEngine;

/// <summary>
/// Applies torque that pulls the robot upright. Balancing fades in for timeToStop seconds after
/// StartBalancing and fades out afterwards.
/// </summary>
public class Balancer : MonoBehaviour {

	public float balanceFactor;
	private float balanceFactorTemp;

	public float balanceAngleInfluence;

	public float maxFlightHeightNumber;
	public float fullBalanceHeight;

	public float timeToStop;

	public float fadeSpeed;
	public float fadeInModifier;

	private float fadeFactor;

	private float activeTime;

	private GameObject robot;
	private RobotBody bodyScript;

	void Awake() {

	}

	public void AttachTo(GameObject obj) {

		robot = obj;
		bodyScript = robot.GetComponent<RobotBody>();
		transform.parent = robot.transform;
		gameObject.name += " of " + robot.name;
	}

	void Update () {

		if (activeTime > 0) {
			activeTime -= Time.deltaTime;
			// Fades in fadeInModifier times faster than it fades out.
			fadeFactor = Mathf.Lerp(fadeFactor, 1, Time.deltaTime * fadeSpeed* fadeInModifier);
		} else {
			fadeFactor = Mathf.Lerp(fadeFactor, 0, Time.deltaTime * fadeSpeed);
		}

	}

	void FixedUpdate() {
		Balance();

		ScaleYSpeed();

	}

	void ScaleYSpeed() {

		// Example: maxFlightHeightNumber 10 and 5 above the ground gives 0.5 squared, so vertical
		// velocity is multiplied by 0.25 every physics step. At 0 height it is left unchanged, and
		// from maxFlightHeightNumber up it is stopped.
		float val = (maxFlightHeightNumber - bodyScript.distanceFromGround)/maxFlightHeightNumber;
		val = Mathf.Clamp(val, 0, 1);
		val = val * val;

		if (!robot.rigidbody.isKinematic) {
			robot.rigidbody.velocity = ScaleY(robot.rigidbody.velocity, val);
		}
	}

	Vector3 ScaleY(Vector3 v, float s) {

		Vector3 ret;
		ret.x = v.x;
		ret.z = v.z;

		ret.y = v.y * s;

		return ret;
	}

	void Balance() {
		
		//Get Euler Angles
		Vector3 angles = robot.transform.localRotation.eulerAngles;
		
		//Clamp Z Rotation
		float rotZ = angles.z;
		// Maps the 0–360 Euler angle to -180..180 so the torque pushes back the short way.
		while (rotZ >= 180) {
			rotZ -= 360;
		}
		
		//Clamp X Rotation
		float rotX = angles.x;
		while (rotX >= 180) {
			rotX -= 360;
		}
		
		//Difference between total rotation from Vector3.up
		float angle = Mathf.Abs(rotX) + Mathf.Abs(rotZ);
		
		// Works out to angle/90, so 45 degrees of combined tilt gives 0.5 and strength times (1 +
		// 0.5 * influence).
		angle = 1 - ((90 - angle)/90);
		
		balanceFactorTemp = balanceFactor * (1 + (angle * balanceAngleInfluence));
		
		
		if (bodyScript.distanceFromGround < fullBalanceHeight) {
			// Below fullBalanceHeight the strength scales down linearly, reaching zero at ground
			// contact.
			balanceFactorTemp *= 1 - ((fullBalanceHeight - bodyScript.distanceFromGround) / fullBalanceHeight);
		}


		balanceFactorTemp *= fadeFactor;
		
		//Balance Robot
		robot.rigidbody.AddRelativeTorque(-rotX * balanceFactorTemp, 0, -rotZ * balanceFactorTemp);
	}

	public void StartBalancing() {

		activeTime = timeToStop;
	}
}
