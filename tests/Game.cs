// Test helper: loads a scene through example/'s builders as a fresh launch would, and reads the output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Game
{
	static Dictionary<FieldInfo, object> atStart;

	// A fresh launch: the scripts' statics as at the first start and, unless kept, no saved prefs.
	public static void Load(int scene, bool keepPrefs = false)
	{
		atStart ??= typeof(Z_PowerTones).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
		foreach (var (field, value) in atStart) field.SetValue(null, value is Array array ? array.Clone() : value);
		if (!keepPrefs) PlayerPrefs.DeleteAll();
		Scenes.Load(scene);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Host.Frame();
	}

	public static T Get<T>(string name) => Host.Find(name).GetComponent<T>();

	public static void Click(string name) => Get<Button>(name).onClick.Invoke();

	// What the action printed, Debug.Log and logged exceptions included.
	public static string Log(Action action)
	{
		var console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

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
