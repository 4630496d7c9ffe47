/*
 * Drives the rider through an intro glide into place. After that, each frame it steers from device
 * tilt, runs jumps, keeps the rider on the visible road and ticks down the active power-up. Input
 * arrives as notification listeners registered in Start: jumps, nitro acceleration, replay and
 * picked-up power-ups. Landing, damage, death and score-multiplier changes go out as posts.
 * Collisions with enemies and fences pick a hit animation from the contact normal and subtract
 * life, and reaching zero ends the run until the replay notification revives the player. Init must
 * run before the intro so the glide has its target and step size.
 */
using UnityEngine;
using System.Collections;

public class PlayerControls : MonoBehaviour
{
	/// <summary>
	/// Seconds the player stays non-solid after a replay; the Update timer and the Blink coroutine
	/// both use it, so they end together.
	/// </summary>
	private const float INVULNERABLE_MAX_TIME = 6f;
	/// <summary>
	/// Base seconds a power-up lasts before the per-car upgrade extra is added.
	/// </summary>
	private const float POWER_UP_DURATION = 7f; 
	public int PlayerLife = 100;
	
	public Camera GameCamera;
	public Transform StartPosition;
	public Transform GamePlayPosition;
	public float Speed = 1f;
	
	public AudioClip DeathSound;
	public AudioClip MotorSound;
	
	public Transform JockeyRootBodyBone;
	public GameObject ShadowTexture;
	public ParticleSystem EngineLeft;
	public ParticleSystem EngineRight;
	
	/// <summary>
	/// Maps intro progress to the interpolation fraction between StartPosition and the gameplay
	/// position; the intro ends on the first frame it returns 1 or more.
	/// </summary>
	public AnimationCurve Curve;
	
	//animations
	public float GallopAnimationNormalSpeed = 0.8f;
	public float GallopAnimationFastSpeed = 1.2f;
	public float HitAnimationSpeed = 3f;
	public float JumpAnimationSpeed = 1.25f;
	
	public float Oscillation = 0.02f;
		
	/// <summary>
	/// Gameplay spot captured in Init: the intro glides to it, jumps measure height from its y, and
	/// replay puts the player back on it.
	/// </summary>
	private Vector3 PlayerOriginPos;
	private Vector3 hitPosition;
	
	/// <summary>
	/// Intro progress, grown by step each second and fed to Curve.
	/// </summary>
	private float totalSteps;
	/// <summary>
	/// Intro progress per second, set in Init to 1.5 divided by the start-to-gameplay distance; for
	/// a distance of 15 it is 0.1, so the curve input reaches 1 after 10 seconds.
	/// </summary>
	private float step; 
		
	private float halfScreenWidth;
	private float AnimationTimer;
	private float invulnerableTimer;
		
	/// <summary>
	/// Vertical speed that is subtracted from y each frame: -2.5 raises the player during a jump,
	/// 2.5 lowers it and 0 holds it.
	/// </summary>
	private float YPositionAdjustmentFactor;
	
	private bool isGrounded;
	private bool isJumpButtonPressed;
	private bool isHeightReached;
	private bool isAccelerating;
	private bool hasAccelerationChanged;
	private bool carDestroyed;
	private bool carOnIntro;
	private bool dead;
	
	/// <summary>
	/// True from a replay until INVULNERABLE_MAX_TIME passes; while it is set, jumps keep the body
	/// collider and leave the bone colliders off.
	/// </summary>
	private bool restartCar;
	
	private bool changeToSlowAnimation;
	
	private BoxCollider boxCollider;
	
	private Animation PlayerAnimationComponent;
	
	//notifications
	private IntNotification receiveHitMessage;
	private Vector3Notification receiveDamageParticle;

	//powerups
	private PowerUp currentPowerUp;
	
	private GameObject NitroBar;
	private UISprite NitroProgress;
	/// <summary>
	/// Bone colliders that replace the body collider while airborne; both loops touch every entry,
	/// so each slot must be assigned.
	/// </summary>
	public BoxCollider[] bonesBoxColliders = new BoxCollider[6];
	
	public int DamageAmountBack = 25;
	public int DamageAmountSide = 10;
	
	/// <summary>
	/// Extra seconds added to the base nitro duration, set in Start from the selected car's upgrade
	/// level.
	/// </summary>
	private float NitroExtraDuration;

	//nitro

	private GameObject MagnetBar;
	private UISprite MagnetProgress;

	private float MagnetExtraDuration;

	//magnet

	private GameObject DoubleScoreBar;
	private UISprite DoubleScoreProgress;

	private float DoubleScoreExtraDuration;

	//double score

	//other powerup things

	private GameObject doubleScoreSign;

	private void Start ()
	{
		hitPosition = Vector3.zero;
		totalSteps = 0f;
		halfScreenWidth = Screen.width * 0.5f;
		AnimationTimer = 0;
		isGrounded = true;
		isJumpButtonPressed = false;
		isHeightReached = false;
		isAccelerating = false;
		hasAccelerationChanged = true;
		carDestroyed = false;
		carOnIntro = true;
		dead = false;
		changeToSlowAnimation = false;
		// Both notifications are built once and reused; collisions overwrite their vector, amount
		// and type before each post.
		receiveDamageParticle = new Vector3Notification (NotificationType.OnPlayerReceiveDamage, hitPosition);
		receiveHitMessage = new IntNotification (NotificationType.OnPlayerHitFromBack, 0);
		
		boxCollider = gameObject.GetComponent<BoxCollider>();
		
		PlayerAnimationComponent = gameObject.GetComponent<Animation>();
		// Change Animations Speeds
		PlayerAnimationComponent["Gallop"].speed = GallopAnimationNormalSpeed;
		PlayerAnimationComponent["HitFront"].speed = HitAnimationSpeed;
		PlayerAnimationComponent["HitRight"].speed = HitAnimationSpeed;
		PlayerAnimationComponent["HitLeft"].speed = HitAnimationSpeed;
		PlayerAnimationComponent["Jump"].speed = JumpAnimationSpeed;
		PlayerAnimationComponent["Tarsus"].speed = GallopAnimationNormalSpeed;
		// Animation Blending.
		PlayerAnimationComponent["Tarsus"].layer = 5;
		PlayerAnimationComponent["Tarsus"].AddMixingTransform(JockeyRootBodyBone);
		PlayerAnimationComponent.Blend("Tarsus");
		
		NotificationCenter.defaultCenter.addListener (OnAccel,NotificationType.OnNitroAccel);
		NotificationCenter.defaultCenter.addListener (OnTouchedScreenJump, NotificationType.OnTouchedScreenJump);
		NotificationCenter.defaultCenter.addListener (OnPressedPlayAgain,NotificationType.OnPressedPlayAgain);
		
		//powerups
		NotificationCenter.defaultCenter.addListener (UsePowerUp,NotificationType.OnPowerUpUsed);

		// The bars and the double sign are found by scene name and hidden until a power-up shows
		// them; each bar needs a child named Progress with a UISprite.
		NitroBar = GameObject.Find("NitroBar");
		NitroProgress = NitroBar.transform.FindChild("Progress").gameObject.GetComponent<UISprite>();

		NitroBar.SetActive(false);

		MagnetBar = GameObject.Find("MagnetBar");
		MagnetProgress = MagnetBar.transform.FindChild("Progress").gameObject.GetComponent<UISprite>();

		MagnetBar.SetActive(false);

		DoubleScoreBar = GameObject.Find("DoubleScoreBar");
		DoubleScoreProgress = DoubleScoreBar.transform.FindChild("Progress").gameObject.GetComponent<UISprite>();

		DoubleScoreBar.SetActive(false);

		doubleScoreSign = GameObject.Find("Double");
		doubleScoreSign.SetActive(false);

		//powerups upgrades multipliers
		switch (SingletonPlayerPref.Instance.PlayerCar)
		{
			case 0:
				NitroExtraDuration = 1 + SingletonPlayerPref.Instance.FirstNitroLevel;
				MagnetExtraDuration = 1 + SingletonPlayerPref.Instance.FirstMagnetLevel;
				DoubleScoreExtraDuration = 1 + SingletonPlayerPref.Instance.FirstScoreLevel;
				break;
			
			case 1:
				NitroExtraDuration = 1 + SingletonPlayerPref.Instance.SecondNitroLevel;
				MagnetExtraDuration = 1 + SingletonPlayerPref.Instance.SecondMagnetLevel;
				DoubleScoreExtraDuration = 1 + SingletonPlayerPref.Instance.SecondScoreLevel;
				break;
			
			case 2:
				NitroExtraDuration = 1 + SingletonPlayerPref.Instance.ThirdNitroLevel;
				MagnetExtraDuration = 1 + SingletonPlayerPref.Instance.ThirdMagnetLevel;
				DoubleScoreExtraDuration = 1 + SingletonPlayerPref.Instance.ThirdScoreLevel;
				break;
			
			case 3:
				NitroExtraDuration = 1 + SingletonPlayerPref.Instance.ForthNitroLevel;
				MagnetExtraDuration = 1 + SingletonPlayerPref.Instance.ForthMagnetLevel;
				DoubleScoreExtraDuration = 1 + SingletonPlayerPref.Instance.ForthScoreLevel;
				break;
		}

		currentPowerUp = PowerUp.None;
	}
	
	/// <summary>
	/// Sets up the intro: it stores the gameplay target, zeroes the vertical speed, places the
	/// player at StartPosition and derives step from the distance between the two.
	/// </summary>
	public void Init()
	{
		PlayerOriginPos = GamePlayPosition.position;
		YPositionAdjustmentFactor = 0f;
		
		transform.position = StartPosition.position;
		step = 1.5f/Vector3.Distance (PlayerOriginPos, StartPosition.position);
	}
	
	/// <summary>
	/// Removes the four listeners registered in Start.
	/// </summary>
	private void OnDestroy()
	{
		NotificationCenter.defaultCenter.removeListener (OnAccel,NotificationType.OnNitroAccel);
		NotificationCenter.defaultCenter.removeListener (OnTouchedScreenJump, NotificationType.OnTouchedScreenJump);
		NotificationCenter.defaultCenter.removeListener (OnPressedPlayAgain,NotificationType.OnPressedPlayAgain);

		//usepowerup
		NotificationCenter.defaultCenter.removeListener (UsePowerUp,NotificationType.OnPowerUpUsed);
	}	

	private void Update ()
	{
		if (!carDestroyed)
		{
			if (carOnIntro)
			{
				// The curve's output, not the raw progress, drives the Lerp, so the curve sets the
				// easing of the glide.
				totalSteps += step * Time.deltaTime;
				float fraction = Curve.Evaluate (totalSteps);
				transform.position = Vector3.Lerp (StartPosition.position, PlayerOriginPos, fraction);
				// Writes a sine sway of amplitude Oscillation into the rotation's z component
				// during the glide.
				transform.rotation = new Quaternion (transform.rotation.x, transform.rotation.y, Mathf.Sin(Time.time * 3) * Oscillation , transform.rotation.w);
				
				if (fraction >= 1)
				{
					// Posted once, since carOnIntro is cleared right after.
					NotificationCenter.defaultCenter.postNotification (new Notification (NotificationType.OnIntroDone));
					carOnIntro = false;	
				}
			}
			else
			{		
				// Power-up timers only tick after the intro and while the car is intact.
				PowerUpBehaviour();

				//INPUT
				if ((Input.acceleration.x > 0.004f || Input.acceleration.x < -0.004f)) //yes, I know I should use ZERO but the iOS input device is always dirty. So if you just change with the angle you WILL create sliding.
				{
					// The horizontal shift scales with tilt, Speed, frame time and the player's x
					// distance from halfScreenWidth * 0.02. The same statement also applies the
					// jump's vertical speed.
					transform.position -= new Vector3 ((transform.position.x - halfScreenWidth * 0.02f) * Speed * Input.acceleration.x * Time.deltaTime,
						YPositionAdjustmentFactor * Time.deltaTime, 0);
					
					//rotating the car when it starts to try to turn
					if (Input.acceleration.x < 0.5f && Input.acceleration.x > -0.5f)
					{
						// Only for moderate tilt, between -0.5 and 0.5, the y component is set
						// from tilt plus the same sine sway; stronger tilt keeps the last
						// rotation.
						transform.rotation = new Quaternion (transform.rotation.x, Input.acceleration.x * halfScreenWidth * 0.001f + Mathf.Sin(Time.time * 3) * Oscillation , transform.rotation.z, transform.rotation.w);
					}
				}
				else
				{
					// With tilt inside the dead zone, only the jump's vertical speed is applied.
					transform.position -= new Vector3 (0, YPositionAdjustmentFactor * Time.deltaTime, 0);
				}
				
				// Landing is detected when the Jump clip stops. The body collider only returns
				// here outside replay invulnerability, because during that phase it is never
				// turned off.
				if (!isGrounded && !PlayerAnimationComponent.IsPlaying("Jump"))
				{
					isGrounded = true;
					ShadowTexture.renderer.enabled = true;
					
					if (!restartCar)
					{
						DisableBonesBoxColliders();
						boxCollider.enabled = true;
					}
					
					NotificationCenter.defaultCenter.postNotification (new Notification (NotificationType.OnPlayerLands));
				}
				
				// Gallop resumes only once no hit or jump clip is playing; when not accelerating,
				// the rider's Tarsus layer is blended back in.
				if (!PlayerAnimationComponent.IsPlaying("HitFront") && !PlayerAnimationComponent.IsPlaying("HitRight") && !PlayerAnimationComponent.IsPlaying("HitLeft") && !PlayerAnimationComponent.IsPlaying("Jump") && hasAccelerationChanged)
				{
					PlayerAnimationComponent.CrossFade("Gallop",0.2f, PlayMode.StopAll);
					if (!isAccelerating)
					{
						PlayerAnimationComponent.Blend("Tarsus");
					}
				}
				
				//engines
				if (isAccelerating && isGrounded)
				{
					// Emission is switched on only when it is off, and both engines go off
					// whenever the player is airborne or not accelerating.
					if (!EngineLeft.enableEmission)
					{
						EngineLeft.enableEmission = true;
						EngineRight.enableEmission = true;
					}
				}
				else
				{
					EngineLeft.enableEmission = false;
					EngineRight.enableEmission = false;
				}
				
				// Clamp Player Position..
				float distance = (transform.position - GameCamera.transform.position).z;
		
				// The road limits are the world x at 15% and 85% of the viewport width at the
				// player's depth, widened by one unit on each side.
				float leftBorder = GameCamera.ViewportToWorldPoint(new Vector3(0.15f, 0, distance)).x - 1f;
				float rightBorder = GameCamera.ViewportToWorldPoint(new Vector3(0.85f, 0, distance)).x + 1f;
		
				transform.position = new Vector3(Mathf.Clamp(transform.position.x, leftBorder, rightBorder), 
					transform.position.y, transform.position.z);			
				
				if (restartCar)
				{
					// After INVULNERABLE_MAX_TIME seconds of replay, the body collider is enabled
					// and jumps again swap to the bone colliders.
					invulnerableTimer += Time.deltaTime;
					if (invulnerableTimer >= INVULNERABLE_MAX_TIME)
					{
						invulnerableTimer = 0;
						boxCollider.enabled = true;
						restartCar = false;
					}
				}
				
				if (changeToSlowAnimation)
				{
					// Cleared once more than two seconds have passed since a front hit set it.
					AnimationTimer += Time.deltaTime;
					if (AnimationTimer > 2)
					{
						changeToSlowAnimation = false;
						AnimationTimer = 0;
					}
				}
			}
		}
		else
		{
			// While destroyed, vertical motion still applies, scaled by Speed, and every power-up
			// is reset each frame.
			transform.position -= new Vector3 (0, YPositionAdjustmentFactor * Time.deltaTime * Speed, 0);
			DeactivateAllPowerUp();
		}
		
		// The jump rises at 2.5 units per second until 0.7 above the gameplay y, which takes about
		// 0.28 seconds. It then falls at 2.5 until it drops below that height, and then stops.
		if (isJumpButtonPressed)
		{
			if (!isHeightReached && transform.position.y < PlayerOriginPos.y + 0.7f)
			{
				YPositionAdjustmentFactor = -2.5f;
			}
			else
			{
				if (!isHeightReached)
				{
					// Once set, this keeps the fall going even though y drops back under the 0.7
					// limit.
					isHeightReached = true;
				}
				
				if(transform.position.y >= PlayerOriginPos.y)
				{
					YPositionAdjustmentFactor = 2.5f;
				}
				else
				{
					// Ends the jump; on the next frame the else branch snaps y back to the
					// gameplay height.
					YPositionAdjustmentFactor = 0;
					isHeightReached = false;
					isJumpButtonPressed = false;
				}
			}
		}		
		else
		{
			// Outside a jump, y is pinned to the gameplay height every frame.
			transform.position = new Vector3 (transform.position.x, PlayerOriginPos.y, transform.position.z);
		}
		
	}

	/// <summary>
	/// Ticks down the single active power-up. Its bar loses 1 / (7 + extra) per second, and at 0.01
	/// or below the bar is refilled, hidden and currentPowerUp returns to None.
	/// </summary>
	private void PowerUpBehaviour()
	{
		switch (currentPowerUp)
		{
			case PowerUp.Nitro:
				if (NitroProgress.fillAmount > 0.01f)
				{
					// A fill of exactly 1 only occurs on the first frame after UsePowerUp sets it,
					// so the start notification is posted once per pickup.
					if (NitroProgress.fillAmount == 1f)
					{
						NotificationCenter.defaultCenter.postNotification(new BoolNotification(NotificationType.OnNitroAccel, true));
					}
					
					// While nitro runs, the body is a trigger with the bone colliders off, so
					// obstacles pass through without raising OnCollisionEnter.
					boxCollider.enabled = true;
					boxCollider.isTrigger = true;
					DisableBonesBoxColliders();
					NitroProgress.fillAmount -= 1f / (POWER_UP_DURATION + NitroExtraDuration) * Time.deltaTime;
				}
				else
				{
					NotificationCenter.defaultCenter.postNotification (new BoolNotification(NotificationType.OnNitroAccel, false));
					NitroProgress.fillAmount = 1f;
					NitroBar.SetActive(false);
					
					boxCollider.isTrigger = false;
					currentPowerUp = PowerUp.None;
				}
			break;

			case PowerUp.Magnet:

				if (MagnetProgress.fillAmount > 0.01f)
				{
					// Publishes the player's position every frame the magnet lasts; it is set back
					// to zero when the magnet ends.
					CoinObject.TargetPosition = transform.position;

					MagnetProgress.fillAmount -= 1f/(POWER_UP_DURATION + MagnetExtraDuration) * Time.deltaTime;
				}
				else
				{
					CoinObject.TargetPosition = Vector3.zero;

					MagnetProgress.fillAmount = 1f;
					MagnetBar.SetActive(false);

					currentPowerUp = PowerUp.None;
				}
				break;

			case PowerUp.DoubleScore:

				if (DoubleScoreProgress.fillAmount > 0.01f)
				{
					if (DoubleScoreProgress.fillAmount == 1f)
					{
						// A multiplier of 2 is posted once at the start, and 1 is posted when the
						// power-up ends.
						NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnScoreMultiplierChanged, 2));

						doubleScoreSign.SetActive(true);
					}

					DoubleScoreProgress.fillAmount -= 1f/(POWER_UP_DURATION + DoubleScoreExtraDuration) * Time.deltaTime;
				}
				else
				{
					DoubleScoreProgress.fillAmount = 1f;
					DoubleScoreBar.SetActive(false);

					doubleScoreSign.SetActive(false);

					currentPowerUp = PowerUp.None;

					NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnScoreMultiplierChanged, 1));
				}
				break;

		}
	}

	/// <summary>
	/// Ends nitro, magnet and double score together, whichever is active, posting nitro off and
	/// multiplier 1 on each call. Update calls it every frame while destroyed, and UsePowerUp calls
	/// it before each new pickup.
	/// </summary>
	private void DeactivateAllPowerUp()
	{
		NotificationCenter.defaultCenter.postNotification (new BoolNotification(NotificationType.OnNitroAccel, false));
		NitroProgress.fillAmount = 1f;
		NitroBar.SetActive(false);
		
		boxCollider.isTrigger = false;
		currentPowerUp = PowerUp.None;

		//magnet part
		CoinObject.TargetPosition = Vector3.zero;

		MagnetProgress.fillAmount = 1f;
		MagnetBar.SetActive(false);
		
		currentPowerUp = PowerUp.None;

		//score part
		DoubleScoreProgress.fillAmount = 1f;
		DoubleScoreBar.SetActive(false);

		doubleScoreSign.SetActive(false);

		currentPowerUp = PowerUp.None;

		//I need to reset the score multiplicator
		NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnScoreMultiplierChanged, 1));

	}
	
	/// <summary>
	/// Expects a BoolNotification. True sets the fast gallop speed; false restores the normal
	/// gallop and Tarsus speeds. hasAccelerationChanged is raised only when isAccelerating actually
	/// changes.
	/// </summary>
	private void OnAccel(Notification note)
	{
		BoolNotification boolNote = note as BoolNotification;
		if (boolNote.varBool)
		{
			PlayerAnimationComponent["Gallop"].speed = GallopAnimationFastSpeed;
			if (!isAccelerating)
			{
				isAccelerating = true;
				hasAccelerationChanged = true;
			}
		}
		else
		{
			PlayerAnimationComponent["Tarsus"].speed = GallopAnimationNormalSpeed;
			PlayerAnimationComponent["Gallop"].speed = GallopAnimationNormalSpeed;
			if (isAccelerating)
			{
				isAccelerating = false;
				hasAccelerationChanged = true;
			}
		}
	}

	/// <summary>
	/// Starts a jump that Update then drives through isJumpButtonPressed, with landing detected
	/// from isGrounded and the Jump clip. Outside replay invulnerability, the body collider gives
	/// way to the bone colliders while airborne, and the shadow stays hidden until landing.
	/// </summary>
	private void OnTouchedScreenJump(Notification note)
	{
		isGrounded = false;
		isJumpButtonPressed = true;
		
		NotificationCenter.defaultCenter.postNotification (new Notification (NotificationType.OnPlayerJumps));
		
		if (!restartCar)
		{
			boxCollider.enabled = false;
			EnableBonesBoxColliders();
		}
		
		PlayerAnimationComponent.CrossFade("Jump",0.2f, PlayMode.StopAll);
		ShadowTexture.renderer.enabled = false;
	}
	
	private void DisableBonesBoxColliders()
	{
		for (int i = 0; i < bonesBoxColliders.Length; i++)
		{
			bonesBoxColliders[i].enabled = false;
		}
	}
	
	private void EnableBonesBoxColliders()
	{
		for (int i = 0; i < bonesBoxColliders.Length; i++)
		{
			bonesBoxColliders[i].enabled = true;
		}
	}

	private void OnCollisionEnter (Collision collision)
	{
		string tag = collision.gameObject.tag;
		
		//if we are dead and we hit an enemy or a fence, then destroy us and the enemy car, fast
		if((tag == "Enemy" || tag == "Fence") && (dead && !carDestroyed))
		{
			Destroyed(collision.gameObject);
		}
		else
		{
			// A hit on an intact car posts the contact point and pushes the enemy aside or
			// disables the fence's colliders. It then picks the animation and damage from the
			// first contact's normal.
			if ((tag == "Enemy" || tag == "Fence") && !carDestroyed) 
			{
				//take the hit position into account
				foreach (ContactPoint contact in collision.contacts) 
				{
					// The loop leaves the last contact point in hitPosition.
					hitPosition = contact.point;
				}
				
				receiveDamageParticle.varVector3 = hitPosition;
				NotificationCenter.defaultCenter.postNotification (receiveDamageParticle);
				
				Vector3 hitVector = collision.contacts[0].normal;
		
				//if enemy, force side move
				if (tag == "Enemy")
				{
					EnemyBehaviour enemyBehaviour = collision.gameObject.GetComponent<EnemyBehaviour>();
					enemyBehaviour.PlayHitBackAnimation();
					enemyBehaviour.ForceSide();
				}
				else
					//fence 
				if (tag == "Fence")
				{
					FenceBehaviour fenceBehaviour = collision.gameObject.GetComponent<FenceBehaviour>();
					fenceBehaviour.DisableBoxColliderComponents();
				}
		
				// A normal pointing against forward counts as a front hit, using HitFront,
				// DamageAmountBack and OnPlayerHitFromBack; with 100 life and 25 damage, the
				// fourth such hit kills.
				if (Vector3.Dot (hitVector, Vector3.forward) < 0)
				{
					PlayerAnimationComponent.CrossFade("HitFront",0.2f, PlayMode.StopAll);
					changeToSlowAnimation = true;
					
					ReceiveDamage(DamageAmountBack, NotificationType.OnPlayerHitFromBack, collision.gameObject);
				}
				else
				{
					// Side hits choose HitRight or HitLeft from the sign of the normal's x. A
					// normal with no x part plays no hit clip but still deals DamageAmountSide.
					if (Vector3.Dot (hitVector, Vector3.left) < 0)
					{
						PlayerAnimationComponent.CrossFade("HitRight",0.2f, PlayMode.StopAll);
					}
					else
					if (Vector3.Dot (hitVector, Vector3.right) < 0)
					{
						PlayerAnimationComponent.CrossFade("HitLeft",0.2f, PlayMode.StopAll);
					}

					ReceiveDamage(DamageAmountSide, NotificationType.OnPlayerHitFromSide, collision.gameObject);
				}
			}
		}
	}
	
	//Notifications methods
	private void ReceiveDamage(int damage, NotificationType type, GameObject obstacle)
	{
		// Reuses the shared message with the new amount and type. At zero life or less, it marks
		// the player dead and destroys it together with the obstacle.
		receiveHitMessage.varInt = damage;
		receiveHitMessage.type = type;
		NotificationCenter.defaultCenter.postNotification (receiveHitMessage);
		
		PlayerLife -= damage;
		if (PlayerLife <= 0)
		{
			dead = true;
			Destroyed(obstacle);
		}
	}

	/// <summary>
	/// Ends the run: it hides the shadow, plays Death, cuts the engines, destroys an enemy
	/// obstacle, swaps the motor audio for the one-shot death sound and posts OnPlayerDestroyed,
	/// which PowerUpPool uses to freeze pickups.
	/// </summary>
	private void Destroyed(GameObject obstacle)
	{
		ShadowTexture.SetActive(false);
		// While set, Update skips steering and OnCollisionEnter ignores hits until
		// OnPressedPlayAgain clears it.
		carDestroyed = true;
		
		PlayerAnimationComponent.CrossFade("Death",0.2f, PlayMode.StopAll);
		
		EngineLeft.enableEmission = false;
		EngineRight.enableEmission = false;
		
		if (obstacle.tag == "Enemy")
		{
			EnemyBehaviour enemyBehaviour = obstacle.GetComponent<EnemyBehaviour>();
			enemyBehaviour.Destroyed();
		}
		
		//to expose the fence parts they are handled by the fence object and his BoxColliders
		
		audio.Stop();
		audio.clip = DeathSound;
		audio.loop = false;
		audio.Play();
		
		//Send Notification
		Notification note = new Notification (NotificationType.OnPlayerDestroyed);
		NotificationCenter.defaultCenter.postNotification (note);
	}

	/// <summary>
	/// Revives the player at the gameplay spot with 100 life. The body collider comes back as a
	/// trigger, restartCar starts the invulnerability timer in Update, and Blink flashes the
	/// renderers for the same time before making the collider solid.
	/// </summary>
	private void OnPressedPlayAgain(Notification note)
	{
		carDestroyed = false;
		dead = false;
		boxCollider.enabled = true;
		
		boxCollider.isTrigger = true;
		DisableBonesBoxColliders();
		
		restartCar = true;

		PlayerLife = 100;
		
		transform.rotation = Quaternion.identity;
		transform.position = PlayerOriginPos;
		
		ShadowTexture.SetActive(true);
		
		
		audio.clip = MotorSound;
		audio.loop = true;
		audio.Play();
		
		StartCoroutine ("Blink", INVULNERABLE_MAX_TIME);
	}
	
	/// <summary>
	/// Turns every child renderer off and then on, 0.2 seconds each, until the duration passes, so
	/// a 6-second call runs about 15 cycles. The collider stops being a trigger only after the loop
	/// ends.
	/// </summary>
	IEnumerator Blink (float duration)
	{
		
		float endTime = Time.time + duration;
		while (Time.time < endTime)
		{
			// Renderers are collected again on each cycle.
			Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
			for (int i = 0; i < renderers.Length; i++)
			{
				renderers[i].enabled = false;
			}
			yield return new WaitForSeconds(0.2f);
			for (int i = 0; i < renderers.Length; i++)
			{
				renderers[i].enabled = true;
			}
			yield return new WaitForSeconds(0.2f);
		}
		
		boxCollider.isTrigger = false;
	}
	
	//use the powerup
	private void UsePowerUp(Notification note)
	{
		// During restart the previous power-up is cleared too, but the collider stays as the
		// restart set it.
		bool isTrigger = boxCollider.isTrigger;
		// Clearing first means a new pickup replaces any running power-up instead of stacking with
		// it.
		DeactivateAllPowerUp();
		if (restartCar)
		{
			boxCollider.isTrigger = isTrigger;
		}

		// userInfo is the pickup object posted by PowerUpObject. Its type selects the power-up,
		// whose bar is refilled and shown so PowerUpBehaviour starts it on the next frame.
		PowerUpObject powerUpObject = (note.userInfo as GameObject).GetComponent<PowerUpObject>();

		switch(powerUpObject.type)
		{
		case PowerUp.Nitro:
			currentPowerUp = PowerUp.Nitro;
			NitroProgress.fillAmount = 1f;
			NitroBar.SetActive(true);
			break;

		case PowerUp.Magnet:
			currentPowerUp = PowerUp.Magnet;
			
			MagnetProgress.fillAmount = 1f;
			MagnetBar.SetActive(true);
			break;

		case PowerUp.DoubleScore:
			currentPowerUp = PowerUp.DoubleScore;
			
			DoubleScoreProgress.fillAmount = 1f;
			DoubleScoreBar.SetActive(true);
			break;

		}
	}
}
