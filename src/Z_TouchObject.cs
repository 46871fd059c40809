/*
 * Each frame raycasts through Camera.main from the first touch and from a left mouse press. A
 * touch that hits a collider tagged "chakra 0" logs its name; a click logs the tag of whatever it
 * hits.
 */
using UnityEngine;

public class Z_TouchObject : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		TouchThis (0);
		ClickThis (0);

	}

	void TouchThis(int num){

		if (Input.touchCount > 0){
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
			
			if (Physics.Raycast(ray, out hit))
			{
				if(hit.collider.gameObject.tag == "chakra "+num)
				{
					print("touched " + hit.collider.gameObject.name);
				}
			}
		}
	}

	void ClickThis(int num){
				
			if(Input.GetMouseButtonDown(0)){
				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray, out hit)) {
					print (hit.collider.gameObject.tag);

						}

				}
			}
}
