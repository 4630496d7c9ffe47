/*
 * Keeps a fixed set of coin copies, made at Start, and moves them between waiting inactive below
 * the track and the spawn band ahead. OnCoinSpawn takes one from the queue, and OnCoinDespawn puts
 * one back. CoinObject posts that despawn with itself as userInfo when the player touches it or
 * when it passes z -20.
 */
using UnityEngine;
using System.Collections.Generic; 

/// <summary>
/// Fixed set of pre-made coins, placed on the track by OnCoinSpawn and taken back by OnCoinDespawn.
/// </summary>
public class CoinPool : MonoBehaviour 
{
	public GameObject coin;
	public int poolSize = 10;
	
	private Queue<GameObject> pool;
	
	private void Start () 
	{
		pool = new Queue<GameObject>();
		
		for (int i = 0; i < poolSize; ++i) 
		{
			// Pooled coins wait inactive, 100 units below the track.
			GameObject go = Instantiate(coin, Vector3.up * -100, Quaternion.identity) as GameObject;
			go.SetActive(false);
			pool.Enqueue(go);
		}
		
		NotificationCenter.defaultCenter.addListener(SpawnCoin, NotificationType.OnCoinSpawn);
		NotificationCenter.defaultCenter.addListener(DespawnCoin, NotificationType.OnCoinDespawn);
	}
	
	private void OnDestroy()
	{
		NotificationCenter.defaultCenter.removeListener(SpawnCoin, NotificationType.OnCoinSpawn);
		NotificationCenter.defaultCenter.removeListener(DespawnCoin, NotificationType.OnCoinDespawn);
	}
	
	private void SpawnCoin(Notification note)
	{
		if (pool.Count > 0)
		{
			GameObject go = pool.Dequeue();
			go.SetActive(true);
			// x is any float from -3 to 3. z uses the int overload of Random.Range, so it is a
			// whole number from 70 to 89, because 90 is excluded.
			go.transform.position = new Vector3(Random.Range(-3f,3f), -2f, Random.Range(70, 90));
		}
		else
		{
			// With every coin already out, the spawn is skipped and only a warning is logged.
			Debug.LogWarning("CoinPool is empty");
		}
	}
	
	private void DespawnCoin(Notification note)
	{
		GameObject go = note.userInfo as GameObject;
		// Parking the coin 100 below the track before disabling it matches where Start leaves
		// fresh copies.
		go.transform.position = Vector3.up * -100;
		go.SetActive(false);
		
		pool.Enqueue(go);
	}
}
