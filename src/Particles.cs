using UnityEngine;

public class Particles : MonoBehaviour {
	
	private float dissapearCounter;
	
	void Start() {
		dissapearCounter = 0.0f;
	}
	
	void Update() {

		dissapearCounter += Time.deltaTime;
		
		// Hides the effect after about one second active. Start runs once per object, so the pool
		// sets DissapearCounter back to zero each time it reuses the effect.
		if (dissapearCounter > 1.0f) {
			
			gameObject.SetActive(false);
			
		}
		
	}
	
	#region Getters and Setters
	public float DissapearCounter {
		get { return dissapearCounter; }
		set { dissapearCounter = value; }
	}
	#endregion
}
