/*
 * Runs one play session of an endless runner. It spawns the chosen car and drives a small state
 * machine through intro, gameplay, game over and replay, turning timers into score, speed-ups and
 * spawn requests. Almost all contact with other objects goes through NotificationCenter: Start
 * subscribes handlers that change state, life and flags, Update reads those flags each frame and
 * posts spawn, jump and speed-up notifications, and OnDestroy unsubscribes. Several message
 * objects are created in Start and reused for every post, so Start must run before any handler or
 * Update branch that posts them. Leaving the session saves score and coins to the player prefs
 * singleton and loads the score scene.
 */
using UnityEngine;
using UnionAssets.FLE;

public class LevelController : MonoBehaviour
{	
	/// <summary>
	/// Update acts only in OnPlayAgain, OnGamePlay and OnGameOver. OnIntro and
	/// OnWaitingUserResponse wait for OnIntroDone or a play-again press to change state.
	/// </summary>
	public enum GameState { OnIntro, OnGamePlay, OnGameOver, OnWaitingUserResponse, OnPlayAgain }
	
	/// <summary>
	/// Length of the scene fades in seconds. Game over sets its fade flag this long before
	/// TimeBeforeDeath, and LoadMainMenu is delayed by it so the fade can finish.
	/// </summary>
	private const float fadeInOutTime = 0.25f;
	/// <summary>
	/// Life bar fill fraction below which the bar turns red; with 100 max life that means under 40
	/// points left.
	/// </summary>
	private const float CHANGE_COLOR_LIFE_BAR = 0.4f;
	/// <summary>
	/// Divisor that turns a damage value into a life-bar fraction, e.g. 25 damage removes 0.25 of
	/// the bar.
	/// </summary>
	private const int PLAYER_MAX_LIFE = 100;
	
	#region Public Variables
	public Camera GameCamera;
	public AudioSource SpeedUpAudio;
	/// <summary>
	/// Car prefabs are indexed by the stored PlayerCar value, so that value must be a valid index
	/// here (0–3 with the default size).
	/// </summary>
	public GameObject[] Cars = new GameObject[4];
	public GameObject FadeObject;
	public GameObject NGUIPanel;
	public UILabel ScoreLabel;
	public UILabel CoinsLabel;
	public UILabel TapToFire;
	public UILabel Go;
	public UILabel SpeedUp;
	public UILabel GameOverLabel;
	public UISprite LifeBar;
	public UISprite NitroIcon;
	public UISprite JumpIcon;
	public UISprite PlayAgain;
	public UISprite ReturnToMenu;
	public UITexture BlackBG;
	/// <summary>
	/// Extra distance past the screen edge for the Go label's start and end positions, so it enters
	/// and leaves fully off screen.
	/// </summary>
	public float LabelOffset;
	public Transform StartPoint;
	public Transform GamePlayPoint;
	/// <summary>
	/// Seconds after the player is destroyed before the game-over UI replaces the HUD.
	/// </summary>
	public float TimeBeforeDeath = 3.0f;
	public float SpeedUpOriginalScale = 0.1f;
	public float SpeedUpFinalScale = 1.5f;
	/// <summary>
	/// Obstacle interval bounds in seconds. Update overwrites them with 0.5 and 2.0 once score
	/// reaches 750, and nothing here restores them, so replays keep the shorter range.
	/// </summary>
	public float ObstacleMinSpawnTime = 1.0f;
	public float ObstacleMaxSpawnTime = 3.0f;
	/// <summary>
	/// Field of view grows toward the max while accelerating and shrinks toward the min otherwise,
	/// at CameraFovIncrement degrees per second.
	/// </summary>
	public float CameraMinFovWhenAcceleration = 70.0f;
	public float CameraMaxFovWhenAcceleration = 80.0f;
	public float CameraFovIncrement = 15.0f;
	/// <summary>
	/// With the defaults the score ticks about 14 times a second. Each tick adds ScoreIncrement
	/// times the multiplier with nitro and the multiplier alone without, e.g. 2 and 1 at multiplier
	/// 1.
	/// </summary>
	public float ScoreUpdateTime = 0.07f;
	public int ScoreIncrement = 2;
	/// <summary>
	/// First score that triggers a speed-up. Each trigger raises it by SpeedUpIncrement (300, 600,
	/// 900...) and posts SpeedIncrementWhenSpeedUp as the speed gain.
	/// </summary>
	public int SpeedUpAchievedAt = 300;
	public int SpeedUpIncrement = 300;
	public float SpeedIncrementWhenSpeedUp = 5.0f;
	#endregion
	
	#region Private Variables
	private int scoreMultiplier;
	private int scoreCounter;
	private int coinCounter;
	private int CarSelected;
	private int touchID;
	/// <summary>
	/// Remaining shake frames. It also scales the offset, so the shake weakens as it counts down.
	/// </summary>
	private float shakeAmount;
	/// <summary>
	/// Seconds since the last spawn request; it is compared with waitTime, the randomly drawn
	/// interval for the next one.
	/// </summary>
	private float totalTime;
	private float totalTimeForGameOver;
	private float waitTime;
	/// <summary>
	/// Accumulator for the score tick. It is reset to zero at each tick rather than reduced, so
	/// time past ScoreUpdateTime is dropped.
	/// </summary>
	private float scoreUpdateTime;
	private float timeForRestart;
	private bool playerIsGrounded;
	/// <summary>
	/// True while nitro is active. It is set from OnNitroAccel notifications, cleared on a back
	/// hit, and drives score rate and field of view.
	/// </summary>
	private bool screenTouchedAccel;
	/// <summary>
	/// True from a touch that starts a jump until any touch ends; only the ended phase posts the
	/// false message.
	/// </summary>
	private bool screenTouchedJump;
	private bool fadeOut;
	private bool alreadyChangeColor;
	/// <summary>
	/// Camera rest position captured in Start. The shake offsets from it and replay restores it.
	/// </summary>
	private Vector3 cameraPosition;
	private Vector3 touchLocation;
	private Ray touchLocationRay;
	private Color originalLifeColor;
	private Color dyingColor;
	/// <summary>
	/// Reused notification for obstacle spawns; OnVideoShown and OnMessageClose also post through
	/// it with a different type.
	/// </summary>
	private Notification message;
	private BoolNotification boolMessageAccel;
	private BoolNotification boolMessageJump;
	private FloatNotification floatMessage;
	private GameState state;
	private SceneFade sceneFade;
	/// <summary>
	/// Counts successful power-up rolls to skip after a spawn. It starts at zero, so the first
	/// successful roll spawns one.
	/// </summary>
	private int powerUpCounter;
	#endregion
	
	#region Mono Functions
	void Awake()
	{
		// Awake runs before any Start, so the fade overlay exists and is hidden before Start
		// decides whether to fade in.
		GameObject fadeEffect = Instantiate(FadeObject, Vector3.zero, Quaternion.identity) as GameObject;
		sceneFade = fadeEffect.GetComponent<SceneFade>();
		sceneFade.HideFade();
    }
	
	void Start () 
	{
		scoreMultiplier = 1;
		scoreCounter = 0;
		coinCounter = 0;
		shakeAmount = 0;
		totalTime = 0.0f;
		totalTimeForGameOver = 0.0f;
		waitTime = Random.Range(ObstacleMinSpawnTime, ObstacleMaxSpawnTime);
		scoreUpdateTime = 0.0f;
		playerIsGrounded = true;
		screenTouchedAccel = false;
		screenTouchedJump = false;
		cameraPosition = GameCamera.transform.position;
		originalLifeColor = LifeBar.color;
		dyingColor = Color.red;
		message = new Notification(NotificationType.OnSpawnObstacle);
		boolMessageAccel = new BoolNotification(NotificationType.OnNitroAccel, false);
		boolMessageJump = new BoolNotification(NotificationType.OnTouchedScreenJump, false);
		floatMessage = new FloatNotification(NotificationType.OnSpeedUp, 0);
		state = GameState.OnIntro;
		// Index into Cars for the car chosen earlier, read from the player prefs singleton.
		CarSelected = SingletonPlayerPref.Instance.PlayerCar;
		if (SingletonPlayerPref.Instance.ShouldFadeIn)
		{
			sceneFade.FadeIn(fadeInOutTime);
		}
		
		//Set Animation on Tap To Fire
		TweenAlpha[] tweenersAlphaTap = TapToFire.GetComponents<TweenAlpha>();
		// Assumes TapToFire has at least two TweenAlpha components. The first fades it in from
		// here, and the second fades it out in OnTapToFirstTweenerFinished.
		tweenersAlphaTap[0].from = 0.0f;
		tweenersAlphaTap[0].to = 1.0f;	
		
        //Set Animation on Go
		Go.transform.localPosition = new Vector3((Screen.width + Go.width) / 2f + LabelOffset, 0, 0);
		// The Go label is placed past the right edge at half of screen width plus its own width,
		// and its first position tween starts there. For example, a screen of 800, a label of 200
		// and an offset of 0 give x = 500.
		TweenPosition[] tweenersPosGo = Go.GetComponents<TweenPosition>();
		tweenersPosGo[0].from = Go.transform.localPosition;
		
		//Set Animation on Speed Up
		SpeedUp.transform.localScale = new Vector3(SpeedUpOriginalScale, SpeedUpOriginalScale, SpeedUpOriginalScale);
		TweenScale tweenerScale = SpeedUp.GetComponent<TweenScale>();
		tweenerScale.from = SpeedUp.transform.localScale;
		tweenerScale.to = new Vector3(SpeedUpFinalScale, SpeedUpFinalScale, SpeedUpFinalScale);
		
        //Instances the player car prefab and set the start and game play position
		GameObject player = Instantiate(Cars[CarSelected], StartPoint.position, StartPoint.rotation) as GameObject;
		// The spawn point, gameplay point and camera are handed to the car and it is parented here
		// before Init is called, so Init sees these values.
		PlayerControls controler = player.GetComponent<PlayerControls>();
		controler.StartPosition = StartPoint;
		controler.GamePlayPosition = GamePlayPoint;
		controler.GameCamera = GameCamera;
		player.transform.parent = transform;
		controler.Init();
		
		#region Register Notification Messages
		NotificationCenter.defaultCenter.addListener(new OnNotificationDelegate(OnPlayerDestroyed), NotificationType.OnPlayerDestroyed);
		NotificationCenter.defaultCenter.addListener(new OnNotificationDelegate(OnIntroDone), NotificationType.OnIntroDone);
		NotificationCenter.defaultCenter.addListener(new OnNotificationDelegate(OnPlayerJumps), NotificationType.OnPlayerJumps);
		NotificationCenter.defaultCenter.addListener(new OnNotificationDelegate(OnPlayerLands), NotificationType.OnPlayerLands);
		NotificationCenter.defaultCenter.addListener(new OnNotificationDelegate(OnPlayerHitFromBack), NotificationType.OnPlayerHitFromBack);
		NotificationCenter.defaultCenter.addListener(new OnNotificationDelegate(OnPlayerHitFromSide), NotificationType.OnPlayerHitFromSide);
		NotificationCenter.defaultCenter.addListener(new OnNotificationDelegate(OnPressedReturnToMenu), NotificationType.OnPressedReturnToMenu);
		NotificationCenter.defaultCenter.addListener(new OnNotificationDelegate(OnPressedPlayAgain), NotificationType.OnPressedPlayAgain);
		NotificationCenter.defaultCenter.addListener(new OnNotificationDelegate(OnVideoShown), NotificationType.OnVideoShown);
		NotificationCenter.defaultCenter.addListener(new OnNotificationDelegate(OnScoreMultiplierChanged), NotificationType.OnScoreMultiplierChanged);
		NotificationCenter.defaultCenter.addListener(new OnNotificationDelegate(OnCoinGet), NotificationType.OnCoinGet);
		// This also receives this class's own OnNitroAccel post from OnPlayerHitFromBack.
		NotificationCenter.defaultCenter.addListener(new OnNotificationDelegate(OnAcceleration), NotificationType.OnNitroAccel);
		#endregion
	}
	
	void OnDestroy()
	{
		// Removal uses fresh delegates that compare equal to the ones added in Start, so each type
		// added there must also be removed here.
		NotificationCenter.defaultCenter.removeListener(new OnNotificationDelegate(OnPlayerDestroyed), NotificationType.OnPlayerDestroyed);
		NotificationCenter.defaultCenter.removeListener(new OnNotificationDelegate(OnPlayerHitFromBack), NotificationType.OnPlayerHitFromBack);
		NotificationCenter.defaultCenter.removeListener(new OnNotificationDelegate(OnPlayerHitFromSide), NotificationType.OnPlayerHitFromSide);
		NotificationCenter.defaultCenter.removeListener(new OnNotificationDelegate(OnIntroDone), NotificationType.OnIntroDone);
		NotificationCenter.defaultCenter.removeListener(new OnNotificationDelegate(OnPlayerJumps), NotificationType.OnPlayerJumps);
		NotificationCenter.defaultCenter.removeListener(new OnNotificationDelegate(OnPlayerLands), NotificationType.OnPlayerLands);
		NotificationCenter.defaultCenter.removeListener(new OnNotificationDelegate(OnPressedReturnToMenu), NotificationType.OnPressedReturnToMenu);
		NotificationCenter.defaultCenter.removeListener(new OnNotificationDelegate(OnPressedPlayAgain), NotificationType.OnPressedPlayAgain);
		NotificationCenter.defaultCenter.removeListener(new OnNotificationDelegate(OnVideoShown), NotificationType.OnVideoShown);
		NotificationCenter.defaultCenter.removeListener(new OnNotificationDelegate(OnScoreMultiplierChanged), NotificationType.OnScoreMultiplierChanged);
		NotificationCenter.defaultCenter.removeListener(new OnNotificationDelegate(OnCoinGet), NotificationType.OnCoinGet);
		NotificationCenter.defaultCenter.removeListener(new OnNotificationDelegate(OnAcceleration), NotificationType.OnNitroAccel);
	}
	
	void Update() 
	{
		if (state == GameState.OnPlayAgain)
		{
			// After a replay the bar refills at one full bar per second before gameplay resumes,
			// e.g. from 0.2 it takes about 0.8 seconds.
			LifeBar.fillAmount += Time.deltaTime;
			if (LifeBar.fillAmount >= 1.0f)
			{
				state = GameState.OnGamePlay;
			}
		}
		else if (state == GameState.OnGamePlay)
		{
			totalTime += Time.deltaTime;
			
			//Spawns a new obstacle when the total time reached the wait time limit.
			if (totalTime >= waitTime)
			{
				// At a score of 750, single spawns switch to multiple-obstacle spawns and the
				// interval range shrinks.
				if (scoreCounter < 750)
				{
					message.Type = NotificationType.OnSpawnObstacle;
				}
				else
				{
					message.Type = NotificationType.OnSpawnMultipleObstacles;
					ObstacleMinSpawnTime = 0.5f;
					ObstacleMaxSpawnTime = 2.0f;
				}
                // Random.Range with ints excludes the upper bound, so values 66–99 pass, about a
                // 34% chance per spawn tick.
                if (Random.Range(0, 100) > 65)
                {
                    // After a power-up spawns, the next four successful rolls only count down, so
                    // the fifth successful roll spawns the next one.
                    if (powerUpCounter == 0)
                    {
                        NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnPowerUpSpawn));
                        powerUpCounter = 4;
                    }
                    else
                    {
                        powerUpCounter--;
                    }
                }

                // Coins roll independently of power-ups with the same 34% chance.
                if (Random.Range(0, 100) > 65)
                {
                    NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnCoinSpawn));
                }
				NotificationCenter.defaultCenter.postNotification(message);
				totalTime = 0.0f;
				// A new interval is drawn after each spawn, so changed bounds take effect from the
				// next one.
				waitTime = Random.Range(ObstacleMinSpawnTime, ObstacleMaxSpawnTime);
			}
			
			//If the player get hit it starts to shake the camera
			if (shakeAmount > 0)
			{
				// Shake is counted in frames, not seconds. A back hit sets 10–60, and near 60 each
				// axis moves up to about 60 × 0.002 × 0.5 = 0.06 units from the rest position.
				shakeAmount--;
				GameCamera.transform.position = cameraPosition + new Vector3(Random.value - 0.5f, Random.value - 0.5f, Random.value - 0.5f) * shakeAmount * 0.002f;
			}
			
			//Update the score every ScoreUpdateTime seconds
			scoreUpdateTime += Time.deltaTime;
			if (scoreUpdateTime >= ScoreUpdateTime)
			{
				// For example, multiplier 2 gives 4 per tick with nitro and 2 without.
				scoreCounter += screenTouchedAccel ? ScoreIncrement * scoreMultiplier : 1 * scoreMultiplier;
				ScoreLabel.text = scoreCounter.ToString();
				scoreUpdateTime = 0.0f;
			}
			
			//If the player reachs speed up + 300, do the seepup happens and increments speed up to next speed up
			if (scoreCounter >= SpeedUpAchievedAt)
			{
				// Only one threshold is handled per frame. At 300 this posts the gain, plays the
				// banner and moves the next target to 600.
				SpeedUpAchievedAt += SpeedUpIncrement;
				floatMessage.varFloat = SpeedIncrementWhenSpeedUp;
				NotificationCenter.defaultCenter.postNotification(floatMessage);
				// Shows and sounds the speed-up banner; the speed change itself is left to
				// listeners of OnSpeedUp.
				OnSpeedUpReached();
                // Starts from the count already unlocked, so earlier achievements are not unlocked
                // again; the stored count only grows when an achievement is unlocked, so one
                // reached while signed out is unlocked at a later speed-up.
                for (int i = SingletonPlayerPref.Instance.PlayerAchievements; i < AppEventHandler.AchievementPoints.Length; i++)
                {
                    if (scoreCounter >= AppEventHandler.AchievementPoints[i])
                    {
                        if (AppEventHandler.IsPlayerGameCenterAuthenticated())
                        {
                            SA_Singleton<GooglePlayManager>.instance.UnlockAchievement(AppEventHandler.Achievements[i]);
                            SingletonPlayerPref.Instance.PlayerAchievements = i + 1;
                        }
                    }
                }
			}
			
			//Check if the user is press on the screen to jump
			for (int i = 0; i < Input.touchCount; ++i)
			{
                Touch touch = Input.GetTouch(i);
                // Each touch is cast into the scene, and the point 4.5 units along the ray is
                // tested. Only a touch landing at positive world x starts a jump, and only while
                // grounded.
                touchLocationRay = GameCamera.ScreenPointToRay(touch.position);
				touchLocation = touchLocationRay.origin + (touchLocationRay.direction * 4.5f);
				
                if (touch.phase == TouchPhase.Began)
				{
					if (touchLocation.x > 0.0f && playerIsGrounded)
					{
						screenTouchedJump = true;
						boolMessageJump.varBool = screenTouchedJump;
						NotificationCenter.defaultCenter.postNotification(boolMessageJump);
					}
                }
				else
                if (touch.phase == TouchPhase.Ended)
				{
					// Any touch ending clears a pending jump, not only the touch that started it.
					if (screenTouchedJump)
					{
						screenTouchedJump = false;
						boolMessageJump.varBool = screenTouchedJump;
						NotificationCenter.defaultCenter.postNotification(boolMessageJump);
					}
				}				
			}
			
			//Increase or decrease the camera field of view depends of the nitro
			if (screenTouchedAccel)
			{
				// The limit is checked before adding, so the field of view can overshoot by one
				// frame's step, e.g. 15 degrees per second at 60 fps is 0.25.
				if (GameCamera.fieldOfView < CameraMaxFovWhenAcceleration)
				{
					GameCamera.fieldOfView += CameraFovIncrement * Time.deltaTime;
				}
			}
			else
			{
				if (GameCamera.fieldOfView > CameraMinFovWhenAcceleration)
				{
					GameCamera.fieldOfView -= CameraFovIncrement * Time.deltaTime;
				}
			}
		}
		else if (state == GameState.OnGameOver)
		{
			// Time since OnPlayerDestroyed; OnPressedPlayAgain resets it.
			totalTimeForGameOver += Time.deltaTime;
			
			// With the defaults the fade flag is set at 2.75 s. Because of the else, the UI swap
			// happens on a later frame once 3 s is reached.
			if (!fadeOut && totalTimeForGameOver >= TimeBeforeDeath - fadeInOutTime)
			{
				fadeOut = true;
			}
			//When TimeBeforeDeath reached, turn off all life bar, nitro icon, jump icon & turn on game over label, play again button, return to menu button and black bg.
			else if (totalTimeForGameOver >= TimeBeforeDeath)
			{
				// Hides the life bar's parent so its frame disappears as well.
				LifeBar.gameObject.transform.parent.gameObject.SetActive(false);
				NitroIcon.gameObject.SetActive(false);
				JumpIcon.gameObject.SetActive(false);
				GameOverLabel.gameObject.SetActive(true);
				PlayAgain.gameObject.SetActive(true);
				ReturnToMenu.gameObject.SetActive(true);
				BlackBG.gameObject.SetActive(true);
				// After enabling the widgets, the panel is refreshed and told to Update so they
				// are laid out before they are first seen.
				retinaProUtil.sharedInstance.refreshAllWidgetsPixelPerfect(NGUIPanel);
				UIPanel panel = NGUIPanel.GetComponent<UIPanel>();
				if (panel != null)
				{
					panel.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
				}
				// The waiting state keeps Update idle until the player picks play again or return
				// to menu.
				state = GameState.OnWaitingUserResponse;
			}
		}
	}
	#endregion
	
	#region Message Receivers
	private void OnAcceleration(Notification note)
	{
		// The cast assumes every OnNitroAccel post carries a BoolNotification, including this
		// class's own.
		bool active = (note as BoolNotification).varBool;
		if (active)
		{
			screenTouchedAccel = true;
			// This plays the object's own AudioSource only when nitro turns on; turning nitro off
			// does not stop it.
			audio.Play();
		}
		else
		{
			screenTouchedAccel = false;
		}
	}	
	
	private void OnScoreMultiplierChanged(Notification note)
	{
		// userInfo is unboxed straight to int, so the post must carry a boxed int.
		scoreMultiplier = (int)note.userInfo;
	}
	
	private void OnCoinGet(Notification note)
	{
		coinCounter++;
		// Counts coins picked up this session; they are added to the saved total only in
		// LoadMainMenu.
		CoinsLabel.text = coinCounter.ToString();
	}
	
	private void OnIntroDone(Notification note)
	{
		state = GameState.OnGamePlay;
	}
	
	private void OnPlayerDestroyed(Notification note)
	{
		state = GameState.OnGameOver;
	}
	
	private void OnVideoShown(Notification note)
	{
		BoolNotification visible = note as BoolNotification;
		// A true flag posts a play-again notification through the shared message. False shows a
		// native dialog whose close leads to OnMessageClose and back to the menu.
		if (visible.varBool)
		{
	    	message.type = NotificationType.OnPressedPlayAgain;
			NotificationCenter.defaultCenter.postNotification(message);
		}
		else
		{
			AndroidMessage window = AndroidMessage.Create("Horse Trail Riding Simulation", "Sorry! there are no videos available at the moment.");
			window.addEventListener( "complete", OnMessageClose);
		}
	}
	
	private void OnPressedReturnToMenu(Notification note)
	{
		sceneFade.FadeOut(fadeInOutTime);
		// The interstitial is skipped when ads were bought or one was already requested after a
		// missing video. Invoke names LoadMainMenu by string, so renaming that method breaks the
		// delayed load.
		if (SingletonPlayerPref.Instance.NoAdsPurchased == 0 && !SingletonPlayerPref.Instance.ShowAdRequested)
        {
			HZInterstitialAd.show("score-menu");
		}
        Invoke("LoadMainMenu", fadeInOutTime);        
	}
	
	private void OnPressedPlayAgain(Notification note)
	{
        // Score, coins, speed-up threshold and interval bounds are left as they are, so the replay
        // continues the same run. The bar starts from its current fill and refills in Update.
        state = GameState.OnPlayAgain;
        PlayAgain.gameObject.SetActive(false);
        GameOverLabel.gameObject.SetActive(false);
        ReturnToMenu.gameObject.SetActive(false);
        NitroIcon.gameObject.SetActive(true);
        JumpIcon.gameObject.SetActive(true);
        BlackBG.gameObject.SetActive(false);
		LifeBar.gameObject.transform.parent.gameObject.SetActive(true);
		// Resets the colour and its one-time flag together so the bar can turn red again.
		LifeBar.color = originalLifeColor;
		shakeAmount = 0;
		GameCamera.transform.position = cameraPosition;
		totalTimeForGameOver = 0.0f;
		alreadyChangeColor = false;
		fadeOut = false;
		GameCamera.fieldOfView = CameraMinFovWhenAcceleration;
	}
	
	private void OnPlayerJumps(Notification note)
	{
		playerIsGrounded = false;
	}
	
	private void OnPlayerLands(Notification note)
	{
		playerIsGrounded = true;
	}
	
	private void OnPlayerHitFromBack(Notification note)
	{
		// A back hit cancels nitro and any held jump, posts nitro off, shakes the camera and
		// applies damage; side hits only apply damage.
		screenTouchedAccel = false;
		screenTouchedJump = false;
		boolMessageAccel.varBool = screenTouchedAccel;
		NotificationCenter.defaultCenter.postNotification(boolMessageAccel);
		// The cast assumes both hit types are posted as IntNotification carrying the damage.
		IntNotification damage = note as IntNotification;
		shakeAmount = 50.0f * Random.value + 10;
		OnReceiveDamage(damage.varInt);
	}
	
	private void OnPlayerHitFromSide(Notification note)
	{
		IntNotification damage = note as IntNotification;
		OnReceiveDamage(damage.varInt);
	}
	#endregion
	
	#region Main Class Functions
	private void OnReceiveDamage(int damage)
	{
		// For example, 25 damage removes 0.25, and three such hits from a full bar leave 0.25,
		// which is below 0.4 and turns the bar red. Death itself arrives through
		// OnPlayerDestroyed, not from this fill.
		float damagePercent = damage / (float)PLAYER_MAX_LIFE;
		LifeBar.fillAmount -= damagePercent;
		
		if (!alreadyChangeColor && LifeBar.fillAmount < CHANGE_COLOR_LIFE_BAR)
		{
			ChangeColor();
		}
	}
	
	private void ChangeColor()
	{
		LifeBar.color = dyingColor;
		alreadyChangeColor = true;
	}
	
	public void OnTapToFirstTweenerFinished()
	{
		TweenAlpha[] tweenersAlphaTap = TapToFire.GetComponents<TweenAlpha>();
		// Second step of the intro chain: fades TapToFire back out with its second TweenAlpha.
		tweenersAlphaTap[1].from = 1.0f;
		tweenersAlphaTap[1].to = 0.0f;
		tweenersAlphaTap[1].enabled = true;
	}
	
	public void OnTapToSecondTweenerFinished()
	{
		TweenPosition[] tweenersPosGo = Go.GetComponents<TweenPosition>();
		// Starts the Go label's slide and destroys TapToFire, so the TapToFire steps must not run
		// again after this.
		tweenersPosGo[0].enabled = true;
		NGUITools.Destroy(TapToFire.gameObject);
	}
	
	public void OnGoFirstTweenerFinished()
	{
		TweenPosition[] tweenersPosGo = Go.GetComponents<TweenPosition>();
		// Slides Go from where the first tween left it to the mirror position past the left edge,
		// e.g. x = -500 for the example in Start.
		tweenersPosGo[1].from = Go.transform.localPosition;
		tweenersPosGo[1].to = new Vector3(-((Screen.width + Go.width) / 2f + LabelOffset), 0, 0);
		tweenersPosGo[1].enabled = true;
	}
	
	public void OnGoSecondTweenerFinished()
	{
		// Last step of the intro banner chain; Go no longer exists after this.
		NGUITools.Destroy(Go.gameObject);
	}
	
	private void OnSpeedUpReached()
	{
		// Shows the banner and plays its scale tween forward from SpeedUpOriginalScale to
		// SpeedUpFinalScale.
		SpeedUp.gameObject.SetActive(true);
		TweenScale tweenerScale = SpeedUp.GetComponent<TweenScale>();
		tweenerScale.PlayForward();
		SpeedUpAudio.Play();
	}
	
	public void OnSpeedUpTweenerFinished()
	{
		// Hides the banner and rewinds its tween so the next speed-up plays from the small scale
		// again.
		SpeedUp.gameObject.SetActive(false);
		TweenScale tweenerScale = SpeedUp.GetComponent<TweenScale>();
		tweenerScale.ResetToBeginning();
	}
	
	private void LoadMainMenu()
	{
		// This session's score and coins go to the prefs singleton, the coins are added to the
		// saved total, and Save runs before the score scene loads.
		SingletonPlayerPref.Instance.ActualScore = scoreCounter;
		SingletonPlayerPref.Instance.CoinsRecolected = coinCounter;
		SingletonPlayerPref.Instance.Coins += coinCounter;
		SingletonPlayerPref.Instance.Save();
		Application.LoadLevel("Score");
	}
	#endregion
	
	#region Callback Functions
	void OnMessageClose (CEvent e)
	{
		(e.dispatcher as AndroidMessage).removeEventListener( "complete", OnMessageClose);
		if (SingletonPlayerPref.Instance.NoAdsPurchased == 0)
		{
			// This flag makes OnPressedReturnToMenu skip its interstitial on this return.
			SingletonPlayerPref.Instance.ShowAdRequested = true;
		}
		// Posts a return-to-menu notification through the shared message, ending the run as the
		// menu button does.
		message.type = NotificationType.OnPressedReturnToMenu;
		NotificationCenter.defaultCenter.postNotification(message);
	}
	#endregion
}
