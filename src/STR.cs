/*
 * Looks up the game's display texts by key in the String_System table and picks the Korean or
 * English column by the saved language. Each named property calls Get with no argument, so the
 * compiler passes the property's own name as the key. To builds a key at run time from pieces
 * instead. Nothing is cached: every read goes to the table and to SHString._Localize again. A text
 * read after a language change comes in the new language, while a label filled earlier keeps the
 * old one until it is read again.
 */
using System.Runtime.CompilerServices;

/// <summary>
/// The game's texts: each key answers its text from the String_System table in the current language
/// (SHString._Localize); a key that the table lacks answers itself.
/// </summary>
public static class STR
{
	/// <summary>
	/// The text of the key made of the arguments, e.g. To("STAGE_TITLE_", 1) reads STAGE_TITLE_1.
	/// </summary>
	public static string To(params object[] args)
	{
		// string.Concat joins the arguments' string forms with no separator, and a null argument
		// adds nothing: To("STAGE_TITLE_", 1) and To("STAGE_TITLE_", null, 1) both give
		// STAGE_TITLE_1. The key is passed explicitly here, so the caller-name default of Get
		// plays no part.
		return Get(string.Concat(args));
	}

	/// <summary>
	/// With CallerMemberName, a call that gives no argument from inside a property getter receives
	/// the property's name, not the accessor's, as the key. A call from inside a method would
	/// receive the method's name instead; in this class only the properties call Get that way.
	/// </summary>
	static string Get([CallerMemberName] string key = null)
	{
		String_SystemRow row = TableManager._STRING_SYSTEM.GetRow(key);
		// When the table gives no row for the key, the key itself comes back. A property whose row
		// is absent shows its own name on screen, and a text built by To shows the joined pieces,
		// rather than failing.
		if (row == null)
			return key;
		// Only KOR selects m_Kor. ENG, and any other number stored under LANGUAGE and cast to
		// eLocalize, selects m_Eng.
		return SHString._Localize == SHString.eLocalize.KOR ? row.m_Kor : row.m_Eng;
	}

	/// <summary>
	/// Each property's name is its key in String_System, letter for letter as written here.
	/// Renaming a property, even to change its spelling, makes it read a different row, or fall
	/// back to showing the new name.
	/// </summary>
	public static string POPUP_ABSORB_INFO { get { return Get(); } }
	public static string POPUP_ABSORB_WARN { get { return Get(); } }
	public static string POPUP_ACCESS_TERMS_GLOBAL { get { return Get(); } }
	public static string POPUP_AD_FAIL { get { return Get(); } }
	public static string POPUP_AD_FAIL_BUFF { get { return Get(); } }
	public static string POPUP_AD_FAIL_REVIVAL { get { return Get(); } }
	public static string POPUP_BOSS_WARNING { get { return Get(); } }
	public static string POPUP_CASH_EXCHANGE { get { return Get(); } }
	public static string POPUP_GAMEOVER_ADS { get { return Get(); } }
	public static string POPUP_GAMEOVER_CASH_BUFF { get { return Get(); } }
	public static string POPUP_GAMEOVER_FREE { get { return Get(); } }
	public static string POPUP_GAMEOVER_FREE_BUFF { get { return Get(); } }
	public static string POPUP_GAMEOVER_TEXT { get { return Get(); } }
	public static string POPUP_LANGUAGE_CHANGE { get { return Get(); } }
	public static string POPUP_LOAD_DATA { get { return Get(); } }
	public static string POPUP_LOGIN_FAIL_GPGS { get { return Get(); } }
	public static string POPUP_NEED_GOOGLEPLAY_LOGIN { get { return Get(); } }
	public static string POPUP_NOT_READY_SHOP { get { return Get(); } }
	public static string POPUP_PACKAGE_CAUTION { get { return Get(); } }
	public static string POPUP_PUSH_GIFT { get { return Get(); } }
	public static string POPUP_SAVE_DATA { get { return Get(); } }
	public static string POPUP_STAGE_ALARM_COLOSSEUM { get { return Get(); } }
	public static string POPUP_STAGE_ALARM_MESSAGE { get { return Get(); } }
	public static string SYS_BUILD_LIST_ITEM_LOCK { get { return Get(); } }
	public static string SYS_COLOSSEUM_COMMENT { get { return Get(); } }
	public static string SYS_LOCAL_PUSH_LANGUAGE { get { return Get(); } }
	public static string SYS_LOCAL_PUSH_MESSAGE { get { return Get(); } }
	public static string SYS_POPUP_BATTLE_EXIT { get { return Get(); } }
	public static string SYS_POPUP_BUILD_UPGRADE_FAIL_01 { get { return Get(); } }
	public static string SYS_POPUP_BUILD_UPGRADE_FAIL_02 { get { return Get(); } }
	public static string SYS_POPUP_BUY_CHARACTER { get { return Get(); } }
	public static string SYS_POPUP_COUPON_CONTENT { get { return Get(); } }
	public static string SYS_POPUP_ENERGY_CHARGE { get { return Get(); } }
	public static string SYS_POPUP_GAME_EXIT { get { return Get(); } }
	public static string SYS_POPUP_GOODS_GUIDE_CONTENT { get { return Get(); } }
	public static string SYS_POPUP_GOODS_GUIDE_ITEM_1 { get { return Get(); } }
	public static string SYS_POPUP_GOODS_GUIDE_ITEM_2 { get { return Get(); } }
	public static string SYS_POPUP_GOODS_GUIDE_ITEM_3 { get { return Get(); } }
	public static string SYS_POPUP_GOODS_GUIDE_ITEM_4 { get { return Get(); } }
	public static string SYS_POPUP_GOODS_GUIDE_TITLE { get { return Get(); } }
	public static string SYS_POPUP_HOLY_WAR_CAUTION { get { return Get(); } }
	public static string SYS_POPUP_HOLY_WAR_INTRO { get { return Get(); } }
	public static string SYS_POPUP_HOLY_WAR_TIP { get { return Get(); } }
	public static string SYS_POPUP_HOLY_WAR_TITLE { get { return Get(); } }
	public static string SYS_POPUP_NOT_ENOUGH_CASH { get { return Get(); } }
	public static string SYS_POPUP_NOT_ENOUGH_COIN { get { return Get(); } }
	public static string SYS_POPUP_NOT_ENOUGH_MEDAL { get { return Get(); } }
	public static string SYS_POPUP_PAID_BUY_ITEM { get { return Get(); } }
	public static string SYS_POPUP_PAID_RETURN_COIN { get { return Get(); } }
	public static string SYS_POPUP_PAID_TITLE { get { return Get(); } }
	public static string SYS_POPUP_RETRY_COUNT { get { return Get(); } }
	public static string SYS_POPUP_SHOP_LIST_REFRESH_CASH_INFO { get { return Get(); } }
	public static string SYS_POPUP_SHOP_LIST_REFRESH_CASH_TITLE { get { return Get(); } }
	public static string SYS_POPUP_STAGE_SELECT_TITLE { get { return Get(); } }
	public static string SYS_POPUP_USE_CASH { get { return Get(); } }
	/// <summary>
	/// The properties stand in ordinal order of their names. Since 'U' sorts before '_', every
	/// SYS_POPUP_ key comes before these SYS_POP_ keys, and SYS_UI_ comes before SYS_URL_.
	/// </summary>
	public static string SYS_POP_POINT_UPGRADE_ABLE { get { return Get(); } }
	public static string SYS_POP_POINT_UPGRADE_BUTTON { get { return Get(); } }
	public static string SYS_POP_POINT_UPGRADE_GUIDE_CONTENT { get { return Get(); } }
	public static string SYS_POP_POINT_UPGRADE_GUIDE_TITLE { get { return Get(); } }
	public static string SYS_POP_POINT_UPGRADE_NEXT { get { return Get(); } }
	public static string SYS_POP_POINT_UPGRADE_RESET { get { return Get(); } }
	public static string SYS_POP_POINT_UPGRADE_RESET_INFO { get { return Get(); } }
	public static string SYS_POP_POINT_UPGRADE_STATE { get { return Get(); } }
	public static string SYS_POP_POINT_UPGRADE_UNABLE { get { return Get(); } }
	public static string SYS_SHOP_CHARACTER_WARNING { get { return Get(); } }
	public static string SYS_SHOP_GRADE_WARNING { get { return Get(); } }
	public static string SYS_SHOP_MEDAL_NOTICE { get { return Get(); } }
	public static string SYS_SHOP_REFRESH { get { return Get(); } }
	public static string SYS_SHOP_WAVE_REFRESH { get { return Get(); } }
	public static string SYS_TEXT_CONTINUE_TO_TAB { get { return Get(); } }
	public static string SYS_TEXT_DO_NOT_SHOW_AGAIN { get { return Get(); } }
	public static string SYS_TEXT_KINGDOM_LV { get { return Get(); } }
	public static string SYS_UI_BNT_BUY { get { return Get(); } }
	public static string SYS_UI_BNT_CANCEL { get { return Get(); } }
	public static string SYS_UI_BNT_CHANGE { get { return Get(); } }
	public static string SYS_UI_BNT_EXPERIENCE { get { return Get(); } }
	public static string SYS_UI_BNT_SHOW_ADS { get { return Get(); } }
	public static string SYS_UI_BTN_BACK_TO_TOP { get { return Get(); } }
	public static string SYS_UI_BTN_CASH_REFRESH { get { return Get(); } }
	public static string SYS_UI_BTN_CHARACTER_UPGRADE { get { return Get(); } }
	public static string SYS_UI_BTN_FREE_REFRESH { get { return Get(); } }
	public static string SYS_UI_BTN_HOLY_WAR { get { return Get(); } }
	public static string SYS_UI_BTN_READY_SOON { get { return Get(); } }
	public static string SYS_UI_BTN_SHOW_ADS { get { return Get(); } }
	public static string SYS_UI_CASH_CLEAR_ADS { get { return Get(); } }
	public static string SYS_UI_INFO_BUILDING { get { return Get(); } }
	public static string SYS_UI_INFO_BUILD_COMPLETE { get { return Get(); } }
	public static string SYS_UI_INFO_PRODUCTION { get { return Get(); } }
	public static string SYS_UI_INFO_PRODUCT_COMPLETE { get { return Get(); } }
	public static string SYS_UI_KINGDOM_BONUS_INFO { get { return Get(); } }
	public static string SYS_UI_POPUP_CHAR_INFO_EQUIP_EMPTY { get { return Get(); } }
	public static string SYS_UI_POPUP_CHAR_INFO_EQUIP_INFO { get { return Get(); } }
	public static string SYS_UI_POPUP_CONSTRUCT_MAT_FAIL { get { return Get(); } }
	public static string SYS_UI_POPUP_CONSTRUCT_NOTICE { get { return Get(); } }
	public static string SYS_UI_POPUP_DISTROY_NOTICE { get { return Get(); } }
	public static string SYS_UI_POPUP_UPGRADE_MAT_FAIL { get { return Get(); } }
	public static string SYS_UI_POPUP_WEAPONSHOP_EQUIP_EMPTY { get { return Get(); } }
	public static string SYS_UI_POPUP_WEAPONSHOP_SELECT_ITEM { get { return Get(); } }
	public static string SYS_UI_RANK { get { return Get(); } }
	public static string SYS_UI_REVIEW { get { return Get(); } }
	/// <summary>
	/// The SYS_URL_ texts are read like any other key: whatever the table holds in the current
	/// language's column is returned, with the key itself as the fallback.
	/// </summary>
	public static string SYS_URL_COMMUNITY { get { return Get(); } }
	public static string SYS_URL_FACEBOOK { get { return Get(); } }
	public static string SYS_URL_MORE_GAME { get { return Get(); } }
	public static string SYS_URL_REVIEW_GOOGLE_PLAY { get { return Get(); } }
	public static string SYS_URL_SUPPOT { get { return Get(); } }
	public static string TXT_BATTLE_BUFF_DONE { get { return Get(); } }
	public static string TXT_PINK_FAIRY { get { return Get(); } }
	/// <summary>
	/// This is the last key of the list. A text added to String_System is reachable by name only
	/// once a property of the same name is added here, or through To with the pieces of its name.
	/// </summary>
	public static string TXT_SHOW_OPENNING { get { return Get(); } }
}
