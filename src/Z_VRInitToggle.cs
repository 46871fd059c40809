using UnityEngine;

public class Z_VRInitToggle : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// GetInt returns 0 when "VR Mode" has never been saved.
		Debug.Log (PlayerPrefs.GetInt ("VR Mode"));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
