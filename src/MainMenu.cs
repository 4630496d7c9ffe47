/*
 * One script is shared by several menu objects, and each acts by its GameObject name: scene
 * buttons, the coin counter, three power-up progress icons and the high score label. Buttons store
 * the next scene name in the prefs singleton, disable the panel's buttons and start a fade. Only
 * the Go1 object listens for the fade's end and loads the stored scene, so it must be present for
 * any of these buttons to leave. Start also applies the saved sound option and starts music if
 * none is playing, while locked cars start a store purchase instead of loading.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour 
{
	#region Public Variables
	public GameObject Panel;
	#endregion
	
	#region Private Variables
	private SceneFade sceneFade;
	private MusicManager musicManager;
	#endregion
	
	#region Mono Functions
	void Start()
	{
		// Only these button objects look up SceneFade, and the others leave it null, so
		// LoadShopScene and the Options branch work only on these.
		if (gameObject.name == "Go1" || gameObject.name == "Lock1" || gameObject.name == "Lock2" || gameObject.name == "Lock3" || gameObject.name == "Options")
		{
			sceneFade = GameObject.Find("SceneFade").GetComponent<SceneFade>();
			if (gameObject.name == "Go1")
			{
				// One listener is enough: whichever button started the fade, Go1 loads
				// NextSceneToLoad.
				NotificationCenter.defaultCenter.addListener(new OnNotificationDelegate(OnLoadNextScene), NotificationType.OnFadeOutDone);
			}
		}
		
		musicManager = GameObject.Find("MusicManager").GetComponent<MusicManager>();
		bool soundOptionSelected = SingletonPlayerPref.Instance.SoundOption > 0;
		// A SoundOption of zero or less pauses all audio. Music is still started, so it plays once
		// sound is turned back on.
		AudioListener.pause = !soundOptionSelected;
		if (!musicManager.IsMusicPlaying())
		{
			musicManager.PlayMusic();
		}
		
		//Set the coins counter in the HUD
		if (gameObject.name == "Coins")
		{
			GetComponentInChildren<UILabel>().text = SingletonPlayerPref.Instance.Coins.ToString();
		}
		//Set Nitro Progress
		else if (gameObject.name == "Nitro")
		{
			// The sprite name ends in the level number returned for this power-up, picking one of
			// a numbered set of progress sprites. OnElementChanged refreshes it.
			transform.FindChild("Progress").GetComponent<UISprite>().spriteName = "icono-estrella-paso-" + SingletonPlayerPref.GetNitroLevelByElement();
			NotificationCenter.defaultCenter.addListener(new OnNotificationDelegate(RefreshPowerProgress), NotificationType.OnElementChanged);			
		}
		//Set Magnet Progress
		else if (gameObject.name == "Magnet")
		{
			transform.FindChild("Progress").GetComponent<UISprite>().spriteName = "icono-estrella-paso-" + SingletonPlayerPref.GetMagnetLevelByElement();
			NotificationCenter.defaultCenter.addListener(new OnNotificationDelegate(RefreshPowerProgress), NotificationType.OnElementChanged);
		}
		//Set DoubleScore Progress
		else if (gameObject.name == "DoubleScore")
		{
			transform.FindChild("Progress").GetComponent<UISprite>().spriteName = "icono-estrella-paso-" + SingletonPlayerPref.GetScoreLevelByElement();
			NotificationCenter.defaultCenter.addListener(new OnNotificationDelegate(RefreshPowerProgress), NotificationType.OnElementChanged);
		}
		//Set the high score label
		else if (gameObject.name == "TextScore")
		{
			// The score row stays hidden until some score exists; OnScoreLoaded shows it later.
			if (SingletonPlayerPref.Instance.HighScore <= 0 && SingletonPlayerPref.Instance.ActualScore <= 0)
			{
				transform.parent.gameObject.SetActive(false);
			}
			else
			{
				GetComponent<UILabel>().text = SingletonPlayerPref.Instance.HighScore.ToString();
			}
			NotificationCenter.defaultCenter.addListener(new OnNotificationDelegate(OnScoreLoaded), NotificationType.OnScoreLoaded);
		}
	}
	
	void OnDestroy()
	{
		// Removal mirrors the names that registered in Start; the Coins, Lock and Options objects
		// registered nothing.
		if (gameObject.name == "Go1")
		{
			NotificationCenter.defaultCenter.removeListener(new OnNotificationDelegate(OnLoadNextScene), NotificationType.OnFadeOutDone);
		}
		else if (gameObject.name == "Nitro" || gameObject.name == "Magnet" || gameObject.name == "DoubleScore")
		{
			NotificationCenter.defaultCenter.removeListener(new OnNotificationDelegate(RefreshPowerProgress), NotificationType.OnElementChanged);
		}
		else if (gameObject.name == "TextScore")
		{
			NotificationCenter.defaultCenter.removeListener(new OnNotificationDelegate(OnScoreLoaded), NotificationType.OnScoreLoaded);
		}
	}
	
	void OnClick()
	{
		if (UICamera.currentTouch != null && UICamera.currentTouch.current != null)
		{
			// The branch is chosen by the name of the touched object.
			string name = UICamera.currentTouch.current.name;
		
			if (name == "Go1")
			{
				SingletonPlayerPref.Instance.PlayerCar = (int)CarsSelection.Car1;
				LoadShopScene();
			}
			else if (name == "Lock1")
			{
				SingletonPlayerPref.Instance.PlayerCar = (int)CarsSelection.Car2;
				LoadShopScene();
			}
			else if (name == "Lock2")
			{
				// An unowned third or fourth car starts a purchase and sets PlayerBuying instead
				// of loading the shop.
				if (SingletonPlayerPref.Instance.ThirdCarPurchased > 0)
				{
					SingletonPlayerPref.Instance.PlayerCar = (int)CarsSelection.Car3;
					LoadShopScene();
				}
				else
				{
					SingletonPlayerPref.Instance.PlayerBuying = true;
					SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase("com.calvonia.horsetrailridingsimulation.americanhorse");
				}
			}
			else if (name == "Lock3")
			{
				if (SingletonPlayerPref.Instance.FourthCarPurchased > 0)
				{
					SingletonPlayerPref.Instance.PlayerCar = (int)CarsSelection.Car4;
					LoadShopScene();	
				}
				else
				{
					SingletonPlayerPref.Instance.PlayerBuying = true;
					SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase("com.calvonia.horsetrailridingsimulation.missourifoxtrotterhorse");
				}
			}
			else if(name == "UnlockAll")
			{
				SingletonPlayerPref.Instance.PlayerBuying = true;
				SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase("com.calvonia.horsetrailridingsimulation.unlockall");
			}
			else if (name == "Options")
			{
				// Same flow as LoadShopScene, but targets the configuration scene.
				SingletonPlayerPref.Instance.NextSceneToLoad = "Configuration";
				AppEventHandler.DisableAllButtons(Panel);
				sceneFade.FadeOut();
			}
		}
	}
	#endregion
	
	#region My Functions
	void OnScoreLoaded(Notification note)
	{
		// Re-enables the score row hidden in Start and refreshes its widgets so the label shows at
		// the right size.
		transform.parent.gameObject.SetActive(true);
		UILabel label = GetComponent<UILabel>();
		label.text = SingletonPlayerPref.Instance.HighScore.ToString();
		retinaProUtil.sharedInstance.refreshAllWidgetsPixelPerfect(transform.parent.gameObject);
		transform.parent.gameObject.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
	}
	
	void LoadShopScene()
	{
		// Stores the shop as next scene, blocks further clicks and fades; the load happens in
		// OnLoadNextScene on Go1.
		SingletonPlayerPref.Instance.NextSceneToLoad = "Shop";
		AppEventHandler.DisableAllButtons(Panel);
		sceneFade.FadeOut();
	}
	
	void RefreshPowerProgress(Notification note)
	{
		if (gameObject.name == "Nitro")
		{
			transform.FindChild("Progress").GetComponent<UISprite>().spriteName = "icono-estrella-paso-" + SingletonPlayerPref.GetNitroLevelByElement();
		}
		else if (gameObject.name == "Magnet")
		{
			transform.FindChild("Progress").GetComponent<UISprite>().spriteName = "icono-estrella-paso-" + SingletonPlayerPref.GetMagnetLevelByElement();
		}
		else if (gameObject.name == "DoubleScore")
		{
			transform.FindChild("Progress").GetComponent<UISprite>().spriteName = "icono-estrella-paso-" + SingletonPlayerPref.GetScoreLevelByElement();
		}
	}
	
	void OnLoadNextScene(Notification note)
	{
		// ShouldFadeIn asks the next scene to fade in, as LevelController.Start checks.
		SingletonPlayerPref.Instance.ShouldFadeIn = true;
		Application.LoadLevel(SingletonPlayerPref.Instance.NextSceneToLoad);
	}
	#endregion
}
