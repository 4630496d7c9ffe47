using UnityEngine;

/// <summary>
/// Defines what type of powerup this is.
/// </summary>
public enum PowerUp
{
	/// <summary>
	/// No power-up active; negative so that Total still counts the real kinds.
	/// </summary>
	None = -1,
	Nitro,
	Magnet,
	DoubleScore,
    /// <summary>
    /// Must stay last so its value counts the real kinds; new power-ups go before it.
    /// </summary>
    Total, 
}
