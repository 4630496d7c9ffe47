/*
 * Holds the player's saved numbers in one dictionary keyed by property name. The first access to
 * Instance reads every key from PlayerPrefs. The properties then read and write only the
 * dictionary, until Save writes them all back and flushes. Each saved property passes its own name
 * to Get and Set through CallerMemberName. The per-horse power levels use a key built from
 * PlayerCar instead. The next-scene flags are plain auto-properties outside the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
/// The player's progress, loaded once from PlayerPrefs and written back by Save, plus the flags that
/// steer the next scene, which are not saved.
/// </summary>
public class SingletonPlayerPref
{
	/// <summary>
	/// Each entry is loaded by the constructor and written by Save. A saved property whose name is
	/// missing here throws KeyNotFoundException on its first read.
	/// </summary>
	private static readonly string[] SAVED_KEYS = {
		"Coins", "HighScore", "ActualScore", "CoinsRecolected", "PlayerCar", "Badge", "SoundOption",
		"ThirdCarPurchased", "FourthCarPurchased", "UnlockAllPurchased", "NoAdsPurchased", "PlayerAchievements",
		"TutorialShowedToPlayer",
		"FirstNitroLevel", "SecondNitroLevel", "ThirdNitroLevel", "ForthNitroLevel",
		"FirstMagnetLevel", "SecondMagnetLevel", "ThirdMagnetLevel", "ForthMagnetLevel",
		"FirstScoreLevel", "SecondScoreLevel", "ThirdScoreLevel", "ForthScoreLevel" };
	/// <summary>
	/// Level properties start with the horse's place, as PlayerControls.Start maps PlayerCar 0..3.
	/// </summary>
	private static readonly string[] CAR_PREFIXES = { "First", "Second", "Third", "Forth" };
	
	/// <summary>
	/// Built on the first use of Instance, so PlayerPrefs must already point at its file by then;
	/// Host.Boot sets FilePath before loading any scene.
	/// </summary>
	private static SingletonPlayerPref instance;
	
	private Dictionary<string, int> values = new Dictionary<string, int>();
	
	public static SingletonPlayerPref Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new SingletonPlayerPref();
			}
			return instance;
		}
	}
	
	private SingletonPlayerPref()
	{
		foreach (string key in SAVED_KEYS)
		{
			// A new player starts with sound on and everything else at zero.
			values[key] = PlayerPrefs.GetInt(key, key == "SoundOption" ? 1 : 0);
		}
	}
	
	/// <summary>
	/// Writes every pair in values, including any key that Set added beyond SAVED_KEYS, and then
	/// flushes PlayerPrefs.
	/// </summary>
	public void Save()
	{
		foreach (KeyValuePair<string, int> pair in values)
		{
			PlayerPrefs.SetInt(pair.Key, pair.Value);
		}
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// With no argument, key is the calling property's name, so Coins reads values["Coins"]. The
	/// level methods pass their key explicitly instead.
	/// </summary>
	private int Get([CallerMemberName] string key = null)
	{
		return values[key];
	}
	
	private void Set(int value, [CallerMemberName] string key = null)
	{
		values[key] = value;
	}
	
	#region Saved progress
	public int Coins { get { return Get(); } set { Set(value); } }
	public int HighScore { get { return Get(); } set { Set(value); } }
	public int ActualScore { get { return Get(); } set { Set(value); } }
	public int CoinsRecolected { get { return Get(); } set { Set(value); } }
	public int PlayerCar { get { return Get(); } set { Set(value); } }
	public int Badge { get { return Get(); } set { Set(value); } }
	public int SoundOption { get { return Get(); } set { Set(value); } }
	public int ThirdCarPurchased { get { return Get(); } set { Set(value); } }
	public int FourthCarPurchased { get { return Get(); } set { Set(value); } }
	public int UnlockAllPurchased { get { return Get(); } set { Set(value); } }
	public int NoAdsPurchased { get { return Get(); } set { Set(value); } }
	public int PlayerAchievements { get { return Get(); } set { Set(value); } }
	/// <summary>
	/// Stored as 1 or 0; any positive stored value reads as true.
	/// </summary>
	public bool TutorialShowedToPlayer { get { return Get() > 0; } set { Set(value ? 1 : 0); } }
	
	public int FirstNitroLevel { get { return Get(); } set { Set(value); } }
	public int SecondNitroLevel { get { return Get(); } set { Set(value); } }
	public int ThirdNitroLevel { get { return Get(); } set { Set(value); } }
	public int ForthNitroLevel { get { return Get(); } set { Set(value); } }
	public int FirstMagnetLevel { get { return Get(); } set { Set(value); } }
	public int SecondMagnetLevel { get { return Get(); } set { Set(value); } }
	public int ThirdMagnetLevel { get { return Get(); } set { Set(value); } }
	public int ForthMagnetLevel { get { return Get(); } set { Set(value); } }
	public int FirstScoreLevel { get { return Get(); } set { Set(value); } }
	public int SecondScoreLevel { get { return Get(); } set { Set(value); } }
	public int ThirdScoreLevel { get { return Get(); } set { Set(value); } }
	public int ForthScoreLevel { get { return Get(); } set { Set(value); } }
	#endregion
	
	#region Next scene, not saved
	/// <summary>
	/// These live outside values, so Save never writes them, and a new run starts them at false or
	/// null.
	/// </summary>
	public bool ShowAdRequested { get; set; }
	public bool ShouldFadeIn { get; set; }
	public string NextSceneToLoad { get; set; }
	public bool PlayerBuying { get; set; }
	public string PackageToBuy { get; set; }
	#endregion
	
	#region Levels of the selected horse
	public static int GetNitroLevelByElement() { return Instance.Get(LevelKey("Nitro")); }
	public static void SetNitroLevelByElement(int level) { Instance.Set(level, LevelKey("Nitro")); }
	public static int GetMagnetLevelByElement() { return Instance.Get(LevelKey("Magnet")); }
	public static void SetMagnetLevelByElement(int level) { Instance.Set(level, LevelKey("Magnet")); }
	public static int GetScoreLevelByElement() { return Instance.Get(LevelKey("Score")); }
	public static void SetScoreLevelByElement(int level) { Instance.Set(level, LevelKey("Score")); }
	
	/// <summary>
	/// PlayerCar picks the prefix: with PlayerCar 2 and "Nitro", the key is "Third" + "Nitro" +
	/// "Level", which is "ThirdNitroLevel", one of the SAVED_KEYS. A PlayerCar outside 0..3 throws
	/// IndexOutOfRangeException.
	/// </summary>
	private static string LevelKey(string power)
	{
		return CAR_PREFIXES[Instance.PlayerCar] + power + "Level";
	}
	#endregion
}
