/*
 * Keeps a fixed set of pickup instances created at start and parked at y -100. It hands one out on
 * each spawn notification and takes it back on each despawn, giving each spawned pickup a random
 * position ahead and a random type. It also owns the shared pickup speed: speed-ups raise it,
 * destruction freezes it and replay restores the saved value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; 

public class PowerUpPool : MonoBehaviour 
{
	public GameObject powerUp;
	public int poolSize = 10;
	
	public float powerUpVelocity = -20f;
	
	private Queue<GameObject> pool;   
	private float lastGameVelocity;
	
	// Use this for initialization
	private void Start () 
	{
		pool = new Queue<GameObject>();
		
		// The inspector value becomes the shared speed every PowerUpObject moves at.
		PowerUpObject.PowerUpsZVelocity = powerUpVelocity;
		
		for (int i = 0; i < poolSize; ++i) 
		{
			GameObject go = Instantiate(powerUp, Vector3.up * -100, Quaternion.identity) as GameObject;
			pool.Enqueue(go);            
		}
		
		NotificationCenter.defaultCenter.addListener(SpawnPowerUp, NotificationType.OnPowerUpSpawn);
        NotificationCenter.defaultCenter.addListener(DespawnPowerUp, NotificationType.OnPowerUpDespawn);
		
		//Notifications to stop all the power up movements
		NotificationCenter.defaultCenter.addListener(ChangePowerUpsVelocity, NotificationType.OnSpeedUp);
		NotificationCenter.defaultCenter.addListener(ChangePowerUpsVelocity, NotificationType.OnPlayerDestroyed);
		NotificationCenter.defaultCenter.addListener(ChangePowerUpsVelocity, NotificationType.OnPressedPlayAgain);
	}
	
	private void OnDestroy()
	{
		NotificationCenter.defaultCenter.removeListener(SpawnPowerUp, NotificationType.OnPowerUpSpawn);
        NotificationCenter.defaultCenter.removeListener(DespawnPowerUp, NotificationType.OnPowerUpDespawn);
		
		//Notifications to stop all the power up movements
		NotificationCenter.defaultCenter.removeListener(ChangePowerUpsVelocity, NotificationType.OnSpeedUp);
		NotificationCenter.defaultCenter.removeListener(ChangePowerUpsVelocity, NotificationType.OnPlayerDestroyed);
		NotificationCenter.defaultCenter.removeListener(ChangePowerUpsVelocity, NotificationType.OnPressedPlayAgain);

	}
	
	private void SpawnPowerUp(Notification note)
	{
		// When every instance is out, a spawn request is dropped with a warning.
		if (pool.Count > 0)
		{
			GameObject go = pool.Dequeue();
			go.SetActive(true);
			// x in -3 to 3, fixed y -2, and z from the integer overload, so a whole number from 70
			// to 89.
			go.transform.position = new Vector3(Random.Range(-3f,3f), -2f, Random.Range(70, 90));

			PowerUpObject powerUpObject = go.GetComponent<PowerUpObject>();

			// The int overload excludes its upper bound, so any PowerUp value below Total can be
			// picked.
			powerUpObject.type = (PowerUp)Random.Range(0, (int)PowerUp.Total);

			powerUpObject.SetPowerUpMesh();
		}
		else
		{
			Debug.LogWarning("PowerUpPool is empty");
		}
	}
	
	private void DespawnPowerUp(Notification note)
	{
		GameObject go = note.userInfo as GameObject;
		// Parks and deactivates the object before it rejoins the queue.
		go.transform.position = Vector3.up * -100;
		go.SetActive(false);

		pool.Enqueue(go);
	}
	
	private void ChangePowerUpsVelocity(Notification note)
	{
		switch(note.type)
		{
		case NotificationType.OnSpeedUp:
			// Subtracting the posted amount makes the negative speed larger in size; from -20, a
			// value of 5 gives -25.
			PowerUpObject.PowerUpsZVelocity -= ((FloatNotification)note).varFloat;
			break;
			
		case NotificationType.OnPlayerDestroyed:
			// The speed is saved before zeroing, so replay restores it with any speed-ups
			// included.
			lastGameVelocity = PowerUpObject.PowerUpsZVelocity;
			PowerUpObject.PowerUpsZVelocity = 0f;
			break;
			
		case NotificationType.OnPressedPlayAgain:
			PowerUpObject.PowerUpsZVelocity = lastGameVelocity;
			break;
			
		}
	}
}
