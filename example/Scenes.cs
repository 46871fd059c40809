// The host's part of loading a scene: each builder makes the objects that the scene holds, adds the real
// scripts in order and fills their fields as the inspector would. Art is a blank placeholder.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Tones registers one silent clip under each of these names for Resources.Load.
	/// </summary>
	static readonly string[] ChakraClips = { "Muladhara", "Svaddisthanna", "Manipura", "Anahata", "Vishuddha", "Ajna", "Zahasra" };
	/// <summary>
	/// Tags for the Sphere scene. Each tag gets four Renderer objects, such as TopBeats0 to
	/// TopBeats3, making twenty in all.
	/// </summary>
	static readonly string[] Bands = { "TopBeats", "UpperBeats", "MiddleBeats", "LowerBeats", "BottomBeats" };

	/// <summary>Loads scene N (0 tones, 1 sphere, 2 binaural, 3 audiotest) as Unity's SceneManager would and
	/// runs its first frame, which a player shows before any input arrives.</summary>
	public static void Load(int index)
	{
		// This must be set before LoadScene, which calls it after clearing the old scene.
		Host.sceneBuilder = Build;
		SceneManager.LoadScene(index);
		// This first frame sends Start to the new scripts after all the field filling in the
		// builders, whereas Awake already ran inside Make.
		Host.Frame();
	}

	static void Build(int index)
	{
		switch (index)
		{
			case 0: Tones(); break;
			case 1: Sphere(); break;
			case 2: Binaural(); break;
			case 3: AudioTest(); break;
			// Main calls Load outside its try, so an unknown index ends the program.
			default: throw new ArgumentException("no scene " + index);
		}
	}

	static void Tones()
	{
		// Components are added in this order, and each one's Awake runs as it is added, before any
		// field below is set. Only Start, in the first frame, sees the wiring.
		var powerTones = Make("PowerTones", null, typeof(Z_PowerTones), typeof(Z_PowerTones_GUI), typeof(Z_Swiper), typeof(Z_Tones_UI_Control));
		var zp = powerTones.GetComponent<Z_PowerTones>();
		// Only the four named fields get new objects, and the script's other fields are left as
		// they are.
		Wire(zp, "particle", "looper", "indicator", "PausePlayButton");
		// looper can be set here only because Wire has just made it.
		zp.looper.loop = true;
		zp.metroCLip = Silent("metroCLip");
		zp.sky = new Material { name = "sky" };
		zp.PauseSprite = new Sprite { name = "PauseSprite" };
		zp.PlaySprite = new Sprite { name = "PlaySprite" };

		var gui = powerTones.GetComponent<Z_PowerTones_GUI>();
		// The array must exist with five slots before Wire runs. Wire fills the elements of an
		// existing array (togs0 to togs4) and skips a null one.
		gui.togs = new Toggle[5];
		// With no names given, every public GameObject or engine-component field of the GUI script
		// is filled, arrays included.
		Wire(gui);
		// All five toggles join one ToggleGroup, and the first starts on.
		var modes = Make("togs", null, typeof(ToggleGroup)).GetComponent<ToggleGroup>();
		foreach (var t in gui.togs) t.group = modes;
		gui.togs[0].isOn = true;
		// Dropdown Chakra_Map_i starts at map[i]: Chakra_Map_1 gets 3, and Chakra_Map_6 gets 2.
		int[] map = { 0, 3, 4, 1, 5, 6, 2 };
		for (int i = 0; i < 7; i++)
		{
			((Dropdown)typeof(Z_PowerTones_GUI).GetField("Chakra_Map_" + i).GetValue(gui)).value = map[i];
			// The buttons sit 150 apart along x at height 100: button 0 at x 100, button 6 at x
			// 1000.
			gui.chakraButtons[i].transform.position = new Vector3(100 + 150 * i, 100, 0);
			// Each helper gets two children, named after it plus Text or Image, each holding that
			// component.
			foreach (var part in new[] { typeof(Text), typeof(Image) })
				Make(gui.chakraHelpers[i].name + part.Name, null, part).transform.SetParent(gui.chakraHelpers[i].transform);
		}
		gui.metroToneToggle.isOn = true;
		gui.musicToneToggle.isOn = true;

		// The two ear objects differ only in the right flag, which is set after their Awake has
		// run.
		Ear("leftear", false);
		Ear("rightear", true);
		Make("metronome", "metronome", typeof(AudioSource));
		Make("leftRA", "leftRA");
		Make("rightRA", "rightRA");
		Make("Sheshuna", null);
		powerTones.GetComponent<Z_Tones_UI_Control>().hub = Make("hub", null);
		var cymascope = Make("Cymascope", null, typeof(ParticleSystem), typeof(Z_Cymascope));
		// The Z_Cymascope script is pointed at the ParticleSystem on its own object.
		cymascope.GetComponent<Z_Cymascope>().cymascope = cymascope.GetComponent<ParticleSystem>();
		Make("vrmode", "vrmode", typeof(Toggle));
		Make("LevelLoader", null, typeof(Z_LoadLevel), typeof(Z_VRInitToggle));

		// Register takes lotus3 out of the scene's object list and keeps it as an asset under its
		// name. From then on, Find does not see it, and Instantiate makes fresh copies with the
		// same components.
		Host.Register("lotus3", Make("lotus3", "lotus3", typeof(RectTransform), typeof(Button)));
		// One silent, one-second clip is registered per name.
		foreach (var name in ChakraClips) Host.Register(name, Silent(name));
	}

	static void Sphere()
	{
		var cbvr = Make("CBVR", "CBVR", typeof(Z_Thumbstick));
		// The camera is tagged MainCamera and is parented under CBVR below.
		var camera = Make("camera", "MainCamera", typeof(Camera), typeof(Z_NoTouchGaze));
		camera.transform.SetParent(cbvr.transform);
		var gaze = camera.GetComponent<Z_NoTouchGaze>();
		gaze.camTransform = camera.transform;
		gaze.layer = -1;
		gaze.rayLength = 100;
		Wire(gaze, "ReticleFill");
		gaze.ReticleFill.fillAmount = 0;

		var sphere = Make("MeditationSphere", null, typeof(Z_MeditationSphere));
		var zms = sphere.GetComponent<Z_MeditationSphere>();
		Wire(zms, "m_System", "strobe", "particle");
		// The animator goes on the object that Wire made for the particle field.
		zms.particle.gameObject.AddComponent<ParticleAnimator>();
		zms.beatSpheresCC = Enumerable.Range(0, 2).Select(i => Make("beatSpheresCC" + i, null)).ToArray();
		zms.beatSpheresCL = Enumerable.Range(0, 2).Select(i => Make("beatSpheresCL" + i, null)).ToArray();
		foreach (var band in Bands)
			for (int i = 0; i < 4; i++) Make(band + i, band, typeof(Renderer));

		// The AudioSource is added before iOSMusic because iOSMusic's Awake looks it up on the
		// same object. VRToggle below shares this same source.
		zms.asource = Make("iOSMusic", null, typeof(AudioSource), typeof(iOSMusic)).GetComponent<AudioSource>();
		Make("SceneLoader", null, typeof(Scene2LoadClip));
		var vrToggle = Make("VRToggle", null, typeof(Z_VRToggle)).GetComponent<Z_VRToggle>();
		vrToggle.ms = sphere;
		vrToggle.asource = zms.asource;
		// StartButton sits 5 units ahead on z. VRModeToggle at (3.54, 0, 3.54) is also about 5
		// away, since 3.54 × √2 ≈ 5.0, at 45 degrees to the side.
		Make("StartButton", null, typeof(Button), typeof(SphereCollider), typeof(Z_NoTouchTrigger)).transform.position = new Vector3(0, 0, 5);
		Make("VRModeToggle", null, typeof(Toggle), typeof(SphereCollider)).transform.position = new Vector3(3.54f, 0, 3.54f);
		var rotator = Make("Rotator", null, typeof(Z_Rotate)).GetComponent<Z_Rotate>();
		rotator.doit = true;
		rotator.rotates = new Vector3(0, 1, 0);
		// The tag contains a space: chakra 0.
		Make("chakra0", "chakra 0", typeof(SphereCollider), typeof(Z_TouchObject)).transform.position = new Vector3(0, -1, 5);
		Make("LevelLoader", null, typeof(Z_LoadLevel));
	}

	static void Binaural()
	{
		Ear("leftear", false);
		Ear("rightear", true);
		var generator = Make("BinauralGenerator", null, typeof(Z_BinauralGenerator)).GetComponent<Z_BinauralGenerator>();
		Wire(generator);
		// Both gain controls made by Wire start at 0.1.
		generator.LeftGain.value = 0.1f;
		generator.RightGain.value = 0.1f;
	}

	static void AudioTest()
	{
		var test = Make("CreateAudioTest", null, typeof(Z_CreateAudioTest)).GetComponent<Z_CreateAudioTest>();
		// A 440 Hz tone at a 44100 Hz sample rate.
		test.frequency = 440;
		test.sampleRate = 44100;
		Make("OnAudioRead", null, typeof(Z_OnAudioRead));
		Make("RythmicTone", null, typeof(Z_RythmicToneGenerator));
		// The AudioSource comes before Z_Metronome on the object, so it already exists when the
		// script's Awake runs. beats holds a single silent clip.
		Make("Metronome", null, typeof(AudioSource), typeof(Z_Metronome)).GetComponent<Z_Metronome>().beats = new[] { Silent("beat") };
		Make("MultiFreqency", null, typeof(Z_MultiFreqency));
	}

	static void Ear(string name, bool right)
	{
		// AudioSource and Animation are added before Z_ToneGenerator, so both exist during its
		// Awake.
		Make(name, name, typeof(AudioSource), typeof(Animation), typeof(Z_ToneGenerator)).GetComponent<Z_ToneGenerator>().right = right;
	}

	// A UI control gets the Image that Unity's menu gives it.
	static GameObject Make(string name, string tag, params Type[] components)
	{
		// A null tag means Unity's default, Untagged.
		var go = new GameObject(name) { tag = tag ?? "Untagged" };
		foreach (var type in components)
		{
			// The Image is added just before the control, so it is present when the control's
			// Awake runs.
			if (typeof(Selectable).IsAssignableFrom(type)) go.AddComponent(typeof(Image));
			go.AddComponent(type);
		}
		return go;
	}

	/// <summary>
	/// 44100 mono samples at 44100 Hz make one second. With no reader, Create leaves every sample
	/// zero.
	/// </summary>
	static AudioClip Silent(string name) => AudioClip.Create(name, 44100, 1, 44100, false, null, null);

	// Fills the named public fields (all when none are named) that hold a GameObject or an engine component,
	// or arrays of them, with new objects named after the field (array elements get their index).
	// Objects made for GameObject fields are the GUI's panels and helpers: they start inactive.
	static void Wire(Component script, params string[] fields)
	{
		foreach (var f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// When names are given, every other field is skipped.
			if (fields.Length > 0 && !fields.Contains(f.Name)) continue;
			var type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			// Objects are made only for GameObject fields or for components from the engine's own
			// assembly. Fields typed with a game script are left alone.
			if (type != typeof(GameObject) && !(typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(Component).Assembly)) continue;
			if (f.FieldType.IsArray)
			{
				// Existing array elements are replaced whatever they held, and a null array is
				// left null.
				var array = (Array)f.GetValue(script);
				for (int i = 0; array != null && i < array.Length; i++) array.SetValue(Part(f.Name + i, type), i);
			}
			else if (f.GetValue(script) == null)
				f.SetValue(script, Part(f.Name, type));
		}
	}

	static object Part(string name, Type type)
	{
		// A component field gets a new object, named after the field, holding that component, plus
		// an Image for UI controls through Make.
		if (type != typeof(GameObject)) return Make(name, null, type).GetComponent(type);
		var go = Make(name, null);
		// The object is inactive, so GameObject.Find and tag searches skip it until a script
		// activates it.
		go.SetActive(false);
		return go;
	}
}
