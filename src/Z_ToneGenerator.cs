/*
 * Writes a sine tone into one ear and pulses its volume. OnAudioFilterRead builds samples from
 * frequency and gain on the audio thread. Update runs Pulse, which picks an animation speed from
 * Z_PowerTones' static sweeper, metronome and offset settings and plays or stops VolumePulsar.
 * Update also handles the up/down keys.
 */
using UnityEngine;
using System;


public class Z_ToneGenerator : MonoBehaviour
{

	public static bool doPulse;

	public static int harmonicPulsePower = 32;
	
	public static float pulseFreq = 4.0f;
	
	private float time;
	private double trueSineValue;
	
	private double increment;
	private double phase;
	public bool right = true;
	private int channel = 1;
	public Z_PowerTones_GUI zpgui;
	public Z_PowerTones zp;
	public Z_Swiper zswip;
	public Animation ani;

	
	public double frequency = 440.0;
	public double gain = 0.05;
	public double sampling_frequency = 44100.0;
	public float pspeed = 1.0f;

	void  Start ()
	{
		ani = GetComponent<Animation> ();
	}
	
	void  Update ()
	{
		Pulse ();
		if(Input.GetKeyDown("down")){
						this.frequency = frequency/2.0;
						}
			if(Input.GetKeyDown("up")){
							this.frequency = frequency*2.0;
							}
	}

	public void Octaver(float power,bool up){
	
		if(up){
			// power is in octaves: 440 Hz with power 1 becomes 880 Hz, power 2 becomes 1760 Hz.
			frequency = frequency * Mathf.Pow(2f,power);
				}
		else{
			frequency = frequency / Mathf.Pow(2f,power);
				}
	}

	
	void  Pulse ()
	{

		if(Z_PowerTones.SweeperOn){
			pspeed = Z_PowerTones.SweeperFrequency;
				}	

		if(!Z_PowerTones.doMetronome && !Z_PowerTones.SweeperOn){
			pspeed = Z_PowerTones.globalFrequencyOffset;
				}
		else if(Z_PowerTones.doMetronome && !Z_PowerTones.SweeperOn){
			// Metronome mode scales the current chakra's beat by 1/64, e.g. a beat of 32 gives
			// speed 0.5.
			pspeed = (Z_PowerTones_GUI.currentChakra.beat / (float) Math.Pow(2,6));
				}
		
		if(doPulse){
			ani["VolumePulsar"].speed = pspeed;
			ani.Play();
				}
		
		else if(!doPulse && !Z_PowerTones.rythmic){
			ani.Stop();
			// Outside rhythmic mode the volume returns to full once pulsing stops.
			GetComponent<AudioSource>().volume = 1;
				}
		else if (!doPulse && Z_PowerTones.rythmic){
			ani.Stop();
				}

	}
	
	/// <summary>
	/// Runs on the audio thread. It writes only one channel of each interleaved frame (1 for right, 0
	/// for left or a mono output), so the tone sits in one ear.
	/// </summary>
	void  OnAudioFilterRead (float[] data,int channels)
	{
		// Phase step per frame in radians: 440 Hz at 44100 Hz gives about 0.0627.
		increment = frequency * 2 * Math.PI / sampling_frequency;
		if(right && channels > 1){
			channel = 1;}
		
		else{
			channel = 0;}
		
		
		for (var i = 0; i < data.Length; i += channels) {
			phase = phase + increment;
			data [i + channel] = (float)(gain * Math.Sin (phase));
			// |x|+x is 2x for positive samples and 0 otherwise, so sineValue holds a rectified
			// copy of the last sample written.
			Z_PowerTones.sineValue = Math.Abs(data [i+ channel]) +data [i + channel];


				}
	}
}
