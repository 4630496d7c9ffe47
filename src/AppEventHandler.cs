using UnityEngine;

/// <summary>
/// Hands the plug-ins' results on to the game: store purchases, finished rewarded videos, the
/// leaderboard score and the more-games badge. Made once in the first scene and kept across scene
/// loads.
/// </summary>
public class AppEventHandler : MonoBehaviour
{
	private const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";
	
	/// <summary>
	/// Scores, ascending, that unlock the achievement of the same index in Achievements.
	/// </summary>
	public static int[] AchievementPoints = new int[] { 300, 600, 1200, 2400, 4800 };
	public static string[] Achievements = new string[] { "YOUR_ACHIEVEMENT_ID_1", "YOUR_ACHIEVEMENT_ID_2", "YOUR_ACHIEVEMENT_ID_3", "YOUR_ACHIEVEMENT_ID_4", "YOUR_ACHIEVEMENT_ID_5" };
	
	#region Mono Functions
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	void Start()
	{
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		HZIncentivizedAd.setDisplayListener(OnVideoDisplay);
		GooglePlayManager.ActionPlayerConnected += OnPlayerConnected;
		GooglePlayManager.ActionPlayerScoreLoaded += OnPlayerScoreLoaded;
		Playhaven.OnBadgeCount += OnBadgeCount;
	}
	
	void OnDestroy()
	{
		AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;
		HZIncentivizedAd.setDisplayListener(null);
		GooglePlayManager.ActionPlayerConnected -= OnPlayerConnected;
		GooglePlayManager.ActionPlayerScoreLoaded -= OnPlayerScoreLoaded;
		Playhaven.OnBadgeCount -= OnBadgeCount;
	}
	#endregion
	
	#region Called by the game
	/// <summary>
	/// Every button under the panel stops taking clicks, so a second tap can't start another fade.
	/// </summary>
	public static void DisableAllButtons(GameObject panel)
	{
		foreach (UIButton button in panel.GetComponentsInChildren<UIButton>(true))
		{
			button.isEnabled = false;
		}
	}
	
	public static bool IsPlayerGameCenterAuthenticated()
	{
		return GooglePlayManager.instance.IsConnected;
	}
	#endregion
	
	#region Plug-in results
	/// <summary>
	/// A paid product is granted by the last part of its sku, saved, and announced with OnBoughtItem.
	/// </summary>
	private void OnProductPurchased(BillingResult result)
	{
		SingletonPlayerPref prefs = SingletonPlayerPref.Instance;
		prefs.PlayerBuying = false;
		if (!result.isSuccess)
		{
			return;
		}
		switch (result.SKU.Substring(result.SKU.LastIndexOf('.') + 1))
		{
			case "americanhorse":
				prefs.ThirdCarPurchased = 1;
				break;
			case "missourifoxtrotterhorse":
				prefs.FourthCarPurchased = 1;
				break;
			case "unlockall":
				prefs.UnlockAllPurchased = 1;
				prefs.ThirdCarPurchased = 1;
				prefs.FourthCarPurchased = 1;
				break;
			case "noads":
				prefs.NoAdsPurchased = 1;
				break;
			// The same amounts that ShopMenu.AskForCoinsPackage offers.
			case "stackofcoins":
				prefs.Coins += 1500;
				break;
			case "pileofcoins":
				prefs.Coins += 3000;
				break;
			case "vaultofcoins":
				prefs.Coins += 7500;
				break;
		}
		prefs.Save();
		NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnBoughtItem));
	}
	
	private void OnVideoDisplay(string state, string tag)
	{
		if (state == "finished")
		{
			NotificationCenter.defaultCenter.postNotification(new BoolNotification(NotificationType.OnVideoShown, true));
		}
	}
	
	private void OnPlayerConnected()
	{
		GooglePlayManager.instance.LoadPlayerScore(LEADERBOARD_ID);
	}
	
	/// <summary>
	/// A leaderboard score above the local high score replaces it.
	/// </summary>
	private void OnPlayerScoreLoaded(int score)
	{
		if (score > SingletonPlayerPref.Instance.HighScore)
		{
			SingletonPlayerPref.Instance.HighScore = score;
			SingletonPlayerPref.Instance.Save();
			NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnScoreLoaded));
		}
	}
	
	private void OnBadgeCount(int count)
	{
		SingletonPlayerPref.Instance.Badge = count;
		NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnBadgeUpdate));
	}
	#endregion
}
