/*
 * Button that leaves for the coins scene. A click stores the scene name, disables the panel's
 * buttons and fades out, and the fade-done notification loads the stored scene with a fade-in
 * requested.
 */
using UnityEngine;

public class MoreCoins : MonoBehaviour 
{
	public GameObject panel;
	private SceneFade fade;
	
	#region Mono Functions
	void Start ()
	{
		fade = GameObject.Find("SceneFade").GetComponent<SceneFade>();
		// Each instance loads whatever NextSceneToLoad holds when any fade ends, even if another
		// button started it.
		NotificationCenter.defaultCenter.addListener(new OnNotificationDelegate(LoadNextScene), NotificationType.OnFadeOutDone);
	}
	
	void OnClick()
	{		
		if (UICamera.currentTouch != null && UICamera.currentTouch.current != null)
		{		
			SingletonPlayerPref.Instance.NextSceneToLoad = "Coins";
			AppEventHandler.DisableAllButtons(panel);
			fade.FadeOut();
		}	
	}
	
	void OnDestroy()
	{
		NotificationCenter.defaultCenter.removeListener(new OnNotificationDelegate(LoadNextScene), NotificationType.OnFadeOutDone);
	}
	#endregion
	#region My Functions
	void LoadNextScene(Notification note)
	{
		SingletonPlayerPref.Instance.ShouldFadeIn = true;
		Application.LoadLevel(SingletonPlayerPref.Instance.NextSceneToLoad);
	}
	#endregion
}
