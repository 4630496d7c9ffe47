/*
 * Message handed to listeners: the type used when registering, plus an optional untyped payload.
 * Type reads and writes the same field.
 */
using UnityEngine;


public class Notification {
	
	public NotificationType type;
	public object userInfo;
	
	public Notification(NotificationType type) {
		this.type = type;
	}
	
	public Notification(NotificationType type, object userInfo) {
		this.type = type;
		this.userInfo = userInfo;
	}
	
	public NotificationType Type {
		get{ return type; }
		set{ type = value; }
	}

}
