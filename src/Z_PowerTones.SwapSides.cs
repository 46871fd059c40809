/*
 * Points leftTone and rightTone at the generators on the two ear audio sources, crossed when swap
 * is true, and saves the choice under "swap_sides" so that Start restores it on the next run.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class Z_PowerTones : MonoBehaviour
{
	//Swap left and right
	public void SwapSides(bool swap)
	{
		if (swap) {
			rightTone = leftAsource.gameObject.GetComponent<Z_ToneGenerator> ();
			leftTone = rightAsource.gameObject.GetComponent<Z_ToneGenerator> ();

			PlayerPrefs.SetInt ("swap_sides", 1);
			PlayerPrefs.Save ();
		} else {
			leftTone = leftAsource.gameObject.GetComponent<Z_ToneGenerator> ();
			rightTone = rightAsource.gameObject.GetComponent<Z_ToneGenerator> ();

			PlayerPrefs.SetInt ("swap_sides", 0);
			PlayerPrefs.Save ();
		}
	}

}
