// Stand-in for the retinaPro atlas plug-in: picks the configured device and screen that match the
// screen size, and makes widgets pixel-perfect. Not the plug-in; a small replacement written from the
// game's calls.
using System.Collections.Generic;
using UnityEngine;

public class retinaProRuntimeScreen
{
	public int width;
	public int height;
}

public class retinaProRuntimeDevice
{
	public string name;
	public float pixelSize = 1f;
	public List<retinaProRuntimeScreen> screens = new List<retinaProRuntimeScreen>();
}

public class retinaProAtlasController
{
	public static readonly retinaProAtlasController sharedInstance = new retinaProAtlasController();

	/// <summary>The devices configured; none by default.</summary>
	public List<retinaProRuntimeDevice> devices = new List<retinaProRuntimeDevice>();

	/// <summary>The device with a screen of Screen.width x Screen.height, else null.</summary>
	public bool getActiveDevice(out retinaProRuntimeDevice device)
	{
		retinaProRuntimeScreen screen;
		return Match(out device, out screen);
	}

	public bool getActiveScreen(out retinaProRuntimeScreen screen)
	{
		retinaProRuntimeDevice device;
		return Match(out device, out screen);
	}

	private bool Match(out retinaProRuntimeDevice device, out retinaProRuntimeScreen screen)
	{
		foreach (retinaProRuntimeDevice d in devices)
		{
			foreach (retinaProRuntimeScreen s in d.screens)
			{
				if (s.width == Screen.width && s.height == Screen.height)
				{
					device = d;
					screen = s;
					return true;
				}
			}
		}
		device = null;
		screen = null;
		return false;
	}
}

public class retinaProUtil
{
	public static readonly retinaProUtil sharedInstance = new retinaProUtil();

	/// <summary>MakePixelPerfect on every widget under the object.</summary>
	public void refreshAllWidgetsPixelPerfect(GameObject root)
	{
		foreach (UIWidget w in root.GetComponentsInChildren<UIWidget>(true)) w.MakePixelPerfect();
	}
}
