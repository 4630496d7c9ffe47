// Stand-in for the NGUI user-interface library: the widgets, buttons, tweens and click events that the
// game's menus and HUD use. Not NGUI; a small working replacement written from the game's calls. The
// host clicks a widget with UICamera.Click.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public GameObject current;
	}

	public static MouseOrTouch currentTouch;
	/// <summary>Also gets every event.</summary>
	public static GameObject genericEventHandler;

	/// <summary>A tap on the widget: OnClick goes to it and to genericEventHandler. A widget whose
	/// collider is off takes no taps.</summary>
	public static bool Click(GameObject target)
	{
		Collider c = target.collider;
		if (c != null && !c.enabled) return false;
		currentTouch = new MouseOrTouch { current = target };
		target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		if (genericEventHandler != null && genericEventHandler != target)
			genericEventHandler.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		currentTouch = null;
		return true;
	}
}

/// <summary>A method of a script, hooked in the scene to a button or tween.</summary>
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray())
		{
			if (d.target != null)
				d.target.GetType().GetMethod(d.methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(d.target, null);
		}
	}
}

public class UIPanel : MonoBehaviour { }

public class UIWidget : MonoBehaviour
{
	public int width = 100;
	public int height = 100;
	public Color color = Color.white;

	/// <summary>Takes the size of its sprite or texture where it has one.</summary>
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	private float fill = 1f;

	public string spriteName;

	public float fillAmount
	{
		get { return fill; }
		set { fill = Mathf.Clamp(value, 0f, 1f); }
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;

	public override void MakePixelPerfect()
	{
		if (mainTexture == null) return;
		width = mainTexture.width;
		height = mainTexture.height;
	}
}

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public State state;

	public void SetState(State state, bool instant) { this.state = state; }
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>A disabled button's collider is off, so it takes no taps.</summary>
	public bool isEnabled
	{
		get { return enabled && (collider == null || collider.enabled); }
		set
		{
			if (collider != null) collider.enabled = value;
			SetState(value ? State.Normal : State.Disabled, true);
		}
	}

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

/// <summary>While enabled, moves its value from 'from' to 'to' over its duration, then disables
/// itself and runs onFinished.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float factor;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	protected abstract void Apply(float t);

	void Update()
	{
		factor = Mathf.Clamp(factor + (duration > 0 ? Time.deltaTime / duration : 1f), 0f, 1f);
		Apply(factor);
		if (factor >= 1f)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	public void PlayForward() { enabled = true; }

	public void ResetToBeginning()
	{
		factor = 0f;
		Apply(0f);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	protected override void Apply(float t)
	{
		UIWidget w = GetComponent<UIWidget>();
		Color c = w.color;
		c.a = Mathf.Lerp(from, to, t);
		w.color = c;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void Apply(float t) { transform.localPosition = Vector3.Lerp(from, to, t); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void Apply(float t) { transform.localScale = Vector3.Lerp(from, to, t); }
}

public static class NGUITools
{
	public static void Destroy(Object obj) { Object.Destroy(obj); }
}
