/*
 * Names the game events that notifications are sent for, and declares the callback signature that
 * receives each Notification.
 */
using UnityEngine;

public enum NotificationType
{
	OnSpawnObstacle,
    OnSpawnMultipleObstacles,
    OnSpawnBuilding,
	OnSpeedUp,
	OnNitroAccel,
	OnTouchedScreenJump,
	OnPlayerJumps,
	OnPlayerLands,
	OnPlayerDestroyed,
	OnPlayerReceiveDamage,
	OnPlayerHitFromBack,
	OnPlayerHitFromSide,
	OnIntroDone,
	OnPowerUpSpawn,
	OnPowerUpDespawn,
	OnPowerUpUsed,
	OnCoinSpawn,
	OnCoinDespawn,
	OnCoinGet,
	OnScoreMultiplierChanged,
    OnPressedReturnToMenu,
    OnPressedPlayAgain,
    OnElementChanged,
    OnBoughtItem,
    OnFadeOutDone,
    OnBadgeUpdate,
    OnVideoShown,
    OnScoreLoaded,

    /// <summary>
    /// Kept last so its value counts the 28 events above it, which run from 0 to 27.
    /// </summary>
    TotalNotifications
}

public delegate void OnNotificationDelegate(Notification note);
