/*
 * Plays a looping procedural clip of samplerate*2 samples (two seconds at 44100) in one channel.
 * OnAudioRead fills each buffer with Perlin noise sampled at frequency*position/samplerate,
 * advancing position once per sample. OnAudioSetPosition moves that counter whenever the clip
 * seeks or loops.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Z_OnAudioRead : MonoBehaviour {
	public int position = 0;
	public int samplerate = 44100;
	public float frequency = 198;

	void Start() {
		AudioSource audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.loop = true; // Set the AudioClip to loop
	 
		AudioClip myClip = AudioClip.Create("MySinusoid", samplerate*2, 1, samplerate, false, OnAudioRead, OnAudioSetPosition);
		audioSource.clip = myClip;
		audioSource.Play();
	}
 
	void OnAudioRead(float[] data) {
		int count = 0;
		while (count < data.Length) {
			data[count] = Mathf.PerlinNoise (frequency * position / samplerate, 0f);
			position++;
			count++;
		}
	}
 
	void OnAudioSetPosition(int newPosition) {
		position = newPosition;
	}
}
