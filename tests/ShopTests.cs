/*
 * Drives the shop scene, reached from the menu with Go1. It checks upgrade prices and coin
 * deductions, the coin-pack offer on Android, the no-ads and free-coin buttons, and the ways out.
 * Expectations are checked against the labels and against the PlayerPrefs file.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The shop: upgrades and their prices, coin packs, no ads, free coins, and leaving it.</summary>
public class ShopTests
{
	[Fact]
	public void UpgradesFollowThePriceTableUpToLevelEight()
	{
		using (Run run = new Run(("Coins", 1200)))
		{
			run.Send("click Go1", "wait 1");
			// Each click buys the next nitro level at the price shown before it: 25 + 50 + 75 +
			// 100 + 150 + 200 + 250 + 300 = 1150, leaving 1200 - 1150 = 50 coins. At level 8 the
			// price reads "---" and the progress sprite reaches step 8.
			Assert.Equal("25", run.Label("NitroPrice"));
			List<string> prices = new List<string>();
			for (int level = 1; level <= 8; level++)
			{
				run.Send("click UpgradeNitro");
				prices.Add(run.Label("NitroPrice"));
				Assert.Equal(level, run.Saved("FirstNitroLevel"));
			}
			Assert.Equal(new[] { "50", "75", "100", "150", "200", "250", "300", "---" }, prices);
			Assert.Equal(1200 - 1150, run.Saved("Coins"));
			Assert.Equal("50", run.Label("CoinsCount"));
			Assert.Equal("icono-estrella-paso-8", GameObject.Find("NitroProgress").GetComponent<UISprite>().spriteName);

			// With 50 coins the first magnet level costs 25. The second would cost 50 against the
			// 25 left, so it is not bought and the level stays 1. Maxed nitro refuses further
			// clicks.
			run.Send("click UpgradeMagnet", "click UpgradeMagnet");
			Assert.Equal(1, run.Saved("FirstMagnetLevel"));
			Assert.Equal(25, run.Saved("Coins"));
			Assert.Equal("50", run.Label("MagnetPrice"));
			Assert.False(run.Accepts("click UpgradeNitro"));
		}
	}

	[Fact]
	public void WithoutEnoughCoinsAndroidOffersACoinPack()
	{
		using (Run run = new Run(("Coins", 10)))
		{
			// Off Android, an unaffordable upgrade opens no popup and spends nothing.
			run.Send("click Go1", "wait 1", "click UpgradeMagnet");
			Assert.Empty(AndroidPopUp.Open);
			Assert.Equal(10, Run.Prefs.Coins);
		}
		using (Run run = new Run(RuntimePlatform.Android, ("Coins", 10)))
		{
			run.Send("click Go1", "wait 1", "click UpgradeMagnet");
			// Magnet costs 25 against 10 coins, so 15 more are needed. With no product in the
			// inventory, the popup only points to the store.
			Assert.Equal("You need 15 more coins. Buy more in the Store.", AndroidPopUp.Open.Single().message);
			run.Send("dialog yes");

			AndroidInAppPurchaseManager.instance.inventory.AddProduct(new GoogleProductTemplate { SKU = "com.wellanorgames.horsetrailridingsimulation.stackofcoins", price = "$0.99" });
			AndroidInAppPurchaseManager.instance.answersPaid = true;
			run.Send("click UpgradeMagnet");
			// With the coin pack in the inventory, the popup offers it at its price. A paid answer
			// gives 10 + 1500 = 1510 coins.
			Assert.Equal("You need 15 more coins. Buy 1500 for $0.99?", AndroidPopUp.Open.Single().message);
			run.Send("dialog yes");
			Assert.Equal(1510, run.Saved("Coins"));
			Assert.Equal("1510", run.Label("CoinsCount"));
		}
	}

	[Fact]
	public void NoAdsAndFreeCoins()
	{
		using (Run run = new Run(("Coins", 5)))
		{
			run.Send("click Go1", "wait 1", "click NoADs");
			// No purchase has been paid yet, so the price still reads BUY and the flag stays 0.
			Assert.Equal("BUY", run.Label("PriceNoAds"));
			Assert.Equal(0, Run.Prefs.NoAdsPurchased);

			run.Send("click FreeCoins");
			// With no video available, a popup opens; answering yes closes it and sets
			// ShowAdRequested.
			Assert.Equal("Sorry! there are no videos available at the moment.", AndroidPopUp.Open.Single().message);
			run.Send("dialog yes");
			Assert.Empty(AndroidPopUp.Open);
			Assert.True(Run.Prefs.ShowAdRequested);

			HZIncentivizedAd.MakeAvailable("free-coins");
			run.Send("click FreeCoins");
			// Once the free-coins ad is available, a click grants 25 coins, so 5 becomes 30.
			Assert.Equal(30, run.Saved("Coins"));
			Assert.Equal("30", run.Label("CoinsCount"));

			AndroidInAppPurchaseManager.instance.answersPaid = true;
			run.Send("click NoADs");
			// A paid no-ads purchase shows DONE!, saves the flag as 1 and disables the button.
			Assert.Equal("DONE!", run.Label("PriceNoAds"));
			Assert.Equal(1, run.Saved("NoAdsPurchased"));
			Assert.False(run.Accepts("click NoADs"));
		}
	}

	[Fact]
	public void PlayShowsTheTutorialOnceAndGoBackReturns()
	{
		using (Run run = new Run())
		{
			// With no tutorial flag saved, PlayGame shows HowToPlay first, and a click on its
			// background starts the ride.
			run.Send("click Go1", "wait 1", "click PlayGame", "wait 1");
			Assert.Equal("HowToPlay", run.Scene);
			run.Send("click Background");
			Assert.Equal("GamePlay", run.Scene);
		}
		using (Run run = new Run(("TutorialShowedToPlayer", 1)))
		{
			// With the tutorial flag saved, PlayGame goes straight to GamePlay.
			run.Send("click Go1", "wait 1", "click PlayGame", "wait 1");
			Assert.Equal("GamePlay", run.Scene);
		}
		using (Run run = new Run())
		{
			run.Send("click Go1", "wait 1", "click GoBack", "wait 1");
			Assert.Equal("MainMenu", run.Scene);
		}
	}
}
