/*
 * Rotates hub in steps of one seventh of a turn. The d and a keys in Update and the swipes found
 * by checkHorizontalSwipes call StartLerp, which runs LerpTurn to ease hub's y angle over several
 * frames. isLerping, true while LerpTurn runs, keeps keys and swipes from starting an overlapping
 * turn.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Z_Tones_UI_Control : MonoBehaviour {

	public GameObject hub;
	Transform orig;
	public GameObject red;

	public Button[] buttons = new Button[21];

	float LerpTime;
	bool isLerping;
	float startpos;

	float swipeStartTime;
	
	Vector2 startPos;
	
	bool couldBeSwipe;

	public Z_PowerTones zp;

	enum direction
	{
		none,
		left,
		right
	}

	direction SwipeDirection;
	
	public float comfortZone = 70.0f;
	public float minSwipeDist = 14f;
	public float maxSwipeTime = 0.5f;

	void Start()
	{
		zp = this.gameObject.GetComponent<Z_PowerTones> ();
		StartCoroutine(checkHorizontalSwipes());
	}

	void Update()
	{

		if(Input.GetKeyDown("d")&& !isLerping){
			StartLerp (1);
				}

		if(Input.GetKeyDown("a")&& !isLerping){
			StartLerp (-1);
				}

		if(SwipeDirection==direction.left){
			StartLerp(-1);
				}
		if(SwipeDirection==direction.right){
			StartLerp(1);	
			
				}

	}

	public void StartLerp(int direction){
		// Each step is 360/7 ≈ 51.43 degrees from the current y angle, with t advancing 0.045 per
		// frame.
		StartCoroutine(LerpTurn(hub,hub.transform.localEulerAngles.y,hub.transform.localEulerAngles.y+(360.0f/7.0f)*direction,
		                        0.0225f*2.0f,1));
				}

	public IEnumerator LerpTurn(GameObject g,float start,float end,float speed,int direction){
		float t = 0.0f;
		// t runs 0, 0.045 … 1.08, about 25 frames. LerpAngle clamps t at 1, so the last frames
		// hold the end angle, and it turns the shorter way across 0/360.
		while(t <= 1.1){
			print ("lerping");
			isLerping=true;
			Vector3 turnVec = new Vector3(0,Mathf.LerpAngle (start,end,t),0);
			
			g.transform.localEulerAngles = turnVec;
			
			t+=speed;
			
			yield return null;
				}
		isLerping = false;
			}

	
	IEnumerator checkHorizontalSwipes() {
		while (true) {
			foreach (Touch touch in Input.touches) {
				switch (touch.phase) {
				case TouchPhase.Began:
					couldBeSwipe = true;
					startPos = touch.position;
					swipeStartTime = Time.time;
					break;
				case TouchPhase.Ended:
					couldBeSwipe = false;
					break;
				}
				
				float swipeTime = Time.time - swipeStartTime;
				float swipeDist = Mathf.Abs(touch.position.x - startPos.x);
				
				if (couldBeSwipe && swipeTime < maxSwipeTime && swipeDist > minSwipeDist) {
					couldBeSwipe = false;
					if(Mathf.Sign (touch.position.x - startPos.x)==1.0f && !isLerping){
						Debug.Log("RIght Swiped");
						// A rightward swipe turns by -1 step, the opposite sign of the d key.
						StartLerp(-1);
						
						
					}
					
					else if(Mathf.Sign (touch.position.x - startPos.x)==-1.0f && !isLerping){
						
						Debug.Log("Left Swiped");

	StartLerp(1);
					}
				}
			}
			
			yield return null;
		}
	}
}
