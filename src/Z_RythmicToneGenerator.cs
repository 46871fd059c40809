/*
 * Synthesizes a tone procedurally: Start adds a looping AudioSource at volume 0.8.
 * GenerateRythmicTones then builds a streamed clip. Unity fills that clip through OnAudioRead,
 * which computes each sample from frequency, the selected wave and a running sample counter that
 * OnAudioSetPosition resets.
 */
using UnityEngine;

public class Z_RythmicToneGenerator : MonoBehaviour
{
	public float frequency;

	private AudioSource asource;

	public AudioClip[] tones = new AudioClip[1];

	public int sampleRate = 44100;

	public int position;

	public enum waveType
	{
		Sine,
		Sawtooth,
		Square,
		Noise
	};

	public waveType wave;

	public void Start(){
		asource = gameObject.AddComponent<AudioSource> ();
		asource.volume = .8f;
		asource.loop = true;
	}

	public void GenerateRythmicTones(float freq,float bpm){
		tones = new AudioClip[1];
		frequency = freq;
		// Two seconds of mono audio (88200 samples at 44100 Hz), streamed, so Unity calls
		// OnAudioRead for each buffer. asource must already exist, so Start has to have run first.
		tones [0] = AudioClip.Create ("Tone", sampleRate * 2, 1, sampleRate, false, OnAudioRead, OnAudioSetPosition);
		asource.clip = tones[0];
		asource.Play();
	}

	void OnAudioRead (float[] data)
	{
		for (int i = 0; i < data.Length; i++) {
			switch (wave) {
			case waveType.Sine:
				// Example: at 440 Hz, sample 44100 is one second in, after 440 full cycles.
				data [i] = Mathf.Sin (2 * Mathf.PI * frequency * position / sampleRate);
				break;
			case waveType.Sawtooth:
				data [i] = Mathf.PingPong (frequency * position / sampleRate, 0.5f);
				break;
			case waveType.Square:
				data [i] = (Mathf.Sign (Mathf.Sin (2 * Mathf.PI * frequency * position / sampleRate)) * 0.5f);
				break;
			case waveType.Noise:
				data [i] = Mathf.PerlinNoise (frequency * position / sampleRate, 0);
				break;
			}
			position++;
		}
	}

	void OnAudioSetPosition (int newPosition)
	{
		// Unity calls this when the clip loops or seeks, so the counter continues from the new
		// sample.
		position = newPosition;
	}

}
