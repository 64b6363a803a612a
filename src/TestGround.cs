/*
 * Builds a test arena. It loads the current robot at the origin, and can also load an enemy at a
 * spawn point with its input off and an AI chasing the player. It parents the camera to the head's
 * anchor, or to the body's anchor when there is no head. Each frame it handles scroll zoom, turns
 * the anchor with the mouse when there is no head, and goes back to the editor on Return.
 */
using UnityEngine;

public class TestGround : MonoBehaviour
{
	public GameObject robot;
	public GameObject enemy;
	public string loadEnemy;
	public bool spawnEnemy = false;
	public GameObject myCamera;
	public float camOffset;
	public float camOffsetMin;
	public float camOffsetMax;
	public float zoomSpeed;
	public float yScale;
	public float baseYOffset;
	private bool foundRobotHead = false;
	public Transform spawnPointEnemy;
	Transform camAnchor;
	Vector3 robotForward;
	public float headTurnSpeed;
	float rotX = 0.0f;
	float rotY = 0.0f;

	// Use this for initialization
	void Start ()
	{
		robot = RobotLoadSave.LoadRobot(Constants.CurrentRobot(), Vector3.zero);
		if(spawnEnemy)
		{
			enemy = RobotLoadSave.LoadRobot(loadEnemy, spawnPointEnemy.position);
			enemy.GetComponent<RobotBody>().DontRecieveInput();
			DirtyAI aiscript = enemy.AddComponent<DirtyAI>();
			aiscript.player = robot.transform;
		}
		GameObject head = robot.GetComponent<RobotBody>().FindHead();
		if(head != null)
		{
			camAnchor = head.GetComponent<Head>().camAnchor;
			foundRobotHead = true;
		}
		else
		{
			camAnchor = robot.GetComponent<RobotBody>().camAnchor;
			foundRobotHead = false;
		}
		robotForward = robot.GetComponent<RobotBody>().forwardVector;
		robotForward.y = 0.0f;
		myCamera.transform.parent = camAnchor;
		myCamera.transform.position = camAnchor.position;
		// A zero change places the camera at the clamped starting offset, so LookAt then aims from
		// its final position.
		ZoomCam(0.0f);
		myCamera.transform.LookAt(camAnchor);
		Screen.lockCursor = true;
	}
	
	Quaternion turn180(Quaternion q)
	{
		Vector3 v = q.eulerAngles;
		v.y -= 180.0f;
		return Quaternion.Euler(v);
	}
	
	// Update is called once per frame
	void Update ()
	{
		float zoomChange = Input.GetAxis("Mouse ScrollWheel");
		if(zoomChange != 0.0f)
		{
			ZoomCam(zoomChange);
		}
		if(Input.GetKeyDown(KeyCode.Return))
		{
			Screen.lockCursor = false;
			Application.LoadLevel("Robot Editor");
		}
		if(!foundRobotHead)
		{
			rotX += Input.GetAxis("Mouse X") * headTurnSpeed * Time.deltaTime;
			rotY += Input.GetAxis("Mouse Y") * headTurnSpeed * Time.deltaTime;
			camAnchor.localRotation = Quaternion.Euler(0.0f, rotX, rotY);
		}
	}
	
	void ZoomCam(float change)
	{
		// Scrolling up lowers the offset, which moves the camera closer.
		camOffset -= change * Time.deltaTime * zoomSpeed;
		camOffset = Mathf.Clamp(camOffset, camOffsetMin, camOffsetMax);
		Vector3 newCamPos = -Vector3.right * camOffset;
		// Height grows with the square of the offset. For example, offset 2, yScale 0.5 and
		// baseYOffset 1 give a local position of (-2, 3, 0).
		newCamPos.y = yScale * camOffset * camOffset + baseYOffset;
		myCamera.transform.localPosition = newCamPos;
	}
}
