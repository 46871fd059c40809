/*
 * Loads scene 0, the PowerTones screen, and drives its buttons, toggles, dropdowns, keys and
 * swipes. It checks the leftear and rightear frequencies, source volumes, UI state and saved
 * prefs. The checks cover chakras, the tone modes, brainwave and custom offsets, mute, the tuner
 * and sweeper, settings, panels, the hub, the cymascope and level loading. Tests run one at a time
 * because they share Host's scene and the scripts' static fields, which Game.Load resets.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ToneTests
{
	static double Left => Get<Z_ToneGenerator>("leftear").frequency;
	static double Right => Get<Z_ToneGenerator>("rightear").frequency;
	static Z_PowerTones Zp => Get<Z_PowerTones>("PowerTones");

	/// <summary>
	/// Both ears must match to two decimal places.
	/// </summary>
	static void Ears(double left, double right)
	{
		Assert.Equal(left, Left, 2);
		Assert.Equal(right, Right, 2);
	}

	/// <summary>
	/// Turns a mode toggle on, then runs one frame so per-frame code sees the new mode.
	/// </summary>
	static void Mode(int toggle)
	{
		Get<Toggle>("togs" + toggle).isOn = true;
		Frames(1);
	}

	/// <summary>
	/// Fresh scene 0 with the first chakra clicked and two frames run, so its tones are playing.
	/// </summary>
	static void PlayFirstChakra()
	{
		Load(0);
		Click("chakraButtons0");
		Frames(2);
	}

	[Fact]
	public void First_launch_saves_the_defaults_and_the_next_restores_them()
	{
		Load(0);
		Assert.True(Host.Find("IntroPanel").activeSelf);
		Assert.True(PlayerPrefs.HasKey("init"));
		Assert.Equal(7.83f, PlayerPrefs.GetFloat("binaural_offset"));
		// A first launch saves these defaults itself; Load has just deleted all prefs.
		Assert.Equal(new[] { 0, 1, 1, 0 }, new[] { "swap_sides", "tone_metronome", "tone_music", "VR Mode" }.Select(PlayerPrefs.GetInt));
		// The default chakra map order, which the reset test expects as well.
		Assert.Equal(new[] { 0, 3, 4, 1, 5, 6, 2 }, Enumerable.Range(0, 7).Select(i => PlayerPrefs.GetInt("Chakra " + i)));
		Get<Toggle>("swapStereoToggle").isOn = true;
		Get<Toggle>("metroToneToggle").isOn = false;

		Load(0, keepPrefs: true);
		// A launch with prefs kept skips the intro panel and restores the toggles set in the
		// previous run.
		Assert.False(Host.Find("IntroPanel").activeSelf);
		Assert.True(Get<Toggle>("swapStereoToggle").isOn);
		Assert.False(Get<Toggle>("metroToneToggle").isOn);
		Assert.True(Get<Toggle>("musicToneToggle").isOn);
		Assert.False(Z_PowerTones.toneWithMetronome);
		Assert.Equal(7.83f, Z_PowerTones_GUI.customHZValue);
	}

	[Fact]
	public void A_chakra_button_plays_its_binaural_pair()
	{
		PlayFirstChakra();
		// The pair differs by 6.07 Hz, the same speed the pulse animation uses in pulse mode.
		Ears(194.18, 200.25);
		Assert.Equal("Binaural", Get<Text>("modeIndicator").text);
		Assert.Equal(Host.Find("Sheshuna").transform, Host.Find("lotus3").transform.parent);
		// The single lotus marker moves under Sheshuna to the clicked button's position.
		Assert.Equal(Host.Find("chakraButtons0").transform.position, Host.Find("lotus3").transform.position);
		Assert.Equal(new[] { true, false, false, false, false, false, false }, Enumerable.Range(0, 7).Select(i => Host.Find("chakraHelpers" + i).activeSelf));
		Assert.Equal(Z_Chakras.Chakras.Muladhara.color, Get<Image>("tonalModeBar").color);
		Frames(4);
		var left = Output("leftear", 0);
		Assert.Equal(194.18, Frequency(left), 0);
		// The left ear peaks at 0.3 on channel 0 only; the right ear plays only on channel 1.
		Assert.Equal(0.3, left.Max(), 2);
		Assert.All(Output("leftear", 1), s => Assert.Equal(0, s));
		Assert.Equal(200.25, Frequency(Output("rightear", 1)), 0);
		Assert.All(Output("rightear", 0), s => Assert.Equal(0, s));
		// sineValue, sampled over five frames, stays within 0 to 0.6 and changes between frames.
		var sines = Enumerable.Range(0, 5).Select(_ => { Frames(1); return Z_PowerTones.sineValue; }).ToList();
		Assert.All(sines, v => Assert.InRange(v, 0, 0.6));
		Assert.True(sines.Distinct().Count() > 1);
	}

	[Fact]
	public void Tone_modes_pulse_pure_metronome_and_music()
	{
		PlayFirstChakra();
		var ani = Get<Animation>("leftear");
		Mode(1);
		Assert.Equal("Pulse", Get<Text>("modeIndicator").text);
		Ears(194.18, 194.18);
		Assert.True(ani.isPlaying);
		// Pulse mode plays the carrier in both ears and pulses the volume at the 6.07 Hz beat.
		Assert.Equal(6.07, ani["VolumePulsar"].speed, 2);

		Mode(2);
		Assert.Equal("Pure", Get<Text>("modeIndicator").text);
		Ears(194.18, 194.18);
		Assert.False(ani.isPlaying);

		Mode(3);
		var ticks = Get<AudioSource>("metronome").oneShots;
		Frames(600);
		// Metronome mode ticks 14 to 16 times in 600 frames.
		Assert.InRange(ticks.Count, 14, 16);
		// 91 / 64 = 1.421875.
		Assert.Equal(91 / 64f, ani["VolumePulsar"].speed, 4);

		Mode(4);
		var looper = Get<AudioSource>("looper");
		// Music mode loops the clip named after the current chakra at pitch 1, with both ears at
		// 0.3.
		Assert.Equal(("Music", "Muladhara", 1f), (Get<Text>("modeIndicator").text, looper.clip.name, looper.pitch));
		Assert.True(looper.isPlaying);
		Assert.Equal((0.3f, 0.3f), (Get<AudioSource>("leftear").volume, Get<AudioSource>("rightear").volume));

		Get<Toggle>("musicToneToggle").isOn = false;
		Click("chakraButtons0");
		Frames(1);
		// With the music tone switched off, a chakra played in music mode leaves both ears at 0.
		Ears(0, 0);
	}

	[Fact]
	public void Brainwave_selector_and_custom_hz()
	{
		PlayFirstChakra();
		var selector = Get<Dropdown>("BwaveSelector");
		selector.value = 1;
		Frames(2);
		// Brainwave 1 puts the right ear 24.27 Hz above 194.18; brainwave 3 puts it 1.52 Hz above.
		Assert.Equal(218.45, Right, 2);
		selector.value = 3;
		Frames(2);
		Assert.Equal(195.70, Right, 2);

		selector.value = 7;
		Frames(2);
		Assert.True(Host.Find("customHzInput").activeSelf);
		var input = Get<InputField>("customHzInput");
		input.text = "abc";
		Zp.GetComponent<Z_PowerTones_GUI>().SavePlayerPrefs(true);
		Frames(2);
		// Unparsable text gives no offset, so both ears play 194.18, and the saved 7.83 is kept.
		Assert.Equal(194.18, Right, 2);
		Assert.Equal(7.83f, PlayerPrefs.GetFloat("binaural_offset"));

		input.text = "10";
		Zp.GetComponent<Z_PowerTones_GUI>().SavePlayerPrefs(true);
		Frames(2);
		// "10" gives 194.18 + 10 = 204.18, and 10 is saved.
		Assert.Equal(204.18, Right, 2);
		Assert.Equal(10f, PlayerPrefs.GetFloat("binaural_offset"));
	}

	[Fact]
	public void Mute_and_unmute_in_music_mode()
	{
		PlayFirstChakra();
		Mode(4);
		var button = Get<Image>("PausePlayButton");
		Zp.MuteTones(true);
		// Muting in music mode silences both ears and the looper and shows a red play sprite.
		Assert.Equal((0f, 0f, 0f), (Get<AudioSource>("leftear").volume, Get<AudioSource>("rightear").volume, Get<AudioSource>("looper").volume));
		Assert.Equal((Zp.PlaySprite, Color.red), (button.sprite, button.color));
		Zp.MuteTones(true);
		// Unmuting in music mode gives 0.15 for the ears and 1 for the looper, unlike the full
		// volume restored outside music mode.
		Assert.Equal((0.15f, 0.15f, 1f), (Get<AudioSource>("leftear").volume, Get<AudioSource>("rightear").volume, Get<AudioSource>("looper").volume));
		Assert.Equal(Zp.PauseSprite, button.sprite);
	}

	[Fact]
	public void Tapping_the_lotus_stops_everything()
	{
		PlayFirstChakra();
		Mode(4);
		Click("lotus3");
		Ears(0, 0);
		Assert.Equal((0f, 0f), (Get<AudioSource>("leftear").volume, Get<AudioSource>("rightear").volume));
		Assert.False(Get<AudioSource>("looper").isPlaying);
		Assert.Equal("none", Z_PowerTones_GUI.currentChakra.name);
		Assert.All(Enumerable.Range(0, 7), i => Assert.False(Host.Find("chakraHelpers" + i).activeSelf));
		Assert.Null(Host.Find("lotus3"));
		// The lotus tap stops the tones, the looper, the helpers, the marker and the cymascope,
		// and sets the chakra to "none".
		Assert.False(Z_Cymascope.Active);
	}

	[Fact]
	public void The_tuner_plays_the_seven_chakras_then_fades_and_stops()
	{
		Load(0);
		Click("TunerPanelButton");
		Click("TunerPanelButton");
		Click("TunerPanelButton");
		// The panel button toggles: after three clicks the panel is open.
		Assert.True(Host.Find("TunerPanel").activeSelf);
		// With interval 1, each chakra step lasts 60 frames here.
		Get<InputField>("TunerInterval").text = "1";
		var started = Log(() => { Click("TunerStartButton"); Frames(1); });
		Assert.Single(started.Split('\n'), line => line.Contains("Starting Muladhra"));
		Assert.False(Host.Find("TunerPanel").activeSelf);
		// The left-ear tones of chakraButtons0 to 6, in the order the tuner plays them.
		double[] tones = { 194.18, 210.42, 126.22, 136.1, 141.27, 221.23, 172.06 };
		for (int i = 0; i < 7; i++)
		{
			if (i > 0) Frames(60);
			Assert.Equal(tones[i], Left, 2);
			Assert.Equal(Host.Find("chakraButtons" + i).transform.position, Host.Find("lotus3").transform.position);
		}
		Frames(60);
		// After the seventh step the looper fades, then the tone falls below 172 Hz and finally
		// stops.
		Assert.InRange(Get<AudioSource>("looper").volume, 0.01f, 0.95f);
		Frames(90);
		Assert.InRange(Left, 1, 172);
		Frames(300);
		Ears(0, 0);
		Assert.Equal("none", Z_PowerTones_GUI.currentChakra.name);
		Assert.Null(Host.Find("lotus3"));
		Click("TunerPanelButton");
		// Two more clicks open the closed panel and close it again.
		Click("TunerPanelButton");
		Assert.False(Host.Find("TunerPanel").activeSelf);
	}

	[Fact]
	public void The_sweeper_moves_the_beat_from_gamma_to_theta()
	{
		Load(0);
		Click("SweeperButton");
		Assert.True(Host.Find("SweeperPanel").activeSelf);
		Get<Dropdown>("ChakraKeyDrop").value = 2;
		Get<Dropdown>("PulseOrBinauralDrop").value = 1;
		Get<Dropdown>("startBrainWaveDrop").value = 2;
		Get<Dropdown>("endBrainWaveDrop").value = 4;
		Click("StartSweepButton");
		Frames(2);
		Assert.Equal(126.22, Left, 2);
		// Start key 2 gives a 126.22 Hz carrier, and the start brainwave sets a 60 Hz right-ear
		// offset.
		Assert.Equal(60, Right - Left, 0);
		Frames(150);
		// 150 frames in, the offset has fallen to 34 Hz; 160 frames later the sweep ends on Theta
		// and closes its panel.
		Assert.Equal(34, Right - Left, 0);
		Assert.True(Z_PowerTones.SweeperOn);
		Frames(160);
		Assert.False(Z_PowerTones.SweeperOn);
		Assert.Equal("Theta", Zp.currentBrainwave.name);
		Assert.False(Host.Find("SweeperPanel").activeSelf);

		Click("SweeperButton");
		Click("StopSweepButton");
		Assert.False(Host.Find("SweeperPanel").activeSelf);
		Get<InputField>("sweeperCycles").text = "";
		Get<Dropdown>("ChakraKeyDrop").value = 0;
		// The empty cycle count throws FormatException; UnityEvent logs it, and Log captures the
		// logged exception.
		Assert.Contains("FormatException", Log(() => Click("StartSweepButton")));
		Frames(2);
		Assert.False(Z_PowerTones.SweeperOn);
		// The failed start leaves the previous sweep's chakra, Manipura, current.
		Assert.Equal("Manipura", Z_PowerTones_GUI.currentChakra.name);

		// Stopped mid-cycle by a chakra, the lotus or StopThisRoutine, the sweep leaves the
		// brainwave offset in force, and the metronome still ticks.
		Get<InputField>("sweeperCycles").text = "2";
		Click("StartSweepButton");
		Frames(60);
		Click("chakraButtons0");
		Frames(2);
		Assert.Equal(Z_PowerTones.globalFrequencyOffset, Right - Left, 2);
		Click("StartSweepButton");
		Frames(60);
		Click("lotus3");
		Assert.False(Z_PowerTones.SweeperOn);
		Click("StartSweepButton");
		Frames(60);
		Zp.StopThisRoutine("Sweep");
		Frames(2);
		Assert.Equal(Z_PowerTones.globalFrequencyOffset, Right - Left, 2);
		Mode(3);
		Frames(300);
		Assert.False(Z_PowerTones.SweeperOn);
		Assert.NotEmpty(Get<AudioSource>("metronome").oneShots);
	}

	[Fact]
	public void Settings_save_reset_swap_sweep_speed_and_tone_switches()
	{
		Load(0);
		Click("SavePrefs");
		Assert.Equal(7.83f, PlayerPrefs.GetFloat("binaural_offset"));
		Get<InputField>("customHzInput").text = "9.5";
		Zp.GetComponent<Z_PowerTones_GUI>().SavePlayerPrefs(true);
		Get<Dropdown>("Chakra_Map_0").value = 7;
		Click("SavePrefs");
		Frames(1);
		// Mapping chakra 0 to entry 7 makes it Mars once saved, so its button then plays 144.72
		// Hz.
		Assert.Equal("Mars", Z_Chakras.Chakras.CustomChakraMap[0].name);
		Assert.Equal(7, PlayerPrefs.GetInt("Chakra 0"));
		Assert.Equal(9.5f, PlayerPrefs.GetFloat("binaural_offset"));
		Assert.Equal("Mars", Get<Text>("chakraPlanets0").text);
		Click("chakraButtons0");
		Assert.Equal(144.72, Left, 2);

		Click("ResetButton");
		// Reset restores the default map, the 7.83 offset and the toggles shown here.
		Assert.Equal(new[] { 0, 3, 4, 1, 5, 6, 2 }, Enumerable.Range(0, 7).Select(i => Get<Dropdown>("Chakra_Map_" + i).value));
		Frames(1);
		Assert.Equal("Muladhara", Z_Chakras.Chakras.CustomChakraMap[0].name);
		Assert.Equal("Earth Day", Get<Text>("chakraPlanets0").text);
		Assert.Equal(7.83f, PlayerPrefs.GetFloat("binaural_offset"));
		Assert.Equal("7.83", Get<InputField>("Binaural_Offset").text);
		Assert.Equal((true, true, false), (Get<Toggle>("metroToneToggle").isOn, Get<Toggle>("musicToneToggle").isOn, Get<Toggle>("swapStereoToggle").isOn));

		Get<Toggle>("swapStereoToggle").isOn = true;
		// The swap toggle writes its pref at once.
		Assert.Equal(1, PlayerPrefs.GetInt("swap_sides"));
		Click("chakraButtons1");
		Frames(2);
		// Swapped, the offset goes on the left ear: 210.42 + 210.42 / 32 = 210.42 + 6.575625 ≈
		// 217.00.
		Ears(210.42 + 210.42 / 32, 210.42);

		Get<Slider>("SweepSpeed").value = 2.5f;
		// A sweep speed of 2.5 gives a multiplier of 2.
		Assert.Equal(2, Z_PowerTones_GUI.sweepSpeedMult);

		Get<Toggle>("metroToneToggle").isOn = false;
		Assert.Equal(0, PlayerPrefs.GetInt("tone_metronome"));
		Mode(3);
		// With the metronome tone off, metronome mode leaves both ears silent.
		Ears(0, 0);
	}

	[Fact]
	public void Panels_links_vr_mode_and_quit()
	{
		Load(0);
		var gui = Zp.GetComponent<Z_PowerTones_GUI>();
		// Repeated true calls toggle each panel; passing false closes it.
		gui.HelpPanelToggle(true);
		Assert.All(gui.chakraHelpersGlobal, g => Assert.True(g.activeSelf));
		gui.HelpPanelToggle(true);
		Assert.All(gui.chakraHelpersGlobal, g => Assert.False(g.activeSelf));
		gui.ActivateSettingsPanel(true);
		Assert.True(gui.settingsPanel.activeSelf);
		gui.ActivateSettingsPanel(true);
		Assert.False(gui.settingsPanel.activeSelf);
		gui.ActivateSettingsPanel(true);
		gui.ActivateSettingsPanel(false);
		Assert.False(gui.settingsPanel.activeSelf);
		gui.ActivateQuitPanel(true);
		Assert.True(gui.quitPanel.activeSelf);
		gui.ActivateQuitPanel(false);
		Assert.False(gui.quitPanel.activeSelf);
		gui.ActivatePanel(gui.infoPanel);
		Assert.True(gui.infoPanel.activeSelf);
		gui.ActivatePanel(gui.infoPanel);
		Assert.False(gui.infoPanel.activeSelf);
		gui.MakeActive(gui.helpPanel);
		Assert.True(gui.helpPanel.activeSelf);
		gui.MakeInactive(gui.helpPanel);
		Assert.False(gui.helpPanel.activeSelf);
		// OpenURL logs the url it is given.
		Assert.Contains("https://example.org/chakras", Log(() => gui.GoToWebSite("https://example.org/chakras")));
		Get<Toggle>("vrmode").isOn = true;
		gui.VRToggle(1);
		Assert.Equal(1, PlayerPrefs.GetInt("VR Mode"));
		// Host.quit is cleared before and after so other tests start with it false.
		Host.quit = false;
		gui.QuitAll(true);
		Assert.True(Host.quit);
		Host.quit = false;
	}

	[Fact]
	public void Octave_keys_and_vertical_swipes()
	{
		PlayFirstChakra();
		PressKey("up");
		Frames(2);
		// The up key doubles both ears, 194.18 to 388.36 and 200.25 to 400.50, so the beat doubles
		// to 12.14.
		Ears(388.36, 400.50);
		PressKey("down");
		Ears(194.18, 200.25);

		Swipe(400, 300, 400, 500);
		// An upward swipe (screen y grows upward) also doubles and sets beatdiv 2; a downward
		// swipe undoes it.
		Ears(388.36, 400.50);
		Assert.Equal(2, Z_PowerTones.beatdiv);
		Swipe(400, 500, 400, 300);
		Assert.Equal(194.18, Left, 2);
		Assert.Equal(1, Z_PowerTones.beatdiv);
	}

	[Fact]
	public void The_hub_turns_a_seventh_by_keys_and_horizontal_swipes()
	{
		Load(0);
		var hub = Host.Find("hub").transform;
		PressKey("d");
		Frames(30);
		// One key turns the hub a seventh of a turn, 360 / 7 ≈ 51.43 degrees, within 30 frames.
		Assert.Equal(51.43f, hub.localEulerAngles.y, 2);
		PressKey("a");
		Frames(30);
		Assert.Equal(0, hub.localEulerAngles.y, 2);
		Swipe(300, 300, 500, 300);
		Frames(30);
		// A left-to-right swipe turns the hub the other way, to -51.43.
		Assert.Equal(-51.43f, hub.localEulerAngles.y, 2);
	}

	[Fact]
	public void The_cymascope_follows_the_tone_and_stops_with_it()
	{
		PlayFirstChakra();
		var cymascope = Get<Z_Cymascope>("Cymascope");
		var particles = cymascope.cymascope;
		cymascope.sizeMult = 2;
		cymascope.alphaMult = 3;
		cymascope.rateMult = 4;
		// Waits up to six frames for sineVal to leave 0.
		for (int i = 0; i < 6 && cymascope.sineVal == 0; i++) Frames(1);
		Assert.True(particles.isPlaying);
		Assert.NotEqual(0, cymascope.sineVal);
		var color = Z_Chakras.Chakras.Muladhara.color;
		// Particle alpha, size and rate are sineVal times the alpha, size and rate multipliers: 3,
		// 2 and 4.
		Assert.Equal(new Color(color.r, color.g, color.b, cymascope.sineVal * 3), particles.startColor);
		Assert.Equal(cymascope.sineVal * 2, particles.startSize);
		Assert.Equal(cymascope.sineVal * 4, particles.emission.rate.constant);

		Click("lotus3");
		Frames(1);
		Assert.False(particles.isPlaying);
		cymascope.doShake = true;
		Host.HoldTilt(new Vector3(1, 2, 3));
		Frames(1);
		Host.HoldTilt(Vector3.zero);
		// After the tone stops, a shake frame puts the particles at the tilt vector and sets their
		// lifetime to 12.
		Assert.Equal(new Vector3(1, 2, 3), particles.transform.position);
		Assert.Equal(12, particles.startLifetime);
	}

	[Fact]
	public void Level_loading_and_the_vr_flag()
	{
		// Load logs the VR flag on a line of its own: 0 by default, 1 once "VR Mode" is saved as
		// 1.
		Assert.Contains("\n0\n", "\n" + Log(() => Load(0)));
		PlayerPrefs.SetInt("VR Mode", 1);
		Assert.Contains("\n1\n", "\n" + Log(() => Load(0, keepPrefs: true)));
		var loader = Get<Z_LoadLevel>("LevelLoader");
		loader.VREnable(false);
		Assert.False(Z_LoadLevel.vr);
		loader.VREnable(true);
		Assert.True(Z_LoadLevel.vr);
		loader.LoadLevel(1);
		Assert.NotNull(Host.Find("CBVR"));
		// LoadLevel(1) replaces the scene: the sphere's CBVR exists and PowerTones is gone.
		Assert.Null(Host.Find("PowerTones"));
	}

	[Fact]
	public void BWaveCalc_halves_the_tone_or_in_metronome_mode_the_beat_until_under_the_range_max()
	{
		PlayFirstChakra();
		Get<Dropdown>("BwaveSelector").value = 6;
		Frames(2);
		// Brainwave 6 leaves the right ear at 388.36, twice the left.
		Ears(194.18, 388.36);
		Get<Dropdown>("BwaveSelector").value = 0;
		Mode(3);
		Frames(1);
		// 11.375 is 91 halved three times: 45.5, 22.75, 11.375.
		Assert.Equal(11.375f, Z_PowerTones.globalFrequencyOffset);
	}

	[Fact]
	public void DetectSweep_moves_the_right_ear_only_on_the_chakra_tone_in_binaural_or_with_the_left_in_pure()
	{
		PlayFirstChakra();
		Get<Z_ToneGenerator>("leftear").frequency = 300;
		Frames(2);
		// In binaural mode, a left ear moved off the chakra tone leaves the right ear where it
		// was.
		Ears(300, 200.25);
		Mode(2);
		Get<Z_ToneGenerator>("leftear").frequency = 300;
		Frames(1);
		// In pure mode the right ear follows the left to 300 Hz.
		Ears(300, 300);
		Mode(1);
		Get<Z_ToneGenerator>("leftear").frequency = 250;
		Frames(1);
		// In pulse mode, a left ear at 250 Hz leaves the right ear at 194.18.
		Ears(250, 194.18);
	}

	[Fact]
	public void MuteTones_outside_music_mode_unmutes_to_full_volume()
	{
		PlayFirstChakra();
		Mode(2);
		Zp.MuteTones(true);
		Assert.Equal((0f, 0f, 0f), (Get<AudioSource>("leftear").volume, Get<AudioSource>("rightear").volume, Get<AudioSource>("looper").volume));
		Assert.Equal(Zp.PlaySprite, Get<Image>("PausePlayButton").sprite);
		Zp.MuteTones(true);
		// Outside music mode, unmuting sets all three sources to 1.
		Assert.Equal((1f, 1f, 1f), (Get<AudioSource>("leftear").volume, Get<AudioSource>("rightear").volume, Get<AudioSource>("looper").volume));
		Assert.Equal(Zp.PauseSprite, Get<Image>("PausePlayButton").sprite);
	}

	[Fact]
	public void Music_mode_plays_a_planet_on_its_chakra_loop()
	{
		Load(0);
		Get<Dropdown>("Chakra_Map_0").value = 7;
		Click("SavePrefs");
		Mode(4);
		Click("chakraButtons0");
		// Mars on chakra 0 plays the Manipura loop in music mode.
		Assert.Equal("Manipura", Get<AudioSource>("looper").clip.name);
	}

	[Fact]
	public void The_metronome_is_silent_while_no_chakra_plays()
	{
		Load(0);
		Mode(3);
		Frames(120);
		// With no chakra playing, 120 frames of metronome mode play no tick.
		Assert.Empty(Get<AudioSource>("metronome").oneShots);
	}

	[Fact]
	public void A_new_chakra_moves_the_single_lotus_marker()
	{
		PlayFirstChakra();
		Click("chakraButtons1");
		// A second chakra moves the one marker rather than adding another.
		Assert.Single(GameObject.FindGameObjectsWithTag("lotus3"));
		Assert.Equal(Host.Find("chakraButtons1").transform.position, Host.Find("lotus3").transform.position);
	}

	[Fact]
	public void A_pulse_sweep_pulses_both_ears_at_the_sweep_rate()
	{
		Load(0);
		Get<Dropdown>("startBrainWaveDrop").value = 2;
		Get<Dropdown>("endBrainWaveDrop").value = 4;
		Click("StartSweepButton");
		Frames(100);
		// The default sweep type switches to pulse mode, with a sweep speed multiplier of 2.
		Assert.True(Get<Toggle>("togs1").isOn);
		Assert.Equal(2, Z_PowerTones_GUI.sweepSpeedMult);
		Ears(194.18, 194.18);
		Assert.InRange(Z_PowerTones.SweeperFrequency, 50, 53);
		// The pulse animation runs at the current sweep frequency.
		Assert.Equal(Z_PowerTones.SweeperFrequency, Get<Animation>("leftear")["VolumePulsar"].speed);
	}

	[Fact]
	public void Swipes_too_slow_or_too_short_change_nothing()
	{
		PlayFirstChakra();
		Host.PressTouch(new Vector2(400, 300), TouchPhase.Began);
		// Forty frames between touch start and move makes the first swipe too slow.
		Frames(40);
		Host.PressTouch(new Vector2(400, 500), TouchPhase.Moved);
		Frames(1);
		// A 10-pixel move is too short to count.
		Swipe(400, 300, 400, 310);
		Ears(194.18, 200.25);
		Assert.Equal(1, Z_PowerTones.beatdiv);
	}

	[Fact]
	public void The_hub_takes_no_new_turn_until_the_last_ends()
	{
		Load(0);
		PressKey("d");
		PressKey("d");
		Frames(30);
		// The second key press during a turn is ignored, so the hub ends one seventh round.
		Assert.Equal(51.43f, Host.Find("hub").transform.localEulerAngles.y, 2);
	}

	/// <summary>
	/// Runs one frame so the pressed key is read.
	/// </summary>
	static void PressKey(string key)
	{
		Host.PressKey(key);
		Frames(1);
	}

	/// <summary>
	/// Touch begins at the start point, one frame runs, then the touch moves to the end point and
	/// one more frame runs.
	/// </summary>
	static void Swipe(float x0, float y0, float x1, float y1)
	{
		Host.PressTouch(new Vector2(x0, y0), TouchPhase.Began);
		Frames(1);
		Host.PressTouch(new Vector2(x1, y1), TouchPhase.Moved);
		Frames(1);
	}
}
