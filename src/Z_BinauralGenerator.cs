/*
 * Sets the frequencies and gains of two Z_ToneGenerator components from UI-driven calls. Start
 * finds the components through the objects tagged "leftear" and "rightear", so it must run before
 * any other call. MakeTones writes a carrier to the left tone and carrier plus offsetSign times an
 * offset to the right, and records the preset in currentTone; MakeATone and MakeChakra map an
 * index to a preset for it, and AllTones repeats the same table with a mono option. MultFreq,
 * SwapSides and ToggleMonaural then change that pair in place, and ToggleMonaural rebuilds it from
 * currentTone when going back to binaural. Ramp is a coroutine that scales both frequencies and
 * gains step by step, and it sets ramping so that Update stops copying the gain sliders meanwhile.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Drives the two Z_ToneGenerator components on the objects tagged "leftear" and "rightear". Each
/// preset sets the left tone to a carrier and the right tone to the carrier plus an offset, with
/// the sign of the offset in offsetSign.
/// </summary>
public class Z_BinauralGenerator : MonoBehaviour
{
    /// <summary>
    /// True while the pair is offset; ToggleMonaural flips it and picks the button color from it.
    /// </summary>
    public bool isBinaural = true;
    public Button mono;
    public Text monoIndicatorText;
    public Slider RightGain;
    public Slider LeftGain;

    AudioSource leftAsource;
    AudioSource rightAsource;

    Z_ToneGenerator leftTone;
    Z_ToneGenerator rightTone;

    /// <summary>
    /// Holds the right frequency as it was at the start of the latest ToggleMonaural call; it is
    /// written only there.
    /// </summary>
    public double currentOffsetFreq;
    /// <summary>
    /// Set while SwapSides has exchanged the right flags; ToggleMonaural reads it to choose which
    /// side to copy.
    /// </summary>
    public bool reverse;
    private bool isMuted;
    float tick;
    /// <summary>
    /// Used by Ramp: each step waits 0.001618 s and moves each frequency and gain by its own value
    /// times 0.001618.
    /// </summary>
    const float phi = .01618f;

    public enum OctaveSet { EarthDay, EarthYear, PlatonicYear,
        Moon, Sun, Mercury, Venus, Mars, Jupiter, Saturn, Uranus, Neptune, Pluto, };
   /// <summary>
   /// Last preset applied by MakeTones or AllTones. It defaults to EarthDay, the first enum member,
   /// so ToggleMonaural restores EarthDay if no preset was ever set.
   /// </summary>
   OctaveSet currentTone;
    /// <summary>
    /// True while a Ramp coroutine is inside its loop; it keeps Update from overwriting the gains
    /// Ramp is changing.
    /// </summary>
    bool ramping;
    /// <summary>
    /// +1 puts the right tone above the left and -1 below it; only MultFreq flips it, and every
    /// preset reads it.
    /// </summary>
    int offsetSign = 1;

    void Start()
    {
        // Stops the screen from sleeping while this runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Both tagged objects must exist and carry an AudioSource and a Z_ToneGenerator; otherwise
        // these lookups throw and the fields stay null for every later call.
        leftAsource = GameObject.FindGameObjectWithTag("leftear").GetComponent<AudioSource>();
        rightAsource = GameObject.FindGameObjectWithTag("rightear").GetComponent<AudioSource>();
        leftTone = leftAsource.gameObject.GetComponent<Z_ToneGenerator>();
        rightTone = rightAsource.gameObject.GetComponent<Z_ToneGenerator>();
        // Starting gain of 0.10 on each tone; Update replaces it each frame with the slider values
        // when the sliders are assigned.
        leftTone.gain = .10f;
        rightTone.gain = .10f;
    }

    void Update()
    {
        // Skipped during a ramp so the slider values don't undo the gain changes Ramp makes.
        if (!ramping)
        {
            if (LeftGain != null)
            {
                // Each slider drives its own tone's gain directly, every frame.
                leftTone.gain = LeftGain.value;
                rightTone.gain = RightGain.value;
            }
        }

        if (leftTone.frequency == rightTone.frequency && rightTone.frequency != 0)
        {
        }
        else if (leftTone.frequency != rightTone.frequency || rightTone.frequency == 0)
        {
            if (monoIndicatorText != null)
            {
            }
        }
    }

    /// <summary>
    /// Sets the pair for a preset and records it in currentTone, which ToggleMonaural uses to
    /// rebuild the pair. EarthDay with offsetSign = 1 gives 194.18 Hz left and 285.18 Hz right; with offsetSign = -1
    /// the right tone is 103.18 Hz. A value outside the enum changes nothing.
    /// </summary>
    public void MakeTones(OctaveSet oc)
    {
        switch (oc)
        {
            case OctaveSet.EarthDay:
                leftTone.frequency = 194.18;
                // offsetSign is read at call time, so a preset chosen after MultFreq keeps the
                // mirrored direction; for example, Moon with -1 gives 210.42 Hz and 112.42 Hz.
                rightTone.frequency = leftTone.frequency + (91 * offsetSign);
                currentTone = oc;
                break;
            case OctaveSet.EarthYear:
                leftTone.frequency = 136.1;
                rightTone.frequency = leftTone.frequency + (63.8 * offsetSign);
                currentTone = oc;
                break;
            case OctaveSet.PlatonicYear:
                leftTone.frequency = 172.06;
                rightTone.frequency = leftTone.frequency + (80.6 * offsetSign);
                currentTone = oc;
                break;
            case OctaveSet.Moon:
                leftTone.frequency = 210.42;
                rightTone.frequency = leftTone.frequency + (98 * offsetSign);
                currentTone = oc;
                break;
            case OctaveSet.Sun:
                leftTone.frequency = 126.22;
                rightTone.frequency = leftTone.frequency + (118.3 * offsetSign);
                currentTone = oc;
                break;
            case OctaveSet.Mercury:
                leftTone.frequency = 141.27;
                rightTone.frequency = leftTone.frequency + (66.2 * offsetSign);
                currentTone = oc;
                break;
            case OctaveSet.Venus:
                leftTone.frequency = 221.23;
                rightTone.frequency = leftTone.frequency + (103.7 * offsetSign);
                currentTone = oc;
                break;
            case OctaveSet.Mars:
                leftTone.frequency = 144.72;
                rightTone.frequency = leftTone.frequency + (67.8 * offsetSign);
                currentTone = oc;
                break;
            case OctaveSet.Jupiter:
                leftTone.frequency = 183.58;
                rightTone.frequency = leftTone.frequency + (86.05 * offsetSign);
                currentTone = oc;
                break;
            case OctaveSet.Saturn:
                leftTone.frequency = 147.85;
                // The float literal is widened to double before the add, so the right tone can
                // differ from the exact decimal sum by float rounding; Uranus and Neptune do the
                // same.
                rightTone.frequency = leftTone.frequency + (69.3f * offsetSign);
                currentTone = oc;
                break;
            case OctaveSet.Uranus:
                leftTone.frequency = 207.36;
                rightTone.frequency = leftTone.frequency + (97.2f * offsetSign);
                currentTone = oc;
                break;
            case OctaveSet.Neptune:
                leftTone.frequency = 211.44;
                rightTone.frequency = leftTone.frequency + (99.1f * offsetSign);
                currentTone = oc;
                break;
            case OctaveSet.Pluto:
                leftTone.frequency = 140.25;
                rightTone.frequency = leftTone.frequency + (65.7 * offsetSign);
                currentTone = oc;
                break;
            default:
                break;
        }
    }

    public void MakeATone(int index)
    {
        // Both source volumes return to full before the preset is set, overriding any GainControl
        // value, and this happens even for an index with no case.
        rightAsource.volume = 1;
        leftAsource.volume = 1;

        // Each index equals the OctaveSet member's position in the enum, from 0 for EarthDay to 12
        // for Pluto; any other value leaves the tones as they were.
        switch (index)
        {
            case 0:
                MakeTones(OctaveSet.EarthDay);
                break;
            case 1:
                MakeTones(OctaveSet.EarthYear);
                break;
            case 2:
                MakeTones(OctaveSet.PlatonicYear);
                break;
            case 3:
                MakeTones(OctaveSet.Moon);
                break;
            case 4:
                MakeTones(OctaveSet.Sun);
                break;
            case 5:
                MakeTones(OctaveSet.Mercury);
                break;
            case 6:
                MakeTones(OctaveSet.Venus);
                break;
            case 7:
                MakeTones(OctaveSet.Mars);
                break;
            case 8:
                MakeTones(OctaveSet.Jupiter);
                break;
            case 9:
                MakeTones(OctaveSet.Saturn);
                break;
            case 10:
                MakeTones(OctaveSet.Uranus);
                break;
            case 11:
                MakeTones(OctaveSet.Neptune);
                break;
            case 12:
                MakeTones(OctaveSet.Pluto);
                break;
        }
    }
    /// <summary>
    /// Mirrors the right tone around the left and flips offsetSign; the argument is ignored. 194.18 / 285.18
    /// becomes 194.18 / 103.18, and a second call restores it. The mirror uses the current
    /// frequencies, so an offset already changed by a ramp is mirrored as it stands.
    /// </summary>
    public void MultFreq(float value)
    {
        if (offsetSign == 1)
        {
            // Both branches compute 2 * left - right and differ only in the new offsetSign, so two
            // calls return the pair to where it started.
            rightTone.frequency = leftTone.frequency - (rightTone.frequency - leftTone.frequency);
            offsetSign = -1;
        }
        else
        {
            offsetSign = 1;
            rightTone.frequency = leftTone.frequency + (leftTone.frequency - rightTone.frequency);
        }
    }

    public void GainControl(float value)
    {
        // Scales the AudioSource volume, which is separate from the tone gains the sliders set;
        // MakeATone and MakeChakra put it back to 1.
        rightAsource.volume = value;
        leftAsource.volume = value;
    }
    public void SwapSides(int na)
    {
        // Toggles which generator has its right flag set and records the state in reverse; the
        // argument is not read.
        if (!reverse)
        {
            rightTone.right = false;
            leftTone.right = true;
            reverse = true;
        }
        else if (reverse)
        {
            rightTone.right = true;
            leftTone.right = false;
            reverse = false;
        }
    }
    public void ToggleMonaural(bool swap)
    {
        // Captured before either branch changes the right tone.
        currentOffsetFreq = rightTone.frequency;
        // Needs an Image on the mono button; white marks the mono state and green the binaural
        // state.
        Image myImage = mono.GetComponent<Image>();
        // Entering mono copies the left frequency to the right, or the right to the left while
        // reverse is set, so that both ears get one frequency.
        if (isBinaural && !reverse)
        {
            myImage.color = Color.white;
            rightTone.frequency = leftTone.frequency;
            isBinaural = false;
        }
        else if (isBinaural && reverse)
        {
            myImage.color = Color.white;
            leftTone.frequency = rightTone.frequency;
            isBinaural = false;
        }
        else if (!isBinaural && reverse)
        {
            // Leaving mono rebuilds the pair from currentTone, discarding ramp changes but keeping
            // offsetSign. If the sides were swapped, SwapSides(0) puts them back and clears
            // reverse.
            myImage.color = Color.green;
            MakeTones(currentTone);
            SwapSides(0);
            isBinaural = true;
        }
        else if (!isBinaural && !reverse)
        {
            myImage.color = Color.green;
            MakeTones(currentTone);
            isBinaural = true;
        }
    }

    public void RampUp(bool up)
    {
        // Each call starts its own coroutine without stopping any running one, so two ramps
        // started together both step the same tones.
        StartCoroutine(Ramp(up));
    }
    public IEnumerator Ramp(bool up)
    {
        // Runs until the left frequency leaves the open range 10–1500 Hz; if it starts outside
        // that range, the body never runs and ramping stays false. Going up from EarthDay, the
        // first step takes 194.18 Hz to about 194.49 Hz and gain 0.10 to about 0.0998.
        while (leftTone.frequency > 10 && leftTone.frequency < 1500)
        {
            ramping = true;

            if (up)
            {
                // Waits at least 0.001618 s of scaled time before each step.
                yield return new WaitForSeconds(.1f * phi);
                leftTone.frequency += ((leftTone.frequency * phi) / 10);
                rightTone.frequency += ((rightTone.frequency * phi) / 10);

                // Gain falls by the same fraction per step that frequency rises, so a long upward
                // ramp approaches silence but never reaches zero.
                leftTone.gain -= ((leftTone.gain * phi) / 10);
                rightTone.gain -= ((rightTone.gain * phi) / 10);
            }
            else if (!up)
            {
                yield return new WaitForSeconds(.1f * phi);
                leftTone.frequency -= ((leftTone.frequency * phi) / 10);
                rightTone.frequency -= ((rightTone.frequency * phi) / 10);


                // Gain rises only while the left gain is under 0.9, and the right gain follows the
                // left's check rather than its own.
                if (leftTone.gain < .9f)
                {
                    leftTone.gain += ((leftTone.gain * phi) / 10);
                    rightTone.gain += ((rightTone.gain * phi) / 10);
                }
            }
        }
        // Reached only once the left frequency leaves the range; the loop has no other exit.
        ramping = false;
    }
    public void ChangeSampleRate(int rate)
    {
    }
    /// <summary>
    /// Uses the same carriers and offsets as MakeTones. With mono true the right tone also gets the
    /// carrier, so EarthDay gives 194.18 Hz on both sides. The parameter mono hides the Button
    /// field of the same name inside this method.
    /// </summary>
    public void AllTones(OctaveSet oc, bool mono, bool rythmic)
    {

        switch (oc)
        {
            case OctaveSet.EarthDay:
                if (!mono)
                {
                    leftTone.frequency = 194.18;
                    rightTone.frequency = leftTone.frequency + (91 * offsetSign);
                    currentTone = oc;
                }
                else if (mono)
                {
                    leftTone.frequency = 194.18;
                    rightTone.frequency = 194.18;
                    currentTone = oc;
                }
                else
                {
                    if (rythmic)
                    {

                    }
                    else
                        print("R");
                }
                break;
            case OctaveSet.EarthYear:
                if (!mono)
                {
                    leftTone.frequency = 136.1;
                    rightTone.frequency = leftTone.frequency + (63.8 * offsetSign);
                    currentTone = oc;
                }
                else if (mono)
                {
                    leftTone.frequency = 136.1;
                    rightTone.frequency = 136.1;
                    currentTone = oc;
                }
                else
                {
                    if (rythmic)
                    {

                    }
                    else
                    { }
                }
                break;
            case OctaveSet.PlatonicYear:
                if (!mono)
                {
                    leftTone.frequency = 172.06;
                    rightTone.frequency = leftTone.frequency + (80.6 * offsetSign);
                    currentTone = oc;
                }
                else if (mono)
                {
                    leftTone.frequency = 172.06;
                    rightTone.frequency = 172.06;
                    currentTone = oc;
                }
                else
                {
                    if (rythmic)
                    {

                    }
                    else
                    { }
                }
                break;
            case OctaveSet.Moon:
                if (!mono)
                {
                    leftTone.frequency = 210.42;
                    rightTone.frequency = leftTone.frequency + (98 * offsetSign);
                    currentTone = oc;
                }
                else if (mono)
                {
                    leftTone.frequency = 210.42;
                    rightTone.frequency = 210.42;
                    currentTone = oc;
                }
                else
                {
                    if (rythmic)
                    {

                    }
                    else
                    { }
                }
                break;
            case OctaveSet.Sun:
                if (!mono)
                {
                    leftTone.frequency = 126.22;
                    rightTone.frequency = leftTone.frequency + (118.3 * offsetSign);
                    currentTone = oc;
                }
                else if (mono)
                {
                    leftTone.frequency = 126.22;
                    rightTone.frequency = 126.22;
                    currentTone = oc;
                }
                else
                {
                    if (rythmic)
                    {

                    }
                    else
                    { }
                }
                break;
            case OctaveSet.Mercury:
                if (!mono)
                {
                    leftTone.frequency = 141.27;
                    rightTone.frequency = leftTone.frequency + (66.2 * offsetSign);
                    currentTone = oc;
                }
                else if (mono)
                {
                    leftTone.frequency = 141.27;
                    rightTone.frequency = 141.27;
                    currentTone = oc;
                }
                else
                {
                    if (rythmic)
                    {

                    }
                    else
                    { }
                }
                break;
            case OctaveSet.Venus:
                if (!mono)
                {
                    leftTone.frequency = 221.23;
                    rightTone.frequency = leftTone.frequency + (103.7 * offsetSign);
                    currentTone = oc;
                }
                else if (mono)
                {
                    leftTone.frequency = 221.23;
                    rightTone.frequency = 221.23;
                    currentTone = oc;
                }
                else
                {
                    if (rythmic)
                    {

                    }
                    else
                    { }
                }
                break;
            case OctaveSet.Mars:
                if (!mono)
                {
                    leftTone.frequency = 144.72;
                    rightTone.frequency = leftTone.frequency + (67.8 * offsetSign);
                    currentTone = oc;
                }
                else if (mono)
                {
                    leftTone.frequency = 144.72;
                    rightTone.frequency = 144.72;
                    currentTone = oc;
                }
                else
                {
                    if (rythmic)
                    {

                    }
                    else
                    { }
                }
                break;
            // From Jupiter on, the mono flag is not consulted and these presets are always offset
            // as in MakeTones.
            case OctaveSet.Jupiter:
                leftTone.frequency = 183.58;
                rightTone.frequency = leftTone.frequency + (86.05 * offsetSign);
                currentTone = oc;
                break;
            case OctaveSet.Saturn:
                leftTone.frequency = 147.85;
                rightTone.frequency = leftTone.frequency + (69.3f * offsetSign);
                currentTone = oc;
                break;
            case OctaveSet.Uranus:
                leftTone.frequency = 207.36;
                rightTone.frequency = leftTone.frequency + (97.2f * offsetSign);
                currentTone = oc;
                break;
            case OctaveSet.Neptune:
                leftTone.frequency = 211.44;
                rightTone.frequency = leftTone.frequency + (99.1f * offsetSign);
                currentTone = oc;
                break;
            case OctaveSet.Pluto:
                leftTone.frequency = 140.25;
                rightTone.frequency = leftTone.frequency + (65.7 * offsetSign);
                currentTone = oc;
                break;
            default:
                break;
        }
    }

    public void MakeChakra(int index)
    {
        // Volumes return to full, as in MakeATone.
        rightAsource.volume = 1;
        leftAsource.volume = 1;

        // Indices are 1-based and follow the order of Chakras.DefaultChakraMap, whose planet
        // labels match these presets (1 Muladhara/Earth Day through 7 Zahasra/Platonic Year); 0
        // and any other value fall to EarthYear.
        switch (index)
        {
            case 1:
                MakeTones(OctaveSet.EarthDay);
                break;
            case 2:
                MakeTones(OctaveSet.Moon);
                break;
            case 3:
                MakeTones(OctaveSet.Sun);
                break;
            case 4:
                MakeTones(OctaveSet.EarthYear);
                break;
            case 5:
                MakeTones(OctaveSet.Mercury);
                break;
            case 6:
                MakeTones(OctaveSet.Venus);
                break;
            case 7:
                MakeTones(OctaveSet.PlatonicYear);
                break;
            default:
                MakeTones(OctaveSet.EarthYear);
                break;
        }
    }
}
