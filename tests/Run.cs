using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh start of the game for one test, driven as the start drives it: example/'s scenes and
/// events, Random seeded, PlayerPrefs in a temporary file that may hold saved progress.
/// </summary>
public sealed class Run : IDisposable
{
	public readonly string PrefsPath = Path.GetTempFileName();
	public readonly StringWriter Output = new StringWriter();

	public Run(params (string key, int value)[] saved) : this(RuntimePlatform.LinuxPlayer, saved) { }

	public Run(RuntimePlatform platform, params (string key, int value)[] saved)
	{
		PlayerPrefs.FilePath = PrefsPath;
		foreach ((string key, int value) in saved) PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
		Restart(platform);
	}

	/// <summary>The program starts again on the same PlayerPrefs file, with nothing else kept.</summary>
	public void Restart(RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
	{
		Application.Quit();
		NotificationCenter.defaultCenter = new NotificationCenter();
		typeof(SingletonPlayerPref).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		AndroidPopUp.Open.Clear();
		Playhaven.Requests.Clear();
		Host.Boot(platform, PrefsPath, 7);
	}

	public void Send(params string[] events)
	{
		foreach (string e in events) Assert.True(Host.Handle(e, Output), Output.ToString());
	}

	/// <summary>One event; false when the start refuses it (e.g. a disabled button).</summary>
	public bool Accepts(string e)
	{
		return Host.Handle(e, Output);
	}

	public string Scene { get { return Application.loadedLevelName; } }

	/// <summary>The text of the active label of that name, or null.</summary>
	public string Label(string name)
	{
		GameObject go = Host.Widget(name);
		return go == null ? null : go.GetComponent<UILabel>().text;
	}

	public UISprite Sprite(string parent, string child)
	{
		return GameObject.Find(parent).transform.Find(child).GetComponent<UISprite>();
	}

	/// <summary>What the PlayerPrefs file holds under that key.</summary>
	public int Saved(string key)
	{
		string line = File.ReadAllLines(PrefsPath).FirstOrDefault(l => l.StartsWith(key + "="));
		return line == null ? 0 : int.Parse(line.Substring(key.Length + 1));
	}

	public static SingletonPlayerPref Prefs { get { return SingletonPlayerPref.Instance; } }

	public PlayerControls Rider { get { return Object.FindObjectsOfType<PlayerControls>().Single(); } }

	/// <summary>From the menu through the shop to a run whose intro is over.</summary>
	public void StartRiding()
	{
		Send("click Go1", "wait 1", "click PlayGame", "wait 1");
		if (Scene == "HowToPlay") Send("click Background");
		Send("wait 4");
		Assert.Equal("GamePlay", Scene);
	}

	/// <summary>Waits up to a minute for an active component of that type.</summary>
	public T Await<T>() where T : Component
	{
		for (int i = 0; i < 600; i++)
		{
			T found = Object.FindObjectsOfType<T>().FirstOrDefault();
			if (found != null) return found;
			Host.Wait(0.1f);
		}
		throw new Exception("no " + typeof(T).Name + " came");
	}

	/// <summary>Puts a moving object just off the rider by (dx, dz), as if it came along the track
	/// there, after a step away so that any earlier contact has ended; the next physics step brings
	/// them into contact.</summary>
	public void Bring(Component thing, float dx, float dz)
	{
		Vector3 rider = Rider.transform.position;
		thing.transform.position = rider + new Vector3(0, 0, 50);
		Host.Wait(0.1f);
		thing.transform.position = new Vector3(rider.x + dx, rider.y, rider.z + dz);
		Rigidbody body = thing.GetComponent<Rigidbody>();
		if (body != null) body.velocity = new Vector3(0, 0, -10);
		Host.Wait(0.2f);
	}

	public void Dispose()
	{
		Application.Quit();
		File.Delete(PrefsPath);
	}
}
