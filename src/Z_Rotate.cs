using UnityEngine;
using System.Collections;

public class Z_Rotate : MonoBehaviour {

	public Vector3 rotates;
	public bool doit;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Rotates by the rotates step every frame while doit holds, so the speed follows the frame
		// rate.
		if(doit){
			this.gameObject.transform.Rotate(rotates);}	
			
			
	}
	IEnumerator TestTrigger() {
		while (doit) {
			yield return null;}
			

		}
	
}
