/*
 * Scrolls a material's texture vertically each frame, at a speed that a small state machine
 * changes in response to game notifications. Start records the inspector speed as the baseline and
 * subscribes handlers that switch the state, and OnDestroy removes the same handlers. Update moves
 * InitialSpeed toward a target chosen by the state, writes it into the y rate, and adds the result
 * to an offset that is sent to the renderer. Speeds are negative, so a larger magnitude scrolls
 * faster in the same direction.
 */
using UnityEngine;

public class AnimatedUVs : MonoBehaviour
{

    public int materialIndex;
    /// <summary>
    /// Only the y component is ever set, so x stays 0 and the texture scrolls vertically only.
    /// </summary>
    private Vector2 uvAnimationRate;
    public string textureName = "_MainTex";
	public float InitialSpeed;
	private Vector2 uvOffset = Vector2.zero;

	private  enum eDiferentSpeeds {kPlayerHitBack, kPlayerHitSide, kTouchedScreen, kReturnToNormal, kPlayerDestroyed, kNoState};
	private eDiferentSpeeds SpeedState;
	
	/// <summary>
	/// Added to every target speed on each OnSpeedUp; because it is negative, each event makes all
	/// speeds faster.
	/// </summary>
	private float speedIncrement = -0.2f;


	private float backHitSpeed = -1.5f;
	private float sideHitSpeed = -2.0f;
	private float touchScreenSpeed = -5.0f;
	/// <summary>
	/// Interpolation factor shared by the timed states; the handlers reset it to 0 before entering
	/// them.
	/// </summary>
	private float changeSpeedTime = 0;

	public const float SMOOTH_CHANGE = 0.02f;
	private const float DEATH_SMOOTH_CHANGE = 0.1f;

	/// <summary>
	/// Baseline speed that the returning states settle on; copied from InitialSpeed in Start and
	/// shifted by OnSpeedUp.
	/// </summary>
	private float backupSpeed;
	public const float MARGIN_ERROR = 0.05f;


	private void Start()
	{
		uvAnimationRate = new Vector2(0, InitialSpeed);
		backupSpeed = InitialSpeed;
		ChangeState(eDiferentSpeeds.kNoState);

		NotificationCenter.defaultCenter.addListener(OnPlayerDestroyed, NotificationType.OnPlayerDestroyed);
		NotificationCenter.defaultCenter.addListener(OnPlayerHitFromBack, NotificationType.OnPlayerHitFromBack);
		NotificationCenter.defaultCenter.addListener(OnPlayerHitFromSide, NotificationType.OnPlayerHitFromSide);
		NotificationCenter.defaultCenter.addListener(OnPressedPlayAgain, NotificationType.OnPressedPlayAgain);
		NotificationCenter.defaultCenter.addListener(OnSpeedUp, NotificationType.OnSpeedUp);
		NotificationCenter.defaultCenter.addListener(OnTouchedScreen, NotificationType.OnNitroAccel);

	}
	void OnDestroy()
	{
		NotificationCenter.defaultCenter.removeListener(OnPlayerDestroyed, NotificationType.OnPlayerDestroyed);
		NotificationCenter.defaultCenter.removeListener(OnPlayerHitFromBack, NotificationType.OnPlayerHitFromBack);
		NotificationCenter.defaultCenter.removeListener(OnPlayerHitFromSide, NotificationType.OnPlayerHitFromSide);
		NotificationCenter.defaultCenter.removeListener(OnPressedPlayAgain, NotificationType.OnPressedPlayAgain);
		NotificationCenter.defaultCenter.removeListener(OnSpeedUp, NotificationType.OnSpeedUp);
		NotificationCenter.defaultCenter.removeListener(OnTouchedScreen, NotificationType.OnNitroAccel);
	}


	private void Update()
	{
		
		if(SpeedState == eDiferentSpeeds.kPlayerDestroyed)
		{
			// This lerps from the current value with a growing factor. The factor rises by 0.1 per
			// second, so after about ten seconds it reaches 1 and the speed stops changing.
			changeSpeedTime +=  Time.deltaTime * DEATH_SMOOTH_CHANGE;
			
			if( changeSpeedTime < 1)
			{
				InitialSpeed = Mathf.Lerp(InitialSpeed, 0, changeSpeedTime );
			}
		}
		else if(SpeedState == eDiferentSpeeds.kTouchedScreen)
		{
			InitialSpeed = touchScreenSpeed;
		}
		else if(SpeedState == eDiferentSpeeds.kPlayerHitBack )
		{
			// Within one second the speed eases toward backHitSpeed, then the state switches to
			// easing back to the baseline.
			changeSpeedTime +=  Time.deltaTime;
			
			if( changeSpeedTime < 1)
			{
				InitialSpeed = Mathf.Lerp(InitialSpeed, backHitSpeed, changeSpeedTime );
			}
			else
			{
				changeSpeedTime =0;
				ChangeState(eDiferentSpeeds.kReturnToNormal);
			}
		}
		else if(SpeedState == eDiferentSpeeds.kReturnToNormal)
		{
			changeSpeedTime +=  Time.deltaTime * SMOOTH_CHANGE;
			if( changeSpeedTime < 1)
			{
				InitialSpeed = Mathf.Lerp(InitialSpeed, backupSpeed, changeSpeedTime );
			}
			
			// The return ends once the speed is at or below the baseline plus 0.05. For example,
			// with a baseline of -1 it ends at -0.95 or below, and the speed then snaps exactly to
			// the baseline.
			if(InitialSpeed <= backupSpeed + MARGIN_ERROR)
			{
				InitialSpeed = backupSpeed;
				changeSpeedTime = 0;
				ChangeState(eDiferentSpeeds.kNoState);
			}
		}
		else
		{
			// kNoState, and any state without its own branch, holds the baseline speed.
			InitialSpeed = backupSpeed;
		}
		
        uvAnimationRate.y = InitialSpeed;
        
        
        uvOffset += (uvAnimationRate * Time.deltaTime);

		// The offset keeps accumulating while the renderer is disabled; it is just not applied.
		if (this.renderer.enabled)
		{
			this.renderer.materials[materialIndex].SetTextureOffset(textureName, uvOffset);
		}


		
	}
	
	private void OnSpeedUp(Notification note)
	{
		// Example: a baseline of -1.0 becomes -1.2 after one event.
		backupSpeed += speedIncrement;
		backHitSpeed += speedIncrement;
		sideHitSpeed += speedIncrement;
		touchScreenSpeed += speedIncrement;
	}
	private void OnTouchedScreen(Notification note)
	{
		BoolNotification boolNotification = note as BoolNotification;
		// A true value starts the nitro speed. A false value eases back to the baseline, unless
		// the player has been destroyed.
		if(boolNotification.varBool)
		{
			ChangeState(eDiferentSpeeds.kTouchedScreen);
		}
		else if(SpeedState != eDiferentSpeeds.kPlayerDestroyed)
		{
			ChangeState(eDiferentSpeeds.kReturnToNormal);
		}
	}
	private void OnPlayerDestroyed(Notification note)
	{
		changeSpeedTime =0;
		ChangeState(eDiferentSpeeds.kPlayerDestroyed);
	}
	private void OnPlayerHitFromBack(Notification note)
	{
		changeSpeedTime =0;
		ChangeState(eDiferentSpeeds.kPlayerHitBack);
	}
	private void OnPlayerHitFromSide(Notification note)
	{
		// Side hits are ignored during nitro. Otherwise the speed jumps to sideHitSpeed and eases
		// back from there.
		if(SpeedState != eDiferentSpeeds.kTouchedScreen)
		{
			InitialSpeed = sideHitSpeed;
			changeSpeedTime =0;
			ChangeState(eDiferentSpeeds.kReturnToNormal);
		}
	}
	private void OnPressedPlayAgain(Notification note)
	{
		// Restarts the ease toward the baseline, for example from the near-zero speed left after a
		// death.
		changeSpeedTime = 0;
		ChangeState(eDiferentSpeeds.kReturnToNormal);
	}
	
	private void ChangeState(eDiferentSpeeds _state)
	{
		SpeedState = _state;
	}



	
}
