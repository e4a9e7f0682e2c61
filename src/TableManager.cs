/*
 * Loads every game data table from CSV text assets into typed list objects and exposes each
 * through a static property. The singleton instance is found in the scene or created on first
 * access, and because Awake builds all tables, the first read of any static property loads
 * everything. Each table's resource path is derived from its list type name. Both loaders skip the
 * header line and empty lines, keep only text before a carriage return, and turn the two-character
 * sequence backslash-n into a newline before passing each row to SetRow. AllLoadTable replaces
 * tables with versions read from an asset bundle, matched by asset name.
 */
using UnityEngine;
using System.Collections.Generic;
using RalriBex;
using System.IO;

// Table Manager
public class TableManager : MonoBehaviour
{
	/// <summary>
	/// Cached instance, filled by the instance getter.
	/// </summary>
	static TableManager singleton;

	/// <summary>
	/// Folder prefix for the table text assets, resolved through Resources.Load.
	/// </summary>
	public static string MEDIA_PATH = "CSV/";
	public static string MEDIA_EXT = string.Empty;

/// <summary>
/// Searches the scene first; only if none exists is a new GameObject named after the type created.
/// Adding the component runs its Awake, so the tables are loaded before the instance is returned.
/// </summary>
public static TableManager instance {
	get {
		if (singleton == null) {
			singleton = FindObjectOfType (typeof(TableManager)) as TableManager;
		}
		if( singleton == null ) {
			GameObject go = new GameObject (typeof(TableManager).ToString ());
			singleton = go.AddComponent (typeof(TableManager)) as TableManager;
		}
		return singleton;
    }}

public Data_AccountBonusList m_Data_AccountBonus;
/// <summary>
/// Each static accessor goes through instance, so it can create the manager and load all tables on
/// first use; a table that AllLoadTable later replaces is returned in its new form by the same
/// accessor.
/// </summary>
public static Data_AccountBonusList _DATA_ACCOUNTBONUS { get { return instance.m_Data_AccountBonus; } }
public Data_AccountLevelList m_Data_AccountLevel;
public static Data_AccountLevelList _DATA_ACCOUNTLEVEL { get { return instance.m_Data_AccountLevel; } }
public Data_BuildList m_Data_Build;
public static Data_BuildList _DATA_BUILD { get { return instance.m_Data_Build; } }
public Data_ChaList m_Data_Cha;
public static Data_ChaList _DATA_CHA { get { return instance.m_Data_Cha; } }
public Data_Cha_baseLevelList m_Data_Cha_baseLevel;
public static Data_Cha_baseLevelList _DATA_CHA_BASELEVEL { get { return instance.m_Data_Cha_baseLevel; } }
public Data_Cha_ItemList m_Data_Cha_Item;
public static Data_Cha_ItemList _DATA_CHA_ITEM { get { return instance.m_Data_Cha_Item; } }
public Data_Cha_NorLevelList m_Data_Cha_NorLevel;
public static Data_Cha_NorLevelList _DATA_CHA_NORLEVEL { get { return instance.m_Data_Cha_NorLevel; } }
public Data_Cha_PointUpgradeList m_Data_Cha_PointUpgrade;
public static Data_Cha_PointUpgradeList _DATA_CHA_POINTUPGRADE { get { return instance.m_Data_Cha_PointUpgrade; } }
public Data_Cha_SpLevelList m_Data_Cha_SpLevel;
public static Data_Cha_SpLevelList _DATA_CHA_SPLEVEL { get { return instance.m_Data_Cha_SpLevel; } }
public Data_CouponList m_Data_Coupon;
public static Data_CouponList _DATA_COUPON { get { return instance.m_Data_Coupon; } }
public Data_KingdomBonusList m_Data_KingdomBonus;
public static Data_KingdomBonusList _DATA_KINGDOMBONUS { get { return instance.m_Data_KingdomBonus; } }
public Data_LevelList m_Data_Level;
public static Data_LevelList _DATA_LEVEL { get { return instance.m_Data_Level; } }
public Data_MonList m_Data_Mon;
public static Data_MonList _DATA_MON { get { return instance.m_Data_Mon; } }
public Data_MonGroupList m_Data_MonGroup;
public static Data_MonGroupList _DATA_MONGROUP { get { return instance.m_Data_MonGroup; } }
public Data_MonLvList m_Data_MonLv;
public static Data_MonLvList _DATA_MONLV { get { return instance.m_Data_MonLv; } }
public Data_Shop_ArmorList m_Data_Shop_Armor;
public static Data_Shop_ArmorList _DATA_SHOP_ARMOR { get { return instance.m_Data_Shop_Armor; } }
public Data_Shop_Armor_PreList m_Data_Shop_Armor_Pre;
public static Data_Shop_Armor_PreList _DATA_SHOP_ARMOR_PRE { get { return instance.m_Data_Shop_Armor_Pre; } }
public Data_Shop_CashList m_Data_Shop_Cash;
public static Data_Shop_CashList _DATA_SHOP_CASH { get { return instance.m_Data_Shop_Cash; } }
public Data_Shop_CharacterList m_Data_Shop_Character;
public static Data_Shop_CharacterList _DATA_SHOP_CHARACTER { get { return instance.m_Data_Shop_Character; } }
public Data_Shop_MedalList m_Data_Shop_Medal;
public static Data_Shop_MedalList _DATA_SHOP_MEDAL { get { return instance.m_Data_Shop_Medal; } }
public Data_Shop_WeaponList m_Data_Shop_Weapon;
public static Data_Shop_WeaponList _DATA_SHOP_WEAPON { get { return instance.m_Data_Shop_Weapon; } }
public Data_Shop_Weapon_PreList m_Data_Shop_Weapon_Pre;
public static Data_Shop_Weapon_PreList _DATA_SHOP_WEAPON_PRE { get { return instance.m_Data_Shop_Weapon_Pre; } }
public Data_StageList m_Data_Stage;
public static Data_StageList _DATA_STAGE { get { return instance.m_Data_Stage; } }
public Data_Stage_InfoList m_Data_Stage_Info;
public static Data_Stage_InfoList _DATA_STAGE_INFO { get { return instance.m_Data_Stage_Info; } }
public Data_UpgradePointList m_Data_UpgradePoint;
public static Data_UpgradePointList _DATA_UPGRADEPOINT { get { return instance.m_Data_UpgradePoint; } }
public Data_Use_CashList m_Data_Use_Cash;
public static Data_Use_CashList _DATA_USE_CASH { get { return instance.m_Data_Use_Cash; } }
public SoundTableList m_SoundTable;
public static SoundTableList _SOUNDTABLE { get { return instance.m_SoundTable; } }
public String_StaffList m_String_Staff;
public static String_StaffList _STRING_STAFF { get { return instance.m_String_Staff; } }
public String_SystemList m_String_System;
public static String_SystemList _STRING_SYSTEM { get { return instance.m_String_System; } }

void Awake()
{
    // Every table is created and filled here in field order; a missing text asset leaves its table
    // empty rather than null.
    CreateTable<Data_AccountBonusList>(out m_Data_AccountBonus);
    CreateTable<Data_AccountLevelList>(out m_Data_AccountLevel);
    CreateTable<Data_BuildList>(out m_Data_Build);
    CreateTable<Data_ChaList>(out m_Data_Cha);
    CreateTable<Data_Cha_baseLevelList>(out m_Data_Cha_baseLevel);
    CreateTable<Data_Cha_ItemList>(out m_Data_Cha_Item);
    CreateTable<Data_Cha_NorLevelList>(out m_Data_Cha_NorLevel);
    CreateTable<Data_Cha_PointUpgradeList>(out m_Data_Cha_PointUpgrade);
    CreateTable<Data_Cha_SpLevelList>(out m_Data_Cha_SpLevel);
    CreateTable<Data_CouponList>(out m_Data_Coupon);
    CreateTable<Data_KingdomBonusList>(out m_Data_KingdomBonus);
    CreateTable<Data_LevelList>(out m_Data_Level);
    CreateTable<Data_MonList>(out m_Data_Mon);
    CreateTable<Data_MonGroupList>(out m_Data_MonGroup);
    CreateTable<Data_MonLvList>(out m_Data_MonLv);
    CreateTable<Data_Shop_ArmorList>(out m_Data_Shop_Armor);
    CreateTable<Data_Shop_Armor_PreList>(out m_Data_Shop_Armor_Pre);
    CreateTable<Data_Shop_CashList>(out m_Data_Shop_Cash);
    CreateTable<Data_Shop_CharacterList>(out m_Data_Shop_Character);
    CreateTable<Data_Shop_MedalList>(out m_Data_Shop_Medal);
    CreateTable<Data_Shop_WeaponList>(out m_Data_Shop_Weapon);
    CreateTable<Data_Shop_Weapon_PreList>(out m_Data_Shop_Weapon_Pre);
    CreateTable<Data_StageList>(out m_Data_Stage);
    CreateTable<Data_Stage_InfoList>(out m_Data_Stage_Info);
    CreateTable<Data_UpgradePointList>(out m_Data_UpgradePoint);
    CreateTable<Data_Use_CashList>(out m_Data_Use_Cash);
    CreateTable<SoundTableList>(out m_SoundTable);
    CreateTable<String_StaffList>(out m_String_Staff);
    CreateTable<String_SystemList>(out m_String_System);
}
void OnApplicationQuit()
{
	// Destroys the manager's GameObject when the application quits.
	Destroy (this.gameObject);
}

void CreateTable<T>(out T table) where T : new()
{
	// For a class T, default(T) is null, so a new instance is created through Activator.
	table = default(T) == null ? System.Activator.CreateInstance<T>() : default(T);
	// The path is the type name with every occurrence of List removed: Data_ChaList loads
	// CSV/Data_Cha and SoundTableList loads CSV/SoundTable. SetRow is called on the result of the
	// cast to BaseTableList.
	LoadTable(MEDIA_PATH + typeof(T).FullName.Replace("List", string.Empty), table as BaseTableList);
}

/// <summary>
/// Reads a text asset from Resources and feeds each data row to the table; a missing asset returns
/// without touching the table.
/// </summary>
public static void LoadTable(string filename, BaseTableList tableList)
{
	List<string> lines = new List<string>();
	TextAsset text = (TextAsset)Resources.Load(filename, typeof(TextAsset));
	if (null == text)
	{
		return;
	}

	using (StringReader reader = new StringReader(text.text))
	{
		// Peek returns -1 only at the end of the text, so every line is collected, including a
		// last line without a terminator.
		while (reader.Peek() >= 0)
		{
			lines.Add(reader.ReadLine());
		}
	}

	// Starts at 1 to skip the header line; empty lines add no row.
	for (int i = 1; i < lines.Count; i++)
	{
		if (lines[i].Length > 0)
		{
			// Only text before the first carriage return is used as the row.
			if (lines[i].Contains("\r"))
			{
				string[] splits = lines[i].Split('\r');
				// The escape sequence backslash-n in the CSV becomes a real newline, so multi-line
				// strings can be kept on one row.
				tableList.SetRow(splits[0].Replace("\\n", "\n"));
			}
			else
			{
				tableList.SetRow(lines[i].Replace("\\n", "\n"));
			}
		}
	}
}

/// <summary>
/// Same parsing as LoadTable but from a string already in memory, as AllLoadTable supplies; an
/// empty string adds no rows.
/// </summary>
public void LoadTableFromText(string text, BaseTableList tableList)
{
	List<string> lines = new List<string>();

	using (StringReader reader = new StringReader(text))
	{
		while (reader.Peek() >= 0)
		{
			lines.Add(reader.ReadLine());
		}
	}

	for (int i = 1; i < lines.Count; i++)
	{
		if (lines[i].Length > 0)
		{
			if (lines[i].Contains("\r"))
			{
				string[] splits = lines[i].Split('\r');
				tableList.SetRow(splits[0].Replace("\\n", "\n"));
			}
			else
			{
				tableList.SetRow(lines[i].Replace("\\n", "\n"));
			}
		}
	}
}

/// <summary>
/// Non-text assets are skipped, and each text is copied into a dictionary keyed by asset name
/// before the bundle is unloaded, so the parsing below no longer needs the bundle.
/// </summary>
public void AllLoadTable(AssetBundle bundle)
{
	Dictionary<string, string> cache = new Dictionary<string, string>();
	Object[] assets = bundle.LoadAllAssets();
	foreach (Object asset in assets)
	{
		if (asset.GetType() != typeof(TextAsset))
		{
			continue;
		}

		TextAsset text = (TextAsset)asset;
		if (null == text)
		{
			continue;
		}
		// Dictionary.Add throws if two text assets share a name.
		cache.Add(asset.name, text.text);
		
	}
	// false unloads the bundle itself but keeps the assets already loaded from it; the texts are
	// held as strings in any case.
	bundle.Unload(false);
	

	// Each table is replaced with a fresh list only when the bundle holds an asset of that exact
	// name, so an asset named Data_Cha rebuilds m_Data_Cha and thus _DATA_CHA. Tables absent from
	// the bundle keep what Awake loaded.
	if (cache.ContainsKey("Data_AccountBonus"))
	{
		m_Data_AccountBonus = new Data_AccountBonusList();
		LoadTableFromText(cache["Data_AccountBonus"],m_Data_AccountBonus);
	}
	if (cache.ContainsKey("Data_AccountLevel"))
	{
		m_Data_AccountLevel = new Data_AccountLevelList();
		LoadTableFromText(cache["Data_AccountLevel"],m_Data_AccountLevel);
	}
	if (cache.ContainsKey("Data_Build"))
	{
		m_Data_Build = new Data_BuildList();
		LoadTableFromText(cache["Data_Build"],m_Data_Build);
	}
	if (cache.ContainsKey("Data_Cha"))
	{
		m_Data_Cha = new Data_ChaList();
		LoadTableFromText(cache["Data_Cha"],m_Data_Cha);
	}
	if (cache.ContainsKey("Data_Cha_baseLevel"))
	{
		m_Data_Cha_baseLevel = new Data_Cha_baseLevelList();
		LoadTableFromText(cache["Data_Cha_baseLevel"],m_Data_Cha_baseLevel);
	}
	if (cache.ContainsKey("Data_Cha_Item"))
	{
		m_Data_Cha_Item = new Data_Cha_ItemList();
		LoadTableFromText(cache["Data_Cha_Item"],m_Data_Cha_Item);
	}
	if (cache.ContainsKey("Data_Cha_NorLevel"))
	{
		m_Data_Cha_NorLevel = new Data_Cha_NorLevelList();
		LoadTableFromText(cache["Data_Cha_NorLevel"],m_Data_Cha_NorLevel);
	}
	if (cache.ContainsKey("Data_Cha_PointUpgrade"))
	{
		m_Data_Cha_PointUpgrade = new Data_Cha_PointUpgradeList();
		LoadTableFromText(cache["Data_Cha_PointUpgrade"],m_Data_Cha_PointUpgrade);
	}
	if (cache.ContainsKey("Data_Cha_SpLevel"))
	{
		m_Data_Cha_SpLevel = new Data_Cha_SpLevelList();
		LoadTableFromText(cache["Data_Cha_SpLevel"],m_Data_Cha_SpLevel);
	}
	if (cache.ContainsKey("Data_Coupon"))
	{
		m_Data_Coupon = new Data_CouponList();
		LoadTableFromText(cache["Data_Coupon"],m_Data_Coupon);
	}
	if (cache.ContainsKey("Data_KingdomBonus"))
	{
		m_Data_KingdomBonus = new Data_KingdomBonusList();
		LoadTableFromText(cache["Data_KingdomBonus"],m_Data_KingdomBonus);
	}
	if (cache.ContainsKey("Data_Level"))
	{
		m_Data_Level = new Data_LevelList();
		LoadTableFromText(cache["Data_Level"],m_Data_Level);
	}
	if (cache.ContainsKey("Data_Mon"))
	{
		m_Data_Mon = new Data_MonList();
		LoadTableFromText(cache["Data_Mon"],m_Data_Mon);
	}
	if (cache.ContainsKey("Data_MonGroup"))
	{
		m_Data_MonGroup = new Data_MonGroupList();
		LoadTableFromText(cache["Data_MonGroup"],m_Data_MonGroup);
	}
	if (cache.ContainsKey("Data_MonLv"))
	{
		m_Data_MonLv = new Data_MonLvList();
		LoadTableFromText(cache["Data_MonLv"],m_Data_MonLv);
	}
	if (cache.ContainsKey("Data_Shop_Armor"))
	{
		m_Data_Shop_Armor = new Data_Shop_ArmorList();
		LoadTableFromText(cache["Data_Shop_Armor"],m_Data_Shop_Armor);
	}
	if (cache.ContainsKey("Data_Shop_Armor_Pre"))
	{
		m_Data_Shop_Armor_Pre = new Data_Shop_Armor_PreList();
		LoadTableFromText(cache["Data_Shop_Armor_Pre"],m_Data_Shop_Armor_Pre);
	}
	if (cache.ContainsKey("Data_Shop_Cash"))
	{
		m_Data_Shop_Cash = new Data_Shop_CashList();
		LoadTableFromText(cache["Data_Shop_Cash"],m_Data_Shop_Cash);
	}
	if (cache.ContainsKey("Data_Shop_Character"))
	{
		m_Data_Shop_Character = new Data_Shop_CharacterList();
		LoadTableFromText(cache["Data_Shop_Character"],m_Data_Shop_Character);
	}
	if (cache.ContainsKey("Data_Shop_Medal"))
	{
		m_Data_Shop_Medal = new Data_Shop_MedalList();
		LoadTableFromText(cache["Data_Shop_Medal"],m_Data_Shop_Medal);
	}
	if (cache.ContainsKey("Data_Shop_Weapon"))
	{
		m_Data_Shop_Weapon = new Data_Shop_WeaponList();
		LoadTableFromText(cache["Data_Shop_Weapon"],m_Data_Shop_Weapon);
	}
	if (cache.ContainsKey("Data_Shop_Weapon_Pre"))
	{
		m_Data_Shop_Weapon_Pre = new Data_Shop_Weapon_PreList();
		LoadTableFromText(cache["Data_Shop_Weapon_Pre"],m_Data_Shop_Weapon_Pre);
	}
	if (cache.ContainsKey("Data_Stage"))
	{
		m_Data_Stage = new Data_StageList();
		LoadTableFromText(cache["Data_Stage"],m_Data_Stage);
	}
	if (cache.ContainsKey("Data_Stage_Info"))
	{
		m_Data_Stage_Info = new Data_Stage_InfoList();
		LoadTableFromText(cache["Data_Stage_Info"],m_Data_Stage_Info);
	}
	if (cache.ContainsKey("Data_UpgradePoint"))
	{
		m_Data_UpgradePoint = new Data_UpgradePointList();
		LoadTableFromText(cache["Data_UpgradePoint"],m_Data_UpgradePoint);
	}
	if (cache.ContainsKey("Data_Use_Cash"))
	{
		m_Data_Use_Cash = new Data_Use_CashList();
		LoadTableFromText(cache["Data_Use_Cash"],m_Data_Use_Cash);
	}
	if (cache.ContainsKey("SoundTable"))
	{
		m_SoundTable = new SoundTableList();
		LoadTableFromText(cache["SoundTable"],m_SoundTable);
	}
	if (cache.ContainsKey("String_Staff"))
	{
		m_String_Staff = new String_StaffList();
		LoadTableFromText(cache["String_Staff"],m_String_Staff);
	}
	if (cache.ContainsKey("String_System"))
	{
		m_String_System = new String_SystemList();
		LoadTableFromText(cache["String_System"],m_String_System);
	}
}
}
