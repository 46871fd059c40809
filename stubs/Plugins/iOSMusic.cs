// Stand-in for the iOS music library plug-in (iOSMusic and musicManager): a plain stand-in.
// There is no device music library here: the song is the file the user put at Documents/song.m4a.
using UnityEngine;

public class iOSMusic : MonoBehaviour
{
	public static iOSMusic instance;
	public AudioSource iOSMusicAudioSource;
	public WWW MusicLoader;
	public AudioClip iOSMusicClip;
	public bool ShouldAppendToPlaylist;

	void Awake()
	{
		instance = this;
		iOSMusicAudioSource = GetComponent<AudioSource>();
	}
}

public static class musicManager
{
	public static void playPause()
	{
		AudioSource source = iOSMusic.instance.iOSMusicAudioSource;
		if (source.isPlaying)
			source.Stop();
		else
			source.Play();
	}

	public static void loadAudioClip(bool append)
	{
		Debug.Log("musicManager: no music library on this machine to pick a song from; put one at Documents/song.m4a");
	}
}
