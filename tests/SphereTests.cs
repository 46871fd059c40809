/*
 * Loads scene 1 and checks the meditation sphere. It covers the beat spheres turning and the
 * strobe, particle colour and beat scales following the music spectrum. It also covers zooming,
 * the song file in persistentDataPath, gaze dwell clicks, thumbstick input, touch and mouse
 * picking, and HSVtoRGB. WriteSong gives the scene a song file with a known 440 Hz tone.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class SphereTests
{
	static string Song => Application.persistentDataPath + "/song.m4a";

	// A mono 16-bit WAV of a sine.
	static void WriteSong(double hz, int seconds)
	{
		// One second is 44100 samples of two bytes each, 88200 bytes, at amplitude 20000 out of
		// 32767.
		var pcm = Enumerable.Range(0, 44100 * seconds).SelectMany(i => BitConverter.GetBytes((short)(20000 * Math.Sin(2 * Math.PI * hz * i / 44100)))).ToArray();
		using var w = new BinaryWriter(File.Create(Song));
		// RIFF size is 36 header bytes after this field plus the data; each char array is written
		// as one byte per letter, and each int as four little-endian bytes.
		w.Write("RIFF".ToCharArray()); w.Write(36 + pcm.Length); w.Write("WAVEfmt ".ToCharArray());
		// fmt chunk of 16 bytes: PCM format 1, one channel, 44100 Hz, byte rate 44100 × 2 = 88200,
		// block align 2, 16 bits.
		w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(44100); w.Write(88200); w.Write((short)2); w.Write((short)16);
		w.Write("data".ToCharArray()); w.Write(pcm.Length); w.Write(pcm);
	}

	[Fact]
	public void The_sphere_turns_and_shows_the_music_spectrum()
	{
		Load(1);
		var zms = Get<Z_MeditationSphere>("MeditationSphere");
		var cc = Host.Find("beatSpheresCC0").transform;
		var cl = Host.Find("beatSpheresCL0").transform;
		float ccY = cc.localEulerAngles.y, clY = cl.localEulerAngles.y;
		Frames(1);
		// One frame turns the CC spheres +0.5 degrees and the CL spheres -0.5 degrees about y.
		Assert.Equal((ccY + 0.5f, clY - 0.5f), (cc.localEulerAngles.y, cl.localEulerAngles.y));

		Get<Z_VRToggle>("VRToggle").StartVR(true);
		Frames(10);
		// With VR started and no music, the strobe rests at 0.35 and the middle beat at scale 1.
		Assert.Equal(0.35f, zms.strobe.intensity);
		Assert.Equal(1, zms.MiddleBeats[1].transform.localScale.x);

		var music = Get<AudioSource>("iOSMusic");
		int at = 0;
		// A streaming clip filled with a 20 Hz sine; `at` counts samples across reads and is reset
		// by the position callback, so the energy falls in the lowest spectrum bin.
		music.clip = AudioClip.Create("low", 44100, 1, 44100, true, data => { foreach (int i in Enumerable.Range(0, data.Length)) data[i] = (float)Math.Sin(2 * Math.PI * 20 * at++ / 44100); }, p => at = p);
		music.Play();
		Frames(9);
		// Both spectra are read just before the frame whose update the assertions then check.
		var clip = music.GetSpectrumData(64, 0, FFTWindow.Blackman);
		var bands = music.GetSpectrumData(2048, 0, FFTWindow.Blackman);
		Frames(1);
		Assert.True(clip[0] > 0.05f);
		// Strobe intensity is the 0.35 base plus the lowest bin, and its colour is that bin used
		// as the hue.
		Assert.Equal(clip[0] + 0.35f, zms.strobe.intensity, 5);
		Assert.Equal(Z_MeditationSphere.HSVtoRGB(clip[0], 1, 1, 1f), zms.strobe.color);
		Assert.Equal(zms.strobe.color, zms.m_System.startColor);
		Assert.InRange(zms.MiddleBeats[1].transform.localScale.x, 0, 0.8f);
		// Middle beat 2 shrinks by twice bin 2, and top beat 1 by bin 1 itself.
		Assert.Equal(1 - bands[2] * 2, zms.MiddleBeats[2].transform.localScale.x, 5);
		Assert.Equal(1 - bands[1], zms.TopBeats[1].transform.localScale.x, 5);

		var cbvr = Host.Find("CBVR").transform;
		zms.ZoomToCenter(1);
		Assert.Equal(2.27f, cbvr.position.z, 4);
		zms.ZoomToCenter(-1);
		// Zooming out from 2.27 moves 1% of the way to 9: 2.27 + 6.73 × 0.01 = 2.3373, and zoom 0
		// leaves z there.
		Assert.Equal(2.27f + (9 - 2.27f) * 0.01f, cbvr.position.z, 4);
		zms.ZoomToCenter(0);
		Assert.Equal(2.27f + (9 - 2.27f) * 0.01f, cbvr.position.z, 4);
	}

	[Fact]
	public void The_song_in_documents_plays_once_at_start_and_again_on_StartVR()
	{
		File.Delete(Song);
		var log = Log(() => Load(1));
		// With no song file, loading logs that the song is missing, along with a musicManager
		// line.
		Assert.Contains("Unable to locate song.", log);
		Assert.Contains("musicManager", log);
		try
		{
			WriteSong(440, 1);
			Load(1);
			Frames(6);
			var music = Get<AudioSource>("iOSMusic");
			Assert.True(music.isPlaying);
			// The song plays once, as clip "song" without looping; after 66 frames it has stopped.
			Assert.Equal(("song", false), (music.clip.name, music.loop));
			Assert.Equal(440, Frequency(Output(null, 0, music)), 0);
			Frames(60);
			Assert.False(music.isPlaying);

			var vr = Get<Z_VRToggle>("VRToggle");
			vr.StartVR(false);
			Frames(1);
			// StartVR(false) neither replays the song nor turns on the visualiser; StartVR(true)
			// does both.
			Assert.False(music.isPlaying);
			Assert.False(Get<Z_MeditationSphere>("MeditationSphere").doViz);
			vr.StartVR(true);
			Frames(2);
			Assert.True(music.isPlaying);
			Assert.True(Get<Z_MeditationSphere>("MeditationSphere").doViz);
			Assert.Contains("clicked button", Log(() => vr.VREnabler(true)));
		}
		finally { File.Delete(Song); }
	}

	[Fact]
	public void A_dwelling_gaze_fills_the_reticle_and_clicks()
	{
		Load(1);
		var fill = Get<Image>("ReticleFill");
		Frames(100);
		// A 100-frame stare fills the reticle 60–80%, and the click comes within the next 50
		// frames.
		Assert.InRange(fill.fillAmount, 0.6f, 0.8f);
		Assert.Contains("Invoking Click with Event Handler", Log(() => Frames(50)));

		Host.Find("camera").transform.localEulerAngles = new Vector3(0, 45, 0);
		Frames(160);
		// Turned 45 degrees onto the VR mode toggle, the gaze switches it on within 160 frames.
		Assert.True(Get<Toggle>("VRModeToggle").isOn);
		Frames(20);
		Assert.True(fill.fillAmount > 0);
		Host.Find("camera").transform.localEulerAngles = new Vector3(0, 90, 0);
		Frames(1);
		// Looking away at 90 degrees empties the fill in a single frame.
		Assert.Equal(0, fill.fillAmount);
	}

	[Fact]
	public void Thumbstick_rotator_and_touches()
	{
		Load(1);
		var cbvr = Host.Find("CBVR").transform;
		Host.HoldAxis("Horizontal", 1);
		Frames(10);
		Host.HoldAxis("Horizontal", 0);
		// Ten frames of Horizontal at 1 move CBVR to z = 10.
		Assert.Equal(10, cbvr.position.z, 4);
		Host.HoldAxis("Vertical", 1);
		Frames(10);
		Host.HoldAxis("Vertical", 0);
		// Ten frames of Vertical at 1 turn CBVR to -10 degrees about y.
		Assert.Equal(-10, cbvr.localEulerAngles.y, 4);

		var rotator = Host.Find("Rotator").transform;
		float y = rotator.localEulerAngles.y;
		Frames(5);
		// The rotator adds rotates.y per frame, so five frames add five steps.
		Assert.Equal(y + 5 * Get<Z_Rotate>("Rotator").rotates.y, rotator.localEulerAngles.y);

		// x = 640 is the centre of the 1280-wide screen, and y = 235 is 125 px below the centre at
		// 360. With 60 degrees of view over 720 px, the ray dips about 0.2 per unit forward,
		// roughly 11 degrees, onto chakra0.
		Host.PressTouch(new Vector2(640, 235), TouchPhase.Began);
		Assert.Contains("touched chakra0", Log(() => Frames(1)));
		Host.PressMouse(new Vector3(640, 235, 0));
		// The leading "\n" lets Contains match a whole line, even when it is the log's first line.
		Assert.Contains("\nchakra 0\n", "\n" + Log(() => Frames(1)));
		Host.PressTouch(new Vector2(100, 700), TouchPhase.Began);
		// A touch near the top-left corner hits nothing tagged, so nothing is logged.
		Assert.DoesNotContain("touched", Log(() => Frames(1)));
	}

	[Fact]
	public void A_touch_answers_only_on_a_chakra_tag_while_a_click_prints_any_tag()
	{
		Load(1);
		Host.PressTouch(new Vector2(640, 360), TouchPhase.Began);
		Assert.DoesNotContain("touched", Log(() => Frames(1)));
		Host.PressMouse(new Vector3(640, 360, 0));
		// The screen centre hits an object whose tag prints as Untagged; a touch ignores it.
		Assert.Contains("\nUntagged\n", "\n" + Log(() => Frames(1)));
	}

	[Fact]
	public void HSVtoRGB_wraps_the_hue_and_gives_grey_without_saturation()
	{
		// Hue wraps by whole turns: 1.25 acts as 0.25, and -0.2 as 0.8.
		Assert.Equal(Z_MeditationSphere.HSVtoRGB(0.25f, 1, 1, 1), Z_MeditationSphere.HSVtoRGB(1.25f, 1, 1, 1));
		Assert.Equal(Z_MeditationSphere.HSVtoRGB(0.8f, 1, 1, 1), Z_MeditationSphere.HSVtoRGB(-0.2f, 1, 1, 1));
		// Saturation 0 gives grey at the value, 0.5, with the alpha passed through.
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.7f), Z_MeditationSphere.HSVtoRGB(0.3f, 0, 0.5f, 0.7f));
	}
}
