/*
 * Moves a fence obstacle's rigidbody along negative z with the same speed rules as the chasing
 * enemy. Speed-up and nitro notifications raise FinalSpeed, a hit from behind starts a 50-step
 * slowdown and then a recovery, and player death eases it to a halt. The notification handlers
 * only set fields, which FixedUpdate reads each physics step. LateUpdate pins z when a forward
 * raycast meets the player. Its box colliders can be switched off from outside, and they are
 * switched back on before the object deactivates on leaving view.
 */
using UnityEngine;

public class FenceBehaviour : MonoBehaviour {

	public float EditableSpeed=10.0f;
	public float Speed = 10.0f;
	public float SpeedIncrement = 5.0f;
	public float MaxSpeedLimiter = 25.0f; 
	public const float SMOOTH_STOP = 0.02f;
	
	private Transform transformComponent;
	private RaycastHit hit;
	private Rigidbody FenceRigidbodyComponent;
	private Vector3 lastEnemyPos;
	private Vector3 enemyDir;
	
	//for normal hit movement
	public float EditableTouchSpeed;
	public float MaxSpeed;
	public float FinalSpeed;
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

	/// <summary>
	/// Filled in Start from the object's own BoxColliders, replacing anything assigned in the
	/// Inspector.
	/// </summary>
	public BoxCollider[] boxColliderComponents;

	void Start () {
		MaxSpeed = MaxSpeedLimiter;
		timeForSpeed = 0.0f;
		timeForMaxSpeed = 0.0f;
		
		// Uses FinalSpeed's Inspector value until the first FixedUpdate refreshes enemyDir.
		enemyDir = new Vector3 (0, 0, -FinalSpeed);
		CanIncrementSpeed = false;
		
		transformComponent = transform;
		lastEnemyPos = transformComponent.position;
		FenceRigidbodyComponent = gameObject.GetComponent<Rigidbody> ();
		boxColliderComponents = gameObject.GetComponents<BoxCollider>();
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
	/// Casts over the distance moved since the last clear position, which advances only when the
	/// ray hits nothing.
	/// </summary>
	void LateUpdate(){
		Vector3 origin = transformComponent.position;
		Vector3 dir = transformComponent.TransformDirection(Vector3.forward);
		float dist = Vector3.Distance (lastEnemyPos, origin);
		
		if (dist > 0.0f) {
			
			if (Physics.Raycast (origin, dir, out hit,dist)) {
				
				if(hit.transform.tag == "Player")
				{
					transformComponent.position = new Vector3(transformComponent.position.x,transformComponent.position.y,5f);
				}
			}else{
				lastEnemyPos = origin;
			}
		}
	}
	
	/// <summary>
	/// Apart from having no animation, the chase step matches the enemy's: force from the last
	/// step's enemyDir, then FinalSpeed chosen by state.
	/// </summary>
	void FixedUpdate(){
		if(!playerDestroyed)
		{
			FenceRigidbodyComponent.AddForce (enemyDir, ForceMode.Acceleration);
			if(!playerHitBack && !returnToNormal)
			{
				//if holding down
				if(touchedScreen)
				{
					
					// Example: Speed 25, limiter 25 and increment 5 raise the limiter to 30 and
					// restart the ramp.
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
						// A repeated lerp from the current FinalSpeed: 10 toward 25 at t 0.02
						// gives 10.3.
						EditableTouchSpeed = Mathf.Lerp(FinalSpeed,MaxSpeedLimiter,timeForMaxSpeed);
					}else{
						MaxSpeed = EditableTouchSpeed;
					}
				}else{
					timeForMaxSpeed = 0f;
					EditableTouchSpeed = 0f;
				}
				
				if(CanIncrementSpeed)
				{
					if(!touchedScreen)
					{
						timeForSpeed+=Time.deltaTime;
						
						// The increment fades in over one second before Speed commits to it.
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
					// 0.02 per step, whatever the frame time, so the slowdown lasts 50 physics
					// steps.
					timeForStop+= SMOOTH_STOP;
					
					if(timeForStop < TIME_THRESHOLD)
					{
						FinalSpeed = Mathf.Lerp (FinalSpeed,backHitSpeed,timeForStop);
						FenceRigidbodyComponent.velocity = enemyDir;
					}else if(timeForStop >= TIME_THRESHOLD)
					{
						playerHitBack = false;
						// Recovery blocks hit-back notifications until it finishes.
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
			
			// There is no velocity reset first, so the blend below starts from the body's actual
			// velocity. At a 0.02 s step the timer grows by 0.0004, so FinalSpeed eases for 1250
			// steps.
			timeForStop+=Time.deltaTime * SMOOTH_STOP;
			
			if(timeForStop < TIME_TO_STOP)
			{
				FinalSpeed = Mathf.Lerp (FinalSpeed,0f,timeForStop);
			}
			
			FenceRigidbodyComponent.velocity = Vector3.Lerp (FenceRigidbodyComponent.velocity,new Vector3(0,0, -FinalSpeed),SMOOTH_STOP);
		}
		
		enemyDir.z =-FinalSpeed;
	}

	/// <summary>
	/// Returns true for an empty array, and false at the first disabled collider.
	/// </summary>
	private bool BoxColliderComponentsAreEnabled()
	{
		for(int i = 0;i < boxColliderComponents.Length;i++)
		{
			if(!boxColliderComponents[i].enabled)
				return false;
		}

		return true;
	}

	/// <summary>
	/// Colliders stay off until OnBecameInvisible switches them back on.
	/// </summary>
	public void DisableBoxColliderComponents()
	{
		for(int i = 0;i < boxColliderComponents.Length;i++)
		{
			boxColliderComponents[i].enabled = false;
		}	
	}

	private void EnableBoxColliderComponents()
	{
		for(int i = 0;i < boxColliderComponents.Length;i++)
		{
			boxColliderComponents[i].enabled = true;
		}
	}
	
	void OnBecameInvisible()
	{
		FenceRigidbodyComponent.velocity = Vector3.zero;
		FenceRigidbodyComponent.angularVelocity = Vector3.zero;

		// Colliders are restored before deactivation, so the object comes back with them on; the
		// other fields keep their values, since Start does not run again.
		if(!BoxColliderComponentsAreEnabled())
			EnableBoxColliderComponents();

		gameObject.SetActive (false);
	}
	
	private void OnTouchedScreen(Notification note){
		BoolNotification n = note as BoolNotification; 	
		touchedScreen = n.varBool;
	}
	
	private void OnSpeedUp(Notification note){	
		FloatNotification n = note as FloatNotification; 	
		SpeedIncrement = n.varFloat;	
		// Later hits ease toward speeds raised by each increment.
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
		// Ignored after death and during recovery.
		if(!playerDestroyed && !returnToNormal)
			playerHitBack = true;
	}
	
	/// <summary>
	/// Setting this skips the handler, so timeForStop is not reset.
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
