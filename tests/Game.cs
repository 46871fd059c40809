// Test helper: loads a scene through example/'s builders as a fresh launch would, and reads the output.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Game
{
	// A fresh launch: the scripts' statics as at start and, unless kept, no saved prefs.
	public static void Load(int scene, bool keepPrefs = false)
	{
		foreach (var type in typeof(Z_PowerTones).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
			type.TypeInitializer?.Invoke(null, null);
		if (!keepPrefs) PlayerPrefs.DeleteAll();
		Scenes.Load(scene);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Host.Frame();
	}

	public static T Get<T>(string name) => Host.Find(name).GetComponent<T>();

	public static void Click(string name) => Get<Button>(name).onClick.Invoke();

	public static float[] Output(string name, int channel, AudioSource source = null)
	{
		var samples = new float[4096];
		(source ?? Get<AudioSource>(name)).GetOutputData(samples, channel);
		return samples;
	}

	// From the first to the last rising zero crossing, interpolated between samples.
	public static double Frequency(float[] s)
	{
		var rising = Enumerable.Range(1, s.Length - 1).Where(i => s[i - 1] < 0 && s[i] >= 0).Select(i => i - 1 + s[i - 1] / (double)(s[i - 1] - s[i])).ToList();
		return (rising.Count - 1) * 44100 / (rising.Last() - rising.First());
	}
}
