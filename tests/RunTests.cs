/*
 * Drives whole rides through the intro, scoring, obstacles, steering, hits, jumps, power-ups,
 * coins, game over and the score screen. Each Run is created with the tutorial already seen, so
 * PlayGame leads straight to GamePlay. Tests reach the ride with StartRiding and wait for spawned
 * objects with Await. Bring places an object next to the rider to force a contact. PlayerLife is
 * set very high where stray hits must not end the run before a timing check.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The ride: intro, score, obstacles, speed-ups, steering, hits, jumps, power-ups, coins,
/// game over and the score screen.</summary>
public class RunTests
{
	/// <summary>
	/// This saved flag skips the HowToPlay scene.
	/// </summary>
	private static readonly (string, int) TUTORIAL_SEEN = ("TutorialShowedToPlayer", 1);

	[Fact]
	public void TheRunScoresSpawnsObstaclesAndSpeedsUp()
	{
		using (Run run = new Run(TUTORIAL_SEEN))
		{
			run.Send("click Go1", "wait 1", "click PlayGame", "wait 1");
			// The score stays at 0 during the intro. After four more seconds the TapToFire label
			// is gone and the rider stands at (0, -2, 0).
			Assert.Equal("0", run.Label("Score"));
			run.Send("wait 4");
			Assert.Null(run.Label("TapToFire"));
			Assert.Equal(new Vector3(0, -2, 0), run.Rider.transform.position);
			run.Rider.PlayerLife = 100000;

			// Uses an enemy if one exists and otherwise waits for a fence; the obstacle must come
			// toward the rider by more than 2 units in one second.
			Component obstacle = (Component)Object.FindObjectsOfType<EnemyBehaviour>().FirstOrDefault() ?? run.Await<FenceBehaviour>();
			float z = obstacle.transform.position.z;
			run.Send("wait 1");
			Assert.True(obstacle.transform.position.z < z - 2);

			Material track = GameObject.Find("Track").renderer.material;
			float offset = track.GetTextureOffset("_MainTex").y;
			// A tilt of 0.3 must move the rider right, past x 0.5, while the track texture offset
			// scrolls down.
			run.Send("tilt 0.3", "wait 0.5");
			Assert.True(run.Rider.transform.position.x > 0.5f);
			Assert.True(track.GetTextureOffset("_MainTex").y < offset);

			while (int.Parse(run.Label("Score")) < 300) run.Send("wait 0.1");
			// At 300 points while signed out, no achievement is unlocked yet, but the SpeedUp
			// label shows and power-ups move at -25. The label is gone 1.5 seconds later.
			Assert.Empty(GooglePlayManager.instance.UnlockedAchievements);
			Assert.NotNull(run.Label("SpeedUp"));
			Assert.Equal(-25f, PowerUpObject.PowerUpsZVelocity);
			run.Send("wait 1.5");
			Assert.Null(run.Label("SpeedUp"));

			// An achievement reached while signed out is unlocked at the next speed-up after sign-in.
			GooglePlayManager.instance.SignIn();
			while (int.Parse(run.Label("Score")) < 600) run.Send("wait 0.1");
			// Both achievements are unlocked, in this order, by the time the score reaches 600.
			Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_1", "YOUR_ACHIEVEMENT_ID_2" }, GooglePlayManager.instance.UnlockedAchievements);
		}
	}

	[Fact]
	public void HitsCostLifeAndDeathShowsGameOver()
	{
		using (Run run = new Run(TUTORIAL_SEEN))
		{
			run.StartRiding();
			EnemyBehaviour enemy = run.Await<EnemyBehaviour>();
			UISprite lifeBar = GameObject.Find("LifeBar").GetComponent<UISprite>();

			// A contact 2.1 units ahead costs 25 life (100 to 75), so the bar fills to 0.75. The
			// hit effect appears about one unit in front of the rider.
			run.Bring(enemy, 0, 2.1f);
			Assert.Equal(75, run.Rider.PlayerLife);
			Assert.Equal(0.75f, lifeBar.fillAmount, 3);
			GameObject effect = Object.FindObjectsOfType<Particles>().Single().gameObject;
			Assert.InRange(effect.transform.position.z - run.Rider.transform.position.z, 0.8f, 1.2f);

			// The first effect is gone after about a second; the next hit shows it and its sound again.
			enemy.transform.position += new Vector3(0, 0, 50);
			run.Send("wait 1");
			Assert.False(effect.activeSelf);
			// A side contact at dx 0.95 is expected to cost 10 (75 to 65), and the bar stays
			// white.
			run.Bring(enemy, 0.95f, 0);
			Assert.Equal(65, run.Rider.PlayerLife);
			Assert.True(effect.activeSelf);
			Assert.True(effect.audio.isPlaying);
			Assert.Equal(Color.white, lifeBar.color);
			// Two more front hits take life from 65 to 15, and at 15 the bar turns red.
			run.Bring(enemy, 0, 2.1f);
			run.Bring(enemy, 0, 2.1f);
			Assert.Equal(15, run.Rider.PlayerLife);
			Assert.Equal(Color.red, lifeBar.color);

			// A fifth hit ends the run. The GAME OVER label is still absent after 2.5 seconds and
			// shown by 3.5.
			run.Bring(enemy, 0, 2.1f);
			run.Send("wait 2.5");
			Assert.Null(run.Label("GameOver"));
			run.Send("wait 1");
			Assert.Equal("GAME OVER", run.Label("GameOver"));
			Assert.NotNull(Host.Widget("PlayAgain"));
		}
	}

	[Fact]
	public void TouchOnTheRightHalfJumps()
	{
		using (Run run = new Run(TUTORIAL_SEEN))
		{
			run.StartRiding();
			// A touch at x 100 does not jump. A touch at 800 lifts the rider above -1.6 within 0.2
			// seconds, and after release the rider lands back at -2 with the collider enabled.
			run.Send("touch 100", "release");
			Assert.Equal(-2f, run.Rider.transform.position.y);
			run.Send("touch 800", "wait 0.2");
			Assert.True(run.Rider.transform.position.y > -1.6f);
			run.Send("release", "wait 1");
			Assert.Equal(-2f, run.Rider.transform.position.y);
			Assert.True(run.Rider.GetComponent<BoxCollider>().enabled);
		}
	}

	[Theory]
	[InlineData(PowerUp.Nitro, "NitroBar")]
	[InlineData(PowerUp.Magnet, "MagnetBar")]
	[InlineData(PowerUp.DoubleScore, "DoubleScoreBar")]
	public void PowerUpsActAndEndAfterTheirTime(PowerUp type, string bar)
	{
		// Sets all three power-ups to level 2 for the first horse. The theory runs once per
		// power-up type.
		using (Run run = new Run(TUTORIAL_SEEN, ("FirstNitroLevel", 2), ("FirstMagnetLevel", 2), ("FirstScoreLevel", 2)))
		{
			run.StartRiding();
			run.Rider.PlayerLife = 100000;
			PowerUpObject pickup = run.Await<PowerUpObject>();
			float z = pickup.transform.position.z;
			run.Send("wait 0.5");
			// The pickup is expected to fall 9 to 11 units in half a second, about 20 units per
			// second.
			Assert.InRange(pickup.transform.position.z, z - 11, z - 9);
			// Retypes whichever pickup spawned, so each case of the theory gets its own power-up.
			pickup.type = type;
			pickup.SetPowerUpMesh();
			run.Bring(pickup, 0, 2);
			Assert.NotNull(GameObject.Find(bar));

			int score = int.Parse(run.Label("Score"));
			CoinObject coin = run.Await<CoinObject>();
			float coinDistance = Vector3.Distance(coin.transform.position, run.Rider.transform.position);
			run.Send("wait 1");
			int gained = int.Parse(run.Label("Score")) - score;
			switch (type)
			{
				case PowerUp.Nitro:
					// Nitro widens the field of view beyond 75 and turns the rider's collider into
					// a trigger.
					Assert.True(Camera.main.fieldOfView > 75f);
					Assert.True(run.Rider.GetComponent<BoxCollider>().isTrigger);
					break;
				case PowerUp.Magnet:
					Assert.Equal(run.Rider.transform.position, CoinObject.TargetPosition);
					// Magnet pulls coins toward the rider's position: the coin is either collected
					// or at least 25 units closer.
					Assert.True(!coin.gameObject.activeSelf || Vector3.Distance(coin.transform.position, run.Rider.transform.position) < coinDistance - 25);
					break;
				case PowerUp.DoubleScore:
					Assert.NotNull(GameObject.Find("Double"));
					// With double score the score must rise by 18 to 22 in one second.
					Assert.InRange(gained, 18, 22);
					break;
			}
			// The bar is still shown after 9.6 seconds of waits past the pickup and is gone 0.6
			// seconds later. All three effects are then undone.
			run.Send("wait 8.6");
			Assert.NotNull(GameObject.Find(bar));
			run.Send("wait 0.6");
			Assert.Null(GameObject.Find(bar));
			Assert.Null(GameObject.Find("Double"));
			Assert.Equal(Vector3.zero, CoinObject.TargetPosition);
			Assert.False(run.Rider.GetComponent<BoxCollider>().isTrigger);
		}
	}

	[Fact]
	public void CollectedCoinsCountAndAreSaved()
	{
		using (Run run = new Run(TUTORIAL_SEEN, ("Coins", 40)))
		{
			run.StartRiding();
			run.Rider.PlayerLife = 100000;
			// Two coins are brought in. The run then ends by a hit and returns through the Score
			// scene, where 40 + 2 = 42 coins are saved.
			run.Bring(run.Await<CoinObject>(), 0, 3);
			run.Bring(run.Await<CoinObject>(), 0, 3);
			Assert.Equal("2", run.Label("CoinsCount"));

			run.Rider.PlayerLife = 1;
			run.Bring(run.Await<EnemyBehaviour>(), 0, 2.1f);
			run.Send("wait 3.5", "click ReturnToMenu", "wait 1");
			Assert.Equal("Score", run.Scene);
			Assert.Equal(42, run.Saved("Coins"));
			Assert.Equal("2", run.Label("UserCoinsRecolected"));
			Assert.Equal("42", run.Label("CoinsCount"));
		}
	}

	[Fact]
	public void GameOverContinuesOrReturnsToTheMenu()
	{
		using (Run run = new Run(TUTORIAL_SEEN))
		{
			run.StartRiding();
			run.Rider.PlayerLife = 10;
			run.Bring(run.Await<EnemyBehaviour>(), 0, 2.1f);
			// On the default Linux platform PlayAgain continues the same run: full life and bar,
			// with the score rising again.
			run.Send("wait 3.5", "click PlayAgain", "wait 1.5");
			Assert.Null(run.Label("GameOver"));
			Assert.Equal(1f, GameObject.Find("LifeBar").GetComponent<UISprite>().fillAmount);
			Assert.Equal(100, run.Rider.PlayerLife);
			int score = int.Parse(run.Label("Score"));
			run.Send("wait 1");
			Assert.True(int.Parse(run.Label("Score")) > score);
		}
		// On Android with no rewarded video, PlayAgain shows a popup, and answering yes goes to
		// the Score scene.
		using (Run run = new Run(RuntimePlatform.Android, TUTORIAL_SEEN))
		{
			run.StartRiding();
			run.Rider.PlayerLife = 10;
			run.Bring(run.Await<EnemyBehaviour>(), 0, 2.1f);
			run.Send("wait 3.5", "click PlayAgain");
			Assert.Equal("Sorry! there are no videos available at the moment.", AndroidPopUp.Open.Single().message);
			run.Send("dialog yes", "wait 1");
			Assert.Equal("Score", run.Scene);
		}
		using (Run run = new Run(RuntimePlatform.Android, TUTORIAL_SEEN))
		{
			run.StartRiding();
			run.Rider.PlayerLife = 10;
			run.Bring(run.Await<EnemyBehaviour>(), 0, 2.1f);
			// Once the "continue-free" ad is available, PlayAgain on Android continues the run in
			// GamePlay.
			HZIncentivizedAd.MakeAvailable("continue-free");
			run.Send("wait 3.5", "click PlayAgain", "wait 1.5");
			Assert.Equal("GamePlay", run.Scene);
			Assert.Null(run.Label("GameOver"));
			Assert.Equal(100, run.Rider.PlayerLife);
		}
	}

	[Fact]
	public void ScoreScreenKeepsTheHighScore()
	{
		// The current score of 150 beats the saved 100, so it becomes the shown and saved high
		// score and appears in the main menu.
		using (Run run = new Run(("HighScore", 100), ("ActualScore", 150), ("Coins", 7), ("CoinsRecolected", 3)))
		{
			Application.LoadLevel("Score");
			run.Send("wait 0.1");
			Assert.Equal("150", run.Label("UserScore"));
			Assert.Equal("150", run.Label("UserHighScore"));
			Assert.Equal("3", run.Label("UserCoinsRecolected"));
			Assert.Equal("7", run.Label("CoinsCount"));
			Assert.Equal(150, run.Saved("HighScore"));
			run.Send("click ContinueToMainMenu", "wait 1");
			Assert.Equal("MainMenu", run.Scene);
			Assert.Equal("150", run.Label("TextScore"));
		}
		// Here 150 does not beat 200, so the high score stays 200; Retry leads to the Shop.
		using (Run run = new Run(("HighScore", 200), ("ActualScore", 150)))
		{
			Application.LoadLevel("Score");
			run.Send("wait 0.1");
			Assert.Equal("200", run.Label("UserHighScore"));
			run.Send("click Retry", "wait 1");
			Assert.Equal("Shop", run.Scene);
		}
	}
}
