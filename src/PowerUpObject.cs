/*
 * A pickup that spins and slides along world z at a speed shared by all pickups, showing the mesh
 * child that matches its type. When a collider under the player enters its trigger, it posts
 * OnPowerUpUsed with itself, plays its sound and particles, and hides and stops. A second later it
 * restores itself and posts OnPowerUpDespawn so the pool can reclaim it. Drifting past z -20 also
 * posts the despawn.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(AudioSource))]
public class PowerUpObject : MonoBehaviour 
{
	public PowerUp type;

	/// <summary>
	/// Shared by every pickup and changed by PowerUpPool; a negative value moves pickups toward
	/// lower z.
	/// </summary>
	public static float PowerUpsZVelocity = -20f;
	
	private GameObject Nitro;
	private GameObject Magnet;
	private GameObject DoubleScore;

	private GameObject halo;

	private ParticleSystem pick;

	private bool pausedUpdate;

	private void Start()
	{
		Nitro = transform.FindChild("Nitro").gameObject;
		Magnet = transform.FindChild("Magnet").gameObject;
		DoubleScore = transform.FindChild("DoubleScore").gameObject;

		halo = transform.FindChild("Halo").gameObject;

		SetPowerUpMesh();

		pick = GetComponentInChildren<ParticleSystem>();
	}

	/// <summary>
	/// Shows only the child mesh for the current type; PowerUpPool calls it after assigning a new
	/// type.
	/// </summary>
	public void SetPowerUpMesh()
	{
		DeactivateMeshes();

		switch(type)
		{
			case PowerUp.Nitro:
				Nitro.SetActive(true);
			break;

			case PowerUp.Magnet:
				Magnet.SetActive(true);
			break;

			case PowerUp.DoubleScore:
				DoubleScore.SetActive(true);
			break;
		}
	}

	private void DeactivateMeshes()
	{
		Nitro.SetActive(false);
		Magnet.SetActive(false);
		DoubleScore.SetActive(false);
	}

	private void Update() 
	{
		if (!pausedUpdate)
		{
			// Spin
			transform.Rotate(Vector3.up,  180 * Time.deltaTime);
			
			transform.Translate(Vector3.forward * PowerUpsZVelocity * Time.deltaTime, Space.World);
			
			// Past z -20, the object asks the pool to reclaim it.
			if (transform.position.z < -20f)
			{
				//destroy, using notification, the spawner will handle this
				NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnPowerUpDespawn, gameObject));
			}
		}
	}

	private void OnTriggerEnter (Collider other)
	{
		//check if is activator (Player) what is colliding in order to activate the power up
		if (other.gameObject.GetComponentInParent<PlayerControls>() != null)
		{
			// The parent search also matches the player's bone colliders, so a jumping player
			// still collects the pickup.
			Notification note = new Notification(NotificationType.OnPowerUpUsed, gameObject);
			NotificationCenter.defaultCenter.postNotification(note);

			audio.Play();
			pick.Play();
			DeactivateMeshes();
			collider.enabled = false;
			halo.SetActive(false);

			pausedUpdate = true;

			// For one second the object stays paused and hidden while its sound and particles
			// play; CallDespawn then restores the collider and halo.
			Invoke("CallDespawn", 1f);
		}
	}

	private void CallDespawn()
	{
		collider.enabled = true;
		halo.SetActive(true);
			
		pausedUpdate = false;
		Notification note = new Notification(NotificationType.OnPowerUpDespawn, gameObject);
		NotificationCenter.defaultCenter.postNotification(note);
	}

}
