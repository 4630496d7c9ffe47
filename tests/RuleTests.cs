/*
 * Checks rules that several parts of the game rely on: how the notification center behaves when
 * listeners change during a post, how upgrade levels are kept per selected horse and across a
 * restart, which saved flags or coins each product grants, and how fences are spaced among spawned
 * obstacles. The first test uses its own NotificationCenter. The others each build a Run, which
 * starts the game on a temporary PlayerPrefs file and deletes that file when disposed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests
{
	/// <summary>
	/// Counts its calls so the test can tell whether a method-group delegate is still registered
	/// for a type.
	/// </summary>
	private class Listener
	{
		public int Calls;

		public void Handle(Notification note) { Calls++; }
	}

	[Fact]
	public void NotificationCenterToleratesChangesWhileAPostRuns()
	{
		NotificationCenter center = new NotificationCenter();
		NotificationType type = NotificationType.OnCoinGet;
		List<string> calls = new List<string>();
		OnNotificationDelegate second = note => calls.Add("second");
		OnNotificationDelegate added = note => calls.Add("added");
		// During the post, the first listener removes the second and adds a new one. The first
		// post is expected to call only "first", so the removal already applies to the post that
		// is running, while the added listener is not called until the next post.
		center.addListener(note => { calls.Add("first"); center.removeListener(second, type); center.addListener(added, type); }, type);
		center.addListener(second, type);
		center.postNotification(new Notification(type));
		Assert.Equal(new[] { "first" }, calls);
		calls.Clear();
		center.postNotification(new Notification(type));
		// On the second post the first listener adds "added" again, yet "added" is expected to run
		// only once.
		Assert.Equal(new[] { "first", "added" }, calls);

		Listener listener = new Listener();
		center.addListener(listener.Handle, NotificationType.OnCoinSpawn);
		center.addListener(listener.Handle, NotificationType.OnCoinDespawn);
		// The delegate built here is a new object, so removal has to match on target and method.
		// Only the OnCoinSpawn registration goes, so the despawn post alone brings Calls to 1.
		center.removeListener(new OnNotificationDelegate(listener.Handle), NotificationType.OnCoinSpawn);
		center.postNotification(new Notification(NotificationType.OnCoinSpawn));
		center.postNotification(new Notification(NotificationType.OnCoinDespawn));
		Assert.Equal(1, listener.Calls);
	}

	[Fact]
	public void LevelsBelongToTheSelectedHorseAndSurviveARestart()
	{
		using (Run run = new Run())
		{
			Assert.Equal(1, Run.Prefs.SoundOption);
			// PlayerCar 2 selects the Third* level set: the ByElement setters write only there,
			// and the First* levels stay 0.
			Run.Prefs.PlayerCar = 2;
			SingletonPlayerPref.SetNitroLevelByElement(4);
			SingletonPlayerPref.SetMagnetLevelByElement(5);
			SingletonPlayerPref.SetScoreLevelByElement(6);
			Assert.Equal(4, Run.Prefs.ThirdNitroLevel);
			Assert.Equal(5, Run.Prefs.ThirdMagnetLevel);
			Assert.Equal(6, Run.Prefs.ThirdScoreLevel);
			Assert.Equal(0, Run.Prefs.FirstNitroLevel);
			Run.Prefs.PlayerCar = 3;
			Assert.Equal(0, SingletonPlayerPref.GetNitroLevelByElement());
			// PlayerBuying is saved as true but reads false after the restart, while PlayerCar
			// keeps its value of 3.
			Run.Prefs.PlayerBuying = true;
			Run.Prefs.Save();

			run.Restart();
			Assert.Equal(3, Run.Prefs.PlayerCar);
			Assert.False(Run.Prefs.PlayerBuying);
			Run.Prefs.PlayerCar = 2;
			Assert.Equal(4, SingletonPlayerPref.GetNitroLevelByElement());
			Assert.Equal(5, SingletonPlayerPref.GetMagnetLevelByElement());
			Assert.Equal(6, SingletonPlayerPref.GetScoreLevelByElement());
		}
	}

	[Fact]
	public void EachProductIsGrantedByItsSku()
	{
		// Each row is a SKU followed by the saved flags it should set; unlockall sets its own flag
		// and both car flags.
		string[][] grants = {
			new[] { "com.calvonia.horsetrailridingsimulation.americanhorse", "ThirdCarPurchased" },
			new[] { "com.calvonia.horsetrailridingsimulation.missourifoxtrotterhorse", "FourthCarPurchased" },
			new[] { "com.calvonia.horsetrailridingsimulation.unlockall", "UnlockAllPurchased", "ThirdCarPurchased", "FourthCarPurchased" },
			new[] { "com.wellanorgames.horsetrailridingsimulation.noads", "NoAdsPurchased" } };
		foreach (string[] grant in grants)
		{
			using (Run run = new Run())
			{
				AndroidInAppPurchaseManager.instance.answersPaid = true;
				AndroidInAppPurchaseManager.instance.purchase(grant[0]);
				// All four flags are read back from the file for every product, so a product may
				// set only the flags in its row.
				foreach (string key in new[] { "ThirdCarPurchased", "FourthCarPurchased", "UnlockAllPurchased", "NoAdsPurchased" })
					Assert.Equal(grant.Contains(key) ? 1 : 0, run.Saved(key));
			}
		}
		using (Run run = new Run(("Coins", 5)))
		{
			run.Send("click Go1", "wait 1");
			Run.Prefs.PlayerBuying = true;
			// answersPaid is still false here, so the purchase fails: PlayerBuying is reset and
			// the coins stay at 5.
			AndroidInAppPurchaseManager.instance.purchase("com.wellanorgames.horsetrailridingsimulation.vaultofcoins");
			Assert.False(Run.Prefs.PlayerBuying);
			Assert.Equal(5, Run.Prefs.Coins);
			AndroidInAppPurchaseManager.instance.answersPaid = true;
			// Pack amounts in SKU order. Starting from 5 coins the total runs 1505, then 4505,
			// then 12005, which the label must show.
			int[] coins = { 1500, 3000, 7500 };
			string[] packs = { "stackofcoins", "pileofcoins", "vaultofcoins" };
			for (int i = 0; i < 3; i++)
			{
				int before = Run.Prefs.Coins;
				AndroidInAppPurchaseManager.instance.purchase("com.wellanorgames.horsetrailridingsimulation." + packs[i]);
				// Saved reads the file, so each grant must already be written to disk right after
				// purchase returns.
				Assert.Equal(before + coins[i], run.Saved("Coins"));
			}
			Assert.Equal((5 + 1500 + 3000 + 7500).ToString(), run.Label("CoinsCount"));
		}
	}

	[Fact]
	public void AFenceNeedsTwoEnemyRoundsFirst()
	{
		using (Run run = new Run())
		{
			// Loads GamePlay directly, so no menu or shop steps run before obstacles spawn.
			Application.LoadLevel("GamePlay");
			run.Send("wait 0.1");
			List<bool> fences = new List<bool>();
			for (int i = 0; i < 12; i++)
			{
				int before = Object.FindObjectsOfType<FenceBehaviour>().Length;
				// Records for each of the 12 spawn posts whether a new FenceBehaviour appeared.
				NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnSpawnObstacle));
				fences.Add(Object.FindObjectsOfType<FenceBehaviour>().Length > before);
			}
			Assert.True(fences.Count(f => f) >= 2);
			for (int i = 0; i < fences.Count; i++)
			{
				// After any fence, the next two spawns must not be fences. For example, true,
				// false, false, true passes and true, false, true fails.
				if (fences[i]) Assert.DoesNotContain(true, fences.Skip(i + 1).Take(2));
			}
		}
	}
}
