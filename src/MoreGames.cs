/*
 * Shows and clears the numeric badge on the more-games button. Start registers for badge-update
 * notifications and sets the badge from the stored count. OnBadgeUpdate redisplays it when
 * notified. A click sends a Playhaven content request and sets the stored count to zero. OnDestroy
 * removes the listener that Start added.
 */
using UnityEngine;

public class MoreGames : MonoBehaviour {
	
	public GameObject Panel;
	//Badge
	public GameObject MoreGamesBadge;
	public GameObject MoreGamesBadgeSprite;
	
	#region MonoBehaviour callback methods
	void Start() {
		
		// Registered here and removed in OnDestroy so the center does not keep a handler on a
		// destroyed object.
		NotificationCenter.defaultCenter.addListener(OnBadgeUpdate, NotificationType.OnBadgeUpdate);
		
		if (SingletonPlayerPref.Instance.Badge > 0) {
			MoreGamesBadge.SetActive(true);
			MoreGamesBadgeSprite.SetActive(true);
			MoreGamesBadge.GetComponent<UILabel>().text = SingletonPlayerPref.Instance.Badge.ToString();
		} else {
			MoreGamesBadge.SetActive(false);
			MoreGamesBadgeSprite.SetActive(false);
		}
		
	}

	void OnDestroy() {
		NotificationCenter.defaultCenter.removeListener(OnBadgeUpdate, NotificationType.OnBadgeUpdate);
	}
	
	#endregion
	
	#region Custom methods
	void OnClick() {
		
		// Acts only for a click that came from a live touch or mouse event.
		if (UICamera.currentTouch != null && UICamera.currentTouch.current != null) {
			
			Playhaven.sendContentRequest("more_games", false, true, null);
			
			// Set badge
			MoreGamesBadge.SetActive(false);
			MoreGamesBadgeSprite.SetActive(false);
			SingletonPlayerPref.Instance.Badge = 0;
			
		}
	}
	#endregion
	
	#region Badge
	void OnBadgeUpdate(Notification note) {

		MoreGamesBadge.SetActive(true);
		MoreGamesBadgeSprite.SetActive(true);

		UISprite sprite = MoreGamesBadgeSprite.GetComponent<UISprite>();
		sprite.MakePixelPerfect();
		UILabel badge = MoreGamesBadge.GetComponent<UILabel>();
		badge.text = SingletonPlayerPref.Instance.Badge.ToString();
		badge.MakePixelPerfect();
		sprite.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
		badge.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
		
	}
	#endregion
}
