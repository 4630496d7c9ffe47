/*
 * Sets the playback speed of the clip named AnimationName on this object's Animation once at
 * start.
 */
using UnityEngine;

public class PlayerExhibitionControls : MonoBehaviour 
{
	public string AnimationName = "Idle";
	public float AnimationSpeed = 1f;
	
	private Animation PlayerAnimation;
	
	private void Start () 
	{
		PlayerAnimation = gameObject.GetComponent<Animation>();
		PlayerAnimation[AnimationName].speed = AnimationSpeed;
	
	}
}
