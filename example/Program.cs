// The start: a console host that does the engine's part on the engine stand-in. It builds the scenes
// (Scenes.cs), starts the game at MainMenu and feeds it one event a line from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Host
{
	public const float FRAME = 1f / 30f;

	/// <summary>A fresh start of the game: platform, PlayerPrefs file and random seed, then MainMenu.</summary>
	public static void Boot(RuntimePlatform platform, string prefsPath, int seed)
	{
		Application.platform = platform;
		PlayerPrefs.FilePath = prefsPath;
		UnityEngine.Random.seed = seed;
		Scenes.Register();
		Application.LoadLevel("MainMenu");
		Application.RunFrame(0f);
		Application.RunFrame(FRAME);
	}

	public static void Wait(float seconds)
	{
		for (float t = 0; t < seconds - 1e-4f; t += FRAME) Application.RunFrame(FRAME);
	}

	/// <summary>Runs one event line; false with a line saying why when it is not understood.</summary>
	public static bool Handle(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		string verb = words.Length > 0 ? words[0] : "", arg = words.Length > 1 ? words[1] : "";
		float number;
		bool isNumber = float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		if (verb == "click")
		{
			GameObject target = Widget(arg);
			if (target == null || !UICamera.Click(target)) return Refuse(output, "no active widget named " + arg);
		}
		else if (verb == "touch" && isNumber) Input.Press(new Vector2(number, Screen.height / 2f));
		else if (verb == "release") Input.Release();
		else if (verb == "tilt" && isNumber) Input.acceleration = new Vector3(number, 0, 0);
		else if (verb == "wait" && isNumber) Wait(number);
		else if (verb == "dialog" && (arg == "yes" || arg == "no"))
		{
			if (AndroidPopUp.Open.Count == 0) return Refuse(output, "no dialog is open");
			AndroidPopUp.Open[0].Answer(arg == "yes");
		}
		else return Refuse(output, "unknown event: " + line);
		Application.RunFrame(FRAME);
		return true;
	}

	private static bool Refuse(TextWriter output, string why)
	{
		output.WriteLine(why);
		return false;
	}

	/// <summary>The active widget (or tappable object) of that name.</summary>
	public static GameObject Widget(string name)
	{
		foreach (Component c in Object.FindObjectsOfType<Component>())
		{
			if (c.name == name && (c is UIWidget || c is Collider)) return c.gameObject;
		}
		return null;
	}

	public static void Print(TextWriter output)
	{
		output.WriteLine("scene " + Application.loadedLevelName);
		foreach (UILabel label in Object.FindObjectsOfType<UILabel>()) output.WriteLine("label " + label.name + ": " + label.text);
		foreach (UISprite sprite in Object.FindObjectsOfType<UISprite>())
		{
			output.WriteLine("sprite " + sprite.name + ": " + sprite.spriteName
				+ (sprite.fillAmount < 1f ? " fill " + sprite.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : ""));
		}
		foreach (AndroidPopUp popUp in AndroidPopUp.Open) output.WriteLine("dialog " + popUp.title + ": " + popUp.message);
	}

	public static void Main(string[] args)
	{
		bool android = args.Length > 0 && args[0] == "android";
		Boot(android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer, Path.GetFullPath("PlayerPrefs.txt"), Environment.TickCount);
		Print(Console.Out);
		for (string line; (line = Console.ReadLine()) != null; )
		{
			if (line.Trim().Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			if (Handle(line, Console.Out)) Print(Console.Out);
		}
	}
}
