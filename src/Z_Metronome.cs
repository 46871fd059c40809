using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Z_Metronome : MonoBehaviour
{
	// Clips of metronome beats
	public AudioClip[] beats;
	AudioSource nasource;

    //So we dont' crash
    public static bool runCO = true;

	// Use this for initialization
	void Start () {
		nasource = gameObject.GetComponent<AudioSource> ();

	}

	public IEnumerator Metronome(float freq, float bpm, bool run)
	{

        runCO = run;
        // runCO is static, so clearing it stops every running loop after its current wait.
        while (runCO)
		{
            nasource.PlayOneShot(beats[0]);
            //This is the magic formula for BPM control


            yield return new WaitForSeconds( 60f / bpm);
            
            print("metronome ");
            } 
        

	}
}
