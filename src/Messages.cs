/*
 * Shows modal prompts, either a yes/no question or an OK message, each on its own Buttonizer.
 * Opening a prompt disables the buttons of every other Buttonizer in the scene and every
 * StateManagement component, and closing it re-enables them all. A question keeps the asking
 * script and a method prefix, and the answer reaches that script by SendMessage as the prefix plus
 * "Yes" or "No". Return confirms either prompt and Escape answers No to a question; the Click
 * button names do the same.
 */
using UnityEngine;

public class Messages : MonoBehaviour {

	private MonoBehaviour answerScript;
	private string callMethod;

	public Buttonizer buttonizerYesNo;
	public Buttonizer buttonizerOK;

	private bool questionMode;
	private bool messageMode;

	private bool lateStart = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Both prompt Buttonizers are switched off on the first Update.
		if (lateStart) {
			
			buttonizerYesNo.enabled = false;
			buttonizerOK.enabled = false;

			lateStart = false;
		}

		if (messageMode) {
			if (Input.GetKeyDown(KeyCode.Return)) {
				BeOK();
			}
		}

		if (questionMode) {
			if (Input.GetKeyDown(KeyCode.Return)) {
				AnswerYes();
			}
				
			if (Input.GetKeyDown(KeyCode.Escape)) {
				AnswerNo();
			}
		}
	}
		
	/// <summary>
	/// Example: the question "Quit" makes Yes send "QuitYes" and No send "QuitNo" to askingScript.
	/// </summary>
	public void AskQuestion(string question, string displayQuestion, MonoBehaviour askingScript) {

		answerScript = askingScript;
		callMethod = question;

		Debug.Log(askingScript.name + " asked " + question);

		DeactivateEverything();

		buttonizerYesNo.enabled = true;
		buttonizerYesNo.SetButtonText(0, displayQuestion);
		questionMode = true;

	}

	public void Message(string msg) {

		buttonizerOK.enabled = true;
		buttonizerOK.SetButtonText(0, msg);

		DeactivateEverything();
		messageMode = true;
	}



	private void DeactivateEverything() {

		var gos = GameObject.FindSceneObjectsOfType(typeof(GameObject));

		foreach (GameObject go in gos) {

			Buttonizer buttonizer = go.GetComponent<Buttonizer>();
			if (buttonizer != null) {
				if (buttonizer != buttonizerYesNo && buttonizer != buttonizerOK) {
					buttonizer.disableButtons = true;
				}
			}

			StateManagement stateManagement = go.GetComponent<StateManagement>();
			if (stateManagement != null) {
				stateManagement.enabled = false;
			}
		}

	}

	private void ActivateEverything() {

		var gos = GameObject.FindSceneObjectsOfType(typeof(GameObject));

		foreach (GameObject go in gos) {

			Buttonizer buttonizer = go.GetComponent<Buttonizer>();
			if (buttonizer != null) {
				// Unlike DeactivateEverything, this also clears disableButtons on the two prompt
				// Buttonizers.
				buttonizer.disableButtons = false;
			}

			StateManagement stateManagement = go.GetComponent<StateManagement>();
			if (stateManagement != null) {
				stateManagement.enabled = true;
			}
		}

	}

	public void Click(string buttonName) {

		if (buttonName == "BYesNo1") {
			AnswerYes();
		}
		if (buttonName == "BYesNo2") {
			AnswerNo();
		}
		if (buttonName == "BOK1") {
			BeOK();
		}
	}
	public void GetMouse(string buttonName) {

	}

	private void AnswerYes() {
		
		ActivateEverything();

		// Everything is re-enabled and the prompt closed before the reply is sent, so a handler
		// that opens a new prompt is not undone by this call.
		buttonizerYesNo.enabled = false;
		questionMode = false;
		answerScript.SendMessage(callMethod + "Yes");
	}
	private void AnswerNo() {

		ActivateEverything();

		buttonizerYesNo.enabled = false;
		questionMode = false;
		answerScript.SendMessage(callMethod + "No");
	}

	private void BeOK() {

		ActivateEverything();

		buttonizerOK.enabled = false;
		messageMode = false;
	}

}
