using UnityEngine;

public class Z_Thumbstick : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Horizontal moves along local z and Vertical yaws. Both apply per frame, so the rates
		// follow the frame rate.
		this.gameObject.transform.Translate (0, 0, Input.GetAxis ("Horizontal"));//strafe
		Debug.Log ("X" + Input.GetAxis ("Horizontal"));
		this.gameObject.transform.Rotate (0, -Input.GetAxis ("Vertical"), 0);//axial
				Debug.Log ("Y" + Input.GetAxis ("Vertical"));

		}
}
