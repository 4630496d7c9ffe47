using UnityEngine;

[RequireComponent(typeof(Collider))]
public class CoinObject : MonoBehaviour 
{
	/// <summary>
	/// Where the magnet pulls every coin; Vector3.zero means the magnet is off.
	/// </summary>
	public static Vector3 TargetPosition = Vector3.zero;
	
	public float MagnetSpeed = 30f;
	
	private void Update() 
	{
		if (TargetPosition != Vector3.zero)
		{
			transform.position = Vector3.MoveTowards(transform.position, TargetPosition, MagnetSpeed * Time.deltaTime);
		}
		else
		{
			// Travels down the track at the power-ups' shared speed.
			transform.Translate(Vector3.forward * PowerUpObject.PowerUpsZVelocity * Time.deltaTime, Space.World);
		}
		
		if (transform.position.z < -20f)
		{
			NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnCoinDespawn, gameObject));
		}
	}
	
	private void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.GetComponentInParent<PlayerControls>() != null)
		{
			NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnCoinGet));
			NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnCoinDespawn, gameObject));
		}
	}
}
