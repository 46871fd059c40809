/*
 * Turns a steady camera gaze into a UI click. Each physics step casts a ray along the camera's
 * forward axis against the chosen layers. While the ray hits and the reticle is not full, a single
 * FillReticle coroutine grows the reticle image until it sets ReticleFull. The next step that
 * still hits then presses the Button or switches on the Toggle on the hit object. Looking away
 * stops the fill and resets the reticle.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
using Object = UnityEngine.Object;

public class Z_NoTouchGaze : MonoBehaviour {

///////////////// VARIABLES /////////////////
	public Image ReticleFill;
	public float rayLength = 1f;
	public float rayDuration = 1f;
	public Transform camTransform ;
	public LayerMask layer;
	public bool ReticleFull = false;
	public float reticleSpeed = 0.007f;
	
   IEnumerator ReticleCoroutine;
   public bool switcher;

///////////////// FIXED_UPDATE /////////////////
 
 	public void FixedUpdate()
    {	
    CamRayCast();
    }


    void Start(){
    switcher = true;
    }

///////////////// FUNCTIONS /////////////////

void CamRayCast() {

	Ray camRay = new Ray(camTransform.position, camTransform.forward);
	
	Debug.DrawRay(camTransform.position, camTransform.forward * rayLength, Color.cyan, rayDuration);

	RaycastHit hit;
		if (Physics.Raycast(camRay, out hit, rayLength, layer)&& !ReticleFull) {
			print ("reticle not full over object");
			if (switcher) {
				// Started by name so that the string form of StopCoroutine below can stop it;
				// switcher keeps a second fill from starting while one is already running.
				StartCoroutine ("FillReticle");
				switcher = false;
			}

		} else if (Physics.Raycast(camRay, out hit, rayLength, layer)&& ReticleFull) {
			print ("reticle full over object");
			switcher = true;

			StopCoroutine ("FillReticle");

			GameObject go = hit.transform.gameObject;

			//CLICKING BUTTONS
			if (go.GetComponent<Button> () != null) {

				Button button = hit.transform.gameObject.GetComponent<Button> ();
				button.onClick.Invoke ();
			}

			//CLICKING TOGGLES
			if (go.GetComponent<Toggle>() != null) {
				Toggle toggle = go.GetComponent<Toggle> ();
				toggle.isOn = true;
				Debug.Log ("toggle clicked");
			}


		
			ReticleFill.fillAmount = 0;
			ReticleFull = false;

			} else if (!Physics.Raycast(camRay, out hit, rayLength, layer))
			{

			print ("reticle left object");
			switcher = true;
			ReticleFill.fillAmount = 0;
			ReticleFull = false;
			StopCoroutine ("FillReticle");

			}	
			
	}


/////////////////GENERIC_FILL_RETICLE/////////////////

	private IEnumerator FillReticle()
	{

		while(ReticleFill.fillAmount < 1.0f ){
			ReticleFull = false;
			print ("filling_reticle ");
			// With the default speed of 0.007 it takes 143 steps to pass 1, and each step waits at
			// least one frame.
			ReticleFill.fillAmount += reticleSpeed;
			yield return new WaitForSeconds (0.001f);
		}

		ReticleFull = true;
		print ("reticle full");
		ReticleFill.fillAmount = 0;
		yield return null;
		
	}

}
