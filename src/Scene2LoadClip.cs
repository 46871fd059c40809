using UnityEngine;
using System;
using System.IO;
using System.Collections;

public class Scene2LoadClip : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Loads only when an object named iOSMusic exists, since LoadAudioClip reads
		// iOSMusic.instance.
		if ( GameObject.Find("iOSMusic") != null )
				{
					LoadAudioClip();
				}
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void LoadAudioClip(){
		//Do a check to see if a song is currently playing
		Debug.Log ("Loading Audio Clip Scene2");
		if( iOSMusic.instance.iOSMusicAudioSource.isPlaying == true )
		{
			// if a song is already playing, stop the song and unloaded the music (frees up memory)
			iOSMusic.instance.iOSMusicAudioSource.Stop();
			// Unloads the playing clip before a new load. UnloadUnusedAssets also frees any other
			// unreferenced assets.
			Resources.UnloadAsset( iOSMusic.instance.iOSMusicAudioSource.clip );
			Resources.UnloadUnusedAssets();
			
		}
		
		// Strips five characters, then the last segment: "/a/B/Documents" becomes "/a/B", and the
		// song path becomes "/a/B/Documents/song.m4a".
		string musicDir = Application.persistentDataPath.Substring(0, Application.persistentDataPath.Length - 5);
		musicDir = musicDir.Substring(0, musicDir.LastIndexOf('/'));
		
		string iPodLibraryPath = musicDir + "/Documents/song.m4a";
		
		StartCoroutine( LoadMusic( iPodLibraryPath ) );
		
		
	}
	
	
	IEnumerator LoadMusic( string songPath ) {
		
		//check to see if the file exists at the given path
		if( File.Exists( songPath ))
		{
			//anther safety measure, if the song is currently playing, stop it first
			iOSMusic.instance.iOSMusicAudioSource.Stop();
			
			//create a WWW object
			//so we need to tell Unity that it's a local file (pre-pending "file://" to the file path)
			iOSMusic.instance.MusicLoader = new WWW( "file://" + songPath );
			
			//wait for the Web Object to finish before moving forward
			yield return iOSMusic.instance.MusicLoader;
			
			//another safety measure to make sure we set the clip appropriately
			if( iOSMusic.instance.MusicLoader != null && iOSMusic.instance.MusicLoader.isDone )
			{
				//here's where we get the finally loaded audio file.  The WWW object returns an audio clip, which we assign to our local var.
				iOSMusic.instance.iOSMusicClip =  iOSMusic.instance.MusicLoader.GetAudioClip(false, true, AudioType.AUDIOQUEUE);
				
				//Finally, attach the song to the audiosource, and play it back
				iOSMusic.instance.iOSMusicAudioSource.clip = iOSMusic.instance.iOSMusicClip;
				// Plays through once, without looping.
				iOSMusic.instance.iOSMusicAudioSource.loop = false;
				iOSMusic.instance.iOSMusicAudioSource.Play();
			}
		}
		else
		{
			// A missing file is only logged. Any song that was playing was already stopped above,
			// so nothing plays.
			Debug.Log("Unable to locate song.");
		}
	}
}
