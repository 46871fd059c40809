using UnityEngine;
using System.Collections;
using System;
using System.IO;

public class Z_VRToggle : MonoBehaviour {

	public GameObject ms;

	// Use this for initialization
	void Start () {
		// ms must carry a Z_MeditationSphere and asource must be assigned before Start, or these
		// lines throw.
		zms = ms.GetComponent<Z_MeditationSphere>();
		if(!asource.isPlaying){
			LoadSong(0);}
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void VREnabler(bool vr_y){
		print("clicked button");
	}

	
	public Z_MeditationSphere zms;
	//the game audio source
	public AudioSource asource;


	//starts the VR viz & music.
	public void StartVR(bool ys){
		// With false, nothing happens.
		if(ys){
			zms.doViz=true;
			LoadAudioClip();
				}
	}
	
	public void PauseVR(bool ys){
	}

	public void LoadSong(int ne){

		musicManager.playPause ();
		musicManager.loadAudioClip (iOSMusic.instance.ShouldAppendToPlaylist);

		}
	

	public void LoadAudioClip(){
		
		// Requires iOSMusic.instance to exist.
		if( iOSMusic.instance.iOSMusicAudioSource.isPlaying == true )
		{
			// if a song is already playing, stop the song and unloaded the music (frees up memory)
			iOSMusic.instance.iOSMusicAudioSource.Stop();
			// The previous clip is unloaded before the new load to free its memory.
			Resources.UnloadAsset( iOSMusic.instance.iOSMusicAudioSource.clip );
			Resources.UnloadUnusedAssets();
			
		}
		
		// Drops five characters, then the last path segment, leaving the app container:
		// "/a/B/Documents" becomes "/a/B/Docu", then "/a/B", then "/a/B/Documents/song.m4a".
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
				// The song plays once, without looping.
				iOSMusic.instance.iOSMusicAudioSource.loop = false;
				iOSMusic.instance.iOSMusicAudioSource.Play();
			}
		}
		else
		{
			// A missing file is only logged, and nothing starts playing.
			Debug.Log("Unable to locate song.");
		}
	}

}
