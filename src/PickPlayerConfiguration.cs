/*
 * Sets the play icon on the player-pick buttons that the stored purchases unlock, and dims the
 * unlock-all control once that item is owned. Start subscribes to purchase notifications and runs
 * ConfigureButtons at once. Each purchase notification reruns it, so the buttons follow the saved
 * purchase flags.
 */
using UnityEngine;

public class PickPlayerConfiguration : MonoBehaviour {
	
	public GameObject ButtonUnlockAll;
	public GameObject ButtonUnlockAllLabel;
	public Transform[] ButtonPositions = new Transform[4];
	
	private const string BUTTON_NAME = "icono-play";
	
	
	#region MonoBehaviour callback methods
	void Start () {
		NotificationCenter.defaultCenter.addListener(OnBoughtItem, NotificationType.OnBoughtItem);
		ConfigureButtons();
	}
	
	void OnDestroy () {
		NotificationCenter.defaultCenter.removeListener(OnBoughtItem, NotificationType.OnBoughtItem);
	}
	#endregion
	
	#region Helper functions
	/// <summary>
	/// Configure the buttons if they have been bought
	/// </summary>
	void ConfigureButtons() {
		
		// Index 1 gets the play icon unconditionally, while indexes 2 and 3 depend on their
		// purchase flags. Index 0 is not touched here.
		UISprite sprite = ButtonPositions[1].gameObject.GetComponent<UISprite>();
		sprite.spriteName = BUTTON_NAME;
		
		// Purchase flags are ints, and any value above 0 counts as bought.
		if(SingletonPlayerPref.Instance.ThirdCarPurchased > 0) {
			sprite = ButtonPositions[2].gameObject.GetComponent<UISprite>();
			sprite.spriteName = BUTTON_NAME;
			sprite.MakePixelPerfect();
		}

		if(SingletonPlayerPref.Instance.FourthCarPurchased > 0) {
			sprite = ButtonPositions[3].gameObject.GetComponent<UISprite>();
			sprite.spriteName = BUTTON_NAME;
			sprite.MakePixelPerfect();
		}

		
		if(SingletonPlayerPref.Instance.UnlockAllPurchased > 0) {
			UIButton button = ButtonUnlockAll.GetComponent<UIButton>();
			button.isEnabled = false;
			
			UILabel buttonLabel = ButtonUnlockAllLabel.GetComponent<UILabel>();
			// White at alpha 0.3 greys the label out next to the disabled button.
			buttonLabel.color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
		}
	}
	
	/// <summary>
	/// Deactivates the buttons when unlock all item is purchased.
	/// </summary>
	void DeactivateButtons() {
		
		ButtonUnlockAll.SetActive(false);
		UILabel buttonLabel = ButtonUnlockAllLabel.GetComponent<UILabel>();
		buttonLabel.color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
		
		for(int i = 0; i < ButtonPositions.Length; i++) {
			UISprite sprite = ButtonPositions[i].gameObject.GetComponent<UISprite>();
			sprite.spriteName = BUTTON_NAME;
		}
	}
	#endregion
	
	#region Item bought Notification
	/// <summary>
	/// Configure the buttons when an item is purchased.
	/// </summary>
	/// <param name="note">
	/// A <see cref="Notification"/>
	/// </param>
	void OnBoughtItem(Notification note) {
		// ConfigureButtons only ever sets the play icon and never reverts a sprite, so rerunning
		// it after any purchase is harmless.
		ConfigureButtons();
	}
	#endregion
}
