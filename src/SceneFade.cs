using UnityEngine;

/// <summary>
/// Fades the full-screen widget on its object. A fade out ends opaque and posts OnFadeOutDone, which
/// the menus answer by loading NextSceneToLoad; a scene asked to fade in by ShouldFadeIn starts opaque
/// and clears.
/// </summary>
public class SceneFade : MonoBehaviour
{
	public float FadeTime = 0.5f;
	
	private UIWidget fadeWidget;
	private float fromAlpha, toAlpha, duration, elapsed;
	private bool fading;
	
	void Awake()
	{
		fadeWidget = GetComponent<UIWidget>();
	}
	
	void Start()
	{
		// LevelController may already have started the fade in with its own time.
		if (!fading)
		{
			if (SingletonPlayerPref.Instance.ShouldFadeIn)
			{
				FadeIn(FadeTime);
			}
			else
			{
				HideFade();
			}
		}
	}
	
	void Update()
	{
		if (fading)
		{
			elapsed += Time.deltaTime;
			SetAlpha(Mathf.Lerp(fromAlpha, toAlpha, elapsed / duration));
			if (elapsed >= duration)
			{
				fading = false;
				if (toAlpha > 0f)
				{
					NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnFadeOutDone));
				}
			}
		}
	}
	
	/// <summary>
	/// Clears the screen at once.
	/// </summary>
	public void HideFade()
	{
		fading = false;
		SetAlpha(0f);
	}
	
	public void FadeIn(float time)
	{
		StartFade(1f, 0f, time);
	}
	
	public void FadeOut()
	{
		FadeOut(FadeTime);
	}
	
	public void FadeOut(float time)
	{
		StartFade(0f, 1f, time);
	}
	
	private void StartFade(float from, float to, float time)
	{
		fromAlpha = from;
		toAlpha = to;
		duration = time;
		elapsed = 0f;
		fading = true;
		SetAlpha(from);
	}
	
	private void SetAlpha(float alpha)
	{
		Color color = fadeWidget.color;
		color.a = alpha;
		fadeWidget.color = color;
	}
}
