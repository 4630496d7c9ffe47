/*
 * Wraps the object's AudioSource with play, pause and stop calls. The object survives scene loads,
 * so a scene change does not cut off the music.
 */
using UnityEngine;


public class MusicManager : MonoBehaviour {
	
	private AudioSource musicSource;
	
	void Awake() {
		
		musicSource = gameObject.GetComponent<AudioSource>();	//game music reference
		DontDestroyOnLoad(gameObject);
		
	}
	
	#region Actions to Perform
	public void PlayMusic() {
		
		musicSource.Play();
		
	}
	public void PauseMusic() {
		
		musicSource.Pause();
		
	}
	public void StopMusic() {
		
		musicSource.Stop();
		
	}
	#endregion
	
	#region Getters and Setters
	
	public bool IsMusicPlaying() {
		return musicSource.isPlaying;
	}
	#endregion
}
