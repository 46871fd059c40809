// Stand-in for the Unity engine's audio (clips, sources, the mixing step, spectrum), WWW file loads
// and legacy Animation. A plain stand-in written for these scripts: no sound device, the output is kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum AudioType { AUDIOQUEUE }

	public enum FFTWindow { Blackman }

	public class AudioClip : Object
	{
		public delegate void PCMReaderCallback(float[] data);
		public delegate void PCMSetPositionCallback(int position);

		internal int samples, channels, frequency;
		internal float[] data;
		internal PCMReaderCallback reader;
		internal PCMSetPositionCallback setPosition;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream, PCMReaderCallback pcmreadercallback, PCMSetPositionCallback pcmsetpositioncallback)
		{
			var clip = new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, setPosition = pcmsetpositioncallback };
			if (stream)
			{
				clip.reader = pcmreadercallback;
				return clip;
			}
			// Not streamed: the reader fills all the samples now, in blocks, and they are kept.
			clip.data = new float[lengthSamples * channels];
			for (int done = 0; pcmreadercallback != null && done < clip.data.Length; done += 4096)
			{
				var block = new float[Math.Min(4096, clip.data.Length - done)];
				pcmreadercallback(block);
				block.CopyTo(clip.data, done);
			}
			return clip;
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream, PCMReaderCallback pcmreadercallback, PCMSetPositionCallback pcmsetpositioncallback) =>
			Create(name, lengthSamples, channels, frequency, stream, pcmreadercallback, pcmsetpositioncallback);
	}

	public class AudioSource : Component
	{
		/// <summary>
		/// The mix runs once per frame for 735 stereo frames (44100 / 60), tying audio to a fixed
		/// 60 frames a second; Unity mixes on its own audio thread.
		/// </summary>
		const int FramesPerStep = 735, Kept = 4096;
		float vol = 1;
		int position;
		readonly float[][] output = { new float[Kept], new float[Kept] };

		public AudioClip clip { get; set; }
		public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
		public float pitch { get; set; } = 1;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }

		/// <summary>Host side: every clip PlayOneShot was given, in order.</summary>
		public readonly List<AudioClip> oneShots = new List<AudioClip>();

		public void Play()
		{
			if (clip == null) return;
			position = 0;
			isPlaying = true;
			if (clip.reader != null) clip.setPosition?.Invoke(0);
		}

		public void Stop() => isPlaying = false;

		/// <summary>
		/// The clip is only recorded and never mixed into the output, whereas Unity plays it over
		/// the source's current sound.
		/// </summary>
		public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);

		// The latest output of that channel.
		public void GetOutputData(float[] samples, int channel) =>
			Array.Copy(output[channel], Kept - samples.Length, samples, 0, samples.Length);

		// numSamples magnitudes from 0 to 22050 Hz, from the channel's last 2 x numSamples samples.
		public float[] GetSpectrumData(int numSamples, int channel, FFTWindow window)
		{
			int n = numSamples * 2;
			var re = new double[n];
			var im = new double[n];
			double sum = 0;
			for (int i = 0; i < n; i++)
			{
				double w = 0.42 - 0.5 * Math.Cos(2 * Math.PI * i / (n - 1)) + 0.08 * Math.Cos(4 * Math.PI * i / (n - 1));
				re[i] = output[channel][Kept - n + i] * w;
				sum += w;
			}
			Fft(re, im);
			return Enumerable.Range(0, numSamples).Select(k => (float)(Math.Sqrt(re[k] * re[k] + im[k] * im[k]) / sum)).ToArray();
		}

		static void Fft(double[] re, double[] im)
		{
			int n = re.Length;
			for (int i = 1, j = 0; i < n; i++)
			{
				int bit = n >> 1;
				for (; (j & bit) != 0; bit >>= 1) j ^= bit;
				j ^= bit;
				if (i < j) { (re[i], re[j]) = (re[j], re[i]); (im[i], im[j]) = (im[j], im[i]); }
			}
			for (int len = 2; len <= n; len <<= 1)
			{
				double a = -2 * Math.PI / len;
				for (int i = 0; i < n; i += len)
				{
					for (int k = 0; k < len / 2; k++)
					{
						double cr = Math.Cos(a * k), ci = Math.Sin(a * k);
						int p = i + k, q = p + len / 2;
						double tr = re[q] * cr - im[q] * ci, ti = re[q] * ci + im[q] * cr;
						re[q] = re[p] - tr; im[q] = im[p] - ti;
						re[p] += tr; im[p] += ti;
					}
				}
			}
		}

		// One frame of output: the clip's samples, then the object's OnAudioFilterRead in order, then volume.
		internal void Mix()
		{
			var data = new float[FramesPerStep * 2];
			for (int f = 0; isPlaying && f < FramesPerStep;)
			{
				if (position >= clip.samples)
				{
					if (!loop) { isPlaying = false; break; }
					position = 0;
					clip.setPosition?.Invoke(0);
				}
				int count = Math.Min(FramesPerStep - f, clip.samples - position);
				var block = new float[count * clip.channels];
				if (clip.data != null) Array.Copy(clip.data, position * clip.channels, block, 0, block.Length);
				clip.reader?.Invoke(block);
				for (int i = 0; i < count; i++)
				{
					data[(f + i) * 2] = block[i * clip.channels];
					data[(f + i) * 2 + 1] = block[i * clip.channels + (clip.channels > 1 ? 1 : 0)];
				}
				f += count;
				position += count;
			}
			foreach (var c in gameObject.components.OfType<MonoBehaviour>()) Host.Send(c, "OnAudioFilterRead", data, 2);
			for (int ch = 0; ch < 2; ch++)
			{
				Array.Copy(output[ch], FramesPerStep, output[ch], 0, Kept - FramesPerStep);
				for (int i = 0; i < FramesPerStep; i++) output[ch][Kept - FramesPerStep + i] = data[i * 2 + ch] * vol;
			}
		}
	}

	public class WWW
	{
		readonly string path;
		public bool isDone { get; }

		// A file:// url reads the file at once.
		public WWW(string url)
		{
			path = url.Substring("file://".Length);
			isDone = File.Exists(path);
		}

		// 16-bit PCM WAV content gives its samples; other content a silent second (no codec here).
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
		{
			var bytes = File.ReadAllBytes(path);
			var clip = new AudioClip { name = Path.GetFileNameWithoutExtension(path), channels = 1, frequency = 44100, samples = 44100 };
			clip.data = new float[clip.samples];
			if (bytes.Length < 12 || Encoding.ASCII.GetString(bytes, 0, 4) != "RIFF" || Encoding.ASCII.GetString(bytes, 8, 4) != "WAVE") return clip;
			bool pcm16 = false;
			for (int at = 12; at + 8 <= bytes.Length;)
			{
				string id = Encoding.ASCII.GetString(bytes, at, 4);
				int size = Math.Min(BitConverter.ToInt32(bytes, at + 4), bytes.Length - at - 8);
				if (size < 0) break;
				if (id == "fmt ")
				{
					pcm16 = BitConverter.ToInt16(bytes, at + 8) == 1 && BitConverter.ToInt16(bytes, at + 22) == 16;
					clip.channels = BitConverter.ToInt16(bytes, at + 10);
					clip.frequency = BitConverter.ToInt32(bytes, at + 12);
				}
				else if (id == "data" && pcm16)
				{
					clip.data = new float[size / 2];
					for (int i = 0; i < clip.data.Length; i++) clip.data[i] = BitConverter.ToInt16(bytes, at + 8 + i * 2) / 32768f;
					clip.samples = clip.data.Length / clip.channels;
					return clip;
				}
				at += 8 + size + (size & 1);
			}
			clip.channels = 1;
			return clip;
		}
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	// The clips are art that we lack: states are made on first use.
	public class Animation : Component
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public bool isPlaying { get; private set; }
		public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
		/// <summary>
		/// Always returns true and plays no clip, whereas Unity returns false when there is no
		/// default clip.
		/// </summary>
		public bool Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}
}
