using UnityEngine;
using Xunit;

/// <summary>The main menu: what it shows, the horse selector, the horse buttons and the other buttons.</summary>
public class MenuTests
{
	[Fact]
	public void MainMenuShowsSavedProgressAndPlaysMusic()
	{
		using (Run run = new Run(("Coins", 120), ("HighScore", 340), ("PlayerCar", 1), ("SecondNitroLevel", 3), ("SecondScoreLevel", 8)))
		{
			Assert.Equal("120", run.Label("CoinsCount"));
			Assert.Equal("340", run.Label("TextScore"));
			Assert.Equal("icono-estrella-paso-3", run.Sprite("Nitro", "Progress").spriteName);
			Assert.Equal("icono-estrella-paso-0", run.Sprite("Magnet", "Progress").spriteName);
			Assert.Equal("icono-estrella-paso-8", run.Sprite("DoubleScore", "Progress").spriteName);
			Assert.True(GameObject.Find("MusicManager").GetComponent<MusicManager>().IsMusicPlaying());
			Assert.False(AudioListener.pause);
		}
		using (Run run = new Run(("SoundOption", 0)))
		{
			Assert.Null(run.Label("TextScore"));
			Assert.Equal("0", run.Label("CoinsCount"));
			Assert.True(AudioListener.pause);
		}
	}

	[Fact]
	public void HorseSelectorWrapsAndStoresTheChoice()
	{
		using (Run run = new Run(("ThirdNitroLevel", 5)))
		{
			run.Send("click PreviousCar", "wait 1");
			Assert.Equal(3, Run.Prefs.PlayerCar);
			Assert.NotNull(GameObject.Find("Lock3"));
			Assert.Null(GameObject.Find("Go1"));
			run.Send("click NextCar", "wait 1", "click NextCar", "wait 1", "click NextCar", "wait 1");
			Assert.Equal(2, Run.Prefs.PlayerCar);
			Assert.Equal("icono-estrella-paso-5", run.Sprite("Nitro", "Progress").spriteName);
			Vector3 camera = Camera.main.transform.position;
			Assert.Equal(GameObject.Find("Horse3").transform.position.x - 0.2f, camera.x, 3);
		}
	}

	[Fact]
	public void HorseButtonsGoToTheShopOrAskTheStore()
	{
		using (Run run = new Run())
		{
			run.Send("click NextCar", "wait 1", "click Lock1", "wait 1");
			Assert.Equal("Shop", run.Scene);
			Assert.Equal(1, Run.Prefs.PlayerCar);
		}
		using (Run run = new Run(("PlayerCar", 2)))
		{
			run.Send("click Lock2", "wait 1");
			Assert.Equal("MainMenu", run.Scene);
			Assert.Equal(0, Run.Prefs.ThirdCarPurchased);
			Assert.False(Run.Prefs.PlayerBuying);
			Assert.Equal("icono-candado", GameObject.Find("Lock2").GetComponent<UISprite>().spriteName);

			AndroidInAppPurchaseManager.instance.answersPaid = true;
			run.Send("click Lock2");
			Assert.Equal("icono-play", GameObject.Find("Lock2").GetComponent<UISprite>().spriteName);
			Assert.Equal(1, run.Saved("ThirdCarPurchased"));
			run.Send("click Lock2", "wait 1");
			Assert.Equal("Shop", run.Scene);
			Assert.Equal(2, Run.Prefs.PlayerCar);
		}
		using (Run run = new Run(("PlayerCar", 3)))
		{
			AndroidInAppPurchaseManager.instance.answersPaid = true;
			run.Send("click UnlockAll");
			Assert.Equal(1, run.Saved("FourthCarPurchased"));
			Assert.False(GameObject.Find("UnlockAll").GetComponent<UIButton>().isEnabled);
			Assert.Equal(0.3f, GameObject.Find("UnlockAllLabel").GetComponent<UILabel>().color.a);
			run.Send("click Lock3", "wait 1");
			Assert.Equal("Shop", run.Scene);
			Assert.Equal(3, Run.Prefs.PlayerCar);
		}
	}

	[Fact]
	public void OptionsMoreCoinsAndMoreGames()
	{
		using (Run run = new Run())
		{
			run.Send("click Options", "wait 1");
			Assert.Equal("Configuration", run.Scene);
		}
		using (Run run = new Run(("Badge", 3)))
		{
			Assert.Equal("3", run.Label("Badge"));
			run.Send("click MoreGames");
			Assert.Contains("more_games", Playhaven.Requests);
			Assert.Null(run.Label("Badge"));
			Assert.Equal(0, Run.Prefs.Badge);
			run.Send("click MoreCoins", "wait 1");
			Assert.Equal("Coins", run.Scene);
		}
	}

	[Fact]
	public void LeaderboardScoreAndBadgeReachTheMenu()
	{
		using (Run run = new Run())
		{
			Assert.Null(run.Label("TextScore"));
			GooglePlayManager.instance.SubmitScoreById("YOUR_LEADERBOARD_ID", 900);
			Assert.False(AppEventHandler.IsPlayerGameCenterAuthenticated());
			GooglePlayManager.instance.SignIn();
			Assert.Equal("900", run.Label("TextScore"));
			Assert.Equal(900, run.Saved("HighScore"));

			Assert.Null(run.Label("Badge"));
			Playhaven.ReportBadge(4);
			Assert.Equal("4", run.Label("Badge"));
		}
	}
}
