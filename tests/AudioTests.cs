/*
 * Loads scene 3 and checks the tones that Z_CreateAudioTest, Z_RythmicToneGenerator and the
 * OnAudioRead object produce, by reading the samples their AudioSources output. It then runs the
 * Z_Metronome coroutine and counts the one-shots it plays and the lines it logs. Frames(6) is run
 * after each change, before the output is read.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class AudioTests
{
	/// <summary>
	/// Reads 4096 channel-0 samples from the last AudioSource on the named object or its children.
	/// </summary>
	static float[] Heard(string name) => Output(null, 0, Host.Find(name).GetComponentsInChildren<AudioSource>().Last());

	[Fact]
	public void Generated_clips_are_heard_in_their_sources()
	{
		Load(3);
		Frames(6);
		var sine = Heard("CreateAudioTest");
		// Frequency times the rising zero crossings at 44100 samples a second, so the sine must
		// come out at 440 Hz within one hertz and peak at 0.8.
		Assert.Equal(440, Frequency(sine), 0);
		Assert.Equal(0.8, sine.Max(), 2);

		var test = Get<Z_CreateAudioTest>("CreateAudioTest");
		test.wave = Z_CreateAudioTest.waveType.Square;
		test.GenerateTones();
		Frames(6);
		// Every sample of the square wave must be +0.4 or -0.4 to five places.
		Assert.All(Heard("CreateAudioTest"), s => Assert.Equal(0.4f, System.Math.Abs(s), 5));
		test.wave = Z_CreateAudioTest.waveType.Sawtooth;
		test.GenerateTones();
		Frames(6);
		var saw = Heard("CreateAudioTest");
		Assert.Equal(0, saw.Min(), 2);
		Assert.Equal(0.4, saw.Max(), 2);
		test.wave = Z_CreateAudioTest.waveType.Noise;
		test.GenerateTones();
		Frames(6);
		Assert.All(Heard("CreateAudioTest"), s => Assert.InRange(s, 0, 0.8f));

		Get<Z_RythmicToneGenerator>("RythmicTone").GenerateRythmicTones(330, 120);
		Frames(6);
		Assert.Equal(330, Frequency(Heard("RythmicTone")), 0);

		var noise = Heard("OnAudioRead");
		Assert.All(noise, s => Assert.InRange(s, 0, 1));
		// More than 100 distinct values among 4096 samples shows that the OnAudioRead output is
		// not constant.
		Assert.True(noise.Distinct().Count() > 100);
	}

	[Fact]
	public void The_metronome_beats_at_its_bpm_until_stopped()
	{
		Load(3);
		var metronome = Get<Z_Metronome>("Metronome");
		metronome.StartCoroutine(metronome.Metronome(440, 120, true));
		string log = Log(() => Frames(300));
		var beats = Get<AudioSource>("Metronome").oneShots;
		// Ten one-shots play in 300 frames, yet only nine lines read exactly "metronome ", so one
		// beat sounds without that line.
		Assert.Equal(10, beats.Count);
		Assert.Equal(9, log.Split('\n').Count(l => l == "metronome "));
		Z_Metronome.runCO = false;
		// With runCO cleared, one more "metronome " line is logged in 120 frames, but no further
		// one-shot plays.
		Assert.Equal(1, Log(() => Frames(120)).Split('\n').Count(l => l == "metronome "));
		Assert.Equal(10, beats.Count);
	}
}
