/*
 * Progress lives in static fields: three for the whole game and four alike sets of four, one set
 * per role. readData overwrites every field from PlayerPrefs and saveData writes every field back,
 * so a change to a field reaches storage only through saveData. Each role's keys are its name
 * joined to a suffix, such as "DaiNa_HpLevel". readRole and saveRole build those keys the same
 * way, so a suffix changed in one must change in the other.
 */
using UnityEngine;

/// <summary>
/// Saved progress. PlayerManager copies GameData into these fields and out of them; readData and
/// saveData keep them in PlayerPrefs, so progress survives a restart. Nothing saved yet means 0
/// gold, best score 0, a new player, and only the first role (DaiNa) open.
/// </summary>
public class CallData {
	public static int	Gold;
	public static int	Best_Score;
	public static bool	IsNewPlayer;

	public static bool	DaiNa_IsOpen;
	public static int	DaiNa_HpLevel;
	public static int	DaiNa_MagnetLevel;
	public static int	DaiNa_FlyLevel;

	public static bool	XiKaLi_IsOpen;
	public static int	XiKaLi_HpLevel;
	public static int	XiKaLi_MagnetLevel;
	public static int	XiKaLi_FlyLevel;

	public static bool	DiJia_IsOpen;
	public static int	DiJia_HpLevel;
	public static int	DiJia_MagnetLevel;
	public static int	DiJia_FlyLevel;

	public static bool	AGuRu_IsOpen;
	public static int	AGuRu_HpLevel;
	public static int	AGuRu_MagnetLevel;
	public static int	AGuRu_FlyLevel;

	public static void readData(){
		Gold		= PlayerPrefs.GetInt("Gold", 0);
		Best_Score	= PlayerPrefs.GetInt("Best_Score", 0);
		// The default of 1 makes a missing key read as a new player. Any stored value other than 1
		// reads as false.
		IsNewPlayer	= PlayerPrefs.GetInt("IsNewPlayer", 1) == 1;
		readRole("DaiNa", true, out DaiNa_IsOpen, out DaiNa_HpLevel, out DaiNa_MagnetLevel, out DaiNa_FlyLevel);
		readRole("XiKaLi", false, out XiKaLi_IsOpen, out XiKaLi_HpLevel, out XiKaLi_MagnetLevel, out XiKaLi_FlyLevel);
		readRole("DiJia", false, out DiJia_IsOpen, out DiJia_HpLevel, out DiJia_MagnetLevel, out DiJia_FlyLevel);
		readRole("AGuRu", false, out AGuRu_IsOpen, out AGuRu_HpLevel, out AGuRu_MagnetLevel, out AGuRu_FlyLevel);
	}

	public static void saveData(){
		PlayerPrefs.SetInt("Gold", Gold);
		PlayerPrefs.SetInt("Best_Score", Best_Score);
		PlayerPrefs.SetInt("IsNewPlayer", IsNewPlayer ? 1 : 0);
		saveRole("DaiNa", DaiNa_IsOpen, DaiNa_HpLevel, DaiNa_MagnetLevel, DaiNa_FlyLevel);
		saveRole("XiKaLi", XiKaLi_IsOpen, XiKaLi_HpLevel, XiKaLi_MagnetLevel, XiKaLi_FlyLevel);
		saveRole("DiJia", DiJia_IsOpen, DiJia_HpLevel, DiJia_MagnetLevel, DiJia_FlyLevel);
		saveRole("AGuRu", AGuRu_IsOpen, AGuRu_HpLevel, AGuRu_MagnetLevel, AGuRu_FlyLevel);
		// Save runs once, after all of the keys are set, so one call writes the whole set
		// together.
		PlayerPrefs.Save();
	}

	static void readRole(string role, bool open, out bool isOpen, out int hpLevel, out int magnetLevel, out int flyLevel){
		// The open argument is only the default for a missing key. Once a value is stored, 1 reads
		// as open and anything else as closed.
		isOpen		= PlayerPrefs.GetInt(role + "_IsOpen", open ? 1 : 0) == 1;
		hpLevel		= PlayerPrefs.GetInt(role + "_HpLevel", 0);
		magnetLevel	= PlayerPrefs.GetInt(role + "_MagnetLevel", 0);
		flyLevel	= PlayerPrefs.GetInt(role + "_FlyLevel", 0);
	}

	static void saveRole(string role, bool isOpen, int hpLevel, int magnetLevel, int flyLevel){
		PlayerPrefs.SetInt(role + "_IsOpen", isOpen ? 1 : 0);
		PlayerPrefs.SetInt(role + "_HpLevel", hpLevel);
		PlayerPrefs.SetInt(role + "_MagnetLevel", magnetLevel);
		PlayerPrefs.SetInt(role + "_FlyLevel", flyLevel);
	}
}
