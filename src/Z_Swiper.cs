/*
 * Turns quick vertical touch swipes into octave shifts. Start finds the AudioSources on the
 * leftear and rightear objects and their Z_ToneGenerators, then starts checkVerticalSwipes. Each
 * frame that coroutine tracks touches; on a swipe it raises or lowers both tones one octave and
 * doubles or halves the shared Z_PowerTones.beatdiv. checkHorizontalSwipes runs the same detection
 * on x and calls SwapSides. Both coroutines use the same start position, start time and
 * couldBeSwipe fields.
 */
using UnityEngine;
using System.Collections;

public class Z_Swiper : MonoBehaviour {

	public enum direction
	{
		none,
		up,
		down,
		left,
		right
	}

	public direction SwipeDirection;

	float swipeStartTime;
	
	Vector2 startPos;
	
	/// <summary>
	/// Set on TouchPhase.Began and cleared on Ended or once a swipe fires, so one gesture triggers
	/// at most one action.
	/// </summary>
	bool couldBeSwipe;
	
	public float comfortZone = 70.0f;
	/// <summary>
	/// Distances are screen pixels and times seconds: a swipe must move more than minSwipeDist in
	/// less than maxSwipeTime.
	/// </summary>
	public float minSwipeDist = 14f;
	public float maxSwipeTime = 0.5f;

	public AudioSource leftAsource;
	public AudioSource rightAsource;

	public Z_ToneGenerator leftTone;
	public Z_ToneGenerator rightTone;

	public Z_PowerTones zp;

	void Start()
	{
		zp = this.gameObject.GetComponent<Z_PowerTones> ();
		// If no object carries the tag, the lookup returns null and the GetComponent call throws.
		leftAsource = GameObject.FindGameObjectWithTag ("leftear").GetComponent<AudioSource> ();
		rightAsource = GameObject.FindGameObjectWithTag ("rightear").GetComponent<AudioSource> ();

		leftTone = leftAsource.gameObject.GetComponent<Z_ToneGenerator> ();
		rightTone = rightAsource.gameObject.GetComponent<Z_ToneGenerator> ();
		StartCoroutine(checkVerticalSwipes());
	}
	
	void Update() {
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
                    // Mathf.Sign returns 1 for zero too, but swipeDist > minSwipeDist excludes
                    // zero, so this cleanly splits right from left.
                    if(Mathf.Sign (touch.position.x - startPos.x)==1.0f){
						Debug.Log("RIght Swiped");
						zp.SwapSides(false);
						SwipeDirection = direction.right;
						SwipeDirection = direction.none;

						
							}
					
					else {
						Debug.Log("Left Swiped");
						zp.SwapSides(false);
						SwipeDirection = direction.left;
						SwipeDirection = direction.none;

						
							}
                }
            }
			
			yield return null;
		}
	}

	IEnumerator checkVerticalSwipes() {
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
                float swipeDist = Mathf.Abs(touch.position.y - startPos.y);
                
                // Example: a touch that began at y=100 and reads y=120 after 0.2 s has swipeDist
                // 20 > 14 and 0.2 < 0.5, so it fires as an up swipe.
                if (couldBeSwipe && swipeTime < maxSwipeTime && swipeDist > minSwipeDist) {
                    couldBeSwipe = false;
                    if(Mathf.Sign (touch.position.y - startPos.y)==1.0f){
						Debug.Log("Up Swiped");
						leftTone.Octaver(1.0f,true);
						rightTone.Octaver(1.0f,true);
						// Up doubles both frequencies (440 to 880 Hz) and beatdiv together; down
						// halves all three.
						Z_PowerTones.beatdiv *= 2f;
						SwipeDirection = direction.up;
						SwipeDirection = direction.none;

						
							}
					
					else {
						Debug.Log("down Swiped");
						leftTone.Octaver(1.0f,false);
						rightTone.Octaver(1.0f,false);
						Z_PowerTones.beatdiv /= 2f;
						SwipeDirection = direction.down;
						SwipeDirection = direction.none;

						
							}
                }
            }
			
			yield return null;
		}
	}
}
