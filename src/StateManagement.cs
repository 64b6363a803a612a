/*
 * Runs the robot editor scene. Start loads the current robot, blocks its parts from input and
 * freezes its physics. On the first Update, DoLateStartThings opens add mode on a free attachment
 * point, or edit mode on the first part when there is none. Each frame it counts down the autosave
 * and handles clicks. O saves, Return saves and loads "Test Ground", and Escape saves and loads
 * scene 0. Play mode swaps the background plane for a ground plane while physics runs.
 */
using UnityEngine;

public class StateManagement : MonoBehaviour {
	
	public string mode = string.Empty;

	private bool startIsOver = false;

	public AddParts addParts;
	public EditParts editParts;
	public GameObject addPartButtons;
	public GameObject editPartButtons;

	public GameObject robot;

	public float autoSaveTime;
	private float autoSaveIn;

	public Buttonizer background;

	public GameObject planeBG;
	public GameObject planeGround;

	private bool playMode;

	private Transform freeEndPart;
	
	// Use this for initialization
	void Start () {

		autoSaveIn = autoSaveTime;

		//Load the current robot
		robot = RobotLoadSave.LoadRobot(Constants.CurrentRobot(), new Vector3(0,0,0));


		//Don't let the player mess with the robot mid-conversion
		robot.GetComponent<RobotBody>().DontRecieveInput();

		addParts.robot = robot;

		robot.GetComponent<RobotBody>().StopPlayMode();
	}

	public void DoLateStartThings() {

		//Initialize the preview part for the addParts
		freeEndPart = addParts.InitializePreviewPart(robot);

		//Get the first free endPart
		if (freeEndPart != null) {
			SwitchToAddMode(freeEndPart);
		} else {
			SwitchToEditMode(PartZero());
		}

		background.SetButtonText(2, robot.GetComponent<RobotBody>().fileName);
	}
	private RobotPart PartZero() {
		// This requires the body's first attachment point to hold a part.
		return robot.GetComponent<RobotBody>().endObjects[0].transform.GetChild(0).GetComponent<RobotPart>();
	}

	// Update is called once per frame
	void Update () {

		if (!startIsOver) {
			DoLateStartThings();
			startIsOver = true;
		}

		UpdateAutoSave();


		CheckClicks();

		if (Input.GetKeyDown(KeyCode.Return)) {
			SaveCurrentRobot();
			Application.LoadLevel("Test Ground");
		}

		if (Input.GetKeyDown(KeyCode.O)) {
			SaveCurrentRobot();
		}

		if (Input.GetKeyDown(KeyCode.Escape)) {
			EditorEscape();
		}

	}

	void UpdateAutoSave() {
		autoSaveIn -= Time.deltaTime;
		if (autoSaveIn < 0) {
			autoSaveIn = autoSaveTime;
			SaveCurrentRobot();
		}
	}

	public void SaveCurrentRobot() {
		// The robot is saved twice: once under the current robot name from Constants and once
		// under the body's own fileName.
		RobotLoadSave.SaveRobot(robot, Constants.CurrentRobot());
		RobotLoadSave.SaveRobot(robot, robot.GetComponent<RobotBody>().fileName);
	}

	public void EditorEscape() {
		SaveCurrentRobot();
		Application.LoadLevel(0);
	}
		

	/* -------------------- Clicks Management -------------------- */

	void CheckClicks() {

		float xVal = Input.mousePosition.x / Screen.width;

		// Clicks in the left 24 percent of the screen are ignored here; on a screen 1000 pixels
		// wide, x must exceed 240.
		if (Input.GetMouseButtonDown(0) && xVal > 0.24f) {	
			
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray,out hit)) {
				Collider col = hit.collider;
				
				// Clicks on the background plane or on any piece of the preview part are ignored.
				if (col.gameObject.name != "Background Plane" && Collection.FindMainParent(col.gameObject) != addParts.previewPart) {
					
					//Mode Add (Endpart clicked)	
					if (Collection.IsEndPart(col.name) == true && col.transform.GetChildCount() == 0) {
						
						SwitchToAddMode(col.transform);
						
					} else {
						
						//Mode Edit
						
						Debug.Log("Clicked on " + col.name);

						Transform startPart;

						//If clicked part is an Endpart, attach Settings to clicked part
						if (Collection.IsEndPart(col.transform.parent.name)) {
							// A part hanging directly under an attachment point is itself the
							// start part; otherwise the nearest start part above it is looked up.
							startPart = col.transform;
						} else {
							startPart = Collection.NextHigherStartpart(col.transform);
						}


						Debug.Log("Start part of " + col.name + " is " + startPart.name + " (for edit mode)");

						// A click that resolves to the body itself opens no editor.
						if (Collection.IsRobotBody(startPart.name) == false) {
							SwitchToEditMode(startPart.GetComponent<RobotPart>());
						}
					}
				}
			}
		}
		
	}


	/* -------------------- Mode Management -------------------- */
	
	public void SwitchToAddMode(Transform endPart) {
		
		mode = "Add";
		
		editParts.Deactivate();
		editParts.enabled = false;
		
		// The parent is set and addParts activated only when entering from another mode, but
		// ClickOn runs every time.
		if (!addParts.enabled) {
			addParts.enabled = true;
			
			addParts.currentParent = endPart;
			addParts.Activate();		
		}

		addParts.ClickOn(endPart);

		editPartButtons.SetActive(false);
		addPartButtons.SetActive(true);
	}
	
	public void SwitchToEditMode(RobotPart partToEdit) {

		mode = "Edit";
		
		addParts.Deactivate();
		addParts.enabled = false;
		
		editParts.enabled = true;
		editParts.Activate(partToEdit);

		editPartButtons.SetActive(true);
		addPartButtons.SetActive(false);
	}

	/* -------------------- Playmode Management --------------- */

	public void TogglePlayMode() {
		
		if (playMode) {
			DeactivatePlayMode();
		} else {
			ActivatePlayMode();
		}

		// The flag is flipped after the switch, so it tells which mode is now active.
		playMode = !playMode;
		
	}

	public void ActivatePlayMode() {
		planeBG.SetActive(false);
		planeGround.SetActive(true);
		robot.GetComponent<RobotBody>().StartPlayMode();
	}
	
	public void DeactivatePlayMode() {
		planeBG.SetActive(true);
		planeGround.SetActive(false);
		robot.GetComponent<RobotBody>().StopPlayMode();
		// Leaving play mode puts the robot back at the origin, where Start loaded it.
		robot.transform.position = Vector3.zero;
	}

	// The background's buttons report here; button 0 is the play button.
	public void Click(string buttonName) {
		if (buttonName == "BBackground0") {
			TogglePlayMode();
		}
	}

	// Do nothing
	public void GetMouse(string buttonName) {
	}
	
}
