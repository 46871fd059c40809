/*
 * Loads scene 2 and drives Z_BinauralGenerator directly. It checks the leftear and rightear
 * Z_ToneGenerator frequencies, the source volumes, the output channels and the mono image colour.
 * Mirroring, swapping and monaural are each applied and then undone, to show the earlier state
 * comes back.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class BinauralTests
{
	static Z_ToneGenerator LeftTone => Get<Z_ToneGenerator>("leftear");
	static Z_ToneGenerator RightTone => Get<Z_ToneGenerator>("rightear");
	static Z_BinauralGenerator Generator => Get<Z_BinauralGenerator>("BinauralGenerator");

	static void Pair(double left, double right)
	{
		// Both frequencies must match to two decimal places.
		Assert.Equal(left, LeftTone.frequency, 2);
		Assert.Equal(right, RightTone.frequency, 2);
	}

	[Fact]
	public void Presets_set_the_carrier_and_its_offset()
	{
		Load(2);
		Generator.MakeATone(0);
		// Preset 0 puts the right ear 91 Hz above the 194.18 Hz carrier.
		Pair(194.18, 285.18);
		Generator.MakeATone(12);
		Pair(140.25, 205.95);
		Generator.GainControl(0.5f);
		Generator.MakeATone(13);
		Pair(140.25, 205.95);
		// The gain set before preset 13 does not carry over: after the preset both sources are at
		// volume 1.
		Assert.Equal((1f, 1f), (Get<AudioSource>("leftear").volume, Get<AudioSource>("rightear").volume));
		Generator.MakeChakra(2);
		Pair(210.42, 308.42);
		Generator.MakeChakra(0);
		Pair(136.1, 199.9);
		Generator.AllTones(Z_BinauralGenerator.OctaveSet.Mars, true, false);
		Pair(144.72, 144.72);
	}

	[Fact]
	public void Mirror_swap_and_mono_go_there_and_back()
	{
		Load(2);
		Generator.MakeATone(0);
		Generator.MultFreq(0);
		// Mirroring moves the offset below the carrier, 194.18 - 91 = 103.18, and a second call
		// puts it back above.
		Pair(194.18, 103.18);
		Generator.MultFreq(0);
		Pair(194.18, 285.18);

		Generator.SwapSides(0);
		Frames(6);
		// With sides swapped, the leftear source plays 194.18 Hz on channel 1 only, and rightear
		// plays 285.18 Hz on channel 0.
		Assert.Equal(194.18, Frequency(Output("leftear", 1)), 0);
		Assert.All(Output("leftear", 0), s => Assert.Equal(0, s));
		Assert.Equal(285.18, Frequency(Output("rightear", 0)), 0);
		Generator.SwapSides(0);
		Assert.Equal((false, true), (LeftTone.right, RightTone.right));

		var image = Get<Image>("mono");
		Generator.ToggleMonaural(true);
		// Monaural gives the right ear the left tone and turns the image white; the second toggle
		// restores 285.18 Hz and green.
		Pair(194.18, 194.18);
		Assert.Equal(Color.white, image.color);
		Generator.ToggleMonaural(true);
		Pair(194.18, 285.18);
		Assert.Equal(Color.green, image.color);
	}

	[Fact]
	public void Gain_sliders_and_ramps()
	{
		Load(2);
		Generator.GainControl(0.5f);
		Assert.Equal((0.5f, 0.5f), (Get<AudioSource>("leftear").volume, Get<AudioSource>("rightear").volume));
		Get<Slider>("LeftGain").value = 0.4f;
		Get<Slider>("RightGain").value = 0.2f;
		Frames(1);
		Assert.Equal(0.4, LeftTone.gain, 6);
		Assert.Equal(0.2, RightTone.gain, 6);

		Generator.MakeATone(0);
		Generator.RampUp(true);
		Frames(100);
		Assert.True(LeftTone.gain < 0.4 && LeftTone.frequency > 194.18);
		// During the upward ramp the right-to-left ratio stays 285.18 / 194.18, about 1.4686.
		Assert.Equal(285.18 / 194.18, RightTone.frequency / LeftTone.frequency, 6);
		Frames(1200);
		// The ramp holds between 1500 and 1503 Hz, and is still there ten frames later.
		Assert.InRange(LeftTone.frequency, 1500, 1503);
		Frames(10);
		Assert.InRange(LeftTone.frequency, 1500, 1503);

		Generator.MakeATone(0);
		Generator.RampUp(false);
		Frames(3300);
		Assert.InRange(LeftTone.frequency, 9.98, 10);

		LeftTone.frequency = 0;
		Generator.RampUp(true);
		Frames(10);
		// A 0 Hz tone stays at 0 under a ramp.
		Assert.Equal(0, LeftTone.frequency);
	}

	[Fact]
	public void A_mirrored_offset_carries_over_to_the_next_preset()
	{
		Load(2);
		Generator.MakeATone(0);
		Generator.MultFreq(0);
		Generator.MakeATone(1);
		// The mirrored state survives the preset change: preset 1 puts its 63.8 Hz offset below
		// 136.1, which gives 72.3.
		Pair(136.1, 136.1 - 63.8);
	}

	[Fact]
	public void Mono_on_swapped_sides_copies_the_left_ear_tone_and_leaves_unswapped()
	{
		Load(2);
		Generator.MakeATone(0);
		Generator.SwapSides(0);
		Generator.ToggleMonaural(true);
		// With sides swapped, the rightear tone of 285.18 Hz is the one on the left channel, and
		// monaural copies it to both generators.
		Pair(285.18, 285.18);
		Generator.ToggleMonaural(true);
		Pair(194.18, 285.18);
		Assert.Equal((false, true), (LeftTone.right, RightTone.right));
	}
}
