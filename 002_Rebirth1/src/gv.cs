/*
 * Holds the app's shared runtime state on one component, reached through
 * UniqueComponent<gv>.Instance: session and login values, the player record, login bonuses, invite
 * data, event and raid state, and scratch objects that screens pass to each other. Server replies
 * arrive as dictionaries and lists, and the nested data classes copy them into typed properties
 * through the static readers below. Several derived getters, such as NowGasoline, IsRaidPeriod and
 * the fever checks, read Now.DateTimeNow, so Now must be assigned before any of them is used.
 * FeverTimeSpan must be set before a FeverTime is built from a reply, because the span is read
 * once, at construction.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;
using Rebirth1.Model;
using Rebirth1.Network;
using GameEnum;
using System;

/**
 * アプリケーション内でグローバルに扱う変数を定義するクラス
 */
public partial class gv : UniqueComponent<gv>
{
    // Readers for rows from the server: a key the server leaves out gives the default value.
    private static object get(Dictionary<string, object> d, string key) { return d != null && d.ContainsKey(key) ? d[key] : null; }
    /// <summary>
    /// Returns the value's ToString() text, or null when the dictionary is null or the key is
    /// absent. A stored null also gives null, because get cannot tell it apart from a missing key.
    /// </summary>
    private static string text(Dictionary<string, object> d, string key) { return get(d, key) == null ? null : get(d, key).ToString(); }
    /// <summary>
    /// Converts with Convert.ToInt64, so a boxed long, int or double and a numeric string all work,
    /// and a missing key gives 0. A string that is not a number makes Convert throw a
    /// FormatException.
    /// </summary>
    private static long num(Dictionary<string, object> d, string key) { return get(d, key) == null ? 0 : Convert.ToInt64(get(d, key)); }
    /// <summary>
    /// Accepts a real bool or any numeric form, where non-zero counts as true. For example, 1, "1"
    /// and true all read as true, while 0 or a missing key reads as false.
    /// </summary>
    private static bool flag(Dictionary<string, object> d, string key) { return get(d, key) is bool ? (bool)get(d, key) : num(d, key) != 0; }
    /// <summary>
    /// Gives a fresh empty list when the key is absent or its value is not a List&lt;object&gt;, so
    /// callers can loop over the result without a null check.
    /// </summary>
    private static List<object> list(Dictionary<string, object> d, string key) { return get(d, key) as List<object> ?? new List<object>(); }

// ■起動時（アプリケーション起動後常に状態が変わらないもの）

    /** セッションID */
    public string SessionId { get; set; }

    /** http接続中のローディング表示コンポーネント */
    public IViewer HttpRequestLoadingViewer { get; set; }

    /** ラベル色の定義(キー名→色) */
    public Dictionary<string, Color> DifineColor { get; set; }

    /** 暗号化に使用するキー */
    public string SharedKey { get; set; }

    /** キープアライブする間隔(秒) */
    public float KeepAliveSecond { get; set; }

    /** 招待件数制限 */
    public long InviteLimit { get; set; }
    
    /** ログイン送信したサーバ時間 */
    public string LoginSendServerTime { get; set; }

    /** キープアライブ以下の条件中、最後に実行するもの */
    public bool IsLastLoginSync { get; set; }

    /** http接続を並列で行うもの */
    public bool IsParallelSync { get; set; }

    /** キープアライブのローディング表示分割数 */
    public int NowloadingProgressDivideNum { get; set; }

    /** キープアライブのローディング表示分割数(Now用) */
    public int NowloadingProgressDivideNumNow { get; set; }
    
    /** キープアライブのローディング表示分割幅 */
    public float NowloadingProgressDivide { get; set; }

    /** キープアライブのローディング表示分割幅重複用 */
    public int NowloadingProgressShortCount { get; set; }
    
    /** キープアライブのローディング表示用進捗 */
    public float NowProgress { get; set; }

    /** 再接続の現在の回数 */
    public int HttpClientCount { get; set; }
    
    /** 戻る先のメニュー */
    public string ReturnMenu { get; set; }

    /** ユーザーデータ */
    public User My { get; set; }
    public partial class User
    {
        /// <summary>
        /// Leaves every property at its default. PresetList and Tutorial stay null, so the preset
        /// lookups below throw on an object built this way until PresetList is assigned.
        /// </summary>
        public User()
        {
        }

        /// <summary>
        /// Fills every field from one user row through the readers, so a missing scalar key becomes
        /// null, 0 or false instead of throwing. The nested rows (costume, icon, preset, tutorial)
        /// are read with the same readers and always yield non-null objects.
        /// </summary>
        public User(Dictionary<string, object> param)
        {
            Id = text(param, "id");
            UserId = text(param, "user_id");
            Name = text(param, "name");
            Level = (int)num(param, "level");
            Exp = num(param, "exp");
            PrevExp = num(param, "prev_exp");
            NextExp = num(param, "next_exp");
            MateriaCount = num(param, "materia_count");
            LimitedMateriaCount = num(param, "limited_materia_count");
            FriendCount = num(param, "friend_count");
            LimitedFriendCount = num(param, "limited_friend_count");
            GiftCount = num(param, "gift_count");
            LimitedGiftCount = num(param, "limited_gift_count");
            WeaponCount = num(param, "weapon_count");
            LimitedWeaponCount = num(param, "limited_weapon_count");
            BikeCount = num(param, "bike_count");
            LimitedBikeCount = num(param, "limited_bike_count");
            Gasoline = num(param, "gasoline");
            MaxGasoline = num(param, "max_gasoline");
            Crystal = num(param, "crystal");
            Gil = num(param, "gil");
            AP = num(param, "ap");
            LimitedAP = num(param, "limited_ap");
            Nationality = text(param, "nationality");
            // A missing recovery time becomes default(DateTime), which lies in the past.
            // NowGasoline then sees no remaining recovery time and reports full gasoline.
            RecoveryGasolineTime = text(param, "recovery_gasoline_time") != null ? DateTime.Parse(text(param, "recovery_gasoline_time")) : new DateTime();
            Introduction = text(param, "introduction");
            InviteCode = text(param, "invite_code");
            EquipWeaponId = text(param, "equip_weapon_id");
            EquipBikeId = text(param, "equip_bike_id");
            EquipCostumeId = text(param, "equip_costume_id");
            RaidKillCount = num(param, "raid_kill_count");
            Uuid = text(param, "uuid");
            var costume = get(param, "costume") as Dictionary<string, object>;
            // Built even when "costume" is absent: costume is then null, text returns null for
            // both keys, and Costume is an object with null Id and Name, never null itself.
            Costume = new CostumeData { Id = text(costume, "id"), Name = text(costume, "name") };
            // Passes the raw "icon" list. An absent key gives an empty list, so UserIconData ends
            // up with null fields.
            UserIcon = new UserIconData(list(param, "icon"));
            IsAchievementClear = flag(param, "is_achievement_clear");
            AchievementClearCount = num(param, "achievement_clear_count");
            PresetList = new List<PresetData>();
            // The foreach casts each element to a dictionary, so an element of any other type
            // throws InvalidCastException. A preset missing either key keeps a null id for that
            // slot.
            foreach (Dictionary<string, object> preset in list(param, "preset"))
            {
                PresetList.Add(new PresetData(text(preset, "equip_weapon_id"), text(preset, "equip_bike_id")));
            }
            // Holds a preset number as sent. Nothing here checks it against PresetList.Count.
            SetPresetNum = (int)num(param, "set_preset_num");
            // Created first so Tutorial is never null; without a "tutorial" row the TutorialData
            // defaults stay in place, with ForceProgress set to End.
            Tutorial = new TutorialData();
            var tutorial = get(param, "tutorial") as Dictionary<string, object>;
            if (tutorial != null)
            {
                Tutorial.IsForce = flag(tutorial, "is_force");
                // The number is cast straight to the enum. A value with no named member is kept as
                // that raw number.
                Tutorial.ForceProgress = (TutorialForceProgress)num(tutorial, "force_progress");
                Tutorial.EquipMateriaId = text(tutorial, "equip_materia_id");
                Tutorial.IsShowMateriaOverLimit = flag(tutorial, "is_show_materia_over_limit");
                Tutorial.IsShowMissionFailedAdvice = flag(tutorial, "is_show_mission_failed_advice");
                Tutorial.IsShowWeaponCreate = flag(tutorial, "is_show_weapon_create");
                Tutorial.IsShowMissionSelect = flag(tutorial, "is_show_mission_select");
                Tutorial.IsShowCustomTutorial = flag(tutorial, "is_show_custom_tutorial");
                Tutorial.IsShowCustomWeaponStrengthen = flag(tutorial, "is_show_custom_weapon_strengthen");
                Tutorial.IsShowCustomEquipMateria = flag(tutorial, "is_show_custom_equip_materia");
                Tutorial.IsShowCustomBikeStrengthen = flag(tutorial, "is_show_custom_bike_strengthen");
                Tutorial.IsShowCustomMateriaStrengthen = flag(tutorial, "is_show_custom_materia_strengthen");
            }
        }
        
        public string Id { get; set; }                  // ユーザーid(内部使用)

        public string UserId { get; set; }              // プレイヤーid(フレンド申請やランキングに表示されるもの)

        public string Name { get; set; }                // プレイヤー名

        public int Level { get; set; }                  // プレイヤーランク

        public long Exp { get; set; }                   // 現在の経験値

        public long PrevExp { get; set; }               // 前回のレベルアップに必要な経験値

        public long NextExp { get; set; }               // 次のレベルアップに必要な経験値

        public long MateriaCount { get; set; }          // マテリア数

        public long LimitedMateriaCount { get; set; }   // マテリア所持上限数

        public long FriendCount { get; set; }           // フレンド数

        public long LimitedFriendCount { get; set; }    // フレンド所持上限数

        public long GiftCount { get; set; }             // プレゼント数

        public long LimitedGiftCount { get; set; }      // プレゼント所持上限数
        
        public long WeaponCount { get; set; }           // 武器所持数

        public long LimitedWeaponCount { get; set; }    // 武器所持上限数

        public long BikeCount { get; set; }             // マシン所持数

        public long LimitedBikeCount { get; set; }      // マシン所持上限数
        
        public long Gasoline { get; set; }              // ガソリン

        public long MaxGasoline { get; set; }           // ガソリン最大値
        
        /**
         * 自動回復時間から現在のガソリンを計算する。※死ぬほど効率が悪い
         */
        public long NowGasoline
        {
            // Derives the current amount only from RecoveryGasolineTime and MaxGasoline. The
            // stored Gasoline value is not used, and the values are read from gv's current My, not
            // from this object.
            get
            {
                // サーバー時間から現在のガソリンを計算する
                TimeSpan diff = (UniqueComponent<gv>.Instance.My.RecoveryGasolineTime > UniqueComponent<gv>.Instance.Now.DateTimeNow ? UniqueComponent<gv>.Instance.My.RecoveryGasolineTime - UniqueComponent<gv>.Instance.Now.DateTimeNow : TimeSpan.Zero);
                // Counts the recovery steps still pending, treating OneRecoverGasolineTime as
                // seconds per unit. With 600 seconds left and 180 seconds per unit, 600/180 = 3.33
                // rounds up to 4, so a part-way step does not count as recovered yet.
                double value = Math.Ceiling(diff.TotalSeconds / UniqueComponent<gv>.Instance.OneRecoverGasolineTime);
                // Subtracts the pending steps from the maximum. With a maximum of 100 and 4 steps
                // pending, the result is 96.
                long gasoline = UniqueComponent<gv>.Instance.My.MaxGasoline - (int)value;
                // Clamps the result at 0, for when the pending steps exceed the maximum, for
                // example a recovery time far in the future.
                gasoline = (gasoline >= 0) ? gasoline : 0;
                // Clamps the result at MaxGasoline as well, so the value always stays within 0 to
                // MaxGasoline.
                gasoline = (gasoline <= UniqueComponent<gv>.Instance.My.MaxGasoline) ? gasoline : UniqueComponent<gv>.Instance.My.MaxGasoline;

                return gasoline;
            }
        }

        public long Crystal { get; set; }               // クリスタル

        public long Gil { get; set; }                   // ギル

        public long AP { get; set; }                    // 限りあるAP

        public long LimitedAP { get; set; }             // 限り無いAP
        
        public string Nationality { get; set; }         // 国籍

        /// <summary>
        /// Stores the moment gasoline is full again, not a length of time. NowGasoline compares it
        /// against Now.DateTimeNow.
        /// </summary>
        public DateTime RecoveryGasolineTime { get; set; }// ガソリンが最大値に回復するまでの時間
       
        public string Introduction { get; set; }        // 自己紹介

        public string InviteCode { get; set; }          // プレイヤーの招待コード

        public string EquipWeaponId { get; set; }       // 武器Id
        
        public string EquipBikeId { get; set; }         // マシンId
        
        public string EquipCostumeId { get; set; }      // コスチュームId
        
        public long RaidKillCount { get; set; }         // バトルレイド討伐ポイント

        public string Uuid { get; set; }                // Uuid（端末固有値）

        public CostumeData Costume { get; set; }

        public class CostumeData
        {
            public string Id { get; set; }
            public string Name { get; set; }
        }

        public UserIconData UserIcon { get; set; }
        
        public partial class UserIconData : IAssetBundleIcon
        {
            public UserIconData()
            {
            }

            // The icon comes as a list holding one entry.
            public UserIconData(List<object> param)
            {
                // Reads only the first entry. A null or empty list, or a first entry that is not a
                // dictionary, leaves Id, Name and AssetName null.
                var icon = param != null && param.Count > 0 ? param[0] as Dictionary<string, object> : null;
                Id = text(icon, "id");
                Name = text(icon, "name");
                AssetName = text(icon, "asset_bundle_name");
            }

            public string Id { get; set; }
            public string Name { get; set; }
            public string AssetName { get; set; }
        }
        
        public bool IsAchievementClear { get; set; }        // アチーブメントを達成しているか
        
        public long AchievementClearCount { get; set; }     // アチーブメント達成数
        
        /// <summary>
        /// Preset slots in server order. A slot's index is what getPresetNumWeapon and
        /// getPresetNumBike return.
        /// </summary>
        public List<PresetData> PresetList { get; set; }    // 武器・マシンのプリセット一覧
        
        public int SetPresetNum { get; set; }               // 現在のプリセット番号
                
        /**
         * 指定した武器が現在セットされている武器・マシンか
         */
        public bool isPresetWeapon(string weaponId)
        {
            // Compares with string ==, so a null weaponId matches any preset whose weapon id is
            // null, for example one whose row lacked the key.
            foreach (PresetData p in PresetList)
            {
                if (p.EquipWeaponId == weaponId)
                {
                    return true;
                }
            }
            
            return false;
        }
        
        /**
         * 指定した武器が現在セットされている武器・マシンのどこにあるか
         * @return セットされてなかったら-1
         */
        public int getPresetNumWeapon(string weaponId)
        {
            // Returns the first matching index only. When one weapon sits in slots 1 and 3, the
            // result is 1.
            for (int i = 0; i < PresetList.Count; i++)
            {
                if (PresetList[i].EquipWeaponId == weaponId)
                {
                    return i;
                }
            }
            
            return -1;
        }
        
        /**
         * 指定したマシンが現在セットされている武器・マシンか
         */
        public bool isPresetBike(string bikeId)
        {
            // Same scan as isPresetWeapon, over the bike id of each preset. A null id matches
            // presets with a null bike id.
            foreach (PresetData p in PresetList)
            {
                if (p.EquipBikeId == bikeId)
                {
                    return true;
                }
            }
            
            return false;
        }
        
        /**
         * 指定したマシンが現在セットされている武器・マシンのどこにあるか
         * @return セットされてなかったら-1
         */
        public int getPresetNumBike(string bikeId)
        {
            // Returns the first slot that holds the bike, or -1, using the same first-match rule
            // as getPresetNumWeapon.
            for (int i = 0; i < PresetList.Count; i++)
            {
                if (PresetList[i].EquipBikeId == bikeId)
                {
                    return i;
                }
            }
            
            return -1;
        }

        /**
         * キープアライブで受け取ったユーザーデータで内容を更新する
         */
        public void updateKeepAlive(User user)
        {
            // Copies fields one by one from a user parsed from a keep-alive reply. Crystal and AP
            // are not in the list, so they keep the values they had before.
            Id = user.Id;
            UserId = user.UserId;
            Name = user.Name;
            Level = user.Level;
            Exp = user.Exp;
            PrevExp = user.PrevExp;
            NextExp = user.NextExp;
            MateriaCount = user.MateriaCount;
            LimitedMateriaCount = user.LimitedMateriaCount;
            FriendCount = user.FriendCount;
            LimitedFriendCount = user.LimitedFriendCount;
            GiftCount = user.GiftCount;
            LimitedGiftCount = user.LimitedGiftCount;
            WeaponCount = user.WeaponCount;
            LimitedWeaponCount = user.LimitedWeaponCount;
            BikeCount = user.BikeCount;
            LimitedBikeCount = user.LimitedBikeCount;
            // Gasoline, MaxGasoline and RecoveryGasolineTime are copied together, so NowGasoline
            // works from one consistent reply.
            Gasoline = user.Gasoline;
            MaxGasoline = user.MaxGasoline;
            RecoveryGasolineTime = user.RecoveryGasolineTime;
            Introduction = user.Introduction;
            Gil = user.Gil;
            LimitedAP = user.LimitedAP;
            // Reference properties (Costume, UserIcon, Tutorial, PresetList) are assigned, not
            // copied. This user and the source then share the same objects, so changes through
            // either one show in both.
            Costume = user.Costume;
            UserIcon = user.UserIcon;
            Nationality = user.Nationality;
            InviteCode = user.InviteCode;
            EquipWeaponId = user.EquipWeaponId;
            EquipBikeId = user.EquipBikeId;
            EquipCostumeId = user.EquipCostumeId;
            IsAchievementClear = user.IsAchievementClear;
            AchievementClearCount = user.AchievementClearCount;
            Tutorial = user.Tutorial;
            SetPresetNum = user.SetPresetNum;
            PresetList = user.PresetList;
            RaidKillCount = user.RaidKillCount;
            Uuid = user.Uuid;
        }
        
        /// <summary>
        /// One preset slot pairing a weapon id with a bike id. Either id may be null when the row
        /// lacked it.
        /// </summary>
        public class PresetData
        {
            public PresetData(string equip_weapon_id, string equip_bike_id)
            {
                EquipWeaponId = equip_weapon_id;
                EquipBikeId = equip_bike_id;
            }
            
            public string EquipWeaponId { get; set; } // プレイヤーの武器

            public string EquipBikeId { get; set; }   // プレイヤーのマシン
        }
        
        public TutorialData Tutorial { get; set; }  // チュートリアルデータ
        
        /**
         * チュートリアルデータ
         */
        public class TutorialData
        {
            /// <summary>
            /// ForceProgress defaults to End. The remaining flags and EquipMateriaId keep the
            /// language defaults of false and null.
            /// </summary>
            public TutorialData()
            {
                IsForce = false;
                ForceProgress = TutorialForceProgress.End;
                IsShowMateriaOverLimit = false;
                IsShowMissionFailedAdvice = false;
                IsShowWeaponCreate = false;
            }
            
            /** 強制チュートリアルかどうか */
            public bool IsForce { get; set; }
            
            /** 強制チュートリアルの進行度 */
            public TutorialForceProgress ForceProgress { get; set; }
            
            /** マテリア上限警告チュートリアルを見たかどうか */
            public bool IsShowMateriaOverLimit { get; set; }
            
            /** ミッション失敗アドバイスチュートリアルを見たかどうか */
            public bool IsShowMissionFailedAdvice { get; set; }
            
            /** 武器強化チュートリアルを見たかどうか */
            public bool IsShowWeaponCreate { get; set; }
            
            /** マテリア装備変更アドバイスチュートリアルを見たかどうか */
            public bool IsShowMissionSelect { get; set; }
            
            /** カスタムミッション開始で見たチュートリアルを見たかどうか */
            public bool IsShowCustomTutorial { get; set; }
            
            /** カスタム武強化ウチュートリアルを見たかどうか */
            public bool IsShowCustomWeaponStrengthen { get; set; }
            
            /** カスタム装備マテリアチュートリアルを見たかどうか */
            public bool IsShowCustomEquipMateria { get; set; }
            
            /** カスタムバイク強化チュートリアルを見たかどうか */
            public bool IsShowCustomBikeStrengthen { get; set; }
            
            /** カスタムマテリア強化ウチュートリアルを見たかどうか */
            public bool IsShowCustomMateriaStrengthen { get; set; }
            
            /** チュートリアルでつけるマテリアId */
            public string EquipMateriaId { get; set; }
        }
    }

    /** ログインボーナスリスト */
    public List<List<LoginBonusData>> LoginBonus { get; set; }
    public partial class LoginBonusData : IAssetBundleIcon
    {
        public LoginBonusData()
        {
        }

        /// <summary>
        /// Reads one reward row through the readers, so a null dictionary gives an entry with zero
        /// enums and counts and null strings, not an exception.
        /// </summary>
        public LoginBonusData(Dictionary<string, object> param)
        {
            // The item type, rarity and icon background arrive as numbers and are cast straight to
            // their enums.
            ItemType = (GameEnum.Item)num(param, "item_type");
            ItemId = text(param, "item_id");
            Name = text(param, "name");
            Rarity = (Rarity)num(param, "rarity");
            IconBackground = (IconBackground)num(param, "icon_background");
            Count = num(param, "count");
            Level = num(param, "level");
            CompositionCount = num(param, "composition_count");
            AssetName = text(param, "asset_bundle_name");
            Footer = text(param, "footer");
        }
        
        public GameEnum.Item ItemType { get; set; }

        public string ItemId { get; set; }

        public string Name { get; set; }

        public Rarity Rarity { get; set; }

        public IconBackground IconBackground { get; set; }

        public long Count { get; set; }

        public long Level { get; set; }

        public long CompositionCount { get; set; }                      // 武器・マシンの派生段階

        public string AssetName { get; set; }

        public string Footer { get; set; }
    }

    /**
     * 設定したログインボーナスの情報を設定する
     */
    public void setLoginBonus( List<object> response )
    {
        // Replaced on every call, so earlier bonuses never carry over. After the call LoginBonus
        // is never null.
        LoginBonus = new List<List<LoginBonusData>>();
         
        // A null or empty response leaves LoginBonus as an empty list.
        if( response != null && response.Count > 0 ){
    
            // The response is a list of lists: each inner list becomes one group of rewards, and
            // the groups keep their server order. An element that is not a List<object> throws
            // InvalidCastException.
            foreach( List<object> loginBonusData in response ){
                List<LoginBonusData> loginBonus = new List<LoginBonusData>();    
                // Each reward in a group must be a dictionary, or the cast in the foreach throws.
                foreach( Dictionary<string,object> loginBonusState in loginBonusData ){
                   loginBonus.Add( new LoginBonusData( loginBonusState ) );
                }
                 
                LoginBonus.Add( loginBonus );
            }
         }
    }
    /** ログインボーナス日数 */
    public int LoginBonusDayCount { get; set; }

    /** キャンペーンログインボーナス */
    public CampaignLoginBonusData CampaignLoginBonus { get; set; }
    public class CampaignLoginBonusData
    {
        public CampaignLoginBonusData()
        {
        }

        /// <summary>
        /// The campaign name plus the bonus for today and the bonus for the next day.
        /// </summary>
        public CampaignLoginBonusData(Dictionary<string, object> param)
        {
            CampaignName = text(param, "campaign_name");
            // A missing "today_bonus" row passes null, which gives a LoginBonusData with zero
            // values and null strings, not a null property.
            TodayBonus = new LoginBonusData(get(param, "today_bonus") as Dictionary<string, object>);
            // Same rule as TodayBonus: a missing "next_bonus" row gives a default-valued entry.
            NextBonus = new LoginBonusData(get(param, "next_bonus") as Dictionary<string, object>);
        }
        
        public string CampaignName { get; set; }

        public LoginBonusData TodayBonus { get; set; }

        public LoginBonusData NextBonus { get; set; }
    }

    /** 固定日数ログインボーナス */
    public CampaignLoginBonusData FixedDayLoginBonus { get; set; }
    
    /** 誕生日の年月を入力しているかどうか */
    public bool IsBirthYearMonth { get; set; }
    
    /** いいあうで利用可能かどうか */
    public bool IsUsableSomeCooperation { get; set; }
    
    /** 特別補給に交換用のチケットが含まれているかどうか */
    public bool IsUsableItemExcahnge { get; set; }
    
    /** ラプラスで確定石が使えるかどうか */
    public bool IsUsableAlwaysRoulette { get; set; }
    
    /** 課金キャンペーンメッセージキー */
    public string PurchaseCampaignMessageKey { get; set; }
    
    /** 課金対象金額 */
    public int PurchaseAmount { get; set; }
    
    /** 課金対象金額を表示するかどうか */
    public bool IsDisplayPurchaseAmount { get; set; }
    
    /** サポートURL */
    public string SupportUrl
    {
        get
        {
            // Read from PlayerPrefs on each access, so a value set earlier survives app restarts.
            // When nothing has been stored, the built-in default address is returned.
            return PlayerPrefs.GetString("support_url", "https://support.example/main.php?la=0&id=10121");
        }
        set
        {
            // Writes straight to PlayerPrefs. This getter and setter keep no in-memory copy.
            PlayerPrefs.SetString("support_url", value);
        }
    }

    /** 招待メニューが使用可能かどうか */
    public bool UsableInvite { get; set; }
    
    /** Facebookアカウントが紐づいているかどうか */
    public bool UsableFacebook { get; set; }

    /** 招待メニュー用データ */
    public InviteInfoData InviteInfo { get; set; }
    public class InviteInfoData
    {
        public InviteInfoData()
        {
        }

        /// <summary>
        /// Reads the invite count, whether this player has entered a code, and two reward lists.
        /// Missing keys give zero, false, null or an empty list.
        /// </summary>
        public InviteInfoData(Dictionary<string, object> param)
        {
            InviteCount = num(param, "invite_count");
            IsInputInviteCode = flag(param, "is_input_invite_code");
            InputInviteCode = text(param, "input_invite_code");
            InputInviteCordReward = new List<InputInviteCordRewardData>();
            foreach (Dictionary<string, object> r in list(param, "input_invite_code_reward"))
            {
                // Name, Rarity and IconBackground are read with num here, so they are held as
                // numbers, unlike LoginBonusData, which casts rarity and background to enums.
                InputInviteCordReward.Add(new InputInviteCordRewardData { ItemType = (GameEnum.Item)num(r, "item_type"), Name = num(r, "name"), Rarity = num(r, "rarity"), IconBackground = num(r, "icon_background"), AssetName = text(r, "asset_bundle_name"), Count = num(r, "count") });
            }
            InviteReward = new List<InviteRewardData>();
            foreach (Dictionary<string, object> i in list(param, "invite_reward"))
            {
                // Each invite threshold has its own reward list, created empty and filled from
                // "rewards". A threshold with no rewards keeps an empty list.
                var reward = new InviteRewardData { InviteCount = num(i, "invite_count"), Rewards = new List<InviteRewardData.RewardData>() };
                foreach (Dictionary<string, object> r in list(i, "rewards"))
                {
                    reward.Rewards.Add(new InviteRewardData.RewardData { ItemType = (GameEnum.Item)num(r, "item_type"), Name = num(r, "name"), Rarity = num(r, "rarity"), IconBackground = num(r, "icon_background"), AssetName = text(r, "asset_bundle_name"), Count = num(r, "count") });
                }
                InviteReward.Add(reward);
            }
        }
        
        public long InviteCount { get; set; }       // 他ユーザーを申請きした数

        public bool IsInputInviteCode { get; set; } // 招待コードを入力済みかどうか

        public string InputInviteCode { get; set; } // 入力した招待コード

        public List<InputInviteCordRewardData> InputInviteCordReward { get; set; }

        public class InputInviteCordRewardData : IAssetBundleIcon
        {
            public GameEnum.Item ItemType { get; set; }

            public long Name { get; set; }
            
            public long Rarity { get; set; }
    
            public long IconBackground { get; set; }
    
            public string AssetName { get; set; }

            public long Count { get; set; }
        }

        public List<InviteRewardData> InviteReward { get; set; }

        public class InviteRewardData
        {
            public long InviteCount { get; set; }

            public List<RewardData> Rewards { get; set; }

            public class RewardData : IAssetBundleIcon
            {
                public GameEnum.Item ItemType { get; set; }

                public long Name { get; set; }
                
                public long Rarity { get; set; }

                public long IconBackground { get; set; }

                public string AssetName { get; set; }

                public long Count { get; set; }
            }
        }
    }

    /** 現在時間 */
    public TimeNow Now { get; set; }
    /// <summary>
    /// Tracks server time by pairing the last received server timestamp with a Stopwatch started
    /// when it arrived, so the current time can advance locally between replies.
    /// </summary>
    public class TimeNow
    {
        private DateTime serverDateTime;

        /// <summary>
        /// Public, so restarting or stopping it from outside shifts or freezes DateTimeNow.
        /// </summary>
        public Stopwatch differenceTime;

        /// <summary>
        /// Parsing goes through the ServerTime setter, which also starts the stopwatch. A string
        /// that DateTime.Parse cannot read throws.
        /// </summary>
        public TimeNow(string serverTime)
        {
            ServerTime = DateTime.Parse(serverTime);
        }

        public DateTime DateTimeNow
        {
            get{

                // When the server time is at DateTime's minimum (zero ticks), the default value is
                // returned and the elapsed time is not added.
                if(ServerTime.Ticks == 0){

                    return new DateTime();                    
                }      
          
                // Adds the time elapsed since ServerTime was last set. If it was set to 12:00:00
                // and 90 seconds have passed, the result is 12:01:30.
                return new DateTime(ServerTime.Ticks + differenceTime.Elapsed.Ticks);
            }
        }

        public DateTime ServerTime
        {
            // Every assignment restarts the elapsed count from zero, so ServerTime and the
            // stopwatch always describe the same moment.
            set
            {
                serverDateTime = value;

                if(differenceTime != null)
                {
                    // Reset followed by Start restarts the existing stopwatch in place instead of
                    // creating a new one.
                    differenceTime.Reset();
                    differenceTime.Start();
                }else{

                    // Runs on the first assignment, which the constructor performs, so
                    // differenceTime is set before DateTimeNow can read it.
                    differenceTime = Stopwatch.StartNew();
                }
            }

            get
            {
                return serverDateTime;
            }
        }

        /**
         * サーバー時間の文字列を取得する
         */
        public string ServerTimeString()
        {
            // Formats the last received server time, not DateTimeNow. In .NET custom formats "/"
            // is the culture's date separator, and the time uses "-" between its parts.
            return ServerTime.ToString("yyyy/MM/dd HH-mm-ss");
        }
    }

    /** 次のリロード時間 */
    public TimeNow LastReceiveTime { get; set; }
    
    /** 新規ユーザーかどうか **/
    public bool IsNewUser { get; set; }
    
    /** ガソリンの回復時間 */
    public long OneRecoverGasolineTime { get; set; }

    /** お知らせの更新日時 */
    public string InformationUpdateTime { get; set; }

    /** インフォメーションのURL */
    public string InformationUrl { get; set; }

    /** データ引き継ぎ設定方法について確認する画面のURL */
    public string DataBuckupHelpUrl { get; set; }

    /** チュートリアル中かどうか(チュートリアル中は音が鳴らないように) */
    public bool IsTutorial { get; set; }

    /** チュートリアル終了のメッセージが発生していたかどうか */
    public bool TutorialEndMessage { get; set; }
    
    /** マテリア上限警告チュートリアル表示済みか */
    public bool IsShowedMateriaOverLimit { get; set; }
    
    /** ミッション失敗警告チュートリアル表示済みか */
    public bool IsShowedMissionFailedAdvice { get; set; }
    
    /** 武器強化チュートリアル表示済みか */
    public bool IsShowedWeaponCreate { get; set; }
    
    /** マテリア装備変更チュートリアル表示済みか */
    public bool IsShowedMissionSelect { get; set; }
    
    /** カスタムバトルスキップチュートリアル表示済みか */
    public bool IsShowedCustomTutorialSkip { get; set; }
    
    /** カスタム武器強化チュートリアル表示済みか */
    public bool IsShowedCustomWeaponStrengthen { get; set; }
    
    /** カスタムバイク強化チュートリアル表示済みか */
    public bool IsShowedCustomBikeStrengthen { get; set; }
    
    /** カスタムマテリア強化チュートリアル表示済みか */
    public bool IsShowedCustomMateriaStrengthen { get; set; }
    
    /** チュートリアル用マテリアリスト */
    public List<Materia> TutorialMateriaList { get; set; }
    
    /** 最初のミッションId */
    public string FirstMissionId { get; set; }

    /** 強制チュートリアル、特殊フェーズ中にショップメニューで装備を変更したかどうか */
    public bool IsChangeEquip { get; set; }
    
    /** ミッションが失敗状態かどうか */
    public bool IsMissionFailed { get; set; }
    
    /** ボーナスタイム開始時間 */
    public DateTime BonusTimeStartDate { get; set; }
    /** ボーナスタイムの時間 */
    public TimeSpan BonusTime { get; set; }
    
    // レイド開始・終了
    public DateTime RaidStartDate   { get; set; }   // レイド関連処理期間開始
    /// <summary>
    /// Together with RaidStartDate this bounds the open raid period. The span up to
    /// AddRaidRewardEndDate follows it, for receiving rewards only.
    /// </summary>
    public DateTime RaidEndDate     { get; set; }   // レイド関連処理期間終了
    public DateTime AddRaidRewardEndDate { get; set; }   // 報酬受け取りのみ開始
    public DateTime RaidEnconterRateUpStartDate { get; set; } // 出現率上昇開始
    public DateTime RaidEnconterRateUpEndDate { get; set; }   // 出現率上昇終了

    /**
     * 開催中かどうか
     */
    public bool IsRaidPeriod
    {
        get
        {
            // True from RaidStartDate through RaidEndDate, with both ends included. It is
            // evaluated against Now.DateTimeNow on every read.
            return UniqueComponent<gv>.Instance.RaidStartDate <= UniqueComponent<gv>.Instance.Now.DateTimeNow && UniqueComponent<gv>.Instance.Now.DateTimeNow <= UniqueComponent<gv>.Instance.RaidEndDate;
        }
    }

    /**
     * 受取期間中かどうか
     */
    public bool IsRecievePeriod
    {
        get
        {
            // Begins right after RaidEndDate, with the end excluded, and runs through
            // AddRaidRewardEndDate, included. At any moment at most one of IsRaidPeriod and
            // IsRecievePeriod is true.
            return UniqueComponent<gv>.Instance.RaidEndDate < UniqueComponent<gv>.Instance.Now.DateTimeNow && UniqueComponent<gv>.Instance.Now.DateTimeNow <= UniqueComponent<gv>.Instance.AddRaidRewardEndDate;
        }
    }
    
    /** 現在つけている武器(MyPartyScreenのcurrentWeapon使用時のスプライトを崩さないように) */
    public Weapon CurrentEquipWeapon { get; set; }

    /** 選択した武器 */
    public Weapon CustomSelectedWeapon { get; set; }

    /** 強化後に載り変わった後の武器 */
    public Weapon StrengthenWeaponResult { get; set; }

    /** 派生作成後の武器 */
    public Weapon CreateWeaponResult { get; set; }

    /** 武器の事前振り分け結果 */
    public PreCompositionResponse.PreWeaponValue CustomWeaponAddValue { get; set; }

    /** 選択したマテリア */
    public Materia CustomSelectedMateria { get; set; }

    /** マテリアを合成した結果 */
    public Materia ComposedMateriaResult { get; set; }

    /** マテリアの詳細データ */
    public Materia MateriaDetailData { get; set; }

    /** 現在つけているマシン(MyPartyScreenのcurrentBike使用時のスプライトを崩さないように) */
    public Bike CurrentEquipBike { get; set; }

    /** 選択したマシン */
    public Bike CustomSelectedBike { get; set; }

    /** 強化後に載り変わった後のマシン */
    public Bike StrengthenBikeResult { get; set; }

    /** 派生作成後のマシン */
    public Bike CreateBikeResult { get; set; }

    /** マシンの事前振り分け結果 */
    public PreCompositionResponse.PreBikeValue CustomBikeAddValue { get; set; }

    /** 選択した素材アイテム */
    public Rebirth1.Model.Item CustomSelectedMaterial { get; set; }

    /** 選択した解禁品の武器 */
    public UnlockWeapon UnlockSelectWeapon { get; set; }

    /** 選択した解禁品のマシン */
    public UnlockBike UnlockSelectBike { get; set; }

    /** 分解する素材リスト */
    public List<Rebirth1.Model.Item> DecomposeMaterials { get; set; }

    /** オーバーリミット後に載り変わった武器 */
    public PreCompositionResponse.PreWeaponValue OverLimitWeaponResult { get; set; }

    /** オーバーリミット後に載り変わったマシン */
    public PreCompositionResponse.PreBikeValue OverLimitBikeResult { get; set; }


    /** 大成功したかどうか */
    public bool IsGreatSuccess { get; set; }
    
    /** エボリューションする予定のマテリアリスト */
    public List<Materia> SelectMateriaList { get; set; }
    
    /** モノポール合成を行ったか */
    public bool IsMakoComposeMakoStone { get; set; }
    
    /** モノポール合成で選択したマテリア */
    public Materia MakoComposeSelectedMateria { get; set; }
    
    /** モノポール合成で選択した素材 */
    public Rebirth1.Model.Item MakoComposeSelectedMakoStone { get; set; }
    
    /** モノポール合成で選択したサポート素材 */
    public Rebirth1.Model.Item MakoComposeSelectedSupportItem { get; set; }

    /** モノポール合成したあとの武器 */
    public Weapon MakoComposeWeaponResult { get; set; }

    /** モノポール合成したあとのマシン */
    public Bike MakoComposeBikeResult { get; set; }
    
    /** 複数回の強化を行ったか */
    public bool IsBulkStrengthen { get; set; }

    /** 事前演出情報 */
    public PreCompositionResponse[] PreCompositionResult { get; set; }
    
    /** モノポール精製装置チケット(AssetBundleのファイル名で参照) */
    public string StrengthenMaterialTicketAssetName { get; set; }
    public string StrengthenTicketAssetName { get; set; }
    public string WeaponStrengthenTicketAssetName { get; set; }
    public string BikeStrengthenTicketAssetName { get; set; }
    public string OverLimitTicketAssetName { get; set; }
    public string WeaponOverLimitTicketAssetName { get; set; }
    public string BikeOverLimitTicketAssetName { get; set; }
    public string MateriaEvolveTicketAssetName { get; set; }
    public string MakoReleaseToolAssetName { get; set; }   // モノポール精製装置使用券
    

    /** モノポール精製装置チケットのレアリティ */
    public Rarity StrengthenMaterialTicketRarity { get; set; }
    public Rarity StrengthenTicketRarity { get; set; }
    public Rarity WeaponStrengthenTicketRarity { get; set; }
    public Rarity BikeStrengthenTicketRarity { get; set; }
    public Rarity OverLimitTicketRarity { get; set; }
    public Rarity WeaponOverLimitTicketRarity { get; set; }
    public Rarity BikeOverLimitTicketRarity { get; set; }
    public Rarity MateriaEvolveTicketRarity { get; set; }
    public Rarity MakoReleaseToolRarity { get; set; }               // モノポール精製装置のレアリティ
    
    public IconBackground StrengthenMaterialTicketIconBackground { get; set; }
    public IconBackground StrengthenTicketIconBackground { get; set; }
    public IconBackground WeaponStrengthenTicketIconBackground { get; set; }
    public IconBackground BikeStrengthenTicketIconBackground { get; set; }
    public IconBackground OverLimitTicketIconBackground { get; set; }
    public IconBackground WeaponOverLimitTicketIconBackground { get; set; }
    public IconBackground BikeOverLimitTicketIconBackground { get; set; }
    public IconBackground MateriaEvolveTicketIconBackground { get; set; }
    public IconBackground MakoReleaseToolIconBackground { get; set; }   // モノポール精製装置の背景
    
    public string MakoReleaseToolName { get; set; }

    /** モノポール精製装置による合成で使う素材ID */
    public List<string> MakoComposeSupportItemId { get; set; }

    /** モノポール精製装置による合成で使う素材のアイコン */
    public List<string> MakoComposeSupportItemAssetName { get; set; }

    /** モノポール精製装置による合成で使う素材のレアリティ */
    public List<Rarity> MakoComposeSupportItemRarity { get; set; }

    /** モノポール精製装置による合成で使う素材のランク */
    public List<long> MakoComposeSupportItemRank { get; set; }


    /** サポーターを回復するで使う素材ID */
    public List<string> SupporterRecoveryItemId { get; set; }

    /** サポーターを回復するで使う素材のアイコン */
    public List<string> SupporterRecoveryItemAssetName { get; set; }

    /** サポーターを回復するで使う素材のレアリティ */
    public List<Rarity> SupporterRecoveryItemRarity { get; set; }

    /** サポーターを回復するで使う素材の背景 */
    public List<IconBackground> SupporterRecoveryItemIconBackground { get; set; }

    /** サポーターを回復するで使う素材の効果値 */
    public List<long> SupporterRecoveryItemEffectValue { get; set; }

    
    /** 燃料を回復するで使う素材ID */
    public List<string> GasolineRecoveryItemId { get; set; }

    /** 燃料を回復するで使う素材のアイコン */
    public List<string> GasolineRecoveryItemAssetName { get; set; }

    /** 燃料を回復するで使う素材のレアリティ */
    public List<Rarity> GasolineRecoveryItemRarity { get; set; }

    /** 燃料を回復するで使う素材の背景 */
    public List<IconBackground> GasolineRecoveryItemIconBackground { get; set; }

    /** 燃料を回復するで使う素材の効果値 */
    public List<long> GasolineRecoveryItemEffectValue { get; set; }

    /** 武器欄の拡張に使うジェムの値 */
    public long ExtendWeaponGem { get; set; }
    /** マシン欄の拡張に使うジェムの値 */
    public long ExtendBikeGem { get; set; }
    /** マテリア欄の拡張に使うジェムの値 */
    public long ExtendMateriaGem { get; set; }
    /** フレンド欄の拡張に使うジェムの値 */
    public long ExtendFriendGem { get; set; }

    /** 武器欄の拡張数 */
    public long ExtendWeaponCount { get; set; }
    /** マシン欄の拡張数 */
    public long ExtendBikeCount { get; set; }
    /** マテリア欄の拡張数 */
    public long ExtendMateriaCount { get; set; }
    /** フレンド欄の拡張数 */
    public long ExtendFriendCount { get; set; }

    /** 武器欄の拡張上限 */
    public long ExtendWeaponLimit { get; set; }
    /** マシン欄の拡張上限 */
    public long ExtendBikeLimit { get; set; }
    /** マテリア欄の拡張上限 */
    public long ExtendMateriaLimit { get; set; }
    
    /** ラプラスの音で引く確定石のジェム */
    public long RouletteUseGem1 { get; set; }
    public long RouletteUseGem2 { get; set; }
    public long RouletteUseGem3 { get; set; }
    public long RouletteUseGem4 { get; set; }
    public long RouletteUseGem5 { get; set; }
    public long RouletteUseGem6 { get; set; }
    public long RouletteUseGem7 { get; set; }
    public long RouletteUseGem8 { get; set; }
    public long RouletteUseGem9 { get; set; }


    /** ルーレット中かどうか */
    public bool IsRouletteInterrupt { get; set; }

    /** ルーレット中のミッションId */
    public string InterruptMissionId { get; set; }
    
    /** ルーレット中のミッションがレイド・イベントミッションかどうか */
    public bool IsInterruptEventMission { get; set; }

    /** ルーレット確定石の情報 */
    public List<RouletteInfo> ChargeRouletteInfoList { get; set; }

    /** 選択した確定石の番号 */
    public int SelectedChargeRouletteIndex { get; set; }

    /** ガソリンを回復できるジェム値 */
    public long RecoverGasolineGem { get; set; }
    
    /** 回復前のガソリンの量 */
    public long BeforeRecoverGasoline { get; set; }

    /** フィーバー時間 */
    public int FeverTimeSpan { get; set; }

    /** 無料石の所持数 */
    public long FreeJem { get; set; }

    /** 有料石の所持数 */
    public long NotFreeJem { get; set; }
    
    /** プロモーションコード適用済み商品キー一覧 */
    public List<string> PromotionCodeProductKey { get; set; }

    /**
     * プロモーションコードを使用した商品購入判定
     *
     * @return bool
     */
    public bool isPromotionCodeProduct( string productKey )
    {
        // A null or empty key list means no product has a promotion code applied.
        if( PromotionCodeProductKey == null || PromotionCodeProductKey.Count == 0 )
        {
            return false;
        }

        // Linear scan with string ==. It returns on the first match, so duplicate keys make no
        // difference.
        foreach( string key in PromotionCodeProductKey )
        {
            if( key == productKey )
            {
                return true;
            }
        }

        return false;
    }

    /** イベントの現在のページ位置 */
    public int EventCurrentIndex { get; set; }

    /** ランキングイベント情報 */
    // The keep-alive, get_ranking or end_mission reply sets it; until the first, no rank or points are known (0).
    public RankingEventInfo RankingEventData { get; set; } = new RankingEventInfo();
    public class RankingEventInfo
    {
        public RankingEventInfo()
        {
            TotalRankingStartRank = new List<long>();
            DailyRankingStartRank = new List<long>();
            FirstHalfRankingStartRank = new List<long>();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the three rank lists exist before they
        /// are filled.
        /// </summary>
        public RankingEventInfo(Dictionary<string, object> param) : this()
        {
            RankingEventState = (RankingEventState)num(param, "ranking_event_state");
            // Each rank element is converted with Convert.ToInt64, so numbers and numeric strings
            // are both accepted. A missing key leaves the list empty.
            foreach (object rank in list(param, "total_ranking_start_rank")) TotalRankingStartRank.Add(Convert.ToInt64(rank));
            foreach (object rank in list(param, "daily_ranking_start_rank")) DailyRankingStartRank.Add(Convert.ToInt64(rank));
            foreach (object rank in list(param, "first_half_ranking_start_rank")) FirstHalfRankingStartRank.Add(Convert.ToInt64(rank));
            MyRanking = num(param, "my_ranking");
            MyPoint = num(param, "my_point");
            MyGroup = num(param, "my_group");
            IsResultAnnouncement = flag(param, "is_result_announcement");
        }
        
        public RankingEventState RankingEventState { get; set; }      // ランキングイベント状態
        
        public List<long> TotalRankingStartRank { get; set; }   //  総合ランキング順位のリスト
        
        public List<long> DailyRankingStartRank { get; set; }   //  デイリーランキング順位のリスト
        
        public List<long> FirstHalfRankingStartRank { get; set; }   //  前半デイリーランキング順位のリスト

        public long MyRanking { get; set; }             // 自分の順位

        public long MyPoint { get; set; }               // 自分のポイント

        public long MyGroup { get; set; }               // 自分のグループ

        public bool IsResultAnnouncement { get; set; } // 開催終了後の結果発表中かどうか
    }
    /** イベント開催終了後の結果発表中かどうか */
    public bool IsResultAnnouncement { get; set; }

    /** クォータ達成状況データ */
    public EventQuotaData EventQuota { get; set; }

    public partial class EventQuotaData
    {
        public EventQuotaData()
        {
        }

        public EventQuotaData( Dictionary<string, object> dic )
        {
            QuotaData = new List<List<Quota>>();
            // Builds exactly five buckets, for the keys "0" to "4". QuotaData always has five
            // lists, even when the reply holds none of these keys.
            for( int i = 0; i <= 4; ++i )
            {
                QuotaData.Add( new List<Quota>() );

                // The buckets are keyed by the index written as a string. A missing key leaves
                // that bucket empty. dic itself must not be null.
                if( dic.ContainsKey( i.ToString() ) )
                {
                    List<object> list = dic[ i.ToString() ] as List<object>;
                    foreach( Dictionary<string, object> q in list )
                    {
                        Quota quota = new Quota(q);
                        // Overwrites the quota_type that the Quota constructor read, so a quota's
                        // type always equals the index of the bucket it came from.
                        quota.QuotaType = (QuotaType)i;
                        QuotaData[ i ].Add( quota );
                    }
                }
            }
        }

        public List<List<Quota>> QuotaData { get; set; }

        public partial class Quota
        {
            public Quota()
            {
            }

            public Quota(Dictionary<string, object> param)
            {
                QuotaId = text(param, "quota_id");
                QuotaCount = num(param, "quota_count");
                QuotaCountTo = num(param, "quota_count_to");
                Items = new List<QuotaItem>();
                foreach (Dictionary<string, object> i in list(param, "items"))
                {
                    Items.Add(new QuotaItem { ItemId = text(i, "item_id"), ItemType = (GameEnum.Item)num(i, "item_type"), ItemName = text(i, "item_name"), ItemAssetBundleName = text(i, "item_asset_bundle_name"), ItemRarity = num(i, "item_rarity"), ItemIconBackground = (IconBackground)num(i, "item_icon_background"), ItemCount = num(i, "item_count") });
                }
                IsAchieved = flag(param, "is_achieved");
                IsTargetAll = flag(param, "is_target_all");
                TargetAllMessage = num(param, "target_all_message");
                // Set from the row here, but the EventQuotaData constructor replaces it with the
                // bucket index.
                QuotaType = (QuotaType)num(param, "quota_type");
            }

            public string QuotaId { get; set; }

            public long QuotaCount { get; set; }

            public long QuotaCountTo { get; set; }

            public List<QuotaItem> Items { get; set; }

            public bool IsAchieved { get; set; }

            public bool IsTargetAll { get; set; }

            public long TargetAllMessage { get; set; }

            public QuotaType QuotaType { get; set; }
        }
        public class QuotaItem
        {
            public QuotaItem()
            {
            }

            public string ItemId { get; set; }

            public GameEnum.Item ItemType { get; set; }

            public string ItemName { get; set; }

            public string ItemAssetBundleName { get; set; }

            public long ItemRarity { get; set; }

            public IconBackground ItemIconBackground { get; set; }

            public long ItemCount { get; set; }
        }
    }

    /** 選択中のサポーター名 */
    public string SelectedSupporterName { get; set; }
        
    /** 選択中のサポーター達成状況差分 */
    public TimeSpan SelectedSupporterSortieDiffSpan { get; set; }
        
    /** 選択中のサポーターを回復するジェム値 */
    public long RecoverSupporterGem { get; set; }
    
    /** ミッションコンティニューのジェム値 */
    public long ContinueMissionGem { get; set; }
    
    /** 最後に始めたミッションのId */
    public long LastStartedMissionId { get; set; }
    
    /** ミッション画面で特別ミッションのお知らせチェックが初回かどうか */
    public bool IsFirstCheckSpecialMission { get; set; }
    
    /** 現在表示されているチャプター */
    public DailyMissionChapter CurrentDailyChapter { get; set; }
    /** 現在表示されているゲリラチャプター */
    public DailyMissionChapter CurrentGuerrillaChapter { get; set; }
    
    /** ミッション一覧で最後に選択したのは通常か強化ミッションか */
    public int LastMissionStatusTab { get; set; }
    
    /** ダメージ係数 */
    public DamageCoefficient DamageCoefficientData { get; set; }
    public class DamageCoefficient
    {
        public DamageCoefficient( Dictionary<string, object> dic )
        {
            // Each coefficient arrives as a string holding a percentage and is stored as a factor:
            // "150" gives 1.5 and "50" gives 0.5. A missing key throws KeyNotFoundException, and a
            // non-string value throws at the cast.
            ElementNormal                       = float.Parse( ( string )dic[ "element_normal" ]                        ) / 100.0f;
            ElementWeak                         = float.Parse( ( string )dic[ "element_weak" ]                          ) / 100.0f;
            ElementResist                       = float.Parse( ( string )dic[ "element_resist" ]                        ) / 100.0f;
            ElementInvalid                      = float.Parse( ( string )dic[ "element_invalid" ]                       ) / 100.0f;
            ElementAbsorb                       = float.Parse( ( string )dic[ "element_absorb" ]                        ) / 100.0f;
            AntiEnemyCategoryElementMagnification = float.Parse( ( string )dic[ "anti_enemy_category_element_magnification"] ) / 100.0f;
            SpeedBonusLow                       = float.Parse( ( string )dic[ "speed_bonus_low" ]                       ) / 100.0f;
            SpeedBonusMedium                    = float.Parse( ( string )dic[ "speed_bonus_medium" ]                    ) / 100.0f;
            SpeedBonusHigh                      = float.Parse( ( string )dic[ "speed_bonus_high" ]                      ) / 100.0f;
            WallAttack                          = float.Parse( ( string )dic[ "wall_attack" ]                           ) / 100.0f;
            QuickTimeEventPerfect               = float.Parse( ( string )dic[ "quick_time_event_perfect" ]              ) / 100.0f;
            QuickTimeEventGood                  = float.Parse( ( string )dic[ "quick_time_event_good" ]                 ) / 100.0f;
            QuickTimeEventGuard                 = float.Parse( ( string )dic[ "quick_time_event_guard" ]                ) / 100.0f;
            AttackCountBonus                    = float.Parse( ( string )dic[ "attack_count_bonus" ]                    ) / 100.0f;
        }

        public float ElementNormal { get; set; }

        public float ElementWeak { get; set; }

        public float ElementResist { get; set; }

        public float ElementInvalid { get; set; }

        public float ElementAbsorb { get; set; }

        public float AntiEnemyCategoryElementMagnification { get; set; }

        public float SpeedBonusLow { get; set; }

        public float SpeedBonusMedium { get; set; }

        public float SpeedBonusHigh { get; set; }

        public float WallAttack { get; set; }

        public float QuickTimeEventPerfect { get; set; }

        public float QuickTimeEventGood { get; set; }

        public float QuickTimeEventGuard { get; set; }
        
        public float AttackCountBonus { get; set; }
    }

    /** リミットブレイク名称 */
    public LimitBreak LimitBreakNormal { get; set; }
    public LimitBreak LimitBreakBoss { get; set; }
    public class LimitBreak
    {
        public LimitBreak( Dictionary<string, object> dic )
        {
            // The name arrives as a boxed long and is stored as its decimal text. Any other boxed
            // type makes the cast throw.
            LimitBreakName = ((long)dic["name"]).ToString();

            // Read by direct index and cast, so the key must be present and hold a boxed long.
            LimitBreakLevel1 = ( long )dic["limit_break_level_1"];
        }

        public string LimitBreakName { get; set; }

        public long LimitBreakLevel1 { get; set; }
    }

    /** ミッション開始時に使用するデータ */
    public Dictionary<string, object> WayOfTakeMaterialDictionary { get; set; }
    public Dictionary<string, object> MissionBossDictionary { get; set; }
    public Dictionary<string, object> MissionEnemyDictionary { get; set; }

    /** ミッション開始時に保持している変数を破棄する */
    public void startMissionOrderliness()
    {
        // Clearing these before a mission starts keeps data from the previous mission from being
        // read by the next one.
        WayOfTakeMaterialDictionary = null;
        MissionBossDictionary = null;
        MissionEnemyDictionary = null;
    }

    /** 選択したバトルレイドのデータ */
    public RunningRaid SelectedRunningRaidData { get; set; }

    /** 選択したバトルレイドのデータ */
    public RescueRaid SelectedRescueRaidData { get; set; }

    /** レイドボス討伐フラグ */
    public bool IsRaidBossKilled { get; set; }

    /** 獲得バトルレイドポイント */
    public long RaidBossPoint { get; set; }

    /** レイドボスを討伐して得たバトルレイドポイントで行った抽選の状態 */
    public RaidBossRewardState RaidBossRewardState { get; set; }

    /** 報酬受取追加ルーレット完了状態 **/
    public bool IsAddRaidRouletteRewardFinish { get; set; }

    /** 未受取の参戦報酬件数 */
    public int NotRecieveRaidRewardCount { get; set; } 

    /** オーバーキルフラグ */
    public bool IsRaidBossOverKilled { get; set; }

    /** レイド参戦選択タブ */
    public int LastRaidHistoryTab { get; set; }

    /** 編成画面のオート設定 */
    public bool AutoPlayUsedEvenOnce { get; set; }

    /** オート使用制限状態取得用のフィールド */
    public bool IsUsableAutoPlay { get; set; }

    /** カスタム装備オリジナルデータ一覧 */
    public List<CustomEquipment> CustomEquipmentList { get; set; }
    public partial class CustomEquipment
    {
        public CustomEquipment()
        {
        }

        public CustomEquipment(Dictionary<string, object> param)
        {
            ItemType = (GameEnum.Item)num(param, "item_type");
            Id = text(param, "id");
            CustomType = (CustomExecuteType)num(param, "custom_type");
            GilShortage = flag(param, "gil_shortage");
        }

        /** アイテム種別 */
    	public GameEnum.Item ItemType { get; set; }

        /** アイテム識別子 */
    	public string Id { get; set; }

        /** カスタム装備実行済みの状態か */
        public CustomExecuteType CustomType{ get; set; }
        
        /** ギル不足状態か */
        public bool GilShortage { get; set; }
    }

    /// <summary>
    /// Appends to the list. Entries from an earlier call stay, so resetCustomEquipment must run
    /// first to avoid duplicates. A value under "custom_equipment" that is not a list of
    /// dictionaries fails in the loop.
    /// </summary>
    public void setCustomEquipment( Dictionary<string, object> dic )
    {
        // Lazily creates the list, so a call before any reset still has somewhere to append.
        if( CustomEquipmentList == null )
        {
            CustomEquipmentList = new List<CustomEquipment>();
        }
        
        if( dic.ContainsKey( "custom_equipment" ) )
        {
            List<object> list = dic[ "custom_equipment" ] as List<object>;
            foreach( Dictionary<string, object> ce in list )
            {
                CustomEquipmentList.Add( new CustomEquipment( ce ) );
            }
        }   
    }

    /// <summary>
    /// Replaces the list with a new empty one, without clearing the old instance. Code still
    /// holding the old list keeps its entries.
    /// </summary>
    public void resetCustomEquipment()
    {
        CustomEquipmentList = new List<CustomEquipment>();
    }
    
    public bool SpecialMissionNotificationCheckFinished { get; set; }
    
    public bool isAliveLoadingTips()
    {
        // Evaluated in order: when no tips component exists, the result is false and tips is not
        // touched.
        return UniqueComponent<tips>.Instance != null && UniqueComponent<tips>.Instance.isAliveLoadingTips();
    }
    
    public tips.LoadingTips getLoadingTips()
    {
        // Returns null when no tips component exists, so callers must handle null.
        if( UniqueComponent<tips>.Instance != null )
        {
            return UniqueComponent<tips>.Instance.getLoadingTips();
        }
        
        return null;
    }

    /** ミッションをクリアした報酬データ */
    public EndMissionResponse MissionReward { get; set; }

    public bool IsUsableTalk { get; set; }
    public bool IsUsableSerialCode { get; set; }
    public bool IsServiceEnd { get; set; }
    public DateTime ServiceLastDate { get; set; }

	public class FeverTime
    {
        public FeverTime()
        {
        }

        /// <summary>
        /// Reads fields by direct index, so every key must be present. The friend count and point
        /// go through ToString and int.Parse, which accepts a number or a numeric string.
        /// </summary>
        public FeverTime( Dictionary<string, object> response )
        {
            FriendCount = int.Parse(response["friend_count"].ToString());
            Point = int.Parse(response["point"].ToString());
            StartDate = DateTime.Parse((string)response["start_date"]);
            // Must follow the assignments above and reads gv.FeverTimeSpan at this moment. A later
            // change to FeverTimeSpan does not affect a FeverTime that already exists.
            setFeverSpan();
        }

        /** フレンド数 */
        public int FriendCount { get; set; }
        /** ポイント */
        public int Point { get; set; }
        /** 開始日時 */
        public DateTime StartDate { get; set; }
        /** フィーバー発動時間 */
        private TimeSpan FeverSpan { get; set; }

        /** 発動時間を設定 */
        private void setFeverSpan()
        {
            // FeverTimeSpan is a count of seconds, split into hours, minutes and seconds. 5400
            // gives 1 hour, 30 minutes and 0 seconds.
            int Span = UniqueComponent<gv>.Instance.FeverTimeSpan;
            int Hour = Span / 3600;
            int Minute = (Span % 3600) / 60;
            int Second = Span % 60;
            FeverSpan = new TimeSpan(Hour,Minute,Second);   
        }

        /**
         * フィーバーの状態か調べる
         *
         * @return bool フィーバー中はTRUE
         */
        public bool isFever()
        {
            // Elapsed time since the fever started, measured with the locally advanced server
            // time.
            TimeSpan test = UniqueComponent<gv>.Instance.Now.DateTimeNow - StartDate;
            
            // True while the elapsed time is at most the span, so the last second is included. A
            // StartDate still in the future gives a negative elapsed time and also counts as true.
            if(FeverSpan.CompareTo(test) >= 0)
            {
                return true;
            }
            
            return false;
        }
        
        /**
         * フィーバー発動時間の残り時間を表示する
         */
        public string getFeverSpanString()
        {
            // Measured the same way as in isFever, so both report against the same current time.
            TimeSpan test = UniqueComponent<gv>.Instance.Now.DateTimeNow - StartDate;

            // The time still left. With a one-hour span and 15 minutes 20 seconds elapsed, diff is
            // 0:44:40.
            TimeSpan diff = FeverSpan - test;

            // Shows only minutes and seconds, so 0:44:40 becomes "44:40", and any hours part of
            // the remaining time is left out.
            return string.Format("{0:D2}:{1:D2}", diff.Minutes, diff.Seconds);
        }
    }

    public class OtherUser
    {
        public OtherUser()
        {
        }

        /// <summary>
        /// Reads by direct index, so every key must be present. The level must be a boxed long, and
        /// update_date must be a string DateTime.Parse accepts.
        /// </summary>
        public OtherUser(Dictionary<string, object> response)
        {
            UserId = response[ "user_id" ].ToString();
            Name = response[ "name" ].ToString();
            Level = ( int )( long )response[ "level" ];
            Description = response[ "introduction" ].ToString();
            LastLogin = DateTime.Parse((string)response["update_date"]);
            // The icon list is passed with an as-cast, so a missing or non-list icon still yields
            // an icon object whose fields are null.
            UserIcon = new gv.User.UserIconData( response["icon"] as List<object> );
        }

        /** ユーザーID */
        public string UserId { get; set; }

        /** ユーザー名前 */
        public string Name { get; set; }

        /** ユーザーレベル */
        public int Level { get; set; }
        
        /** 自己紹介 */
        public string Description { get; set; }

        /** 最終アクセス時間 */
        public DateTime LastLogin { get; set; }

        /** ユーザーアイコン */
        public User.UserIconData UserIcon { get; set; }
    }

    /** いいあうで表示するユーザーリスト一覧 */
    public List<OtherUser> OtherUserList;

    public MissionCategory SelectMissionCategory;

    /** メインで選択したミッションの状態情報データ */
    public Mission MissionData;

    /** メインで選択したチャプター情報データ */
    public Chapter SelectChapterData;

    /** メインで選択したデイリーミッションチャプター情報データ */
    public DailyMissionChapter SelectDailyMissionChapterData;

    /** イベント情報 */
    public EventInfo EventInfoData;

    /** 選択したイベントミッションの情報 */
    public EventMission SelectedEventMissionData;

    /** ミッションをクリアしたプレゼント報酬データ */
    public List<Gift> EventMissionRewardGift;

    /** 現在流れているBGM */
    public long BgmId;

    /** サポーターデータ */
    public Supporter SupporterData;
        
    /** サポーターの状態確認用データ */
    public Supporter CheckSupporterData;
        
    /** サポーターの状態情報が有効なものか */
    public bool IsCheckSupporterData;

    /** 全報酬受取が完了したかどうか */
    public bool IsAllReceipt;

    /** チャプターをクリアしたかどうか */
    public bool ChapterClear;

    /** チャプターを新規開放 */
    public bool NewChapter;

    /** クリアしたチャプター名 */
    public string ClearChapterName;

    /** 当日・週末フィーバーのデータ */
    public FeverTime MyFeverInfo = new FeverTime();

    /** ログイン間隔のデータ */
    public LoginInterval MyLoginInterval = new LoginInterval();

    public class LoginInterval
    {
        public LoginInterval()
        {
        }

        /** 最後にログインした日からどのくらい経過しているか */
        public int IntervalDays { get; set; }
        
        /** ログインした時間を保存する */
        public void saveLoginTime()
        {
            // Encodes the last received server date as one integer of the form year*10000 +
            // month*100 + day. Month 3, day 7 adds 307 to year*10000.
            int year = Instance.Now.ServerTime.Year * 10000;
            int month = Instance.Now.ServerTime.Month * 100;
            int day = Instance.Now.ServerTime.Day;
            
            int save_value = year + month + day;
            
            // Uses the same key and encoding as updateLoginInterval, which decodes this value.
            PlayerPrefs.SetInt("last_login", save_value);
        }
        
        /** 最後にログインした時間とどのくらい間隔が開いているかを取得する */
        public void updateLoginInterval()
        {   
            int now_year = Instance.Now.ServerTime.Year;
            int now_month = Instance.Now.ServerTime.Month;
            int now_day = Instance.Now.ServerTime.Day;
      
            // Same encoding as saveLoginTime. It uses ServerTime, the last received server date,
            // not the locally advanced DateTimeNow.
            int last_login = now_year * 10000 + now_month * 100 + now_day;
            
            //最後に起動した日付を取得する
            int prev_login = PlayerPrefs.GetInt("last_login", last_login);

            //今回ログインした日付を保存する
            PlayerPrefs.SetInt("last_login", last_login);
            
            // 最後に起動した日付から年、月、日の数値を取り出す
            int prev_year = prev_login / 10000;
            // Decodes the saved integer back into year, month and day. On the first run the saved
            // value defaults to today, so IntervalDays comes out as 0.
            int prev_month = (prev_login % 10000) / 100;
            int prev_day = prev_login % 100;
            
            // The difference of two day counts gives the calendar days between the two dates.
            // Because the saved key is overwritten first, the next call measures from this login.
            IntervalDays = calcDays(now_year, now_month, now_day) - calcDays(prev_year, prev_month, prev_day);
        }
        
        /** 指定した日付の通算日数を取得する */
        public int calcDays(int y, int m, int d)
        {
            // ここでは3月を年始とし取り扱う
            if (m <= 2)
            {
                // Counts January and February as months 13 and 14 of the year before, so a leap
                // day falls at the end of a counted year and the month table needs no leap case.
                y--;
                m += 12;
            }
            
            // Days in all whole years before year y, before the leap-year correction.
            int year = 365 * (y - 1);        // 年ごとの日数
            // The correction year4 - year100 + year400 adds one day per leap year: every fourth
            // year, minus centuries, plus every 400th year. For non-negative y, y >> 2 equals y /
            // 4.
            int year400 = y / 400;
            int year100 = y / 100;
            int year4 = y >> 2;            // y >> 2 は y / 4 の整数値とかなり近似
                                           // 2月29日を補正
            int correction = year4 - year100 + year400; // 閏年を補正
            // Day offset at which month m starts, counted from March. Month 3 gives (2937 - 1033)
            // >> 5 = 59, month 4 gives 90, and month 13 gives 365, so consecutive months differ by
            // their lengths.
            int month = (m * 979 - 1033) >> 5;  // 各月が始まる日数
            
            // Total day number. For the last day of month 2 and the first day of month 3 in the
            // same year, the difference is 1 in a common year and 2 in a leap year.
            return year + correction + month + d - 1;
        }
    }
}
