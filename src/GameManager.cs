/*
 * Keeps the game's saved player state in static members backed by PlayerPrefs and
 * EncryptedPlayerPrefs: item and currency balances, settings flags, energy, shop stock, stage
 * progress, account level, build slots and character upgrades. Item balances sit in a lazily
 * filled cache of persisted counters. The ACCOUNT currency properties and the build costs and
 * rewards all go through it, so balance changes are reported to analytics in one place. Energy is
 * not stored as a count. It is derived from one saved timestamp, and each change to it reschedules
 * a local push for when the bar refills. Table data such as prices, levels, sounds and build rows
 * is read through TableManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LC.MiniJSON;
using System.Text;

/// <summary>
/// Game manager.
/// </summary>
public class GameManager {
    #region CONST
    //
    public static readonly string SCENE_TITLE = "00_TitleScene";
    public static readonly string SCENE_GARRISON = "01_GarrisonScene";
    public static readonly string SCENE_BATTLE = "02_BattleScene";
    public static readonly string SCENE_CAMP = "03_CampScene";
    public static readonly string SCENE_OPENING = "04_OpeningScene";
    public static readonly string SCENE_SOUND = "90_SoundTestScene";

    /// <summary>
    /// Number of slots in one coin-shop list; Restock clears slots 0 to 7 for that reason.
    /// </summary>
    public const int SHOP_LIST_MAX = 8;
    /// <summary>
    /// 최대 에너지
    /// </summary>
    public const int MAX_ENERGY = 8;
    /// <summary>
    /// 에너지 회복에 필요한 시간 (초)
    /// </summary>
    public const int ENERGY_RECOVERY = 900;
    #endregion

    /// <summary>
    /// 광고제거 여부
    /// </summary>
    public static bool isFreeModeAds {
        // A stored 0 reads as true, and the default is 0, so this stays true until the setter is
        // given false, which stores 1.
        get { return (EncryptedPlayerPrefs.GetInt("FREE_ADS",0) == 0); }
        set { EncryptedPlayerPrefs.SetInt("FREE_ADS", value? 0 : 1); } 
    }

    /// <summary>
    /// 뽑기 스테이지 진행
    /// </summary>
    public static bool isStageAds {
        // Depends only on stage 11 being cleared under the key without a character, not on any
        // stored ads setting.
        get { return (GameManager.STAGE.IsClearStage(11)); }
    }


    /// <summary>
    /// 아이템 횟득
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="count"></param>
    public static void AddMaterial(int idx, int count)
    {
        // The int is cast without a range check; an undefined value still works, but its prefs key
        // ends in the number instead of a member name.
        AddMaterial((eITEM_INDEX)idx, count);
    }

    /// <summary>
    /// 아이템 획득
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="count"></param>
    public static void AddMaterial(eITEM_INDEX idx, int count) 
    {
        // The first access for an item creates its persisted counter under TOTAL_MAT_ plus the
        // enum member name, so renaming a member changes which stored balance it reads.
        if (!mTotalMat.ContainsKey(idx)) {
            mTotalMat.Add(idx, new LcUtil.PrefsInt("TOTAL_MAT_" + idx, 0));
        }

        //Gem 획득 로그(설치캠프에서 획득)
        AnalyticsManager.AddMaterial(idx, count);

        // Unlike SetMaterial, the logged amount is count itself, and no ACCOUNT change event is
        // raised, even for coin or cash.
        mTotalMat[idx].value += count;
    }

    /// <summary>
    /// 보유량 갱신
    /// </summary>
    public static void SetMaterial(eITEM_INDEX idx, int count)
    {
        if (!mTotalMat.ContainsKey(idx))
        {
            mTotalMat.Add(idx, new LcUtil.PrefsInt("TOTAL_MAT_" + idx, 0));
        }

        // Logs only the difference: lowering 100 to 70 records a use of 30, raising it records a
        // gain, and an equal value logs nothing.
        if (mTotalMat[idx].value > count)
        {
            //Gem 사용 로그(슬롯보고 Build중일때 획득가능량이 만렙이 아니어서 제대로 획득 못했던 Gem 보충에 사용한 사례있음)
            AnalyticsManager.UseMaterial(idx, mTotalMat[idx].value - count);
        }
        else if (mTotalMat[idx].value < count)
        {
            //Gem 획득 로그(설치캠프에서 획득)
            AnalyticsManager.AddMaterial(idx, count - mTotalMat[idx].value);
        }

        // Written after the logging because the comparisons above need the old total.
        mTotalMat[idx].value = count;
    }


    /// <summary>
    /// 아이템 보유량
    /// </summary>
    public static int GetMaterial(eITEM_INDEX idx) 
    {
        // Reading also creates the counter, with 0 passed as its default, so an item never seen
        // before reads through the same path as any other.
        if (!mTotalMat.ContainsKey(idx)) {
            mTotalMat.Add(idx, new LcUtil.PrefsInt("TOTAL_MAT_" + idx, 0));
        }
        
        return mTotalMat[idx].value;
    }

    /// <summary>
    /// 소재 정보
    /// </summary>
    protected static Dictionary<eITEM_INDEX, LcUtil.PrefsInt> mTotalMat = new Dictionary<eITEM_INDEX, LcUtil.PrefsInt>();

    /// <summary>
    /// 공적 사용
    /// </summary>
    static public bool UseMedal(int value) {
        // When the balance is short, shows a message and returns false. Otherwise the deduction
        // goes through the ACCOUNT setter, which logs the use and raises EventChangeTotalMedal.
        if(GameManager.ACCOUNT.totalMedal < value) {
            PopupMessageBox.Show(STR.SYS_POPUP_NOT_ENOUGH_MEDAL);
            return false;
        }

        GameManager.ACCOUNT.totalMedal -= value;
        return true;
    }

    /// <summary>
    /// 캐쉬 사용
    /// </summary>
    static public bool UseCash(int value) {
        if(GameManager.ACCOUNT.totalCash < value) {
            // Confirming the dialog opens the cash shop on its CASH tab, but this method has
            // already returned false by then and does not wait for the answer.
            PopupMessageBoxYN.Show(STR.SYS_POPUP_NOT_ENOUGH_CASH, (tf)=>{
                if(tf) PopupManager.ActivePopup<PopupCashShop>(new PopupCashShop.Params(eCASH_SHOP_TYPE.CASH));
            });
            return false;
        }

        GameManager.ACCOUNT.totalCash -= value;
        return true;
    }

    
    /// <summary>
    /// Coin 추가
    /// </summary>
    static public void AddCoin(int value) {
        // Goes through the setter, so the gain is logged as a difference and EventChangeTotalCoin
        // fires, unlike a direct AddMaterial call for COIN.
        GameManager.ACCOUNT.totalCoin += value;

    }

    /// <summary>
    /// 코인 사용
    /// </summary>
    static public bool UseCoin(int value) {
        if(GameManager.ACCOUNT.totalCoin < value) {
            PopupMessageBoxYN.Show(STR.SYS_POPUP_NOT_ENOUGH_COIN, (tf)=>{
                // Here a confirmation opens the shop on the EXCHANGE tab instead of CASH.
                if(tf) PopupManager.ActivePopup<PopupCashShop>(new PopupCashShop.Params(eCASH_SHOP_TYPE.EXCHANGE));
            });
            return false;
        }

        GameManager.ACCOUNT.totalCoin -= value;
        return true;
    }
    
    /// <summary>
    /// 사운드 테스트용 설치된 사운드 리스트
    /// 0: All Clip
    /// 1: 파일 1개
    /// </summary>
    public static int SOUND_TEST_MODE {
        // 0 makes PlayFX and PlayBGM load clips from Resources; any other value plays them by
        // path.
        get { return PlayerPrefs.GetInt("SOUND_TEST_MODE"); }
        set { PlayerPrefs.SetInt("SOUND_TEST_MODE", value); }
    }

    public static bool VIBRATION {
        // Vibration, LOW_MODE and both terms flags default to off; SHOW_OPENNING,
        // SHOW_UPGRADE_GUIDE and PUSH_ALARM default to on.
        get { return PlayerPrefs.GetInt("VIBRATION", 0) == 1; }
        set { PlayerPrefs.SetInt("VIBRATION", value? 1 : 0); }
    }

    /// <summary>
    /// 성능 부족으로 프레임이나 몇몇 옵션 축소/삭제
    /// </summary>
    public static bool LOW_MODE {
        // Read by SetUpQualityMode to choose 30 or 60 fps, so a change takes effect only when that
        // method runs again.
        get { return PlayerPrefs.GetInt("LOW_MODE", 0) == 1; }
        set { PlayerPrefs.SetInt("LOW_MODE", value? 1 : 0); }
    }

    /// <summary>
    /// 오프닝 보기
    /// </summary>
    public static bool SHOW_OPENNING {
        get { return PlayerPrefs.GetInt("SHOW_OPENNING", 1) == 1; }
        set { PlayerPrefs.SetInt("SHOW_OPENNING", value? 1 : 0); }
    }

    /// <summary>
    /// 업그레이드 가이드 보기
    /// </summary>
    public static bool SHOW_UPGRADE_GUIDE {
        get { return PlayerPrefs.GetInt("SHOW_UPGRADE_GUIDE", 1) == 1; }
        set { PlayerPrefs.SetInt("SHOW_UPGRADE_GUIDE", value? 1 : 0); }
    }

    /// <summary>
    /// IPAD 여부
    /// </summary>
    public static bool IS_IPAD {
        get { 
            // Returns false unconditionally.
            return false;
        }
    }

    /// <summary>
    /// 푸쉬 알람 수신 여부
    /// </summary>
    public static bool PUSH_ALARM {
        get { return PlayerPrefs.GetInt("PUSH_ALARM", 1) == 1; }
        set { 
            PlayerPrefs.SetInt("PUSH_ALARM", value? 1 : 0); 
            // The stored flag and the SDK's push setting are changed together, keeping delivery in
            // step with the saved choice.
            SDKManager.EnablePush = value;
        }
    }

    /// <summary>
    /// 한국 이용약관 동의 여부
    /// </summary>
    public static bool ACCESS_TERMS_KOR {
        get { return PlayerPrefs.GetInt("ACCESS_TERMS_KOR", 0) == 1; }
        set { PlayerPrefs.SetInt("ACCESS_TERMS_KOR", value? 1 : 0); }
    }

    /// <summary>
    /// 글로벌 이용약관 동의 여부
    /// </summary>
    public static bool ACCESS_TERMS_GLOBAL {
        get { return PlayerPrefs.GetInt("ACCESS_TERMS_GLOBAL", 0) == 1; }
        set { PlayerPrefs.SetInt("ACCESS_TERMS_GLOBAL", value? 1 : 0); }
    }

    /// <summary>
    /// 효과음 재생
    /// </summary>
    public static AudioClip PlayFX(string key)
    {
        // Returns null for an empty key, an unknown key, or path playback; only Resources mode
        // hands back the clip.
        if(string.IsNullOrEmpty(key)) {
            return null;
        }
        SoundTableRow row = TableManager._SOUNDTABLE.GetRow(key);
        if(row == null) {
            return null;
        }

        if(SOUND_TEST_MODE == 0) {
            // The as cast gives null if the resource is missing or is not an AudioClip, and that
            // value is passed on to the player and returned.
            AudioClip clip = Resources.Load(row.m_Path) as AudioClip;
            LcAudio.instance.PlayAtClipFX(clip);
            return clip;
        } else {
            LcAudio.instance.PlayFXAtPath(row.m_Path);
        }

        return null;
    }

    /// <summary>
    /// BGM 재생
    /// </summary>
    public static void PlayBGM(string key, bool fade = false)
    {
        if(string.IsNullOrEmpty(key))  {
            return;
        }
        SoundTableRow row = TableManager._SOUNDTABLE.GetRow(key);
        if(row == null)  {
            return;
        }

        if(SOUND_TEST_MODE == 0) {
            AudioClip clip = Resources.Load(row.m_Path) as AudioClip;
            // A nonzero m_Loop in the sound row turns looping on; fade is passed through unchanged
            // in both modes.
            LcAudio.instance.PlayAtClipBGM(clip, row.m_Loop != 0, fade);
        } else {
            LcAudio.instance.PlayBGMAtPath(row.m_Path, row.m_Loop != 0, fade);
        }
    }

    /// <summary>
    /// 아이템 인덱스에서 아이콘 이름을 반환함 
    /// </summary>
    public static string ItemToSpriteName(int idx) {
        return ItemToSpriteName((eITEM_INDEX)idx);
    }
    /// <summary>
    /// 아이템 인덱스에서 아이콘 이름을 반환함 
    /// </summary>
    public static string ItemToSpriteName(eITEM_INDEX idx) {
        // Any item without a case here yields string.Empty.
        switch(idx) {
        case eITEM_INDEX.COIN   : return "ico_goods_coin01";
        case eITEM_INDEX.MAT_202: return "ico_goods_material04";
        case eITEM_INDEX.MAT_203: return "ico_goods_material01";
        case eITEM_INDEX.MAT_204: return "ico_goods_material03";
        case eITEM_INDEX.MAT_205: return "ico_goods_material05";
        case eITEM_INDEX.CASH   : return "ico_goods_cash02";
        case eITEM_INDEX.MEDAL  : return "ico_goods_medal01";
        case eITEM_INDEX.UP_POINT: return "ico_goods_holygrail01";
        }
        return string.Empty;
    }

    /// <summary>
    /// 상점 결제
    /// </summary>
    public static void Payment(Data_Shop_CashRow row) {
        // Each grant is added even when it is zero, and the unlock is written for whatever key
        // m_GetChar holds.
        GameManager.ACCOUNT.totalCash += row.m_GetCash;
        GameManager.ACCOUNT.totalCoin += row.m_GetGold;
        GameManager.ACCOUNT.totalUpPoint += row.m_GetPoint;
        GameManager.CHARACTER.SetCharacterState(row.m_GetChar, eCHARACTER_STATE.UNLOCK);

        // 결제 카운
        int count = GetPaymentCount(row.m_UniqueIndex);
        // Counts are kept per product unique index in plain PlayerPrefs and read as 0 for a
        // product never bought, so the first purchase stores 1.
        SetPaymentCount(row.m_UniqueIndex, count + 1);

        //보석 구매
        if (row.m_GetCash > 0)
        {
            // Only purchases that grant gems are reported, tagged with the Google Play product id.
            AnalyticsManager.GemTrackingAdd(row.m_GetCash, eTRACKING_TYPE.cashShop, row.m_ID_GooglePlay);
        }
    }
    /// <summary>
    /// 상점 결제 카운트
    /// </summary>
    public static int GetPaymentCount(int uniqueidx) {
        return UnityEngine.PlayerPrefs.GetInt("PAYMENT_COUNT_" + uniqueidx);
    }
    /// <summary>
    /// 상점 결제 카운트
    /// </summary>
    public static void SetPaymentCount(int uniqueidx, int count) {
        UnityEngine.PlayerPrefs.SetInt("PAYMENT_COUNT_" + uniqueidx, count);
    }


    /// <summary>
    /// 최적의 퀄리티 모드로 변경
    /// </summary>
    public static void SetUpQualityMode() 
    {
        // LOW_MODE caps the frame rate at 30, otherwise 60.
        Application.targetFrameRate = (LOW_MODE? 30 : 60);
    }

    /// <summary>
    /// 소재 초기화
    /// </summary>
    public static void DataReset() {
        // Every enum value goes through SetMaterial, so each nonzero balance is logged as a use
        // before it drops to 0; no ACCOUNT change event is raised.
        foreach(eITEM_INDEX enumVal in System.Enum.GetValues(typeof(eITEM_INDEX))) {
            SetMaterial(enumVal, 0);
        }

        // Level returns to 1 and exp to 0, the same values the ACCOUNT counters use as defaults.
        GameManager.ACCOUNT.accountLevel = 1;
        GameManager.ACCOUNT.accountExp = 0;
    }

    /// <summary>
    /// 코인 보물에서 품절여부 검사
    /// </summary>
    static public bool IsSoldOut(int index, int slot) {
        // Keys combine shop index and slot, as SHOP_SOLD_OUT_2_5 for shop 2, slot 5; only a stored
        // 1 counts as sold out.
        string key = "SHOP_SOLD_OUT_" + index + "_" + slot;
        return PlayerPrefs.GetInt(key, 0) == 1;
    }

    /// <summary>
    /// 코인 보물에서 품절처리하기
    /// </summary>
    static public void SoldOut(int index, int slot) {
        string key = "SHOP_SOLD_OUT_" + index + "_" + slot;
        PlayerPrefs.SetInt(key, 1);
    }

    /// <summary>
    /// 코인 보물 재입고 하기
    /// </summary>
    static public void Restock(int index) {
        string key = "SHOP_SOLD_OUT_" + index + "_";
        // Clears slots 0 to SHOP_LIST_MAX - 1; a higher slot number passed to SoldOut stays
        // marked.
        for(int i = 0; i < SHOP_LIST_MAX; i++) {
            PlayerPrefs.SetInt(key + i, 0);
        }
    }
    
    /// <summary>
    /// 새로운 아이템 재구성비용
    /// </summary>
    public static int REFRESH_PRICE {
        // Prices are read from the use-cash table on each access, not cached here.
        get { return TableManager._DATA_USE_CASH.GetValue(eUSE_CASH_TYPE.SHOP_REFRESH); }
    }
    /// <summary>
    /// 부활석 비용
    /// </summary>
    public static int REVIVAL_PRICE {
        get { return TableManager._DATA_USE_CASH.GetValue(eUSE_CASH_TYPE.REVIVAL); }
    }
    /// <summary>
    /// 전투 버프 비용
    /// </summary>
    public static int BATTLE_BUFF_PRICE {
        get { return TableManager._DATA_USE_CASH.GetValue(eUSE_CASH_TYPE.BATTLE_BUFF); }
    }
    /// <summary>
    /// 에너지 충전 비용
    /// </summary>
    public static int ENERGY_PRICE {
        get { return TableManager._DATA_USE_CASH.GetValue(eUSE_CASH_TYPE.ENERGY); }
    }

    /// <summary>
    /// 마지막 에너지 사용 시간
    /// </summary>
    public static DateTime energyTime {
        // The stored timestamp is placed so that the time elapsed since it, divided by
        // ENERGY_RECOVERY, is the current energy.
        get {
            string value = EncryptedPlayerPrefs.GetString("SYSTEM_ENERGY");
            DateTime result = new DateTime();
            if(System.DateTime.TryParse(value, out result)) {
                return result;
            }

            // With no parsable value the time is set 7200 s back (8 × 900) and saved, so a new or
            // unreadable save starts at full energy.
            result = System.DateTime.Now.AddSeconds(-7200);
            energyTime = result;
            return result;
        }

        // Saved with DateTime.ToString and read back with DateTime.TryParse, both of which use the
        // current culture.
        set { EncryptedPlayerPrefs.SetString("SYSTEM_ENERGY", value.ToString()); }
    }

    /// <summary>
    /// 마지막 에너지 사용내역의 시간을 반환합니다
    /// </summary>
    public static TimeSpan GetEnergyTime() {
        // Negative when energyTime lies in the future, which GetEnergy clamps to 0.
        return System.DateTime.Now - energyTime;
    }

    /// <summary>
    /// 현재 에너지 양을 반해줌
    /// </summary>
    public static int GetEnergy() {
        TimeSpan time = GameManager.GetEnergyTime();
        // Example: 2000 s elapsed gives floor(2000 / 900) = 2; anything past 7200 s is clamped to
        // MAX_ENERGY.
        int result = Mathf.FloorToInt((float)time.TotalSeconds / ENERGY_RECOVERY);
        return Mathf.Min(MAX_ENERGY, Mathf.Max(0, result));
    }

    /// <summary>
    /// 에너지를 사용함
    /// </summary>
    /// <param name="n"></param>
    public static void UseEnergy(int n) {
        int energy   = GameManager.GetEnergy();
        // Returns without change only when energy is 0.
        if(energy == 0) return;

        DateTime time = energyTime;
        DateTime now  = System.DateTime.Now;

        // At full energy the timestamp may be far in the past, so moving it forward might not
        // lower the count. It is reset instead so exactly MAX_ENERGY - n points remain; for
        // example, n = 1 puts it 6300 s back, giving 7.
        if(energy == MAX_ENERGY && time < now) {

            time = now.AddSeconds(- (ENERGY_RECOVERY * (MAX_ENERGY - n)));
        }else {
            // Below full, moving the timestamp n × 900 s forward removes n points and keeps the
            // partial progress toward the next point.
            time = time.AddSeconds(n * ENERGY_RECOVERY);
        }
        

        energyTime = time;

        // Each change to energy reschedules the refill notification.
        UpdatePush();
    }
    /// <summary>
    /// 에너지를 추가
    /// </summary>
    /// <param name="n"></param>
    public static void AddEnergy(int n) {
        DateTime time = energyTime;
        // Moves the timestamp back n × 900 s. Energy above full reads as MAX_ENERGY, and UseEnergy
        // drops the surplus time the next time it sees full energy.
        time = time.AddSeconds(- (ENERGY_RECOVERY * n));
        energyTime = time;

        UpdatePush();
    }

    /// <summary>
    /// 에너지 모두 채움
    /// </summary>
    public static void FullEnergy() {
        // Same 7200 s offset as the default in energyTime.
        energyTime = System.DateTime.Now.AddSeconds(-7200);

        UpdatePush();
    }

    /// <summary>
    /// 푸쉬 갱신
    /// </summary>
    private static void UpdatePush() {
        // 에너지가 가득차 있으면 푸시를 보내지 않음
        if(GameManager.GetEnergy() == MAX_ENERGY) {
            return;
        }

        // The bar is full once energyTime plus 8 × 900 s is reached, so the push is timed for that
        // moment; a timestamp 1000 s ago gives a push in 6200 s.
        DateTime push = energyTime;
        push = push.AddSeconds( GameManager.ENERGY_RECOVERY * MAX_ENERGY);
        if(push > DateTime.Now) {
            SDKManager.ONESIGNAL.LocalPush((push - DateTime.Now).TotalSeconds, STR.SYS_LOCAL_PUSH_LANGUAGE, STR.SYS_LOCAL_PUSH_MESSAGE);
        }
    }


    /// <summary>
    /// 광고보상 갯수 반환
    /// </summary>
    public static int GetAdsRewardCount(eAD_REWARD_TYPE type) {
        // Amounts come from the row for the current account level; if there is no row, every type
        // yields 0.
        Data_AccountLevelRow levelRow = TableManager._DATA_ACCOUNTLEVEL.GetRow(GameManager.ACCOUNT.accountLevel);
        if(levelRow != null) {
            switch(type) {
            // The 50 and 150 variants scale the base and truncate: m_AdsGem 25 gives 12, 25 and 37
            // for the three gem types.
            case eAD_REWARD_TYPE.GEM_50: return (int)((float)levelRow.m_AdsGem * 0.5f );
            case eAD_REWARD_TYPE.GEM_100: return levelRow.m_AdsGem;
            case eAD_REWARD_TYPE.GEM_150: return (int)((float)levelRow.m_AdsGem * 1.5f );
            case eAD_REWARD_TYPE.GOLD_50: return (int)((float)levelRow.m_AdsCoin * 0.5f );
            case eAD_REWARD_TYPE.GOLD_100: return levelRow.m_AdsCoin;
            case eAD_REWARD_TYPE.GOLD_150: return (int)((float)levelRow.m_AdsCoin * 1.5f );

            // The four material types share one amount, m_AdsMaterial.
            case eAD_REWARD_TYPE.ITEM_202:
            case eAD_REWARD_TYPE.ITEM_203:
            case eAD_REWARD_TYPE.ITEM_204:
            case eAD_REWARD_TYPE.ITEM_205:
                return levelRow.m_AdsMaterial;
            }
        }
        return 0;
    }

    /// <summary>
    /// ePART_TYPE 순서로 매치 시킨다
    /// </summary>
    /// <returns>The part.</returns>
    /// <param name="idx">Index.</param>
    public static ePART_TYPE IndexOfPart(int idx) {
        // Indices 0 to 3 map to HEAD, BODY, WEAPON and LEG; any other index falls back to WEAPON.
        switch(idx) {
        case 0 :
            return ePART_TYPE.HEAD;
        case 1 :
            return ePART_TYPE.BODY;
        case 2 :
            return ePART_TYPE.WEAPON;
        case 3 :
            return ePART_TYPE.LEG;
        }

        return ePART_TYPE.WEAPON;
    }

    /// <summary>
    /// 스테이지 정보
    /// </summary>
    public class STAGE {
        public STAGE() {
        }


        /// 스테이지 상태
        public static eSTAGE_STATE GetStageState(int stage) {
            // State is stored under STAGE_STATE_ plus the stage, or STAGE_STATE_ plus character
            // and stage. The two key forms are separate, so setting one does not change the other,
            // and an unset stage reads as 0 cast to eSTAGE_STATE.
            return (eSTAGE_STATE)EncryptedPlayerPrefs.GetInt("STAGE_STATE_" + stage, 0);
        }
        public static eSTAGE_STATE GetStageState(int stage, string character) {
            return (eSTAGE_STATE)EncryptedPlayerPrefs.GetInt("STAGE_STATE_" + character + "_" + stage, 0);
        }

        public static void SetStageState(int stage, eSTAGE_STATE value) {
            EncryptedPlayerPrefs.SetInt("STAGE_STATE_" + stage, (int)value);
        }
        public static void SetStageState(int stage, string character, eSTAGE_STATE value) {
            EncryptedPlayerPrefs.SetInt("STAGE_STATE_" + character + "_" + stage, (int)value);
        }


        public static bool IsClearStage(int stage) {
            return GetStageState(stage) == eSTAGE_STATE.CLEAR;
        }

        public static bool IsClearStage(int stage, string character) {
            return GetStageState(stage, character) == eSTAGE_STATE.CLEAR;
        }

        public static bool IsNewStage(int stage) {
            return GetStageState(stage) == eSTAGE_STATE.NEW;
        }

        /// <summary>
        /// 왕국건설 보상을 계산해줍니다 
        /// </summary>
        public static Dictionary<eITEM_INDEX, int> GetKingdomBonus() {
            // Each kingdom-bonus row adds up to four bonuses, each granted only if its own stage
            // is cleared for the row's character. Matching items from any slot or row accumulate:
            // two cleared grants of 5 of one item total 10.
            Dictionary<eITEM_INDEX, int> bonusInfo = new Dictionary<eITEM_INDEX, int>();

            // Items never earned are absent from the result rather than present with 0.
            foreach(Data_KingdomBonusRow row in TableManager._DATA_KINGDOMBONUS.m_Data.Values) {
                if(IsClearStage(row.m_ClearStage1, row.m_CharIndex)) {
                    eITEM_INDEX item = (eITEM_INDEX)row.m_BonusItem1;
                    int value = row.m_BonusValue1;
                    if(!bonusInfo.ContainsKey(item)) {
                        bonusInfo.Add(item, 0);
                    }
                    bonusInfo[item] += value;
                }
                if(IsClearStage(row.m_ClearStage2, row.m_CharIndex)) {
                    eITEM_INDEX item = (eITEM_INDEX)row.m_BonusItem2;
                    int value = row.m_BonusValue2;
                    if(!bonusInfo.ContainsKey(item)) {
                        bonusInfo.Add(item, 0);
                    }
                    bonusInfo[item] += value;
                }
                if(IsClearStage(row.m_ClearStage3, row.m_CharIndex)) {
                    eITEM_INDEX item = (eITEM_INDEX)row.m_BonusItem3;
                    int value = row.m_BonusValue3;
                    if(!bonusInfo.ContainsKey(item)) {
                        bonusInfo.Add(item, 0);
                    }
                    bonusInfo[item] += value;
                }
                if(IsClearStage(row.m_ClearStage4, row.m_CharIndex)) {
                    eITEM_INDEX item = (eITEM_INDEX)row.m_BonusItem4;
                    int value = row.m_BonusValue4;
                    if(!bonusInfo.ContainsKey(item)) {
                        bonusInfo.Add(item, 0);
                    }
                    bonusInfo[item] += value;
                }
            }

            return bonusInfo;
        }
    }
    
    /// <summary>
    /// 계정 정보
    /// </summary>
    public class ACCOUNT {
        /// <summary>
        /// Raised by the currency setters after the new value is stored; no value is passed, so
        /// handlers read the property themselves.
        /// </summary>
        public static System.Action EventChangeTotalCoin;
        public static System.Action EventChangeTotalCash;
        public static System.Action EventChangeTotalMedal;
        public static System.Action EventChangeTotalUpPoint;
        /// <summary>
        /// Level and exp are separate persisted counters with defaults 1 and 0, kept outside the
        /// material cache.
        /// </summary>
        protected static LcUtil.PrefsInt mAccountLevel = new LcUtil.PrefsInt("ACCOUNT_LEVEL", 1);
        protected static LcUtil.PrefsInt mAccountExp = new LcUtil.PrefsInt("ACCOUNT_EXP", 0);
        public ACCOUNT() {
        }

        #region ITEMS
        public static int totalCoin {
			get{ 
				return GameManager.GetMaterial(eITEM_INDEX.COIN);
			}
			set {
				// SetMaterial logs the difference from the old balance before the event fires; the
				// other three currency setters follow the same order.
				GameManager.SetMaterial(eITEM_INDEX.COIN, value);

                if(EventChangeTotalCoin != null) {
                    EventChangeTotalCoin();
                }
            }
        }

        /// <summary>
        /// 젬 (캐시)
        /// </summary>
        /// <value>The total gem.</value>
        public static int totalCash{
			get { 
				return GameManager.GetMaterial(eITEM_INDEX.CASH); 			
			}
            set {
                GameManager.SetMaterial(eITEM_INDEX.CASH, value);

                if(EventChangeTotalCash != null) {
                    EventChangeTotalCash();
                }
            }
        }

        /// <summary>
        /// 공적
        /// </summary>
        /// <value>The total gem.</value>
        public static int totalMedal {
            get { return GameManager.GetMaterial(eITEM_INDEX.MEDAL); }
            set {
                GameManager.SetMaterial(eITEM_INDEX.MEDAL, value);

                if(EventChangeTotalMedal != null) {
                    EventChangeTotalMedal();
                }
            }
        }

        /// <summary>
        /// 업그레이드 높음 갯수
        /// </summary>
        /// <value>The total gem.</value>
        public static int totalUpPoint {
            get { return GameManager.GetMaterial(eITEM_INDEX.UP_POINT); }
            set {
                GameManager.SetMaterial(eITEM_INDEX.UP_POINT, value);

                if(EventChangeTotalUpPoint != null) {
                    EventChangeTotalUpPoint();
                }
            }
        }
        #endregion

        /// <summary>
        /// 레벨
        /// </summary>
        public static int accountLevel {
            // The setter writes straight to the persisted counter, so each level-up in AddExp is
            // saved as it happens.
            get { return mAccountLevel.value; }
            set { mAccountLevel.value = value; }
        }

        /// <summary>
        /// 계정 경험치
        /// </summary>
        /// <value>The account exp.</value>
        public static int accountExp {
            get { return mAccountExp.value; }
            set { mAccountExp.value = value; }
        }

        /// <summary>
        /// 경험치 추가
        /// </summary>
        public static void AddExp(int value) {
            // Carries the sum through as many level-ups as it covers. Example: level 1 needs 100
            // and level 2 needs 120; adding 250 gives 150 at level 2, then 30 at level 3, provided
            // a level 3 row exists.
            int result = accountExp + value;
            
            while(true) {
                Data_AccountLevelRow row = TableManager._DATA_ACCOUNTLEVEL.GetRow(accountLevel);
                // A missing row or a zero requirement stops levelling and keeps the whole sum as
                // exp.
                if(row == null || row.m_AccountEXP == 0) { accountExp = result; break; }

                if(result >= row.m_AccountEXP) {
                    Data_AccountLevelRow nextRow = TableManager._DATA_ACCOUNTLEVEL.GetRow(accountLevel+1);
                    // At the last level in the table, exp keeps growing past the requirement
                    // instead of levelling.
                    if(nextRow == null) { accountExp = result; break; }

                   // The requirement is subtracted only once the next level is known to exist, so
                   // the leftover exp carries into the new level.
                   result -= row.m_AccountEXP;
                    accountLevel++;
                    
                    
                }else {
                    accountExp = result;
                    break;
                }
            }
        }

        /// <summary>
        /// 보상 수령 상태 [idx, isreward]
        /// </summary>
        public static string AccountRewradData {
            // ReciveAccountReward builds this as a slash-prefixed list, for example /1/3 after
            // claiming levels 1 and 3.
            get { return EncryptedPlayerPrefs.GetString("ACCOUNT_LV_VALUE"); }
            set { EncryptedPlayerPrefs.SetString("ACCOUNT_LV_VALUE", value); }
        }

        /// <summary>
        /// 계정 레벨 보상 가능 여부
        /// </summary>
        public static bool HaveAccountReward(int lv) {
            // The appended slash lets every entry be matched as /lv/, so level 1 does not match
            // /10. With /1/3 this returns false for 3 and true for 2.
            return !((AccountRewradData + "/").Contains("/" + lv + "/"));
        }


        /// <summary>
        /// 계정 레벨 보상 수령 처리
        /// </summary>
        public static void ReciveAccountReward(int lv) {
            // Claiming a level again appends a second entry; HaveAccountReward still returns false
            // for it.
            AccountRewradData = AccountRewradData + "/" + lv;
        }
    }

    /// <summary>
    /// 건설 정보
    /// </summary>
    public class BUILD {
        /// <summary>
        /// 빌드 갱신
        /// </summary>
        public static System.Action<int> EventUpdate;
        /// <summary>
        /// 최대 건설 수
        /// </summary>
        public static int MAX_BUILD = 8;

        /// <summary>
        /// 빌드 레벨
        /// </summary>
        public static int GetLevel(int idx) {
            // Each slot index has its own level, type, state and wave keys; level defaults to 1,
            // and the others are read without an explicit default.
            return EncryptedPlayerPrefs.GetInt("BUILD_LEVEL_" + idx, 1);
        }
        /// <summary>
        /// 빌드 레벨
        /// </summary>
        public static void SetLevel(int idx, int lv) {
            EncryptedPlayerPrefs.SetInt("BUILD_LEVEL_" + idx, lv);
        }

        /// <summary>
        /// 건설 타입
        /// </summary>
        public static eBUILD_TYPE GetType(int idx) {
            return (eBUILD_TYPE)EncryptedPlayerPrefs.GetInt("BUILD_TYPE_" + idx);
        }
        /// <summary>
        /// 건설 타입
        /// </summary>
        public static void SetType(int idx, eBUILD_TYPE type) {
            EncryptedPlayerPrefs.SetInt("BUILD_TYPE_" + idx, (int)type);
        }

        /// <summary>
        /// 건설 상태
        /// </summary>
        public static eBUILD_STATE GetState(int idx) {
            return (eBUILD_STATE)EncryptedPlayerPrefs.GetInt("BUILD_STATE_" + idx);
        }
        /// <summary>
        /// 건설 상태
        /// </summary>
        public static void SetState(int idx, eBUILD_STATE type) {
            EncryptedPlayerPrefs.SetInt("BUILD_STATE_" + idx, (int)type);
        }

        /// <summary>
        /// 빌드 진행도
        /// </summary>
        public static int GetWave(int idx) {
            return EncryptedPlayerPrefs.GetInt("BUILD_WAVE_" + idx);
        }
        /// <summary>
        /// 빌드 진행도
        /// </summary>
        public static void SetWave(int idx, int wave) {
            EncryptedPlayerPrefs.SetInt("BUILD_WAVE_" + idx, wave);
        }




        /// <summary>
        /// 정보 얻기
        /// </summary>
        public static Data_BuildRow GetRow(int idx) {
            // Finds the table row from the slot's stored type and level; WaveUp skips slots where
            // this returns null.
            return TableManager._DATA_BUILD.GetRow(GetType(idx), GetLevel(idx));
        }


        /// <summary>
        /// 건설 
        /// </summary>
        public static void Construction(int idx, Data_BuildRow row)  {
            // A null row changes nothing and raises no event.
            if(row == null)
                return;

            // A new building starts at level 1, wave 0, in CONSTRUCT state, whatever row.m_Level
            // holds.
            SetType(idx, row.BuildType());
            SetWave(idx, 0);
            SetLevel(idx, 1);
            SetState(idx, eBUILD_STATE.CONSTRUCT);

            // Affordability is a precondition: each of the three costs is subtracted as given
            // through SetMaterial, which logs the spend.
            int value = GameManager.GetMaterial((eITEM_INDEX)row.m_MatIndex1);
            GameManager.SetMaterial((eITEM_INDEX)row.m_MatIndex1, value - row.m_MatCount1);
            value = GameManager.GetMaterial((eITEM_INDEX)row.m_MatIndex2);
            GameManager.SetMaterial((eITEM_INDEX)row.m_MatIndex2, value - row.m_MatCount2);
            value = GameManager.GetMaterial((eITEM_INDEX)row.m_MatIndex3);
            GameManager.SetMaterial((eITEM_INDEX)row.m_MatIndex3, value - row.m_MatCount3);


            // Listeners receive the slot index only after every store above is written.
            if(EventUpdate != null) {
                EventUpdate(idx);
            }
        }
        /// <summary>
        /// 건설 완료료
        /// </summary>
        public static void ConstructionComplete(int idx, Data_BuildRow row) {
            if(row == null)
                return;

            // Wave restarts at 0, so WaveUp begins counting toward m_RewardWave.
            SetState(idx, eBUILD_STATE.COMPLETE);
            SetWave(idx, 0);

            if(EventUpdate != null) {
                EventUpdate(idx);
            }
        }
        /// <summary>
        /// 보상 수취 완료
        /// </summary>
        public static void GetReward(int idx, Data_BuildRow row) {
            if(row == null)
                return;

            // Wave resets whether or not the row has a reward, which starts the next reward cycle.
            SetWave(idx, 0);
            if(row.HaveReward()) {
                int value = GameManager.GetMaterial((eITEM_INDEX)row.m_RewardIndex);
                GameManager.SetMaterial((eITEM_INDEX)row.m_RewardIndex, value + row.m_RewardCount);
            }

            if(EventUpdate != null) {
                EventUpdate(idx);
            }
        }

        /// <summary>
        /// 파괴
        /// </summary>
        public static void Distroy(int idx) {
            // Level and wave keys keep their old values; Construction overwrites them on the next
            // build.
            SetType(idx, eBUILD_TYPE.EMPTY);
            SetState(idx, eBUILD_STATE.BLANK);

            if(EventUpdate != null) {
                EventUpdate(idx);
            }
        }
        
        /// <summary>
        /// 업그레이드 하기
        /// </summary>
        public static void Upgrade(int idx, Data_BuildRow nextRow) {
            // Unlike Construction, there is no null check, and the level comes from
            // nextRow.m_Level.
            SetType(idx, nextRow.BuildType());
            SetWave(idx, 0);
            SetLevel(idx, nextRow.m_Level);
            SetState(idx, eBUILD_STATE.CONSTRUCT);

            // The next level's three costs are subtracted the same way as in Construction.
            int value = GameManager.GetMaterial((eITEM_INDEX)nextRow.m_MatIndex1);
            GameManager.SetMaterial((eITEM_INDEX)nextRow.m_MatIndex1, value - nextRow.m_MatCount1);
            value = GameManager.GetMaterial((eITEM_INDEX)nextRow.m_MatIndex2);
            GameManager.SetMaterial((eITEM_INDEX)nextRow.m_MatIndex2, value - nextRow.m_MatCount2);
            value = GameManager.GetMaterial((eITEM_INDEX)nextRow.m_MatIndex3);
            GameManager.SetMaterial((eITEM_INDEX)nextRow.m_MatIndex3, value - nextRow.m_MatCount3);
            

            if(EventUpdate != null) {
                EventUpdate(idx);
            }
        }

        /// <summary>
        /// 모든 웨이브 1증가
        /// </summary>
        public static void WaveUp() {
            // Goes through slots 0 to MAX_BUILD - 1; slots with no matching row are skipped.
            for(int i = 0; i < BUILD.MAX_BUILD; i++) {
                Data_BuildRow row = GetRow(i);
                if(row == null) continue;

                int wave = GetWave(i);
                eBUILD_STATE state = GetState(i);
                switch(state) {
                case eBUILD_STATE.CONSTRUCT:
                    // Capped at m_BuildWave: with 3 required, wave 2 becomes 3 and then stays 3.
                    SetWave(i, Mathf.Min(wave + 1, row.m_BuildWave));
                    break;

                case eBUILD_STATE.COMPLETE:
                    // In COMPLETE the cap is m_RewardWave; any other state leaves the wave
                    // unchanged.
                    SetWave(i, Mathf.Min(wave + 1, row.m_RewardWave));
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// 캐릭터 정보
    /// </summary>
    public class CHARACTER {
        /// <summary>
        /// Upgrade points keyed by Data_Cha_PointUpgradeRow unique index, held in memory and saved
        /// as JSON under UPGRADE_POINT.
        /// </summary>
        protected static Dictionary<int, int> mUpgrade;
        /// <summary>
        /// The static constructor fills the map once, before the first use of CHARACTER.
        /// </summary>
        static CHARACTER() {
            mUpgrade = new Dictionary<int, int>();
            InitTable();
        }
        public CHARACTER() {
        }

        /// <summary>
        /// 캐릭터 상태 처리
        /// </summary>
        public static eCHARACTER_STATE GetCharacterState(string key) {
            // A character that was never set reads as 0 cast to eCHARACTER_STATE.
            return (eCHARACTER_STATE)EncryptedPlayerPrefs.GetInt("CHARACTER_STATE_" + key, 0);
        }

        public static void SetCharacterState(string key, eCHARACTER_STATE state) {
            EncryptedPlayerPrefs.SetInt("CHARACTER_STATE_" + key, (int)state);
        }


        //=========================================================================
        //업그레이드
        //========================================================================
        protected static void InitTable() {
            // Skips loading once the map already has entries.
            if(mUpgrade.Count > 0) return;

            string json = EncryptedPlayerPrefs.GetString("UPGRADE_POINT");
            Dictionary<string, object> saveData = StringExtensions.jsonDeserialize(json);

            foreach(Data_Cha_PointUpgradeRow row in TableManager._DATA_CHA_POINTUPGRADE.m_Data.Values) {
                int uniqueIndex = row.m_UniqueIndex;

                // A repeated unique index in the table keeps its first entry.
                if(mUpgrade.ContainsKey(uniqueIndex)) continue;
                int point = 0;
                // When deserialization gives null, every point starts at 0.
                if(saveData != null) {
                    point = saveData.GetInt(uniqueIndex.ToString());
                }
                mUpgrade.Add(uniqueIndex, point);
            }
        }

        /// <summary>
        /// 업그레이드 정보
        /// </summary>
        public static int GetUpgrade(int index) {
            // An index not in the map reads as 0 and is not added.
            if(!mUpgrade.ContainsKey(index)) return 0;
            return mUpgrade[index];
        }

        /// <summary>
        /// 업그레이드 업데이트
        /// </summary>
        public static void SetUpgrade(int index, int lv) {
            if(!mUpgrade.ContainsKey(index)) {
                // Indices not found in the table are accepted and saved too.
                mUpgrade.Add(index, lv);
            }else {
                mUpgrade[index] = lv;
            }

            // Every change rewrites the whole map to storage.
            EncryptedPlayerPrefs.SetString("UPGRADE_POINT", upgradeSerialize);
        }

        //=========
        //직렬화
        //=========
        public static string upgradeSerialize {
            get {
                // Keys are turned into strings for the JSON object; InitTable and the setter look
                // them up again by the row index's ToString.
                Dictionary<string, object> saveData = new Dictionary<string, object>();
                foreach(var pair in mUpgrade) {
                    saveData.Add(pair.Key.ToString(), pair.Value);
                }

                return Json.Serialize(saveData);
            }

            set {
                Dictionary<string, object> saveData = StringExtensions.jsonDeserialize(value);

                // Only indices present in the table are updated; other entries already in the map
                // keep their values.
                foreach(Data_Cha_PointUpgradeRow row in TableManager._DATA_CHA_POINTUPGRADE.m_Data.Values) {
                    int uniqueIndex = row.m_UniqueIndex;
                    int point = 0;
                    if(saveData != null) {
                        point = saveData.GetInt(uniqueIndex.ToString());
                    }

                    if(mUpgrade.ContainsKey(uniqueIndex)) {
                        mUpgrade[uniqueIndex] = point;
                    }else {
                        mUpgrade.Add(uniqueIndex, point);
                    }
                }

                // Stores the incoming string as given, not a re-serialization of the map.
                EncryptedPlayerPrefs.SetString("UPGRADE_POINT", value);
            }
        }
    }
}
