// Stand-in for the Android native plug-in: store billing, native pop-ups and Google Play games sign-in.
// Billing and sign-in are not rebuilt: the store answers every purchase unpaid and nobody is signed in,
// unless a test's own call says otherwise. Pop-ups are kept in a list that the host shows and answers.
using System;
using System.Collections.Generic;
using UnionAssets.FLE;
using UnityEngine;

/// <summary>Made on first use, on an object kept across scene loads.</summary>
public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour, new()
{
	private static T made;

	public static T instance
	{
		get
		{
			if (made == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				made = go.AddComponent<T>();
			}
			return made;
		}
	}
}

public class GoogleProductTemplate
{
	public string SKU;
	public string price;
}

public class AndroidInventory
{
	private readonly Dictionary<string, GoogleProductTemplate> products = new Dictionary<string, GoogleProductTemplate>();

	/// <summary>Only for a product that a test has put in; else null.</summary>
	public GoogleProductTemplate GetProductDetails(string SKU)
	{
		GoogleProductTemplate product;
		return products.TryGetValue(SKU, out product) ? product : null;
	}

	/// <summary>For tests: a product that the store lists.</summary>
	public void AddProduct(GoogleProductTemplate product) { products[product.SKU] = product; }
}

public class BillingResult
{
	public bool isSuccess;
	public string SKU;
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	/// <summary>The purchase-finished event.</summary>
	public static event Action<BillingResult> ActionProductPurchased = delegate { };

	public bool IsConnectd { get; private set; }
	public bool IsInventoryLoaded { get; private set; }
	public AndroidInventory inventory = new AndroidInventory();

	/// <summary>Unpaid unless a test's own call sets it.</summary>
	public bool answersPaid;

	public void loadStore()
	{
		IsConnectd = true;
		IsInventoryLoaded = true;
	}

	public void purchase(string SKU)
	{
		Debug.Log("store: purchase " + SKU + (answersPaid ? " paid" : " refused"));
		ActionProductPurchased(new BillingResult { isSuccess = answersPaid, SKU = SKU });
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public static event Action ActionPlayerConnected = delegate { };
	public static event Action<int> ActionPlayerScoreLoaded = delegate { };

	private readonly Dictionary<string, int> scores = new Dictionary<string, int>();

	public bool IsConnected { get; private set; }
	public readonly List<string> UnlockedAchievements = new List<string>();

	/// <summary>For tests only: the player signs in.</summary>
	public void SignIn()
	{
		IsConnected = true;
		ActionPlayerConnected();
	}

	public void SubmitScoreById(string leaderboardId, int score)
	{
		int best;
		if (!scores.TryGetValue(leaderboardId, out best) || score > best) scores[leaderboardId] = score;
	}

	public void UnlockAchievement(string achievementId) { UnlockedAchievements.Add(achievementId); }

	/// <summary>Reports the player's best score on that leaderboard, once signed in.</summary>
	public void LoadPlayerScore(string leaderboardId)
	{
		int best;
		if (IsConnected && scores.TryGetValue(leaderboardId, out best)) ActionPlayerScoreLoaded(best);
	}
}

public enum AndroidDialogResult { YES, NO }

/// <summary>A device pop-up, open until the host answers it.</summary>
public abstract class AndroidPopUp : EventDispatcher
{
	public static readonly List<AndroidPopUp> Open = new List<AndroidPopUp>();

	public string title;
	public string message;

	protected AndroidPopUp(string title, string message)
	{
		this.title = title;
		this.message = message;
		Open.Add(this);
	}

	/// <summary>The host answers yes or no, which closes the pop-up.</summary>
	public void Answer(bool yes)
	{
		Open.Remove(this);
		Close(yes);
	}

	protected abstract void Close(bool yes);
}

public class AndroidDialog : AndroidPopUp
{
	public event Action<AndroidDialogResult> OnComplete = delegate { };

	private AndroidDialog(string title, string message) : base(title, message) { }

	public static AndroidDialog Create(string title, string message, string yes, string no)
	{
		return new AndroidDialog(title, message);
	}

	protected override void Close(bool yes) { OnComplete(yes ? AndroidDialogResult.YES : AndroidDialogResult.NO); }
}

public class AndroidMessage : AndroidPopUp
{
	private AndroidMessage(string title, string message) : base(title, message) { }

	public static AndroidMessage Create(string title, string message) { return new AndroidMessage(title, message); }

	protected override void Close(bool yes) { dispatch("complete"); }
}

namespace UnionAssets.FLE
{
	public class CEvent
	{
		public string name;
		public object data;
		public EventDispatcher dispatcher;
	}

	public class EventDispatcher
	{
		private readonly Dictionary<string, List<DataEventHandlerFunction>> listeners = new Dictionary<string, List<DataEventHandlerFunction>>();

		public void addEventListener(string eventName, DataEventHandlerFunction handler)
		{
			if (!listeners.ContainsKey(eventName)) listeners[eventName] = new List<DataEventHandlerFunction>();
			listeners[eventName].Add(handler);
		}

		public void removeEventListener(string eventName, DataEventHandlerFunction handler)
		{
			if (listeners.ContainsKey(eventName)) listeners[eventName].Remove(handler);
		}

		public void dispatch(string eventName)
		{
			List<DataEventHandlerFunction> handlers;
			if (!listeners.TryGetValue(eventName, out handlers)) return;
			CEvent e = new CEvent { name = eventName, dispatcher = this };
			foreach (DataEventHandlerFunction handler in handlers.ToArray()) handler(e);
		}
	}
}
