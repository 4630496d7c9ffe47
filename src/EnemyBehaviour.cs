/*
 * Drives a chasing enemy's rigidbody along negative z. Its speed rises with speed-up notifications
 * and the nitro touch, eases toward set speeds after the player is hit from behind, and coasts
 * down once the player is destroyed. The notification handlers registered in OnEnable only set
 * fields. FixedUpdate reads those fields each physics step, picks FinalSpeed and copies it into
 * enemyDir, which the next step applies as force. LateUpdate separately pins the enemy's z when a
 * forward raycast meets the player.
 */
using UnityEngine;

public class EnemyBehaviour : MonoBehaviour {

	public float EditableSpeed=10.0f;
	public float Speed = 10.0f;
	public float SpeedIncrement = 5.0f;
	public float MaxSpeedLimiter = 25.0f; 
	public float TrotAnimationSpeed = 1.5f;
	public float HitAnimationSpeed = 3.0f;
	public float GameOverAnimationSpeed = 0.8f;
	public const float SMOOTH_STOP = 0.02f;

	public GameObject ShadowTexture;

	private Transform transformComponent;
	private RaycastHit hit;
	private Rigidbody EnemyRigidbodyComponent;
	private Animation EnemyAnimationComponent;
	private Vector3 lastEnemyPos;
	private Vector3 enemyDir;

	//for normal hit movement
	public float EditableTouchSpeed;
	public float MaxSpeed;
	public float FinalSpeed;
	/// <summary>
	/// Target speeds for the hit-back slowdown and for the recovery after it; each speed-up
	/// notification raises both by its increment.
	/// </summary>
	private float backHitSpeed = 5.0f;
	private float sideHitSpeed = 10.0f;
	public const float TIME_THRESHOLD = 1f;
	private float timeForStop = 0.0f;
	private float timeForNormalize = 0.0f;
	private float timeForSpeed = 0.0f;
	private float timeForMaxSpeed = 0.0f;
	public const float TIME_TO_STOP = 0.5f;

	private bool touchedScreen = false;
	private bool CanIncrementSpeed = false;
	private bool playerDestroyed = false;
	private bool playerHitBack = false;
	private bool returnToNormal = false;
	private bool isDead = false;

	void Start () {
		MaxSpeed = MaxSpeedLimiter;
		timeForSpeed = 0.0f;
		timeForMaxSpeed = 0.0f;
	
		// FinalSpeed here is still its Inspector value (0 unless set), so the first physics step's
		// force comes from it; FixedUpdate refreshes enemyDir after that.
		enemyDir = new Vector3 (0, 0, -FinalSpeed);
		CanIncrementSpeed = false;
	
		transformComponent = transform;
		lastEnemyPos = transformComponent.position;
		EnemyRigidbodyComponent = gameObject.GetComponent<Rigidbody> ();
		EnemyAnimationComponent = gameObject.GetComponent<Animation> ();
		EnemyAnimationComponent ["Trot"].speed = TrotAnimationSpeed;
		EnemyAnimationComponent ["HitBack"].speed = HitAnimationSpeed;
		EnemyAnimationComponent ["Idle02"].speed = GameOverAnimationSpeed;
	}

	void OnEnable(){
	
		NotificationCenter.defaultCenter.addListener (OnTouchedScreen, NotificationType.OnNitroAccel);
		NotificationCenter.defaultCenter.addListener (OnSpeedUp, NotificationType.OnSpeedUp);
		NotificationCenter.defaultCenter.addListener (OnPlayerDestroyed, NotificationType.OnPlayerDestroyed);
		NotificationCenter.defaultCenter.addListener (OnPlayerHitFromBack, NotificationType.OnPlayerHitFromBack);
	}

	void OnDisable(){
		NotificationCenter.defaultCenter.removeListener (OnTouchedScreen, NotificationType.OnNitroAccel);
		NotificationCenter.defaultCenter.removeListener (OnSpeedUp, NotificationType.OnSpeedUp);
		NotificationCenter.defaultCenter.removeListener (OnPlayerDestroyed, NotificationType.OnPlayerDestroyed);
		NotificationCenter.defaultCenter.removeListener (OnPlayerHitFromBack, NotificationType.OnPlayerHitFromBack);
	}
		
	/// <summary>
	/// Casts forward over the distance moved since the last clear position. lastEnemyPos advances
	/// only when nothing is hit, so after a blocked cast the next one still measures from that
	/// older position.
	/// </summary>
	void LateUpdate(){
		Vector3 origin = transformComponent.position;
		Vector3 dir = transformComponent.TransformDirection(Vector3.forward);
		float dist = Vector3.Distance (lastEnemyPos, origin);
		
		if (dist > 0.0f) {

			if (Physics.Raycast (origin, dir, out hit,dist)) {
					
				if(hit.transform.tag == "Player")
				{
				// Touching the player pins z at 5 and keeps x and y.
				transformComponent.position = new Vector3(transformComponent.position.x,transformComponent.position.y,5f);
				}
			}else{
				lastEnemyPos = origin;
			}
		}
	}

	/// <summary>
	/// Time.deltaTime here is the fixed step. The force uses enemyDir from the previous step, since
	/// enemyDir.z is set from FinalSpeed only at the end.
	/// </summary>
	void FixedUpdate(){
		if(!playerDestroyed)
		{
			//chase character
			if(!animation.IsPlaying("HitBack") && !animation.IsPlaying("Trot"))
			{
				EnemyAnimationComponent.CrossFade("Trot",0.2f,PlayMode.StopAll);
			}

			EnemyRigidbodyComponent.AddForce (enemyDir, ForceMode.Acceleration);
			if(!playerHitBack && !returnToNormal)
			{
				//if holding down
				if(touchedScreen)
				{
					
					// Holding nitro raises the ceiling one increment above Speed once Speed has
					// caught up with it, and a raised ceiling restarts the one-second ramp.
					// Example: Speed 25, limiter 25 and increment 5 make the limiter 30.
					if(Speed >= MaxSpeedLimiter)
						MaxSpeedLimiter = Speed + SpeedIncrement;
					
					if(MaxSpeedLimiter > MaxSpeed)
					{
						MaxSpeed = MaxSpeedLimiter;
						timeForMaxSpeed =0f;
					}
					
					timeForMaxSpeed+=Time.deltaTime;
					
					if(timeForMaxSpeed < TIME_THRESHOLD)
					{
						// FinalSpeed is set from EditableTouchSpeed on each step, so this lerps
						// from a moving current value and closes faster than linearly. With
						// FinalSpeed 10, limiter 25 and t 0.02, the step gives 10.3.
						EditableTouchSpeed = Mathf.Lerp(FinalSpeed,MaxSpeedLimiter,timeForMaxSpeed);
					}else{
						// After one second EditableTouchSpeed stops changing, and MaxSpeed takes
						// its value.
						MaxSpeed = EditableTouchSpeed;
					}
				}else{
					timeForMaxSpeed = 0f;
					EditableTouchSpeed = 0f;
				}
				
				// Without touch, the increment fades in over one second before Speed commits to
				// it; under touch, both speeds jump at once.
				if(CanIncrementSpeed)
				{
					if(!touchedScreen)
					{
						timeForSpeed+=Time.deltaTime;
						
						if(timeForSpeed < TIME_THRESHOLD)
						{
							EditableSpeed = Mathf.Lerp (Speed,Speed + SpeedIncrement,timeForSpeed);
						}else{
							Speed+= SpeedIncrement;
							timeForSpeed = 0f;
							CanIncrementSpeed = false;
						}
					}else {
						EditableSpeed= EditableSpeed + SpeedIncrement;
						Speed+= SpeedIncrement;
						CanIncrementSpeed = false;
					}
				}
				
				//edit speed depending on touch || non-touch
				if(touchedScreen)
				{
					FinalSpeed = EditableTouchSpeed;
				}
				else{	
					FinalSpeed = EditableSpeed;
				}
				
			}else{
				if(!returnToNormal)
				{
					// These steps ignore frame time, so each phase lasts 50 physics steps (1 /
					// 0.02). During the slowdown the velocity is overwritten, not just pushed.
					timeForStop+= SMOOTH_STOP;
					
					if(timeForStop < TIME_THRESHOLD)
					{
						FinalSpeed = Mathf.Lerp (FinalSpeed,backHitSpeed,timeForStop);
						EnemyRigidbodyComponent.velocity = enemyDir;
					}else if(timeForStop >= TIME_THRESHOLD)
					{
						// Recovery follows, and it blocks new hit-back notifications until it
						// ends.
						playerHitBack = false;
						returnToNormal = true;
						timeForStop = 0f;
					}
				}else if(!playerHitBack)
				{
					timeForNormalize+= SMOOTH_STOP;
					
					if(timeForNormalize < TIME_THRESHOLD)
					{
						FinalSpeed = Mathf.Lerp (FinalSpeed,sideHitSpeed,timeForNormalize);
					}else{
						timeForNormalize = 0f;
						returnToNormal = false;
					}
				}
			}
		}else{
			// CrossFade is called again on every step until Destroyed sets isDead.
			if(!isDead && playerDestroyed)
			EnemyAnimationComponent.CrossFade("Idle02",0.2f,PlayMode.StopAll);
	
			// Velocity is reset to enemyDir so that the blend below starts from the last step's
			// target.
			EnemyRigidbodyComponent.velocity = enemyDir;
			// With a 0.02 s fixed step this adds 0.0004 per step, so FinalSpeed keeps easing
			// toward zero for 1250 steps before TIME_TO_STOP ends the lerp.
			timeForStop+=Time.deltaTime * SMOOTH_STOP;
		
			if(timeForStop < TIME_TO_STOP)
			{
				FinalSpeed = Mathf.Lerp (FinalSpeed,0f,timeForStop);
			}
			
			EnemyRigidbodyComponent.velocity = Vector3.Lerp (EnemyRigidbodyComponent.velocity,new Vector3(0,0, -FinalSpeed),SMOOTH_STOP);
		}

		enemyDir.z =-FinalSpeed;
	}


	/// <summary>
	/// Deactivating runs OnDisable, which drops the subscriptions. The fields keep their values,
	/// because Start does not run again when the object is re-enabled.
	/// </summary>
	void OnBecameInvisible()
	{
		EnemyRigidbodyComponent.velocity = Vector3.zero;
		EnemyRigidbodyComponent.angularVelocity = Vector3.zero;

		gameObject.SetActive (false);
	}

	public void Destroyed()
	{
		// isDead only stops the Idle02 crossfade; movement still follows playerDestroyed.
		isDead = true;
		ShadowTexture.SetActive (false);
		EnemyAnimationComponent.CrossFade("Death",0.2f,PlayMode.StopAll);
	}

	public void PlayHitBackAnimation()
	{
		EnemyAnimationComponent.CrossFade("HitBack",0.2f,PlayMode.StopAll);
	}

	public void ForceSide()
	{
		// Impulse mode applies the 80 units along +x as one instant change of momentum.
		EnemyRigidbodyComponent.AddForce (new Vector3 (80f,0f,0f), ForceMode.Impulse);
	}

	private void OnTouchedScreen(Notification note){
		BoolNotification n = note as BoolNotification; 	
		touchedScreen = n.varBool;
	}

	private void OnSpeedUp(Notification note){	
		FloatNotification n = note as FloatNotification; 	
		SpeedIncrement = n.varFloat;	
		// The hit targets rise with every speed-up, so later hits ease toward higher speeds.
		backHitSpeed += SpeedIncrement;
		sideHitSpeed += SpeedIncrement;
		CanIncrementSpeed = true;
	}
	
	private void OnPlayerDestroyed(Notification note){
		playerDestroyed = true;
		// The death stop starts its own timer, whatever the hit-back slowdown left in it.
		timeForStop = 0f;
	}
	
	private void OnPlayerHitFromBack(Notification note){
		// Ignored after death and during recovery, so a hit cannot restart the slowdown partway
		// through.
		if(!playerDestroyed && !returnToNormal)
		playerHitBack = true;
	}

	/// <summary>
	/// Setting this skips the notification handler, so timeForStop is not reset.
	/// </summary>
	public bool PlayerIsDead
	{
		get{
			return playerDestroyed;}
		set{
			playerDestroyed = value;}
	}

	public bool TouchedScreen
	{
		get{
			return touchedScreen;}
		set{
			touchedScreen = value;}
	}

}
