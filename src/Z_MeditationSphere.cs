using System;
using System.Collections.Generic;
using UnityEngine;

//So we don't have to add the AudioSource in Unity
[RequireComponent(typeof(AudioSource))]

public class Z_MeditationSphere : MonoBehaviour
{
    //List of all my GameObject arrays
    public List<GameObject[]> bandCollection = new List<GameObject[]>();
    public bool doViz;
    public bool doZoomIn;
    public bool doZoomOut;
    public float strobeRange = 120;
    public float strobeIntensity = 0.35f;
    public float rotationSpeed = 0.5f;
    public AudioSource asource;
    public ParticleSystem m_System;
    ParticleSystem.Particle[] m_Particles;
    public Light strobe;
    public ParticleEmitter particle;
    Particle[] particles;

    //arrays for visulaizer objects (setting up the array variables)
    public GameObject[] beatSpheresCC;
    public GameObject[] beatSpheresCL;
    public GameObject[] TopBeats;
    public GameObject[] UpperBeats;
    public GameObject[] MiddleBeats;
    public GameObject[] LowerBeats;
    public GameObject[] BottomBeats;

    //GameObjects and vectors for movement while remembering the starting point for movement later
    GameObject vrb;
    Vector3 origPos;

    //Used to make HSV colors (they are separate from setting the Unity color object)
    [Range(0, 10)]
    public float colorMultiplyer = 1;
    [Range(0, 1)]
    public float s = 1;
    [Range(0, 1)]
    public float v = 1;


    //My variables
    private int index;
    private float musicLength;


    // Use this for initialization
    void Start()
    {

        //Gets the main VRball and sepecifies it's starting point
        vrb = GameObject.FindGameObjectWithTag("CBVR");
        // Needs an object tagged CBVR in the scene. Without one vrb is null and Start throws.
        origPos = vrb.transform.position;

        //Never have the device go to sleep so our music isn't interrupted
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        //Finds and loads my particle emission system
        particles = particle.particles;

        #region Finds GameOBject Arrays with tags (these were re-used for three different minigames)
        // These replace any Inspector assignment, so only objects carrying these tags at Start are
        // driven later.
        TopBeats = GameObject.FindGameObjectsWithTag("TopBeats");
        UpperBeats = GameObject.FindGameObjectsWithTag("UpperBeats");
        MiddleBeats = GameObject.FindGameObjectsWithTag("MiddleBeats");
        LowerBeats = GameObject.FindGameObjectsWithTag("LowerBeats");
        BottomBeats = GameObject.FindGameObjectsWithTag("BottomBeats");
        #endregion



    }

    // Update is called once per frame
    void Update()
    {
            // Rotation is in degrees per frame, so spin speed follows frame rate: 0.5 at 60 fps is
            // 30 degrees a second. CC and CL spin in opposite directions.
            foreach (var item in beatSpheresCC)
            {
                item.transform.Rotate(0, rotationSpeed, 0);
            }
            foreach (var item in beatSpheresCL)
            {
                item.transform.Rotate(0, -rotationSpeed, 0);
            }
            if (doViz) { Visulization(); }
        
    }


    //My visualization
    void Visulization()
    {
        //loads the new sound data for audio visualuzation using 64 and 2048 samples for smoothness
        var spectrum = asource.GetSpectrumData(64, 0, FFTWindow.Blackman); 
        // Each band loop reads musicData[i], so a band array may hold at most 2048 objects. The
        // 64-bin spectrum must cover index 40, used below.
        var musicData = asource.GetSpectrumData(2048, 0, FFTWindow.Blackman);

        #region Old Particle Animator for Metaverse and Meditation Spheres (I am using Emitter instead for it's pixellated particles)
        var animator = particle.gameObject.GetComponent<ParticleAnimator>();

        #endregion

        #region Particle color with audio visualizer 
        // The starting colours are placeholders; each slot is overwritten from spectrum bins 0 to
        // 4.
        Color[] newColorArr = { Color.red, Color.blue, Color.yellow, Color.green, Color.cyan };
        for (int i = 0; i < newColorArr.Length; i++)
        {
            //uses the HSV (special color with an easier transition than RGB) method defined below
            newColorArr[i] = HSVtoRGB(spectrum[i] * colorMultiplyer, s, v, 0.35f);

        }
        #endregion

        #region Band Visualization if  I would have wanted to write eevery single one individually...
        //So thank you to the internet for the random but cool visulaizer!
        for (int i = 0; i < MiddleBeats.Length; i += 1)
        {


            // Louder bins become more opaque: amplitude 0.05 gives alpha 0.8 here and 0.65 for
            // emission.
            MiddleBeats[i].GetComponent<Renderer>().material.color = HSVtoRGB(musicData[i] * colorMultiplyer, s, v, musicData[i] * 10 + .3f);
            MiddleBeats[i].GetComponent<Renderer>().material.SetColor("_EmissionColor", HSVtoRGB(musicData[i] * colorMultiplyer, s, v, musicData[i] * 4 + .45f));
            // Scale shrinks as the bin rises. Middle uses factor 2, Upper and Lower 1.5, Top and
            // Bottom 1, so amplitude 0.1 gives 0.8 here.
            MiddleBeats[i].transform.localScale = new Vector3(1 - musicData[i] * 2, 1 - musicData[i] * 2, 1 - musicData[i] * 2);

        }
        for (int i = 0; i < UpperBeats.Length; i += 1)
        {

            UpperBeats[i].GetComponent<Renderer>().material.color = HSVtoRGB(musicData[i] * colorMultiplyer, s, v, musicData[i] * 10 + .3f);
            UpperBeats[i].GetComponent<Renderer>().material.SetColor("_EmissionColor", HSVtoRGB(musicData[i] * colorMultiplyer, s, v, musicData[i] * 4 + .45f));
            UpperBeats[i].transform.localScale = new Vector3(1 - musicData[i] * 1.5f, 1 - musicData[i] * 1.5f, 1 - musicData[i] * 1.5f);
        }
        for (int i = 0; i < LowerBeats.Length; i += 1)
        {

            LowerBeats[i].GetComponent<Renderer>().material.color = HSVtoRGB(musicData[i] * colorMultiplyer, s, v, musicData[i] * 10 + .3f);
            LowerBeats[i].GetComponent<Renderer>().material.SetColor("_EmissionColor", HSVtoRGB(musicData[i] * colorMultiplyer, s, v, musicData[i] * 4 + .45f));
            LowerBeats[i].transform.localScale = new Vector3(1 - musicData[i] * 1.5f, 1 - musicData[i] * 1.5f, 1 - musicData[i] * 1.5f);
        }
        for (int i = 0; i < TopBeats.Length; i += 1)
        {

            TopBeats[i].GetComponent<Renderer>().material.color = HSVtoRGB(musicData[i] * colorMultiplyer, s, v, musicData[i] * 10 + .3f);
            TopBeats[i].GetComponent<Renderer>().material.SetColor("_EmissionColor", HSVtoRGB(musicData[i] * colorMultiplyer, s, v, musicData[i] * 4 + .45f));
            TopBeats[i].transform.localScale = new Vector3(1 - musicData[i], 1 - musicData[i], 1 - musicData[i]);
        }
        for (int i = 0; i < BottomBeats.Length; i += 1)
        {

            BottomBeats[i].GetComponent<Renderer>().material.color = HSVtoRGB(musicData[i] * colorMultiplyer, s, v, musicData[i] * 10 + .3f);
            BottomBeats[i].GetComponent<Renderer>().material.SetColor("_EmissionColor", HSVtoRGB(musicData[i] * colorMultiplyer, s, v, musicData[i] * 4 + .45f));
            BottomBeats[i].transform.localScale = new Vector3(1 - musicData[i], 1 - musicData[i], 1 - musicData[i]);
        }
        #endregion



        #region Particle Audio visualizer for emitted particles and it's lights
        //The visualization on the main sphere for those particular systems
        animator.colorAnimation = newColorArr;
        animator.rndForce = new Vector3(spectrum[0] * 10, spectrum[12], spectrum[40] * 10);
        m_System.startColor = HSVtoRGB(spectrum[0] * colorMultiplyer, s, v, 1f);
        strobe.color = HSVtoRGB(spectrum[0] * colorMultiplyer, s, v, 1f);

        // Bin 0 is added on top of the Inspector base values, so those set the resting strobe.
        strobe.intensity = spectrum[0] + strobeIntensity;
        strobe.range = spectrum[0] + strobeRange;

        #endregion
    }

    #region Zoom move for an unusedight efeect that brings the player closer to the center
    /// <summary>
    /// Each call takes one eased step. Any dir other than 1 or -1 leaves the position unchanged.
    /// </summary>
    public void ZoomToCenter(int dir)
    {
        //if zoom in then we move the vrball closer to the center of the meditation sphere
        if (dir == 1)
        {
            // Moves 1% of the remaining distance per call, so it approaches the target without
            // quite reaching it. From z 9 the first step toward z 227 is 2.18.
            vrb.transform.position = Vector3.Lerp(vrb.transform.position, new Vector3(0, 0, 227), 0.01f);
        }
        //otherwise do nothing
        if (dir == 0)
        {
            vrb.transform.position = vrb.transform.position;
        }
        //if zoom out then we move our player back to their original position
        if (dir == -1)
        {
            // Zoom out eases toward the fixed point (0,0,9) in the same way.
            vrb.transform.position = Vector3.Lerp(vrb.transform.position, new Vector3(0, 0, 9), 0.01f);
        }
    }
    #endregion

    #region Function for making HSV colors for visualization
    //polled from the internet because I don't know how to work that math
    public static Color HSVtoRGB(float hue, float saturation, float value, float alpha)
    {
        // Out-of-range inputs wrap by whole steps rather than clamp: hue 1.25 becomes 0.25 and
        // -0.2 becomes 0.8. Exactly 1 stays and is clamped below.
        while (hue > 1)
        {
            hue -= 1;
        }
        while (hue < 0)
        {
            hue += 1;
        }

        while (saturation > 1)
        {
            saturation -= 1;
        }
        while (saturation < 0)
        {
            saturation += 1;
        }

        while (value > 1)
        {
            value -= 1;
        }
        while (value < 0)
        {
            value += 1;
        }
        // Clamping keeps hue*6 under 6, so the sector index stays 0 to 5.
        if (hue > .999f) { hue = .999f; }
        if (hue < .001f) { hue = .001f; }

        if (saturation > .999f) { saturation = .999f; }
        // Near-zero saturation is grey, and returning early skips the sector maths.
        if (saturation < .001f) { return new Color(value, value, value, alpha); }
        if (value > .999f) { value = .999f; }
        if (value < .001f) { value = .001f; }

        // Example: hue 0.5, s 1, v 1 gives h 3, sector 3, v1 0 and v2 1, so cyan (0, 1, 1).
        var h = hue * 6; if (h == 6) { h = 0; }//sector 0 to 5
        int i = (int)h;
        float v1 = value * (1 - saturation);
        float v2 = value * (1 - saturation * (h - i));
        float v3 = value * (1 - saturation * (1 - (h - i)));
        switch (i)
        {
            case 0: return new Color(value, v3, v1, alpha);
            case 1: return new Color(v2, value, v1, alpha);
            case 2: return new Color(v1, value, v3, alpha);
            case 3: return new Color(v1, v2, value, alpha);
            case 4: return new Color(v3, v1, value, alpha);
            default: return new Color(value, v1, v2, alpha);

        }
    }
    #endregion
}
