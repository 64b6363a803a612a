/*
 * Orbits the object it sits on from the arrow keys, from dragging with the left or right mouse
 * button, and with a slow spin when keepMoving is set. The scroll wheel moves the camera along its
 * local z.
 */
using UnityEngine;

public class RotateView : MonoBehaviour {

	public float rotateSpeedSide;
	public float rotateSpeedUp;

	public float zoomSpeed;

	public float mouseWheelRotateSpeed;

	public float maxZoom;

	public Transform cam;

	private float scroll;

	public float zoomOffset;

	public bool keepMoving;

	// Use this for initialization
	void Start () {
		// At start the camera's local z is set from zoomOffset, the same value Zoom later keeps
		// between 0 and maxZoom.
		Vector3 v = cam.localPosition;
		v.z = zoomOffset;
		cam.localPosition = v;
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetKey(KeyCode.LeftArrow)) {
			RotateLeft(rotateSpeedSide);
		}
		if (Input.GetKey(KeyCode.RightArrow)) {
			RotateRight(rotateSpeedSide);
		}
		if (Input.GetKey(KeyCode.UpArrow)) {
			RotateUp(rotateSpeedUp);
		}
		if (Input.GetKey(KeyCode.DownArrow)) {
			RotateDown(rotateSpeedUp);
		}

		scroll = Input.GetAxis("Mouse ScrollWheel");

		if (scroll != 0) {
			Zoom(scroll);
		}


		if (Input.GetMouseButton(0) || Input.GetMouseButton(1)) {

			if (Input.GetAxis("Mouse Y") != 0) {
				// Dragging rotates at mouseWheelRotateSpeed per axis unit per second, in place of
				// the arrow-key speeds.
				RotateDown(Input.GetAxis("Mouse Y") * mouseWheelRotateSpeed);
			}
			if (Input.GetAxis("Mouse X") != 0) {
				RotateLeft(Input.GetAxis("Mouse X") * mouseWheelRotateSpeed);
			}
		}

		if (Input.GetMouseButtonDown(2)) {
			// Middle click clears the x and z components of the rotation quaternion, flattening
			// out pitch and roll.
			Quaternion Q = transform.rotation;
			Q.x = 0;
			Q.z = 0;
			transform.rotation = Q;
		}

		if (keepMoving) {
			RotateLeft(rotateSpeedSide / 4);
		}
	}

	void Zoom(float axis) {
		// Scrolling forward lowers zoomOffset.
		zoomOffset -= axis * zoomSpeed * Time.deltaTime;
		zoomOffset = Mathf.Clamp(zoomOffset, 0, maxZoom);
		Vector3 v = cam.localPosition;
		v.z = zoomOffset;
		cam.localPosition = v;
	}
	void RotateLeft(float speed) {
		transform.Rotate(Vector3.up * speed * Time.deltaTime);
	}
	void RotateRight(float speed) {
		transform.Rotate(-Vector3.up * speed * Time.deltaTime);
	}
	void RotateUp(float speed) {
		transform.Rotate(Vector3.left * speed * Time.deltaTime);
	}
	void RotateDown(float speed) {
		transform.Rotate(-Vector3.left * speed * Time.deltaTime);
	}

}
