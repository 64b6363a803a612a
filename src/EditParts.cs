using UnityEngine;
using System;

/// <summary>
/// The editor's edit mode: the part in hand is marked, its keys are set from the key fields, it is
/// moved while a move button is held, and it can be deleted.
/// </summary>
public class EditParts : MonoBehaviour {

	private RobotPart part;

	public Color markColor;
	public Color partColor;

	// Button 0 shows the part's name, 1 and 2 its keys; 3 and 4 move it while held, 5 deletes it
	public Buttonizer editPartButtons;

	public Messages messages;

	public StateManagement stateManagement;

	public void Activate(RobotPart partToEdit) {

		// Another part may still be in hand when a part is clicked in edit mode.
		Deactivate();

		part = partToEdit;
		Collection.SetRobotPartColors(part.gameObject, markColor);

		editPartButtons.SetButtonText(0, part.displayName);
		editPartButtons.SetButtonText(1, part.keyCount > 0 ? part.key1.ToString() : string.Empty);
		editPartButtons.SetButtonText(2, part.keyCount > 1 ? part.key2.ToString() : string.Empty);
	}

	public void Deactivate() {

		if (part != null) {
			Collection.SetRobotPartColors(part.gameObject, partColor);
			part = null;
		}
	}

	void Update() {

		if (part != null) {
			part.key1 = ReadKey(1, part.key1);
			part.key2 = ReadKey(2, part.key2);
		}
	}

	/// <summary>
	/// Text that names no key leaves the key as it was.
	/// </summary>
	KeyCode ReadKey(int buttonIndex, KeyCode key) {

		string text = editPartButtons.GetButtonText(buttonIndex);

		if (Enum.IsDefined(typeof(KeyCode), text)) {
			return (KeyCode)Enum.Parse(typeof(KeyCode), text);
		}
		return key;
	}

	public void Click(string buttonName) {

		if (buttonName == "BEdit5") {
			// A part that carries parts would take them along, so it is kept.
			if (Collection.HasChildParts(part.gameObject)) {
				messages.Message("Remove the parts on " + part.displayName + " first");
			} else {
				messages.AskQuestion("Delete", "Delete " + part.displayName + "?", this);
			}
		}
	}

	// In the editor the robot takes no key input, so the move buttons work the part's keys.
	public void GetMouse(string buttonName) {

		if (buttonName == "BEdit3") {
			part.TriggerButtonOne();
		}
		if (buttonName == "BEdit4") {
			part.TriggerButtonTwo();
		}
	}

	void DeleteYes() {

		GameObject deleted = part.gameObject;
		Transform endPart = deleted.transform.parent;

		Deactivate();
		Destroy(deleted);

		stateManagement.SwitchToAddMode(endPart);
	}

	void DeleteNo() {

	}
}
