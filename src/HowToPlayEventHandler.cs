/*
 * Registered as NGUI's generic event handler, so any click plays a sound, clears the fade-in flag
 * and loads GamePlay.
 */
using UnityEngine;

public class HowToPlayEventHandler : MonoBehaviour {

public AudioSource ClickAudio;

	void Start () {
		UICamera.genericEventHandler = this.gameObject;
	}
	
	void OnClick()
	{
		ClickAudio.Play ();
		SingletonPlayerPref.Instance.ShouldFadeIn = false;
		// Unregistered before loading, so later clicks no longer reach this object.
		UICamera.genericEventHandler = null;
			Application.LoadLevel ("GamePlay");
	}

}
