/*
 * Subclasses that carry one typed value instead of the untyped userInfo. Listeners cast the
 * received note to the matching subclass with as, as ObstaclePool does with FloatNotification and
 * BoolNotification. Sender and listener must therefore agree on the subclass for each type.
 */
using UnityEngine;

public class BoolNotification : Notification {
	
	public bool varBool;
	
	public BoolNotification(NotificationType type, bool varBool) : base(type) {
		this.varBool = varBool;
	}
}

public class IntNotification : Notification {
	
	public int varInt;
	
	public IntNotification(NotificationType type, int varInt) : base(type) {
		this.varInt = varInt;
	}
}

public class FloatNotification : Notification {
	
	public float varFloat;
	
	public FloatNotification(NotificationType type, float varFloat) : base(type) {
		this.varFloat = varFloat;
	}
}

public class Vector3Notification : Notification {
	
	public Vector3 varVector3;
	
	public Vector3Notification(NotificationType type, Vector3 varVector3) : base(type) {
		this.varVector3 = varVector3;
	}
	
}
