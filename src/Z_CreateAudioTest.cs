/*
 * Plays a generated looping tone. Start adds an AudioSource, and GenerateTones attaches a
 * one-second mono clip whose samples OnAudioRead fills. The running sample counter, position,
 * supplies the phase for the chosen wave shape, and OnAudioSetPosition resets it when Unity
 * repositions the clip.
 */
using UnityEngine;

public class Z_CreateAudioTest : MonoBehaviour
{
    AudioSource audioSource;
    public AudioClip[] tones = new AudioClip[1];
    public int position = 0;
    public int sampleRate;
    public float frequency;
    public enum waveType {Sine,Sawtooth,Square,Noise};
    public waveType wave;

    void Start()
    {
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.volume = .8f;
        audioSource.loop = true;
        GenerateTones();
    }
    public void GenerateTones()
    {
        tones = new AudioClip[1];
        // Both the length and the rate are sampleRate, so the clip lasts one second; sampleRate
        // must be set above zero before Start runs.
        tones[0] = AudioClip.Create("Tone", sampleRate, 1, sampleRate, false, false, OnAudioRead, OnAudioSetPosition);
        audioSource.clip = tones[0];
        audioSource.Play();
    }

    void OnAudioRead(float[] data)
    {
        for (int i = 0; i < data.Length; ++i)
        {
            switch(wave)
            {
                case waveType.Sine:
                    // At 440 Hz and 44100 samples per second, one cycle spans about 100.2 samples.
                    data[i] = Mathf.Sin(2 * Mathf.PI * frequency * position / sampleRate);
                    break;
                case waveType.Sawtooth:
                    // PingPong rises from 0 to 0.5 and back, completing one rise and fall every
                    // 1/frequency seconds.
                    data[i] = Mathf.PingPong((frequency * position / sampleRate), .5f);
                    break;
                case waveType.Square:
                    // Values are ±0.5; Mathf.Sign returns 1 at zero, so zero crossings count as
                    // positive.
                    data[i] = Mathf.Sign(Mathf.Sin (2 * Mathf.PI * frequency * position / sampleRate)) * .5f;
                    break;
                case waveType.Noise:
                    data[i] = Mathf.PerlinNoise(frequency * position / sampleRate, 0);
                    break;
            }
            position++;
        }
    }

    void OnAudioSetPosition(int newPosition)
    {
        position = newPosition;
    }

}
