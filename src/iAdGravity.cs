/*
 * Two vertical ad placements: TOP is 0 and BOTTOM is 1.
 */
using UnityEngine;

public enum iAdGravity 
{
	TOP,
	BOTTOM	
}
