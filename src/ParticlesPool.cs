/*
 * Keeps a pool of hit-explosion objects, created once under the GameLogic object, and plays one
 * where the player takes damage. Start instantiates PoolSize inactive copies and listens for
 * damage notifications, which must arrive as Vector3Notification carrying the world position.
 * ConfigureParticle rewinds the effect's Particles counter, activates it, moves it and plays the
 * hit sound on it.
 */
using UnityEngine;

public class ParticlesPool : MonoBehaviour {
	
	public int PoolSize = 5;
	public GameObject hitEnemyExplosionParticle;
	public AudioClip hitEnemySound;
	private GameObject[] hitEnemyExplosions;
	private Vector3 positionForParticle;
	
	void Start() {
		
		hitEnemyExplosions = new GameObject[PoolSize];
		Transform holder = GameObject.Find("GameLogic").transform;
		for (int i = 0;i < hitEnemyExplosions.Length; i++) {
			
			hitEnemyExplosions[i] = Instantiate(hitEnemyExplosionParticle, Vector3.zero, 
																		Quaternion.identity) as GameObject;
			hitEnemyExplosions[i].transform.parent = holder;
			hitEnemyExplosions[i].SetActive(false);
		}
		
		NotificationCenter.defaultCenter.addListener(OnPlayerReceiveDamage, NotificationType.OnPlayerReceiveDamage);
	}
	
	void OnDestroy() {
		NotificationCenter.defaultCenter.removeListener(OnPlayerReceiveDamage, NotificationType.OnPlayerReceiveDamage);
	}
	
	#region Notification
	void OnPlayerReceiveDamage(Notification note) {
		// The cast yields null for any other Notification subclass, so senders must post a
		// Vector3Notification.
		Vector3Notification vecNote = note as Vector3Notification;
		positionForParticle = vecNote.varVector3;
		ConfigureParticle(0, hitEnemyExplosions, positionForParticle);
	}
	#endregion
	
	#region Helper function
	/// <summary>
	/// Configure the particle SFX
	/// </summary>
	/// <param name="particleIndex">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="particleToActivate">
	/// A <see cref="GameObject[]"/>
	/// </param>
	/// <param name="positionOfParticle">
	/// A <see cref="Vector3"/>
	/// </param>
	void ConfigureParticle(int particleIndex, GameObject[] particleToActivate, Vector3 positionOfParticle) {
		particleToActivate[0].audio.clip = hitEnemySound;
		// Without this, a counter already past one second would make Particles hide the effect
		// again on its next Update.
		particleToActivate[0].GetComponent<Particles>().DissapearCounter = 0.0f;
		if (!particleToActivate[0].activeInHierarchy) {
			particleToActivate[0].SetActive(true);
		}
		particleToActivate[0].audio.enabled = true;
		particleToActivate[0].transform.position = positionOfParticle;
		particleToActivate[0].audio.Play();
	}
	
	#endregion
}
