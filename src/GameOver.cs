/*
 * Handles the game-over buttons by the name of the touched object and posts notifications through
 * NotificationCenter for other code to act on. On mobile, play-again first offers a rewarded
 * video. The two notification objects are built once in Start and reused.
 */
using UnityEngine;

public class GameOver : MonoBehaviour {

	private Notification message;  
	private BoolNotification videoMessage;

	void Start () {
	
		// This one Notification is reused, with its type changed before each post.
		message = new Notification(NotificationType.OnPressedReturnToMenu);
		videoMessage = new BoolNotification (NotificationType.OnVideoShown, false);
	}


		private void OnClick()
		{
		
			if(UICamera.currentTouch != null && UICamera.currentTouch.current != null)
			{
				string buttonName = UICamera.currentTouch.current.name;
				
				if(buttonName == "PlayAgain")
				{
					// On Android and iOS, play-again depends on the rewarded ad; on other
					// platforms it posts OnPressedPlayAgain directly.
					if(Application.platform == RuntimePlatform.Android ||
					   Application.platform == RuntimePlatform.IPhonePlayer)
					{
						//if mobile play with rewarded video
						if(HZIncentivizedAd.isAvailable("continue-free"))
						{
							HZIncentivizedAd.show("continue-free");
						}
						//if mobile    : yet video not available
						else
						{
							//send continue without video	
							videoMessage.varBool = false;					
							// When no ad is ready, this posts OnVideoShown with false.
							NotificationCenter.defaultCenter.postNotification(videoMessage);
						}
					}
					else 
					{
						message.type = NotificationType.OnPressedPlayAgain;						
						NotificationCenter.defaultCenter.postNotification(message);	
					}
				}
				else if(buttonName == "ReturnToMenu")
				{
					message.type = NotificationType.OnPressedReturnToMenu;						
					NotificationCenter.defaultCenter.postNotification(message);
				}
			
			}
			
		}
}
