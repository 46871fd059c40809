/*
 * Runs the tone session and its visuals. Start finds the ear and metronome sources by tag, binds
 * the tone generators (crossed if a swap was saved) and starts the endless Metronome coroutine.
 * Each frame Update adjusts the right ear's frequency through DetectSweep, recomputes
 * globalFrequencyOffset and drives the skybox from sinval. MakeChakraTones and Sweep choose a mode
 * by setting shared static flags (doBinaural, doMetronome, Z_ToneGenerator.doPulse, rythmic),
 * which Update, DetectSweep, Metronome, BWaveCalc and MuteTones all read. Sweep feeds
 * SweeperFrequency to DetectSweep, and StopThisRoutine cancels it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public partial class Z_PowerTones : MonoBehaviour
{

	public enum brainwave
	{
		Alpha, Beta, Gamma, Delta, Lambda, Epsilon, Theta
	}

	public static bool brainWavePulse=true;
	public static bool toneWithMusic = true;
	public static bool toneWithMetronome = true;

	/// <summary>
	/// True in binaural mode only; DetectSweep uses it to decide whether the right ear gets an
	/// offset or a sweep added.
	/// </summary>
	private static bool doBinaural=false;
    
	/// <summary>
	/// Recomputed every frame by Update; in binaural mode the right ear plays the tone plus this
	/// value, so with a tone of 256 and an offset of 10 the ears hear 256 and 266.
	/// </summary>
	public static float globalFrequencyOffset=0;


	public ParticleSystem particle;
	private ParticleSystem.Particle[] m_particles;


	/// <summary>
	/// Written only by the Sweep coroutine while a cycle runs; DetectSweep reads it.
	/// </summary>
	public static bool SweeperOn=false;
	public static float SweeperFrequency=0;

	public static bool toneActive = false;//this is for the rythmic music active true

	public AudioSource looper;
	public AudioClip metroCLip;
	public bool pulseVolume=false;

	public static bool doMetronome = false;
	public static bool rythmic = false;


	/// <summary>
	/// Reset to 0 by MakeChakraTones; Update halves it into sinval in every case but pulse without
	/// metronome.
	/// </summary>
	public static double sineValue = 0;

	public UnityEngine.UI.Image indicator;

	public Material sky;

	//UI SYSTEMS FOR PAUSE BUTTTON
	public Button PausePlayButton;
	public Sprite PauseSprite;
	public Sprite PlaySprite;

	public brainwave bwv;

	public Z_Chakras.Brainwave currentBrainwave;

	public static bool customHZ=false;

	private float bpm;

	List<AudioClip> clips = new List<AudioClip>();

	/// <summary>
	/// Order Alpha, Beta, Gamma, Delta, Theta, Epsilon, Lambda matches the cases 0–6 of
	/// BrainWaveSelection and the end-of-sweep drop-down index, not the order of the brainwave enum
	/// above.
	/// </summary>
	Z_Chakras.Brainwave[] Brainwaves = { Z_Chakras.BrainWave.Alpha,
		Z_Chakras.BrainWave.Beta,
		Z_Chakras.BrainWave.Gamma,
		Z_Chakras.BrainWave.Delta,
		Z_Chakras.BrainWave.Theta,
		Z_Chakras.BrainWave.Epsilon,
		Z_Chakras.BrainWave.Lambda 
	};

	public bool muted = false;

	public double sinval = 0;

	/// <summary>
	/// Replaced in Start by the objects tagged "leftear" and "rightear", so any values set in the
	/// inspector are overwritten.
	/// </summary>
	public AudioSource leftAsource, rightAsource;//should both be public
	GameObject leftRA,  rightRA;


	GameObject metronome;
	AudioSource metronomeSource;


	/// <summary>
	/// May be crossed relative to leftAsource and rightAsource when sides are swapped.
	/// </summary>
	public Z_ToneGenerator leftTone,rightTone;

	Z_PowerTones_GUI zpgui;

	/// <summary>
	/// The order matters: the ear sources must be found before the generators are read from them,
	/// and the metronome source before the coroutine uses it. Each tag must exist in the scene,
	/// since a missing one leaves a null lookup.
	/// </summary>
	public void Start ()
	{
		zpgui = this.gameObject.GetComponent<Z_PowerTones_GUI> ();

		Application.runInBackground = true;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		sky.SetColor ("_Tint", Color.white);

		leftAsource = GameObject.FindGameObjectWithTag ("leftear").GetComponent<AudioSource>();
		rightAsource = GameObject.FindGameObjectWithTag ("rightear").GetComponent<AudioSource>();


		// GetInt returns 0 for a missing key, so a fresh install starts unswapped.
		if (PlayerPrefs.GetInt ("swap_sides") == 1) {
			rightTone = leftAsource.gameObject.GetComponent<Z_ToneGenerator> ();
			leftTone = rightAsource.gameObject.GetComponent<Z_ToneGenerator> ();

		} else {
			leftTone = leftAsource.gameObject.GetComponent<Z_ToneGenerator> ();
			rightTone = rightAsource.gameObject.GetComponent<Z_ToneGenerator> ();
		}

		metronome = GameObject.FindGameObjectWithTag ("metronome");
		metronomeSource = metronome.GetComponent<AudioSource> ();

		leftRA = GameObject.FindGameObjectWithTag ("leftRA");
		rightRA = GameObject.FindGameObjectWithTag ("rightRA");


		//set volumes of ChakraTones
		leftTone.gain = 0.3f;
		rightTone.gain = 0.3f;

		// Runs for the life of the object; StopThisRoutine kills it and starts it again.
		StartCoroutine (Metronome ());

	}



	public void Update ()
	{
		// Runs before the offset is recomputed, so DetectSweep uses the previous frame's
		// globalFrequencyOffset.
		DetectSweep ();
		// Copied each frame so that the Metronome coroutine picks up tempo changes.
		bpm = Z_PowerTones_GUI.currentChakra.beat;

		if (!customHZ) {
			globalFrequencyOffset = BWaveCalc (currentBrainwave, Z_PowerTones_GUI.currentChakra);
		}
		else globalFrequencyOffset = Z_PowerTones_GUI.customHZValue;


		if (pulseVolume) {
			PulseVolume ();
		}

		if (looper.isPlaying || leftTone.frequency>0)
			toneActive = true;


		// Half of the left ear's volume drives the sky in pulse mode without metronome; every
		// other combination uses half of sineValue.
		if (!Z_ToneGenerator.doPulse && doMetronome == true) {
			sinval = sineValue / 2;
		} else if (Z_ToneGenerator.doPulse && doMetronome == true) {
			sinval = sineValue / 2;
		} else if(Z_ToneGenerator.doPulse && doMetronome == false){
			sinval = leftAsource.volume / 2;
		}else if(!Z_ToneGenerator.doPulse && doMetronome == false){
			sinval = sineValue / 2;
		}

		//CONTROLS THE SKYBOX TRANSFORM
		if (leftTone.frequency >0) {
			// For example, a sinval of 0.4 gives an exposure of 0.7 and a rotation of 2; with no
			// tone the exposure rests at 0.35.
			sky.SetFloat ("_Exposure", (float)sinval*1.75f);
			sky.SetFloat ("_Rotation", (float)sinval*5f);
		}else 
		sky.SetFloat ("_Exposure", .35f);


		// Chakra "none" means nothing is playing, so the button falls back to a dimmed pause
		// sprite.
		if (Z_PowerTones_GUI.currentChakra.name == "none") {
			PausePlayButton.image.sprite = PauseSprite;
			PausePlayButton.image.color = new Color (1f, 1f, 1f, .5f);
		}


	}
		

//________________________________UTILITIES______________________________

	public void DetectSweep ()
	{


		// With no sweep running: in binaural mode the right ear follows tone plus offset while the
		// left ear still sits on the chakra tone, and is left alone once the left ear has moved
		// away. In other modes the right ear copies the left only when the GUI tone type is 2.
		// During a sweep only binaural mode reacts, setting the right ear to left plus
		// SweeperFrequency; a pulse sweep changes nothing here.
		if (SweeperOn == false) {
			if (doBinaural == true && leftTone.frequency == Z_PowerTones_GUI.currentChakra.tone) {
				rightTone.frequency = Z_PowerTones_GUI.currentChakra.tone + globalFrequencyOffset;
			} else if (doBinaural == true && leftTone.frequency != Z_PowerTones_GUI.currentChakra.tone)
				return;
			else if (zpgui.toneType == 2)
				rightTone.frequency = leftTone.frequency;


		} else if (SweeperOn == true && doBinaural == true )  {

			rightTone.frequency = leftTone.frequency + SweeperFrequency;

		}
	}


	/// <summary>
	/// Sets the tint and starts the particles, then applies one of five modes given by state. Any
	/// other state value changes only the visuals.
	/// </summary>
	public void MakeChakraTones (Z_Chakras.Chakra c, int state, float speed) 
	{
		sineValue = 0;
		float pos;

		if (c.name == "Zahasra")
			pos = 0.055f;
		else if (c.name == "Ajna")
			pos = 0.25f;
		else
			pos = speed / 4;
		
		
		sky.SetColor ("_Tint", c.color);
		particle.Play ();




			// Each case sets the same group of static flags, so switching modes fully overrides
			// the previous one; every case returns.
			switch (state) {

			case 0:
				zpgui.modeIndicator.text = "Binaural";
				doBinaural = true;
				doMetronome = false;
				Z_ToneGenerator.doPulse = false;
				Z_Cymascope.Active = true;
				rythmic = false;
				looper.Stop ();
				leftAsource.volume = 1;
				rightAsource.volume = 1;
				

				leftTone.frequency = c.tone;
				// Uses the offset computed in the last Update; DetectSweep keeps it current on
				// later frames for as long as the left ear stays on c.tone.
				rightTone.frequency = c.tone + globalFrequencyOffset;

				return;
			case 1:
				zpgui.modeIndicator.text = "Pulse";
				doBinaural = false;
				doMetronome = false;
				Z_ToneGenerator.doPulse = true;
				Z_Cymascope.Active = true;
				rythmic = false;
				looper.Stop ();
				leftAsource.volume = 1;
				rightAsource.volume = 1;

				leftTone.frequency = c.tone;
				rightTone.frequency = c.tone;

				return;
			case 2:
				zpgui.modeIndicator.text = "Pure";

				doBinaural = false;
				doMetronome = false;
				Z_ToneGenerator.doPulse = false;
				Z_Cymascope.Active = true;
				rythmic = false;
				looper.Stop ();
				leftAsource.volume = 1;
				rightAsource.volume = 1;
				

				leftTone.frequency = c.tone;
				rightTone.frequency = c.tone;

				return;
			case 3:
				// Reset to 1 so that the click interval is exactly 60/bpm, which is 0.5 s at 120
				// bpm.
				beatdiv = 1f;
				zpgui.modeIndicator.text = "Metronome";
				doBinaural = false;
				doMetronome = true;
				Z_Cymascope.Active = true;
				rythmic = false;

				looper.Stop ();

				// With tones on, the ears play the chakra tone as a pulse in time with the clicks;
				// otherwise they fall silent and the Animation on each ear object is stopped, so
				// both objects need that component.
				if (toneWithMetronome) {
					leftAsource.volume = 1;
					rightAsource.volume = 1;


					leftTone.frequency = c.tone;
					rightTone.frequency = c.tone;
					Z_ToneGenerator.doPulse = true;


				} else if(!toneWithMetronome)  {

					leftAsource.volume = 0;
					rightAsource.volume = 0;

					leftTone.frequency = 0;
					rightTone.frequency = 0;
					Z_ToneGenerator.doPulse = false;

					leftAsource.gameObject.GetComponent<Animation>().Stop();
					rightAsource.gameObject.GetComponent<Animation>().Stop();
				}

				return;
			case 4:
				zpgui.modeIndicator.text = "Music";
				doBinaural = false;
				doMetronome = false;
				Z_ToneGenerator.doPulse = false;
				Z_Cymascope.Active = true;
				
				looper.Stop ();
				
				// Makes MuteTones restore the ears at 0.15 rather than 1 while music plays.
				rythmic = true;

				if (toneWithMusic) {
					
					// The tone plays under the music at 0.3 volume.
					leftAsource.volume = 0.3f;
					rightAsource.volume = 0.3f;
					
					leftTone.frequency = c.tone;
					rightTone.frequency = c.tone;

				} else if (!toneWithMusic) {
					leftAsource.volume = 0;
					rightAsource.volume = 0;
					
					leftTone.frequency = 0;
					rightTone.frequency = 0;

					leftAsource.gameObject.GetComponent<Animation>().Stop();
					rightAsource.gameObject.GetComponent<Animation>().Stop();

				}

				// Several names share a clip, as Mars and Sun both load "Manipura". Any name not
				// listed loads a Resources clip with the chakra's own name, and the as-cast leaves
				// the clip null if none is found.
				if (c.name == "Mars")
				{
					
					looper.clip = Resources.Load ("Manipura") as AudioClip;
				}
				else if(c.name == "Venus")
				{
					
					looper.clip = Resources.Load ("Ajna") as AudioClip;
				}
				else if(c.name == "Pluto")
				{
					
					looper.clip = Resources.Load ("Zahasra") as AudioClip;
				}
				else if(c.name == "Saturn")
				{
					
					looper.clip = Resources.Load ("Svaddisthanna") as AudioClip;
				}
				else if(c.name == "Jupiter")
				{
					
					looper.clip = Resources.Load ("Muladhara") as AudioClip;
				}
				else if(c.name == "Neptune")
				{
					
					looper.clip = Resources.Load ("Ajna") as AudioClip;
				}
				else if(c.name == "Sun")
				{
					
					looper.clip = Resources.Load ("Manipura") as AudioClip;
				}
				else if(c.name == "Moon")
				{
					
					looper.clip = Resources.Load ("Svaddisthanna") as AudioClip;
				}
				else if(c.name == "Uranus")
				{
					
					looper.clip = Resources.Load ("Vishuddha") as AudioClip;
				}
				else if(c.name == "Mercury")
				{
					
					looper.clip = Resources.Load ("Vishuddha") as AudioClip;
				}
				else looper.clip = Resources.Load (c.name) as	AudioClip;
				

				// speed sets the playback pitch, so it changes tempo and key together.
				looper.pitch = speed;
				looper.Play ();


				return;
			}

	}

	/// <summary>
	/// Values 0–6 choose a preset, hide the custom-Hz input and let Update derive the offset
	/// through BWaveCalc. A value of 7 shows the input and makes Update take the GUI's custom value
	/// instead; any other value changes nothing.
	/// </summary>
	public void BrainWaveSelection(int bval)
	{
		switch (bval) {
		case 0:
			customHZ = false;
			zpgui.MakeInactive (zpgui.customHzInput.gameObject);
			currentBrainwave = Z_Chakras.BrainWave.Alpha;
			return;
		case 1:
			customHZ = false;
			zpgui.MakeInactive (zpgui.customHzInput.gameObject);
			currentBrainwave = Z_Chakras.BrainWave.Beta;
			return;
		case 2:
			customHZ = false;
			zpgui.MakeInactive (zpgui.customHzInput.gameObject);
			currentBrainwave = Z_Chakras.BrainWave.Gamma;
			return;
		case 3:
			customHZ = false;
			zpgui.MakeInactive (zpgui.customHzInput.gameObject);
			currentBrainwave = Z_Chakras.BrainWave.Delta;
			return;
		case 4:
			customHZ = false;
			zpgui.MakeInactive (zpgui.customHzInput.gameObject);
			currentBrainwave = Z_Chakras.BrainWave.Theta;
			return;
		case 5:
			customHZ = false;
			zpgui.MakeInactive (zpgui.customHzInput.gameObject);
			currentBrainwave = Z_Chakras.BrainWave.Epsilon;
			return;
		case 6:
			customHZ = false;
			zpgui.MakeInactive (zpgui.customHzInput.gameObject);
			currentBrainwave = Z_Chakras.BrainWave.Lambda;
			return;
		case 7:
			zpgui.MakeActive (zpgui.customHzInput.gameObject);

			float fval = PlayerPrefs.GetFloat ("binaural_offset");
			// The range runs from the saved "binaural_offset" to 0.01 above it; GetFloat gives 0
			// when nothing is saved.
			currentBrainwave = new Z_Chakras.Brainwave ("Custom", fval ,fval+.01f);
			customHZ = true;
			return;
		}
	}



	/// <summary>
	/// The ear volume is the reciprocal of the chakra's beat, so a beat of 4 gives 0.25 on both
	/// ears.
	/// </summary>
	public void PulseVolume()
	{
		//WACK AF BUT IT DOES WORK
		leftAsource.volume = 1f / Z_PowerTones_GUI.currentChakra.beat;
		

		rightAsource.volume = 1f / Z_PowerTones_GUI.currentChakra.beat;
		

	}


	/// <summary>
	/// Loops forever. When metronome mode is on and a chakra is active, it plays one click and then
	/// waits 60/(bpm*beatdiv) seconds, which is 0.667 s at 90 bpm with beatdiv 1; otherwise it
	/// checks again on the next frame.
	/// </summary>
	public IEnumerator Metronome ()
	{
		while (true) {
			if (doMetronome && Z_PowerTones_GUI.currentChakra.name != "none") {
				metronomeSource.PlayOneShot (metroCLip);
				yield return new WaitForSeconds (60 / (bpm * beatdiv));
			} 
			yield return null;
		}
	}


	/// <summary>
	/// The argument is not read: each call flips muted. Muting zeroes the ears and the looper;
	/// unmuting restores the looper to 1 and the ears to 1, or to 0.15 while music (rythmic) is on.
	/// </summary>
	public void MuteTones(bool m)
	{
		if (!muted && !rythmic) {
			leftAsource.volume = 0;
			rightAsource.volume =0;
			looper.volume = 0;
			PausePlayButton.image.sprite = PlaySprite;
			PausePlayButton.image.color = Color.red;
			muted = true;

		} else if(muted && !rythmic) {
			leftAsource.volume = 1;
			rightAsource.volume =1;
			looper.volume = 1;
			PausePlayButton.image.sprite = PauseSprite;
			PausePlayButton.image.color = new Color (1f, 1f, 1f, .5f);
			muted = false;

		} else if(muted && rythmic) {
			leftAsource.volume = .15f;
			rightAsource.volume =.15f;
			looper.volume = 1;
			PausePlayButton.image.sprite = PauseSprite;
			PausePlayButton.image.color = new Color (1f, 1f, 1f, .5f);
			muted = false;

		} else if(!muted && rythmic) {
			leftAsource.volume = 0;
			rightAsource.volume =0;
			looper.volume = 0;
			PausePlayButton.image.sprite = PlaySprite;
			PausePlayButton.image.color = Color.red;
			muted = true;
		}
	

	}

	/// <summary>
	/// Divides the beat in Metronome; only metronome mode resets it, to 1.
	/// </summary>
	public static float beatdiv = 1;


	/// <summary>
	/// Takes the beat in metronome mode and the tone otherwise, then halves it until it falls below
	/// the largest value in the brainwave's range. For example, a tone of 256 against a maximum of
	/// 13 goes 128, 64, 32, 16 and then 8. LINQ Max throws on an empty range, so each brainwave
	/// needs at least one value.
	/// </summary>
	public float BWaveCalc(Z_Chakras.Brainwave bwave, Z_Chakras.Chakra chak)
	{
			float freqval;  

			if (doMetronome == true)
				freqval = chak.beat;
			else
				freqval = chak.tone;


			while (freqval >= bwave.frequency_range.Max() ) {
				

				freqval /= 2;
			}



		return freqval;
		}

	public void StopThisRoutine(string routine)
	{
		Debug.Log ("Stopping this coroutine");

	
		// The name is ignored; this stops every coroutine on the object, the sweep run by the GUI
		// included, clears the sweep flag and starts the metronome again.
		StopAllCoroutines ();
		zpgui.StopAllCoroutines ();
		SweeperOn = false;
		StartCoroutine (Metronome ());
	}


	/// <summary>
	/// Selects the chakra, highlights its button and enters binaural or pulse mode, then runs the
	/// given number of cycles. Each cycle lerps SweeperFrequency from start_freq to end_freq in
	/// steps of 0.01, about 100 of them. Steps wait 0.05 s times the speed multiplier, so a cycle
	/// lasts about 5 s in binaural mode and about 10 s in pulse mode. Afterwards it stops the tone
	/// animations, restores the brainwave chosen in the end drop-down and hides the panel.
	/// </summary>
	public IEnumerator Sweep (bool dobin, Z_Chakras.Chakra chak,float start_freq, float end_freq, int cycles) {



		Z_PowerTones_GUI.currentChakra = chak;

		sky.SetColor ("_Tint", chak.color);


		int chakindex =0;
		for (int g = 0; g < zpgui.chakraButtons.Length; g++) {
			// Walks as many entries of CustomChakraMap as there are chakra buttons, so the map
			// needs at least that many. If no name matches, the index stays 0 and the first button
			// is highlighted.
			if (Z_PowerTones_GUI.currentChakra.name == Z_Chakras.Chakras.CustomChakraMap [g].name) {
				chakindex = g;
				break;
			}
			else continue;

		}

		zpgui.Indicator (zpgui.chakraButtons[chakindex], Z_PowerTones_GUI.currentChakra);

		if (dobin) {
			Z_PowerTones_GUI.sweepSpeedMult = 1;
			zpgui.togs [0].isOn = true;

			doBinaural = true;
			doMetronome = false;
			Z_ToneGenerator.doPulse = false;
			Z_Cymascope.Active = true;
			rythmic = false;
			
			looper.Stop ();
			leftAsource.volume = 1;
			rightAsource.volume = 1;
			
			leftTone.frequency = chak.tone;
			rightTone.frequency = chak.tone;
		} else {
			Z_PowerTones_GUI.sweepSpeedMult = 2;
			zpgui.togs [1].isOn = true;

			doBinaural = false;
			doMetronome = false;
			Z_ToneGenerator.doPulse = true;
			Z_Cymascope.Active = true;
			rythmic = false;
			
			looper.Stop ();
			leftAsource.volume = 1;
			rightAsource.volume = 1;
			
			leftTone.frequency = chak.tone;
			rightTone.frequency = chak.tone;
		}


		for (int episode = 0; episode<cycles; episode++) {
			float timeperiod = 0;

			Debug.Log ("Sweep Cycle " + episode);

			// While this is true and the sweep is binaural, DetectSweep sets the right ear to the
			// left ear plus SweeperFrequency every frame.
			SweeperOn = true;



			while (timeperiod < 1) {
				Debug.Log (SweeperFrequency + " Sweeper Freq");

				SweeperFrequency = Mathf.Lerp (start_freq, end_freq, timeperiod);

				timeperiod += 0.01f;
				Debug.Log ("lerp iterator " + timeperiod);

				yield return new WaitForSeconds (0.05f * Z_PowerTones_GUI.sweepSpeedMult);
			}

			// Cleared for at least one frame between cycles, so DetectSweep briefly returns the
			// right ear to tone plus offset.
			SweeperOn = false;

			yield return null;

			
		}
		
		leftTone.ani.Stop ();
		rightTone.ani.Stop ();
		
		// The drop-down value indexes Brainwaves, so the drop-down must list its entries in that
		// array's order.
		currentBrainwave = Brainwaves [zpgui.endBrainWaveDrop.value];
		
		zpgui.SweeperPanel.SetActive (false);

	}
	
	







}
