/*
 * Drives the main screen of the tone player. Start restores or seeds saved preferences in
 * PlayerPrefs, fills the shared static chakra map in Z_Chakras.Chakras from seven dropdowns, and
 * wires the buttons, toggles, slider and dropdowns to handlers. A chakra button asks the sibling
 * Z_PowerTones component for tones, places a spinning lotus marker over the button and shows that
 * chakra's helper panel. The tuner coroutine steps through seven chakras on a timer and then fades
 * out. currentChakra is the shared state that Indicator sets, StopAll clears and Update reads
 * every frame to tint bars, helpers and planet labels.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class Z_PowerTones_GUI : MonoBehaviour
{

	// VARS
	public static Z_Chakras.Chakra currentChakra;
	public Z_Chakras.Brainwave start_brainwave = Z_Chakras.BrainWave.Gamma;
	public Z_Chakras.Brainwave target_brainwave = Z_Chakras.BrainWave.Theta;
    
	// UI  
	public GameObject settingsPanel;
	public GameObject infoPanel;
	public GameObject quitPanel;
	public GameObject helpPanel;
	public GameObject TunerPanel;
	public GameObject IntroPanel;

    // brainwaves
    private Z_Chakras.Brainwave[] BrainwavesList=
        new Z_Chakras.Brainwave[]
        {
            Z_Chakras.BrainWave.Alpha,
            Z_Chakras.BrainWave.Beta,
            Z_Chakras.BrainWave.Gamma,
            Z_Chakras.BrainWave.Delta,
            Z_Chakras.BrainWave.Theta,
            Z_Chakras.BrainWave.Epsilon,
            Z_Chakras.BrainWave.Lambda
        };

    public Sprite[] bwtoggleImages = new Sprite[2];

    // CHAKRA BUTTONS
    private bool helpOn;
    /// <summary>
    /// Index i is wired in Start to CustomChakraMap[i] and chakraHelpers[i], and the tuner places
    /// its marker on button i at step i of its sequence.
    /// </summary>
    public Button[] chakraButtons = new Button[7];

	// TUNER
	////////////////////
	public int tunerInterval = 30;
	/// <summary>
	/// Per-chakra helper panels. EachChakraInfo shows at most one of them, and Update recolors
	/// their Text and Image children to currentChakra every frame.
	/// </summary>
	public GameObject[] chakraHelpers = new GameObject[7];
	public GameObject[] chakraHelpersGlobal = new GameObject[7];
	public Text[] chakraPlanets = new Text[7];
	public Text[] g_chakraPlanetsHelper = new Text[7];
	public Text[] g_chakraNamesHelper = new Text[7];
	public Image[] g_chakraLinesHelper = new Image[7];
	public Toggle swapStereoToggle;
	public Toggle musicToneToggle;
	public Toggle metroToneToggle;
	public Slider SweepSpeed;
	/// <summary>
	/// On later runs this is loaded from the binaural_offset pref, and SavePlayerPrefs replaces it
	/// when the custom Hz input parses.
	/// </summary>
	public static float customHZValue;

	// SWEEPER
	////////////////////
	public GameObject SweeperPanel;
	public InputField sweeperCycles;
	public InputField customHzInput;
	public Button customHzInputSave;
	public Button StartSweepButton;
	public Button StopSweepButton;
	public Dropdown startBrainWaveDrop;
	public Dropdown endBrainWaveDrop;
	public Dropdown ChakraKeyDrop;
	public Dropdown PulseOrBinauralDrop;
	public Button SweeperButton;
		
	// UI Handles
	////////////////////
	public Image tonalModeBar;
	private IEnumerator routine;
	public Button helpButton;
	public Button SavePrefs;
		
	// TUNER
	////////////////////
	public Button TunerStartButton;
	public Button TunerPanelButton;
	public Button ResetButton;
	public InputField TunerInterval;
	public InputField Binaural_Offset;
	public Dropdown BwaveSelector;
	public Dropdown Chakra_Map_0;
	public Dropdown Chakra_Map_1;
	public Dropdown Chakra_Map_2;
	public Dropdown Chakra_Map_3;
	public Dropdown Chakra_Map_4;
	public Dropdown Chakra_Map_5;
	public Dropdown Chakra_Map_6;
	// kill tuning
	private bool TunerBreak = false;

	private Z_Swiper zswip;
	/// <summary>
	/// Index of the last toggle in togs that is on, refreshed each frame by Update; it is passed to
	/// every MakeChakraTones call in this class.
	/// </summary>
	public int toneType;
	public Text modeIndicator;
	public Toggle[] togs;
	public Toggle[] bwgro;
	private Toggle vrmode;
	public Z_PowerTones zp;

	void Start()
	{
		// Z_PowerTones must sit on this same GameObject. It is fetched before the dropdown's
		// current value is pushed as the brainwave selection.
		zp = gameObject.GetComponent<Z_PowerTones>();
		zp.BrainWaveSelection(BwaveSelector.value);

		sweeperCycles.text = "1";
		Debug.Log(zp.currentBrainwave);

		zswip = gameObject.GetComponent<Z_Swiper>();

		// The VR toggle is optional in the scene. When present it mirrors the VR Mode pref, where
		// only 1 counts as on.
		if (GameObject.FindGameObjectWithTag("vrmode") != null)
		{
			Toggle vrToggle = GameObject.FindGameObjectWithTag("vrmode").GetComponent<Toggle>();
			if (PlayerPrefs.GetInt("VR Mode") == 1)
			{
				vrToggle.isOn = true;
			}
			else
			{
				vrToggle.isOn = false;
			}
		}

		// The init key marks a first run. When it is absent, defaults are written and the
		// dropdowns' scene values become the saved chakra map; otherwise the saved indices drive
		// the dropdowns.
		if (!PlayerPrefs.HasKey("init"))
		{
			PlayerPrefs.SetString("init", "initialized");
			PlayerPrefs.SetInt("vr", 0);
			PlayerPrefs.SetFloat("binaural_offset", 7.83f);
			PlayerPrefs.SetInt("swap_sides", 0);
			PlayerPrefs.SetInt("tone_metronome", 1);
			PlayerPrefs.SetInt("tone_music", 1);
			IntroPanel.SetActive(true);
			// DefaultChakraMap hands back a fresh array, so the index writes below leave the defaults alone.
			Z_Chakras.Chakras.CustomChakraMap = Z_Chakras.Chakras.DefaultChakraMap;
			// Set The Initial Values Of All Boolean Options.
			PlayerPrefs.SetInt("VR Mode", 0);
			// store the current custom chakra choices
			PlayerPrefs.SetInt("Chakra 0", Chakra_Map_0.value);
			PlayerPrefs.SetInt("Chakra 1", Chakra_Map_1.value);
			PlayerPrefs.SetInt("Chakra 2", Chakra_Map_2.value);
			PlayerPrefs.SetInt("Chakra 3", Chakra_Map_3.value);
			PlayerPrefs.SetInt("Chakra 4", Chakra_Map_4.value);
			PlayerPrefs.SetInt("Chakra 5", Chakra_Map_5.value);
			PlayerPrefs.SetInt("Chakra 6", Chakra_Map_6.value);
			// assign the current values to the global chakra list
			Z_Chakras.Chakras.CustomChakraMap[0] = Z_Chakras.Chakras.ChakraMapOptions[PlayerPrefs.GetInt("Chakra 0")];
			Z_Chakras.Chakras.CustomChakraMap[1] = Z_Chakras.Chakras.ChakraMapOptions[PlayerPrefs.GetInt("Chakra 1")];
			Z_Chakras.Chakras.CustomChakraMap[2] = Z_Chakras.Chakras.ChakraMapOptions[PlayerPrefs.GetInt("Chakra 2")];
			Z_Chakras.Chakras.CustomChakraMap[3] = Z_Chakras.Chakras.ChakraMapOptions[PlayerPrefs.GetInt("Chakra 3")];
			Z_Chakras.Chakras.CustomChakraMap[4] = Z_Chakras.Chakras.ChakraMapOptions[PlayerPrefs.GetInt("Chakra 4")];
			Z_Chakras.Chakras.CustomChakraMap[5] = Z_Chakras.Chakras.ChakraMapOptions[PlayerPrefs.GetInt("Chakra 5")];
			Z_Chakras.Chakras.CustomChakraMap[6] = Z_Chakras.Chakras.ChakraMapOptions[PlayerPrefs.GetInt("Chakra 6")];

			// Save Data To Disk.
			PlayerPrefs.Save();
		}
		else
		{

			// PlayerPrefs.GetInt returns 0 for a missing key, so a lost chakra entry falls back to
			// option index 0.
			Chakra_Map_0.value = PlayerPrefs.GetInt("Chakra 0");
			Chakra_Map_1.value = PlayerPrefs.GetInt("Chakra 1");
			Chakra_Map_2.value = PlayerPrefs.GetInt("Chakra 2");
			Chakra_Map_3.value = PlayerPrefs.GetInt("Chakra 3");
			Chakra_Map_4.value = PlayerPrefs.GetInt("Chakra 4");
			Chakra_Map_5.value = PlayerPrefs.GetInt("Chakra 5");
			Chakra_Map_6.value = PlayerPrefs.GetInt("Chakra 6");

			// DefaultChakraMap hands back a fresh array, so the element writes below leave the defaults alone.
			Z_Chakras.Chakras.CustomChakraMap = Z_Chakras.Chakras.DefaultChakraMap;
			Z_Chakras.Chakras.CustomChakraMap[0] = Z_Chakras.Chakras.ChakraMapOptions[PlayerPrefs.GetInt("Chakra 0")];
			Z_Chakras.Chakras.CustomChakraMap[1] = Z_Chakras.Chakras.ChakraMapOptions[PlayerPrefs.GetInt("Chakra 1")];
			Z_Chakras.Chakras.CustomChakraMap[2] = Z_Chakras.Chakras.ChakraMapOptions[PlayerPrefs.GetInt("Chakra 2")];
			Z_Chakras.Chakras.CustomChakraMap[3] = Z_Chakras.Chakras.ChakraMapOptions[PlayerPrefs.GetInt("Chakra 3")];
			Z_Chakras.Chakras.CustomChakraMap[4] = Z_Chakras.Chakras.ChakraMapOptions[PlayerPrefs.GetInt("Chakra 4")];
			Z_Chakras.Chakras.CustomChakraMap[5] = Z_Chakras.Chakras.ChakraMapOptions[PlayerPrefs.GetInt("Chakra 5")];
			Z_Chakras.Chakras.CustomChakraMap[6] = Z_Chakras.Chakras.ChakraMapOptions[PlayerPrefs.GetInt("Chakra 6")];
			customHZValue = PlayerPrefs.GetFloat("binaural_offset");

			// The handlers are registered further down, so setting isOn here fires none of them;
			// the static tone flags are set directly instead. A stored value other than 0 or 1
			// leaves the toggle as it was placed in the scene.
			if (PlayerPrefs.GetInt("tone_metronome") == 0)
			{
				metroToneToggle.isOn = false;
				Z_PowerTones.toneWithMetronome = false;
			}
			if (PlayerPrefs.GetInt("tone_metronome") == 1)
			{
				metroToneToggle.isOn = true;
				Z_PowerTones.toneWithMetronome = true;
			}
			if (PlayerPrefs.GetInt("tone_music") == 0)
			{
				musicToneToggle.isOn = false;
				Z_PowerTones.toneWithMusic = false;
			}
			if (PlayerPrefs.GetInt("tone_music") == 1)
			{
				musicToneToggle.isOn = true;
				Z_PowerTones.toneWithMusic = true;
			}
			// For swap_sides only the toggle is set; zp.SwapSides is not called during load.
			if (PlayerPrefs.GetInt("swap_sides") == 0)
			{
				swapStereoToggle.isOn = false;
			}
			if (PlayerPrefs.GetInt("swap_sides") == 1)
			{
				swapStereoToggle.isOn = true;
			}
		}


		// routine might not be needed...
		currentChakra = Z_Chakras.Chakras.no_Chakra;
		// Calling the iterator only builds the enumerator, so none of the tune sequence runs here.
		routine = StartTuneSequence(0);

        
		zp = gameObject.GetComponent<Z_PowerTones>();
        // Dropdown changes resend the selection. The slider below sets the static sweepSpeedMult
        // to 5 divided by its value: 2.5 gives 2, 10 gives 0.5, and 0 gives positive infinity
        // under float division.
        BwaveSelector.onValueChanged.AddListener((int b) => { zp.BrainWaveSelection(BwaveSelector.value); });
		///////////////////
        SweepSpeed.onValueChanged.AddListener((float b) => { sweepSpeedMult = 5 / SweepSpeed.value; });

		// Both tone toggles share one handler, which rewrites both prefs from the toggles' current
		// states.
		metroToneToggle.onValueChanged.AddListener((bool b) => { ToggleTonesPrefs(metroToneToggle, musicToneToggle); });
		musicToneToggle.onValueChanged.AddListener((bool b) => { ToggleTonesPrefs(metroToneToggle, musicToneToggle); });
		swapStereoToggle.onValueChanged.AddListener((bool b) => { zp.SwapSides(swapStereoToggle.isOn); });
        StopSweepButton.onClick.AddListener(() => { SweeperPanel.SetActive(false); });
        SweeperButton.onClick.AddListener(() => { SweeperPanel.SetActive(true); });
        // Convert.ToBoolean maps dropdown index 0 to false and any other index to true. Each sweep
        // end is the top of a brainwave's frequency_range, with the brainwave looked up by
        // dropdown index in BrainwavesList, so the dropdown options must follow that array's
        // order. int.Parse throws on non-numeric cycle text. The sweep is a coroutine owned by
        // this component, so StopAll and the chakra buttons can end it.
        StartSweepButton.onClick.AddListener(() => {

            StartCoroutine(
                zp.Sweep(
                    System.Convert.ToBoolean(PulseOrBinauralDrop.value), 
                    Z_Chakras.Chakras.CustomChakraMap[ChakraKeyDrop.value], 
                    Enumerable.Max(BrainwavesList[startBrainWaveDrop.value].frequency_range), 
                    Enumerable.Max(BrainwavesList[endBrainWaveDrop.value].frequency_range),
                    int.Parse(sweeperCycles.text)
        ));
		});
/////////
		
TunerPanelButton.onClick.AddListener(() => { InitiateTune(false); });
// The interval text is parsed as whole seconds. With 30, the seven steps hold for 210 seconds
// before the fade-out begins. Non-numeric text makes int.Parse throw.
TunerStartButton.onClick.AddListener(() => { StartCoroutine(StartTuneSequence(int.Parse(TunerInterval.text))); });
		
SavePrefs.onClick.AddListener(() => { 
	// The offset passed is the saved one, so a save keeps binaural_offset. The vr and
	// chakra_set arguments are not read by SaveSettings.
	SaveSettings(PlayerPrefs.GetInt("swap_sides"), Chakra_Map_0.value, PlayerPrefs.GetFloat("binaural_offset")); 
});


ResetButton.onClick.AddListener(() => { 
	Reset();
});

		/////////////////////
		chakraButtons[0].onClick.AddListener(() => {
			// Each button's four listeners run in registration order: tones, marker, helper panel,
			// then StopAllCoroutines. That last step ends a running tuner or sweep after the new
			// tone has already been requested.
			zp.MakeChakraTones(Z_Chakras.Chakras.CustomChakraMap[0], toneType, 1);
		});
		chakraButtons[0].onClick.AddListener(() => {
			Indicator(chakraButtons[0], Z_Chakras.Chakras.CustomChakraMap[0]);
		});
		chakraButtons[0].onClick.AddListener(() => {
			EachChakraInfo(0);
		});
		chakraButtons[0].onClick.AddListener(() => {
			StopAllCoroutines();
			Z_PowerTones.SweeperOn = false;
		});
		//
		chakraButtons[1].onClick.AddListener(() => {
			zp.MakeChakraTones(Z_Chakras.Chakras.CustomChakraMap[1], toneType, 1);
		});
		chakraButtons[1].onClick.AddListener(() => {
			Indicator(chakraButtons[1], Z_Chakras.Chakras.CustomChakraMap[1]);
		});
		chakraButtons[1].onClick.AddListener(() => {
			EachChakraInfo(1);
		});
		chakraButtons[1].onClick.AddListener(() => {
			StopAllCoroutines();
			Z_PowerTones.SweeperOn = false;
		});
		//
		chakraButtons[2].onClick.AddListener(() => {
			zp.MakeChakraTones(Z_Chakras.Chakras.CustomChakraMap[2], toneType, 1);
		});
		chakraButtons[2].onClick.AddListener(() => {
			Indicator(chakraButtons[2], Z_Chakras.Chakras.CustomChakraMap[2]);
		});
		chakraButtons[2].onClick.AddListener(() => {
			EachChakraInfo(2);
		});
		chakraButtons[2].onClick.AddListener(() => {
			StopAllCoroutines();
			Z_PowerTones.SweeperOn = false;
		});
		//
		chakraButtons[3].onClick.AddListener(() => {
			zp.MakeChakraTones(Z_Chakras.Chakras.CustomChakraMap[3], toneType, 1);
		});
		chakraButtons[3].onClick.AddListener(() => {
			Indicator(chakraButtons[3], Z_Chakras.Chakras.CustomChakraMap[3]);
		});
		chakraButtons[3].onClick.AddListener(() => {
			EachChakraInfo(3);
		});
		chakraButtons[3].onClick.AddListener(() => {
			StopAllCoroutines();
			Z_PowerTones.SweeperOn = false;
		});
		//
		chakraButtons[4].onClick.AddListener(() => {
			zp.MakeChakraTones(Z_Chakras.Chakras.CustomChakraMap[4], toneType, 1);
		});
		chakraButtons[4].onClick.AddListener(() => {
			Indicator(chakraButtons[4], Z_Chakras.Chakras.CustomChakraMap[4]);
		});
		chakraButtons[4].onClick.AddListener(() => {
			EachChakraInfo(4);
		});
		chakraButtons[4].onClick.AddListener(() => {
			StopAllCoroutines();
			Z_PowerTones.SweeperOn = false;
		});
		//
		chakraButtons[5].onClick.AddListener(() => {
			zp.MakeChakraTones(Z_Chakras.Chakras.CustomChakraMap[5], toneType, 1);
		});
		chakraButtons[5].onClick.AddListener(() => {
			Indicator(chakraButtons[5], Z_Chakras.Chakras.CustomChakraMap[5]);
		});
		chakraButtons[5].onClick.AddListener(() => {
			EachChakraInfo(5);
		});
		chakraButtons[5].onClick.AddListener(() => {
			StopAllCoroutines();
			Z_PowerTones.SweeperOn = false;
		});
		//
		chakraButtons[6].onClick.AddListener(() => {
			zp.MakeChakraTones(Z_Chakras.Chakras.CustomChakraMap[6], toneType, 1);
		});
		chakraButtons[6].onClick.AddListener(() => {
			Indicator(chakraButtons[6], Z_Chakras.Chakras.CustomChakraMap[6]);
		});
		chakraButtons[6].onClick.AddListener(() => {
			EachChakraInfo(6);
		});
		chakraButtons[6].onClick.AddListener(() => {
			StopAllCoroutines();
			Z_PowerTones.SweeperOn = false;
		});
	}

	/// <summary>
	/// Returns the screen to its idle state. It removes lotus markers, stops the looper, hides the
	/// helpers, and ends every coroutine on this component (tuner, sweep and fades). It then dims
	/// the tuner and play buttons and silences both ear emitters.
	/// </summary>
	public void StopAll(bool doit)
	{

		if (GameObject.Find("lotus3") != null)
		{
			GameObject[] markers = GameObject.FindGameObjectsWithTag("lotus3");
			foreach (GameObject marker in markers)
			{
				Destroy(marker);
			}
		}

		zp.looper.Stop();
		EachChakraInfo(7);
		// Closes all co-routines.
		StopAllCoroutines();
		Z_PowerTones.SweeperOn = false;

		TunerStartButton.image.color = new Color(1, 1, 1, 0.5f);

		zp.PausePlayButton.image.color = new Color(1, 1, 1, 0.5f);
		zp.PausePlayButton.image.sprite = zp.PauseSprite;
		Z_Cymascope.Active = false;

		// Quickly silence frequency emitters
		GameObject gleftear = GameObject.FindGameObjectWithTag("leftear");
		GameObject grightear = GameObject.FindGameObjectWithTag("rightear");
		AudioSource leftAsource = gleftear.GetComponent<AudioSource>();
		AudioSource rightAsource = grightear.GetComponent<AudioSource>();
		Z_ToneGenerator zleft = gleftear.gameObject.GetComponent<Z_ToneGenerator>();
		Z_ToneGenerator zright = grightear.gameObject.GetComponent<Z_ToneGenerator>();
		// Zeroing both volume and frequency silences the emitters at once, without the gradual
		// fades used at the end of the tuner.
		leftAsource.volume = 0;
		rightAsource.volume = 0;
		zleft.frequency = 0;
		zright.frequency = 0;

		// Update reads this to switch the tonal bar back to its neutral color.
		currentChakra = Z_Chakras.Chakras.no_Chakra;
	}

	/// <summary>
	/// Sets currentChakra first, then swaps the marker. Earlier markers are destroyed, and a fresh
	/// lotus3 prefab from Resources is parented under the Sheshuna object at the button's position
	/// and scaled down. Destroy takes effect at the end of the frame, so old and new markers
	/// coexist until then. Clicking the marker calls StopAll.
	/// </summary>
	public void Indicator(Button btn, Z_Chakras.Chakra chakra)
	{
		currentChakra = chakra;

		if (GameObject.Find("lotus3") != null)
		{
			GameObject[] oldMarkers = GameObject.FindGameObjectsWithTag("lotus3");
			foreach (GameObject oldMarker in oldMarkers)
			{
				Destroy(oldMarker);
			}
		}

		Vector3 pos = btn.GetComponent<RectTransform>().position;
		GameObject marker = (GameObject)Instantiate(Resources.Load("lotus3"), Vector3.zero, Quaternion.identity);
		marker.name = "lotus3";
		// SetParent keeps the world position, so the position is written after parenting to land
		// the marker on the button.
		marker.transform.SetParent(GameObject.Find("Sheshuna").transform);
		marker.GetComponent<RectTransform>().position = pos;
		marker.GetComponent<RectTransform>().localScale = new Vector2(0.18075f, 0.18075f);
		Button cb = marker.GetComponent<Button>();
		cb.onClick.AddListener(() => {
			StopAll(true);
		});
	}

	/// <summary>
	/// Toggles the tuner panel; passing kill as true always closes it.
	/// </summary>
	public void InitiateTune(bool kill)
	{
			TunerBreak = false;
			if (TunerPanel.active || kill == true)
			{
				TunerPanel.SetActive(false);
				TunerPanelButton.image.color = new Color(1, 1, 1, 0.5f);
			}
			else
			{
				TunerPanel.SetActive(true);
				TunerPanelButton.image.color = new Color(1, 1, 1, 0.5f);
			}
	}

	/// <summary>
	/// This tuner thing runs through the full list of the Seven core chakras. 
	/// </summary>
	/// <param name="tunerInterval"></param>
	/// <returns></returns>
	public IEnumerator StartTuneSequence(int tunerInterval)
	{
		// The parameter hides the tunerInterval field, so every wait uses the passed value. The
		// steps use the fixed named chakras rather than CustomChakraMap, while step i still places
		// the marker on button i.
		TunerPanel.SetActive(false);
		Debug.Log("Starting Muladhra");
		zp.MakeChakraTones(Z_Chakras.Chakras.Muladhara, toneType, 1);
		Indicator(chakraButtons[0], Z_Chakras.Chakras.Muladhara);
		// This is read after Indicator has set currentChakra, so the button takes this step's
		// color.
		TunerPanelButton.image.color = currentChakra.color;
		EachChakraInfo(0);
		yield return new WaitForSeconds(tunerInterval);
		Debug.Log("Starting Svadisthanna");
		zp.MakeChakraTones(Z_Chakras.Chakras.Svaddisthanna, toneType, 1);
		Indicator(chakraButtons[1], Z_Chakras.Chakras.Svaddisthanna);
		TunerPanelButton.image.color = currentChakra.color;
		EachChakraInfo(1); // for the chakra infos...
		yield return new WaitForSeconds(tunerInterval);
		Debug.Log("Starting Manipura");
		zp.MakeChakraTones(Z_Chakras.Chakras.Manipura, toneType, 1);
		EachChakraInfo(2);
		Indicator(chakraButtons[2], Z_Chakras.Chakras.Manipura);
		TunerPanelButton.image.color = currentChakra.color;
		yield return new WaitForSeconds(tunerInterval);
		Debug.Log("Starting Anahata");
		zp.MakeChakraTones(Z_Chakras.Chakras.Anahata, toneType, 1);
		EachChakraInfo(3);
		Indicator(chakraButtons[3], Z_Chakras.Chakras.Anahata);
		TunerPanelButton.image.color = currentChakra.color;
		yield return new WaitForSeconds(tunerInterval);
		zp.MakeChakraTones(Z_Chakras.Chakras.Vishuddha, toneType, 1);
		EachChakraInfo(4);
		Indicator(chakraButtons[4], Z_Chakras.Chakras.Vishuddha);
		TunerPanelButton.image.color = currentChakra.color;
		yield return new WaitForSeconds(tunerInterval);
		zp.MakeChakraTones(Z_Chakras.Chakras.Ajna, toneType, 1);
		EachChakraInfo(5);
		Indicator(chakraButtons[5], Z_Chakras.Chakras.Ajna);
		TunerPanelButton.image.color = currentChakra.color;
		yield return new WaitForSeconds(tunerInterval);
		Debug.Log("Starting Zahasra");
		zp.MakeChakraTones(Z_Chakras.Chakras.Zahasra, toneType, 1);
		EachChakraInfo(6);
		Indicator(chakraButtons[6], Z_Chakras.Chakras.Zahasra);
		TunerPanelButton.image.color = currentChakra.color;
		yield return new WaitForSeconds(tunerInterval);
		Debug.Log("Ending Sequence");
		// Waits for the looper fade, about ten 0.1 s steps from volume 1. It then starts both
		// frequency fades, which run side by side and are not awaited, so the lines below run at
		// once.
		yield return StartCoroutine(FadeVolume(zp.looper));
		StartCoroutine(FadeFrequency(zp.leftAsource));
		StartCoroutine(FadeFrequency(zp.rightAsource));
		EachChakraInfo(7); // hides chakra infos
		TunerPanelButton.image.color = new Color(1, 1, 1, 0.5f);
		Z_Cymascope.Active = false;
		// Only the marker found by name is destroyed here.
		if (GameObject.Find("lotus3") != null)
		{
			Destroy(GameObject.Find("lotus3"));
		}
		yield return null;
	}

	/// <summary>
	/// A value of 7 hides all helpers; any other value must be a valid chakraHelpers index.
	/// </summary>
	public void EachChakraInfo(int chak)
	{
		// turn them off...
		foreach (GameObject g in chakraHelpers)
		{
			g.SetActive(false);
		}
		// then turn on the one we're doing... 
		if (chak != 7)
		{
			chakraHelpers[chak].SetActive(true);
		}
	}

	/// <summary>
	/// Flips all global helpers together, based on helpOn rather than the parameter. helpOn changes
	/// only when chakraHelpersGlobal has at least one element.
	/// </summary>
	public void HelpPanelToggle(bool yno)
	{
		if (!helpOn)
		{
			foreach (GameObject g in chakraHelpersGlobal)
			{
				g.SetActive(true);
				helpOn = true;
			}
		}
		else
		{
			foreach (GameObject g in chakraHelpersGlobal)
			{
				g.SetActive(false);
				helpOn = false;
			}
		}
	}

	public void QuitAll(bool doit)
	{
		Application.Quit();
	}

	public void ActivateQuitPanel(bool doit)
	{
		if (doit)
		{
			quitPanel.SetActive(true);
		}
		else
		{
			quitPanel.SetActive(false);
		}
	}

	public void ActivatePanel(GameObject panel)
	{
		if (panel.activeSelf)
		{
			panel.SetActive(false);
		}
		else
		{
			panel.SetActive(true);
		}
	}

	/// <summary>
	/// Passing true toggles the settings panel; passing false only closes it.
	/// </summary>
	public void ActivateSettingsPanel(bool doit)
	{
		if (doit)
		{
			if (!settingsPanel.activeSelf)
				settingsPanel.SetActive(true);
			else
			if (settingsPanel.activeSelf)
				settingsPanel.SetActive(false);
		}
		else
		{
			if (settingsPanel.activeSelf)
				settingsPanel.SetActive(false);
		}
	}

	/// <summary>
	/// Rebuilds CustomChakraMap from the seven dropdowns and stores the same indices under the keys
	/// Start reads back. It also stores swap sides, the offset and both tone flags as 0 or 1, then
	/// writes everything to disk.
	/// </summary>
	public void SaveSettings(int vr, int chakra_set, float offset)
	{
		Z_Chakras.Chakras.CustomChakraMap[0] = Z_Chakras.Chakras.ChakraMapOptions[Chakra_Map_0.value];
		Z_Chakras.Chakras.CustomChakraMap[1] = Z_Chakras.Chakras.ChakraMapOptions[Chakra_Map_1.value];
		Z_Chakras.Chakras.CustomChakraMap[2] = Z_Chakras.Chakras.ChakraMapOptions[Chakra_Map_2.value];
		Z_Chakras.Chakras.CustomChakraMap[3] = Z_Chakras.Chakras.ChakraMapOptions[Chakra_Map_3.value];
		Z_Chakras.Chakras.CustomChakraMap[4] = Z_Chakras.Chakras.ChakraMapOptions[Chakra_Map_4.value];
		Z_Chakras.Chakras.CustomChakraMap[5] = Z_Chakras.Chakras.ChakraMapOptions[Chakra_Map_5.value];
		Z_Chakras.Chakras.CustomChakraMap[6] = Z_Chakras.Chakras.ChakraMapOptions[Chakra_Map_6.value];
		PlayerPrefs.SetInt("Chakra 0", Chakra_Map_0.value);
		PlayerPrefs.SetInt("Chakra 1", Chakra_Map_1.value);
		PlayerPrefs.SetInt("Chakra 2", Chakra_Map_2.value);
		PlayerPrefs.SetInt("Chakra 3", Chakra_Map_3.value);
		PlayerPrefs.SetInt("Chakra 4", Chakra_Map_4.value);
		PlayerPrefs.SetInt("Chakra 5", Chakra_Map_5.value);
		PlayerPrefs.SetInt("Chakra 6", Chakra_Map_6.value);
		if (!swapStereoToggle.isOn)
		{
			PlayerPrefs.SetInt("swap_sides", 0);
		}
		else
		{
			PlayerPrefs.SetInt("swap_sides", 1);
		}
		PlayerPrefs.SetFloat("binaural_offset", offset);
		PlayerPrefs.SetInt("tone_metronome", Convert.ToInt32(metroToneToggle.isOn));
		PlayerPrefs.SetInt("tone_music", Convert.ToInt32(musicToneToggle.isOn));
		PlayerPrefs.Save();


	}

	/// <summary>
	/// Restores the default dropdowns, offset and toggles. The chakra index prefs are not rewritten
	/// here, so a later launch reloads the previously saved map unless those prefs are saved again.
	/// The handlers are registered by now, so a toggle write that changes a value fires
	/// ToggleTonesPrefs or SwapSides.
	/// </summary>
	public void Reset()
	{
		Chakra_Map_0.value = 0;
		Chakra_Map_1.value = 3;
		Chakra_Map_2.value = 4;
		Chakra_Map_3.value = 1;
		Chakra_Map_4.value = 5;
		Chakra_Map_5.value = 6;
		Chakra_Map_6.value = 2;
		// A fresh copy of the default map, matching the dropdown values set just above.
		Z_Chakras.Chakras.CustomChakraMap = Z_Chakras.Chakras.DefaultChakraMap;
		// This writes the vr key, which is separate from the VR Mode key used by Start and
		// VRToggle.
		PlayerPrefs.SetInt("vr", 0);
		Binaural_Offset.text = "7.83";
		PlayerPrefs.SetFloat("binaural_offset", 7.83f);
		PlayerPrefs.SetInt("swap_sides", 0);
		PlayerPrefs.SetInt("tone_metronome", 1);
		PlayerPrefs.SetInt("tone_music", 1);
		metroToneToggle.isOn = true;
		musicToneToggle.isOn = true;
		swapStereoToggle.isOn = false;
	}
		

	/// <summary>
	/// Fades the source out, then restores its volume.
	/// </summary>
	/// <param name="asource"></param>
	/// <returns></returns>
	public IEnumerator FadeVolume(AudioSource asource)
	{
		// Steps the volume down by 0.1 every 0.1 s. AudioSource clamps volume at 0, so starting
		// from 1 the loop ends after about ten steps, and the volume is then set back to 1.
		while (asource.volume > 0)
		{
			asource.volume -= 0.1f;
			yield return new WaitForSeconds(.1f);
		}
		asource.volume = 1;
	}

	/// <summary>
	/// Lowers the tone generator's frequency by 1 per wait, and each wait lasts at least one frame,
	/// so 200 Hz takes 200 steps. It ends with StopAll, which stops every coroutine here. The first
	/// of the two ear fades to finish therefore cuts the other short, and StopAll zeroes both
	/// frequencies.
	/// </summary>
	public IEnumerator FadeFrequency(AudioSource asource)
	{
		Z_ToneGenerator zt = asource.gameObject.GetComponent<Z_ToneGenerator>();
		while (zt.frequency > 0)
		{
			zt.frequency -= 1;
			yield return new WaitForSeconds(.01f);
		}
		StopAll(true);
	}

	public void GoToWebSite(string site)
	{
		Application.OpenURL(site);
	}

	/// <summary>
	/// Stores the vrmode toggle's state as 0 or 1 under VR Mode, the key Start reads. Nothing
	/// happens when no vrmode object exists.
	/// </summary>
	public void VRToggle(int yes)
	{
		if (GameObject.FindGameObjectWithTag("vrmode") != null)
		{
			GameObject gob = GameObject.FindGameObjectWithTag("vrmode");
			PlayerPrefs.SetInt("VR Mode", Convert.ToInt32(gob.GetComponent<Toggle>().isOn));
			PlayerPrefs.Save();
		}
     

	}

	/// <summary>
	/// Set from the sweep-speed slider as 5 divided by its value; it stays 1 until the slider
	/// moves.
	/// </summary>
	public static float sweepSpeedMult = 1;

	/// <summary>
	/// Saves only when the custom Hz text parses as a float in the current culture, so 7.83 becomes
	/// the offset. Unparseable text leaves the prefs and customHZValue untouched.
	/// </summary>
	public void SavePlayerPrefs(bool doit)
	{
		float customHz;
		if (customHzInput.text != null && float.TryParse(customHzInput.text, out customHz))
		{
			customHZValue = customHz;
			//  we're saving the swap-sides pref here;
			PlayerPrefs.SetInt("swap_sides", Convert.ToInt32(swapStereoToggle.isOn));
			PlayerPrefs.SetFloat("binaural_offset", customHz);
			PlayerPrefs.Save();
		}
	}

	public void MakeActive(GameObject gob)
	{
		gob.SetActive(true);
	}

	public void MakeInactive(GameObject gob)
	{
		gob.SetActive(false);
	}

	/// <summary>
	/// Copies both toggle states into the prefs and into the Z_PowerTones static flags, then saves.
	/// </summary>
	public void ToggleTonesPrefs(Toggle metroToggle, Toggle musicToggle)
	{
		if (metroToggle.isOn)
		{
			PlayerPrefs.SetInt("tone_metronome", 1);
			Z_PowerTones.toneWithMetronome = true;
		}
		if (metroToggle.isOn == false)
		{
			PlayerPrefs.SetInt("tone_metronome", 0);
			Z_PowerTones.toneWithMetronome = false;
		}

		if (musicToggle.isOn)
		{
			PlayerPrefs.SetInt("tone_music", 1);
			Z_PowerTones.toneWithMusic = true;
		}
		if (musicToggle.isOn == false)
		{
			PlayerPrefs.SetInt("tone_music", 0);
			Z_PowerTones.toneWithMusic = false;
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Recolors from shared state every frame, so changes to currentChakra or CustomChakraMap show
	/// up within one frame. The tonal bar compares chakras by name against no_Chakra.
	/// </summary>
	void Update()
	{
		if (currentChakra.name == Z_Chakras.Chakras.no_Chakra.name)
		{
			tonalModeBar.color = new Color(0.6f, 0.4f, 0.8f, 1f);
		}
		else
		{
			tonalModeBar.color = currentChakra.color;
		}

		// Text children take the full chakra color; Image children take the same color at alpha
		// 0.5.
		foreach (GameObject go in chakraHelpers)
		{
			Text[] allTextChildren = go.GetComponentsInChildren<Text>();
			Image[] allImageChildren = go.GetComponentsInChildren<Image>();
			foreach (Text text in allTextChildren)
			{
				text.color = currentChakra.color;
			}
			foreach (Image imgg in allImageChildren)
			{
				imgg.color = new Color(currentChakra.color.r, currentChakra.color.g, currentChakra.color.b, 0.5f);
			}
		}
		// The global helper line, name and planet labels follow map slot g, at alpha 0.5, 0.75 and
		// 0.75.
		for (int g = 0; g < 7; g++)
		{
			g_chakraLinesHelper[g].color = new Color(Z_Chakras.Chakras.CustomChakraMap[g].color.r, Z_Chakras.Chakras.CustomChakraMap[g].color.g, Z_Chakras.Chakras.CustomChakraMap[g].color.b, 0.5f);
			g_chakraNamesHelper[g].color = new Color(Z_Chakras.Chakras.CustomChakraMap[g].color.r, Z_Chakras.Chakras.CustomChakraMap[g].color.g, Z_Chakras.Chakras.CustomChakraMap[g].color.b, 0.75f);
			g_chakraPlanetsHelper[g].color = new Color(Z_Chakras.Chakras.CustomChakraMap[g].color.r, Z_Chakras.Chakras.CustomChakraMap[g].color.g, Z_Chakras.Chakras.CustomChakraMap[g].color.b, 0.75f);
		}

		// if toggle is on, toneType = the related toggle index
		// if it's changed, we can refresh the sound gen for the
		//   currentchakra.
		for (int t = 0; t < togs.Length; t++)
		{
			// lastToneType is captured for each toggle, so when several toggles are on the last
			// one wins. Each change regenerates tones: switching from togs[0] to togs[2] calls
			// MakeChakraTones once with 2.
			int lastToneType = toneType;
			if (togs[t].isOn == true)
			{
				toneType = t;
				if (toneType != lastToneType)
				{
					zp.MakeChakraTones(currentChakra, toneType, 1f);
				}
			}
		}

		if (GameObject.Find("lotus3") != null)
		{
			Transform lrot = GameObject.Find("lotus3").transform;
			// The rotation is per frame and not scaled by Time.deltaTime, so its speed follows the
			// frame rate: about 47 degrees a second at 60 fps.
			lrot.Rotate(0, 0, -0.783f);
		}

		for (int i = 0; i < 7; i++)
		{
			// Planet labels are rewritten each frame from the map, so a saved or reset map shows
			// its planets right away.
			chakraPlanets[i].text = Z_Chakras.Chakras.CustomChakraMap[i].planet;
			g_chakraPlanetsHelper[i].text = Z_Chakras.Chakras.CustomChakraMap[i].planet;
		}

	}
}
