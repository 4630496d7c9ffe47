using UnityEngine;
using UnionAssets.FLE;

/// <summary>
/// Shop screen: upgrades cost coins, and coin packs and ad removal are bought in the store.
/// </summary>
public class ShopMenu : MonoBehaviour {
	
	private const int UPGRADE_PRICE = 25, FREE_COINS_REWARD = 25;
	
	public GameObject Coins;
	
	public UISprite NitroProgress;
	public UILabel NitroPrice;
	public UISprite MagnetProgress;
	public UILabel MagnetPrice;
	public UISprite DoubleScoreProgress;
	public UILabel DoubleScorePrice;
	public UILabel PriceNoAds;
	
	private BoolNotification videoMessage;
	private SceneFade sceneFade;
	private Notification message;
	
	// Use this for initialization
	void Start () 
	{
		message = new Notification(NotificationType.OnPressedReturnToMenu);
		videoMessage = new BoolNotification(NotificationType.OnVideoShown, false);
		
		//Obtengo el objeto de fundido de escena
		sceneFade = GameObject.Find ("SceneFade").GetComponent<SceneFade>();
		
		NotificationCenter.defaultCenter.addListener(LoadLastScene, NotificationType.OnFadeOutDone);
		// Each purchase notification either refreshes the coin label or locks the no-ads button.
		NotificationCenter.defaultCenter.addListener(OnBoughtComplete, NotificationType.OnBoughtItem);
		// This also receives the failure notice posted by FreeCoins when no video is available.
		NotificationCenter.defaultCenter.addListener(GiveFreeCoins, NotificationType.OnVideoShown);
		
		SetPowerUps(); //Muestro como estaban guardados los Powers previamente
		SetCoins();
		SetPriceLabelByLevel(NitroPrice, SingletonPlayerPref.GetNitroLevelByElement());
		SetPriceLabelByLevel(MagnetPrice, SingletonPlayerPref.GetMagnetLevelByElement());
		SetPriceLabelByLevel(DoubleScorePrice, SingletonPlayerPref.GetScoreLevelByElement());
		
		//Verifico si el no Ads fue vendido
		if(SingletonPlayerPref.Instance.NoAdsPurchased == 0)
		{
			//Actualizo el texto del NoAds
			if(Application.platform == RuntimePlatform.Android && AndroidInAppPurchaseManager.instance.IsConnectd && AndroidInAppPurchaseManager.instance.IsInventoryLoaded)
			{
				//Intento obtener los detalles del articulo, si no, significa que no existe el mismo
				GoogleProductTemplate t = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails("com.wellanorgames.horsetrailridingsimulation.noads");
				//Si se pudo forzar la carga del producto...
				if(t != null)
				{
					PriceNoAds.text = t.price;
				}
				else //Si no se pudo forzar, recargo el store, ya que getProductDetails me avisa que no lo encontró desde que se pidieron los articulos
				{
					PriceNoAds.text = "BUY";
					AndroidInAppPurchaseManager.instance.loadStore();
				}
			}
			else
			{
				//Hay pedir la carga del store y esperar que termine, si es que pude hacerlo
				PriceNoAds.text = "BUY";
				AndroidInAppPurchaseManager.instance.loadStore();
			}
		}
		else //Ya se compró el Ads
		{
			DisableNoADs();
		}
	}
	
	void OnDestroy()
	{
		NotificationCenter.defaultCenter.removeListener(LoadLastScene, NotificationType.OnFadeOutDone);
		NotificationCenter.defaultCenter.removeListener(OnBoughtComplete, NotificationType.OnBoughtItem);
		NotificationCenter.defaultCenter.removeListener(GiveFreeCoins, NotificationType.OnVideoShown);
	}
	
	/// <summary>
	/// Offers the smallest pack that covers the price. For example, with 100 coins and a price of
	/// 300, the player needs 200 and is offered the 1500 pack. If even 7500 is not enough, nothing
	/// is shown. This only runs on Android.
	/// </summary>
	private void AskForCoinsPackage(int price)
	{
		//Si estamos en Android...
		if(Application.platform == RuntimePlatform.Android)
		{
			int coinsNeeded = price - SingletonPlayerPref.Instance.Coins;
			string[] package = new string[3] {"com.wellanorgames.horsetrailridingsimulation.stackofcoins",
											  "com.wellanorgames.horsetrailridingsimulation.pileofcoins",
											  "com.wellanorgames.horsetrailridingsimulation.vaultofcoins"};
			
			int[] coins = new int[3] {1500, 3000, 7500};
			
			for(int i = 0; i < coins.Length; i++)
			{
				if(SingletonPlayerPref.Instance.Coins + coins[i] >= price)
				{
					//Si se estableció la conexión y llegó la info...
					if(AndroidInAppPurchaseManager.instance.IsConnectd && AndroidInAppPurchaseManager.instance.IsInventoryLoaded)
					{
						//Intento obtener los detalles del articulo, si no, significa que no existe el mismo
						GoogleProductTemplate t = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails(package[i]);
						
						//Si se pudo forzar la carga del producto...
						if(t != null)
						{
							//Le preguntamos al player si le gusta comprar de la tienda
							AndroidDialog dialog = AndroidDialog.Create("Not enough coins!", "You need " + coinsNeeded.ToString() + " more coins. Buy " + coins[i].ToString() + " for " + t.price + "?", "Buy", "Cancel");
							// The product is stored here because the dialog callback receives only
							// the button result.
							SingletonPlayerPref.Instance.PackageToBuy = package[i];
							dialog.OnComplete += OnBuyMoreCoinsDialogComplete;
						}
						else //Si no se pudo forzar, recargo el store, ya que getProductDetails me avisa que no lo encontró desde que se pidieron los articulos
						{
							AndroidInAppPurchaseManager.instance.loadStore();
							AndroidMessage.Create("Not enough coins!", "You need " + coinsNeeded.ToString() + " more coins. Buy more in the Store.");
						}
					}
					else
					{
						//Hay pedir la carga del store y esperar que termine, si es que pude hacerlo
						AndroidInAppPurchaseManager.instance.loadStore();
						AndroidMessage.Create("Not enough coins!", "You need " + coinsNeeded.ToString() + " more coins. Buy more in the Store.");
					}
					
					// The first pack that fits is the smallest, so the search stops here.
					break; //Termino asi no sigo buscando nada
				}
			}
		}
	}
	
	private void OnBuyMoreCoinsDialogComplete(AndroidDialogResult result) 
	{
        if(result == AndroidDialogResult.YES) 
		{
			// The flag is set before purchase starts, so the purchase handler knows the player
			// started it.
			SingletonPlayerPref.Instance.PlayerBuying = true;
	        AndroidInAppPurchaseManager.instance.purchase (SingletonPlayerPref.Instance.PackageToBuy);
    	}
	}
	
	private void SetCoins()
	{
		//Actualizo los textos de la UI
		Coins.GetComponentInChildren<UILabel>().text = SingletonPlayerPref.Instance.Coins.ToString();
	}
	
	private void SetPowerUps()
	{
		//Actualizo los powerUps para los que fueron modificados en la anterior escena
		NitroProgress.spriteName = "icono-estrella-paso-" + SingletonPlayerPref.GetNitroLevelByElement();
		MagnetProgress.spriteName = "icono-estrella-paso-" + SingletonPlayerPref.GetMagnetLevelByElement();
		DoubleScoreProgress.spriteName = "icono-estrella-paso-" + SingletonPlayerPref.GetScoreLevelByElement();
		
		NitroProgress.MakePixelPerfect();
		MagnetProgress.MakePixelPerfect();
		DoubleScoreProgress.MakePixelPerfect();
	}

	public void GoBack()
	{
		// Buttons are disabled so a second tap cannot start another fade.
		AppEventHandler.DisableAllButtons(this.gameObject);
		
		sceneFade.FadeOut();
		SingletonPlayerPref.Instance.NextSceneToLoad = "MainMenu";
		SingletonPlayerPref.Instance.ShouldFadeIn = true;
	}
	
	public void NoADs()
	{
		SingletonPlayerPref.Instance.PlayerBuying = true;
		AndroidInAppPurchaseManager.instance.purchase ("com.wellanorgames.horsetrailridingsimulation.noads");
	}
	
	private void OnBoughtComplete(Notification note)
	{
		// The no-ads button is locked only when no-ads is owned and the shown coins already match
		// the saved coins. Any other result just refreshes the coin count.
		if(SingletonPlayerPref.Instance.NoAdsPurchased == 1 && int.Parse(Coins.GetComponentInChildren<UILabel>().text) == SingletonPlayerPref.Instance.Coins)
		{
			DisableNoADs();
		}
		else
		{
			SetCoins();
		}
	}
	
	private void DisableNoADs()
	{
		PriceNoAds.text = "DONE!";
		
		//Bajo la capa de botón y no tiene mas interaccion
		UIButton button = PriceNoAds.GetComponentInParent<UIButton>();
		button.SetState(UIButtonColor.State.Disabled, false);
		// The collider is turned off as well, so the disabled button no longer receives taps.
		button.collider.enabled = false;
	}
		
	public void FreeCoins()
	{
		if(HZIncentivizedAd.isAvailable("free-coins"))
	        HZIncentivizedAd.show("free-coins");
		else
		{
			videoMessage.varBool = false;
			NotificationCenter.defaultCenter.postNotification(videoMessage);
		}
	}
	
	/// <summary>
	/// Takes the current level and returns the cost of the next one. Levels 0..3 cost 25, 50, 75
	/// and 100. Levels 4..8 cost 150, 200, 250, 300 and 350.
	/// </summary>
	private int GetPriceByLevel(int level)
	{
		level += 1;
		return (level < 5) ? UPGRADE_PRICE * level : 150 + 50 * (level%5);
	}
	
	private void SetPriceLabelByLevel(UILabel label, int level)
	{
		int price = GetPriceByLevel(level);
		// A price of 350 or more only comes from level 8, which is the cap, so the button is
		// locked.
		if(price < 350)
		{
			label.text = price.ToString();
		}
		else
		{
			label.text = "---";
			//Bajo la capa de botón y no tiene mas interaccion
			UIButton button = label.GetComponentInParent<UIButton>();
			button.SetState(UIButtonColor.State.Disabled, false);
			button.collider.enabled = false;
		}
	}
		
	public void UpgradeNitro()
	{
		int actualLevel = SingletonPlayerPref.GetNitroLevelByElement();
		// The price is taken from the current level before it goes up. The label is then refreshed
		// with the new level.
		int price = GetPriceByLevel(actualLevel);
		
		// Level 8 is the highest, so taps at the cap do nothing.
		if(actualLevel < 8)
		{
			if(SingletonPlayerPref.Instance.Coins >= price)
			{
				SingletonPlayerPref.SetNitroLevelByElement(++actualLevel);
				// Coins are taken only after the level is raised, and both are saved together.
				SingletonPlayerPref.Instance.Coins -= price;
				SingletonPlayerPref.Instance.Save();
				
				SetPriceLabelByLevel(NitroPrice, actualLevel);
				
				SetCoins();
				SetPowerUps();
			}
			else
			{
				AskForCoinsPackage(price);
			}
		}
	}
	
	public void UpgradeMagnet()
	{
		int actualLevel = SingletonPlayerPref.GetMagnetLevelByElement();
		int price = GetPriceByLevel(actualLevel);
		
		if(actualLevel < 8)
		{
			if(SingletonPlayerPref.Instance.Coins >= price)
			{
				SingletonPlayerPref.SetMagnetLevelByElement(++actualLevel);
				SingletonPlayerPref.Instance.Coins -= price;
				SingletonPlayerPref.Instance.Save();
				
				SetPriceLabelByLevel(MagnetPrice, actualLevel);
				
				SetCoins();
				SetPowerUps();
			}
			else
			{
				AskForCoinsPackage(price);
			}
		}
	}
	
	public void UpgradeDoubleScore()
	{
		int actualLevel = SingletonPlayerPref.GetScoreLevelByElement();
		int price = GetPriceByLevel(actualLevel);
		
		if(actualLevel < 8)
		{
			if(SingletonPlayerPref.Instance.Coins >= price)
			{
				SingletonPlayerPref.SetScoreLevelByElement(++actualLevel);
				SingletonPlayerPref.Instance.Coins -= price;
				SingletonPlayerPref.Instance.Save();
				
				SetPriceLabelByLevel(DoubleScorePrice, actualLevel);
				
				SetCoins();
				SetPowerUps();
			}
			else
			{
				AskForCoinsPackage(price);
			}
		}
	}
		
	public void PlayGame()
	{
		// The tutorial plays only the first time the player starts a game.
		if(!SingletonPlayerPref.Instance.TutorialShowedToPlayer)
		{
			SingletonPlayerPref.Instance.NextSceneToLoad = "HowToPlay";
			SingletonPlayerPref.Instance.TutorialShowedToPlayer = true;
		}
		else
			SingletonPlayerPref.Instance.NextSceneToLoad = "GamePlay";
		
		AppEventHandler.DisableAllButtons(this.gameObject);
		
		sceneFade.FadeOut();
		SingletonPlayerPref.Instance.ShouldFadeIn = true;
	}
	
	private void GiveFreeCoins(Notification note)
	{
		// A true value means the video was watched and earns 25 coins. A false value shows the
		// no-video message.
		BoolNotification boolNote = note as BoolNotification;
		if(boolNote.varBool)
		{
			SingletonPlayerPref.Instance.Coins += FREE_COINS_REWARD;
			SingletonPlayerPref.Instance.Save();
			SetCoins();
		}
		else
		{
			//Muestro el mensaje
			AndroidMessage m = AndroidMessage.Create("Horse Trail Riding Simulation", "Sorry! there are no videos available at the moment.");
			m.addEventListener("complete", OnMessageClose);
		}
	}
	
	private void OnMessageClose(CEvent e) 
	{
		AndroidMessage target = e.dispatcher as AndroidMessage;
		// Removing the listener here makes this handler run only once for this message.
		target.removeEventListener("complete", OnMessageClose);
		
		//Le digo que si va a volver al menu, se debe mostrar el ads
		SingletonPlayerPref.Instance.ShowAdRequested = true;
		
		//Le aviso a los interesados que cierro el mensaje, aunque no cierro nada
		message = new Notification(NotificationType.OnPressedReturnToMenu);
		NotificationCenter.defaultCenter.postNotification(message);
    }
	
	private void LoadLastScene(Notification note)
	{
		Application.LoadLevel(SingletonPlayerPref.Instance.NextSceneToLoad);
	}
}
