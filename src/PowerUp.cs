using UnityEngine;

/// <summary>
/// Defines what type of powerup this is.
/// </summary>
public enum PowerUp
{
	Nitro,
	Magnet,
	DoubleScore,
    /// <summary>
    /// Must stay last so its value counts the real kinds; new power-ups go before it.
    /// </summary>
    Total, 
}
