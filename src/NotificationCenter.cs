using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passes each notification to the listeners of its NotificationType, in the order they were added.
/// Listeners may be added or removed, and scenes loaded, while a notification is being posted.
/// </summary>
public class NotificationCenter
{
	public static NotificationCenter defaultCenter = new NotificationCenter();
	
	private List<OnNotificationDelegate>[] listeners;
	
	public NotificationCenter()
	{
		listeners = new List<OnNotificationDelegate>[(int)NotificationType.TotalNotifications];
		for (int i = 0; i < listeners.Length; i++)
		{
			listeners[i] = new List<OnNotificationDelegate>();
		}
	}
	
	public void addListener(OnNotificationDelegate newListenerDelegate, NotificationType type)
	{
		listeners[(int)type].Add(newListenerDelegate);
	}
	
	/// <summary>
	/// Matches the same method on the same object, so a fresh delegate removes the one that was added.
	/// </summary>
	public void removeListener(OnNotificationDelegate listenerDelegate, NotificationType type)
	{
		listeners[(int)type].Remove(listenerDelegate);
	}
	
	/// <summary>
	/// Calls the listeners registered when the post starts; one removed by an earlier handler of the
	/// same post is skipped.
	/// </summary>
	public void postNotification(Notification note)
	{
		List<OnNotificationDelegate> current = listeners[(int)note.type];
		foreach (OnNotificationDelegate listener in current.ToArray())
		{
			if (current.Contains(listener))
			{
				listener(note);
			}
		}
	}
}
