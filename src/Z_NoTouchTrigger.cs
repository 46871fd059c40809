
/*
 * Caches the Button on this object at Start and adds a listener, so every onClick, including one
 * invoked from code, logs a message.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Z_NoTouchTrigger : MonoBehaviour {

	public int z_toneType, z_Chakra, screen;

	public Button b;

	void Start () {
		b = GetComponent<Button> ();

		b.onClick.AddListener (() => { ClickAction(); });

	}
	

	void Update () {
	
	}

	public void ClickAction(){
		Debug.Log ("Invoking Click with Event Handler");
	}

	public void PrimaryAction(int tone, int chakra) {
	}

}
