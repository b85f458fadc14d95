/*
 * Describes the game server's calls as pairs of a request body and an answer, and provides the
 * static helpers that fill and send them. A caller uses a RequestX method. It copies its arguments
 * into a new Req and hands that to the matching Protocol class's Request, which passes the Req and
 * the caller's callback to RequestBase, and the answer comes back through that callback. A few
 * helpers act on the answer before passing it on: the session start stores SessionID and the login
 * step, the login stores the player's record, and the full reload passes the package offers to
 * EventManager. Several protocols reuse another protocol's Res, and the weekly dungeon revive
 * checks the client's crystal count before anything is posted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// The game-server protocols. Each Protocol class holds the request body (Req, sent as JSON), the
/// answer (Res, read from JSON; resultCode 1 means OK) and a static Request that posts Req to
/// URLBase + the protocol name through RequestBase. The static RequestX methods build the Req from
/// their arguments.
/// </summary>
public partial class HttpGameServer
{
    /// <summary>
    /// Every gameEndResult field receives this enum's int value: Success 0, Fail 1, Win 2, Lose 3,
    /// Exit 4. Reordering or inserting members shifts the numbers the server receives, for example
    /// Exit would no longer go out as 4.
    /// </summary>
    public enum GameEndResult
    {
        Success,
        Fail,
        Win,
        Lose,
        Exit,
    }

    /// <summary>
    /// The explicit numbers line up with the numeric resultCode of the answers. ClearQuest,
    /// BattleEnd and BossRaidClear read resultCode straight into this enum, so their answers can
    /// also hold 2 or 3 as named members. The other answers keep a plain int, which callers such as
    /// RequestSessionStart compare with 1.
    /// </summary>
    public enum PacketResultCode
    {
        FAIL = 0,
        SUCCESS = 1,
        WEEKLY_BONUS_SUCCESS = 2,
        WEEKLY_BONUS_ITEM_SUCCESS = 3,
    }

    /// <summary>
    /// The member of the error enum T named by str (old servers answer the name of the error), or
    /// null when T has no such member.
    /// </summary>
    object parseEnumError<T>(string str)
    {
        // Enum.Parse is case-sensitive. It throws ArgumentException for a name that T lacks, for
        // an empty or blank string, and when T is not an enum at all. A null str throws
        // ArgumentNullException, which derives from ArgumentException, so each of these cases ends
        // in the catch.
        try
        {
            // A string of digits also parses, giving a boxed T with that number even when no
            // member has it. A number outside T's underlying range throws OverflowException
            // instead, which is not an ArgumentException, so it leaves this method.
            return Enum.Parse(typeof(T), str);
        }
        catch (ArgumentException)
        {
            // The caller receives a boxed member or null, never a T directly, so it tests for null
            // before casting to T.
            return null;
        }
    }

    #region Data carried by the answers

    /// <summary>
    /// One item given by the server: a clear reward, a raid reward or a shop purchase.
    /// </summary>
    public class ClearRewardItemInfo
    {
        /// <summary>
        /// ProtocolClearAdventure's rewardItem list, ProtocolClearWeeklyDungeon's rwdItemInfo and
        /// ProtocolBossRaidClear's giveItemInfo all use this shape. A reader of any of those
        /// answers therefore handles item rewards with the same code.
        /// </summary>
        public long giveISN;
        public int itemCode;
        public int itemCnt;
        public int onlyCharIdx;
        public int level;
        public int maxLv;
        public int exp;
        public int enhanceLv;
        public int postGiveItem;
        /// <summary>
        /// The three options arrive as flat type/value pairs, numbered 1 to 3. The Mix, Growth,
        /// Transcendence and ClearQuest answers carry their options as an ItemOptionData array
        /// instead, so item-building code needs a path for each shape.
        /// </summary>
        public int optionType1;
        public int optionValue1;
        public int optionType2;
        public int optionValue2;
        public int optionType3;
        public int optionValue3;
    }

    /// <summary>
    /// A player as the ranking and helper lists show him, with the equipment he wears.
    /// </summary>
    public class RankDataInfoOutput
    {
        /// <summary>
        /// The field names serve as the JSON keys. HelperInfo.SetData copies the code, Lv and
        /// option array of every slot from here, so renaming a field breaks both the parse and that
        /// copy.
        /// </summary>
        public long usn;
        public string userId;
        public string nickName;
        public string imageUrl;
        public int rank;
        public long score;
        public int combatPower;
        public int characterItemCode;
        public int characterLv;
        public int weaponItemCode;
        public int weaponLv;
        /// <summary>
        /// Each slot also has an ELv value, but HelperInfo.SetData reads only the code, the Lv and
        /// the option array of each slot.
        /// </summary>
        public int weaponELv;
        public ItemOptionData[] WeaponOptionDataArray;
        public int armorItemCode;
        public int armorLv;
        public int armorELv;
        /// <summary>
        /// The armor slot's option array is named BodyOptionDataArray, matching HelperInfo's Body
        /// fields rather than the armor prefix of the fields next to it. Keep that name when
        /// mapping between the two types.
        /// </summary>
        public ItemOptionData[] BodyOptionDataArray;
        public int helmetItemCode;
        public int helmetLv;
        public int helmetELv;
        public ItemOptionData[] HelmetOptionDataArray;
        public int gloveItemCode;
        public int gloveLv;
        public int gloveELv;
        public ItemOptionData[] GlovesOptionDataArray;
        public int bootsItemCode;
        public int bootsLv;
        public int bootsELv;
        public ItemOptionData[] ShoesOptionDataArray;
        public int accessoryItemCode;
        public int accessoryLv;
        public int accessoryELv;
        public ItemOptionData[] AccessoryOptionDataArray;
    }

    /// <summary>
    /// A member of a guild, with the equipment he wears.
    /// </summary>
    public class GuildMemberEntity : RankDataInfoOutput
    {
        /// <summary>
        /// A GuildMemberEntity is also a RankDataInfoOutput. That lets
        /// HelperInfo.SetData(GuildMemberEntity) pass it to the ranking overload with
        /// FriendType.Guild. These guild fields are extra and take no part in that copy.
        /// </summary>
        public int guildMemberGrade;
        public int guildContributionPoint;
        public int guildWarPoint;
        public long loginDate;
        public long guildFriendShipExpiredDate;
    }

    /// <summary>
    /// A boss raid the player discovered or was invited to.
    /// </summary>
    public class BossRaidInfo
    {
        /// <summary>
        /// ProtocolClearAdventure's answer carries one of these in bossRaid, and
        /// ProtocolBossRaidList's answer carries an array of them. gsn has the same name and type
        /// as the gsn that BossRaidEnter and BossRaidClear send.
        /// </summary>
        public long gsn;
        public int bossCode;
        public int difficulty;
        public int level;
    }

    #endregion

    #region Protocols

    public class ProtocolSessionStart
    {
        public class Req
        {
            public string pid;
            public string gameToken;
            public string nickName;
            public string region;
            public string countryCode;
            public string timeZone;
        }

        public class Res
        {
            public int resultCode;
            public string sessionID;
            /// <summary>
            /// RequestSessionStart copies loginStep into DefalutUserInfo.LoginStep as the raw
            /// string, without parsing it, and only when resultCode is 1.
            /// </summary>
            public string loginStep;
        }

        /// <summary>
        /// The Request methods of this shape pass only the URL, the body and the callback to
        /// RequestBase. Among the protocols here, only ProtocolShopBuy passes RequestBase two
        /// further arguments.
        /// </summary>
        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "SessionStart", req, ret);
        }
    }

    public class ProtocolMakeCharacter
    {
        public class Req
        {
            public int characterCode;
        }

        public class Res
        {
            public int resultCode;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "MakeCharacter", req, ret);
        }
    }

    public class ProtocolPlayerLoginAll
    {
        public class Req
        {
            /// <summary>
            /// RequestPlayerLoginAll fills certValue and deviceOS unchanged from its arguments.
            /// </summary>
            public string certValue;
            public string deviceOS;
        }

        /// <summary>
        /// The player's record: the full reload's currencies, items and missions, with his USN, the
        /// nickname, the heroes, the hero in use, the story progress, the adventure's (the chapter
        /// in progress and the stages cleared in it) and the inventory tabs' capacities; firstLogin
        /// is above 0 on the first login of the day.
        /// </summary>
        public class Res : ProtocolReloadTotal.Res
        {
            /// <summary>
            /// Res declares no resultCode of its own. The base ProtocolReloadTotal.Res supplies it,
            /// together with the currencies, itemList and missionList, so the login answer and the
            /// full reload share those keys.
            /// </summary>
            public long usn;
            public string nickName;
            public int currentCharacter;
            public int storyChapter;
            public int storyStage;
            public int adventureChapter;
            public int adventureStage;
            /// <summary>
            /// Each Character gives one hero as csn, characterCode, level and exp.
            /// RequestPlayerLoginAll hands the whole answer, this list included, to
            /// DummyDataManager.SetLoginData.
            /// </summary>
            public List<Character> characterList;
            public int firstLogin;
            public int maxInvenWeapon;
            public int maxInvenArmor;
            public int maxInvenAccessory;
            public int maxInvenPet;
            public int life1vs1;           // the battle tickets, their most and their last use (ms, UTC)
            public int lifeMax;
            public long lifeTime;
        }

        public class Character
        {
            /// <summary>
            /// csn is a long key. characterCode has the same int type as the characterCode that
            /// MakeCharacter, EquipCharacter, EquipItem and Trainingcenter send.
            /// </summary>
            public long csn;
            public int characterCode;
            public int level;
            public int exp;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "PlayerLoginAll", req, ret);
        }
    }

    public class ProtocolEquipCharacter
    {
        public class Req
        {
            public int characterCode;
        }

        public class Res
        {
            public int resultCode;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "EquipCharacter", req, ret);
        }
    }

    public class ProtocolShopBuy
    {
        public class Req
        {
            public int itemCode;
        }

        public class Res
        {
            public int resultCode;
            public string resultMessage;
            public long giveISN;
            public int giveItemCode;
            public int level;
            public List<CRewardInfo> giveItemList;     // a ten-item chest's items
            public CRewardInfo bonusItem;              // and its bonus
        }

        /// <summary>
        /// enableIndicator comes from RequestShopBuy, where it defaults to true. The last argument
        /// to RequestBase is a fixed true that callers cannot change.
        /// </summary>
        public static void Request(Req req, Action<Res> ret, bool enableIndicator)
        {
            RequestBase<Req, Res>(URLBase + "ShopBuy", req, ret, enableIndicator, true);
        }
    }

    public class ProtocolShopSell
    {
        public class Req
        {
            /// <summary>
            /// The request carries the seller's own price from RequestShopSell next to the item's
            /// ISN. The client chooses the price, not this code.
            /// </summary>
            public long isn;
            public int price;
        }

        public class Res
        {
            public int resultCode;
            public string resultMessage;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "ShopSell", req, ret);
        }
    }

    public class ProtocolShopSellList
    {
        public class Req
        {
            /// <summary>
            /// The whole list goes out in one post. The answer's soldISNList is a separate list, so
            /// the result for each item has to be read from it rather than from the list that was
            /// sent.
            /// </summary>
            public List<long> isnList;
        }

        public class Res
        {
            public int resultCode;
            public string resultMessage;
            public List<long> soldISNList;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "ShopSellList", req, ret);
        }
    }

    public class ProtocolEquipItem
    {
        public class Req
        {
            public long isn;
            public int characterCode;
        }

        public class Res
        {
            public int resultCode;
            public string resultMessage;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "EquipItem", req, ret);
        }
    }

    public class ProtocolEquipItemAll
    {
        public class Req
        {
            /// <summary>
            /// The answer returns an isnList of its own. Callers read it from Res rather than
            /// reusing the list they passed in.
            /// </summary>
            public List<long> isnList;
            public int characterCode;
        }

        public class Res
        {
            public int resultCode;
            public List<long> isnList;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "EquipItemAll", req, ret);
        }
    }

    public class ProtocolUnequipItem
    {
        public class Req
        {
            public long isn;
        }

        public class Res
        {
            public int resultCode;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "UnequipItem", req, ret);
        }
    }

    public class ProtocolMix
    {
        public class Req
        {
            /// <summary>
            /// Both items are sent by ISN only. RequestMix takes the two CItem objects and reads
            /// their ISN.
            /// </summary>
            public long baseISN;
            public long materialISN;
        }

        public class Res
        {
            public int resultCode;
            public long giveISN;
            public int giveItemCode;
            public int itemLevel;
            public int itemMaxLv;
            public int itemExp;
            public int enhanceLv;
            public int onlyCharIdx;
            /// <summary>
            /// The merged item comes back whole: code, level, max level, exp, enhanceLv,
            /// onlyCharIdx and its options as ItemOptionData.
            /// </summary>
            public ItemOptionData[] OptionDataArray;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "Mix", req, ret);
        }
    }

    public class ProtocolLevelup
    {
        public class Req
        {
            public long baseISN;
            public List<long> materialISNList;
        }

        public class Res
        {
            public int resultCode;
            /// <summary>
            /// remainGold is a balance returned by the server, not an amount spent.
            /// </summary>
            public int remainGold;
            public int level;
            public int exp;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "Levelup", req, ret);
        }
    }

    public class ProtocolEnhance
    {
        public class Req
        {
            public long baseISN;
            public List<long> materialISNList;
        }

        public class Res
        {
            public int resultCode;
            public int enhancePoint;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "Enhance", req, ret);
        }
    }

    public class ProtocolGrowth
    {
        public class Req
        {
            public long baseISN;
        }

        public class Res
        {
            public int resultCode;
            /// <summary>
            /// The three HS counts and the cost type and amount come back in the same answer as the
            /// grown item's fields.
            /// </summary>
            public int weaponHS;
            public int defenceHS;
            public int accessoryHS;
            public int costType;
            public int cost;
            public long giveISN;
            public int giveItemCode;
            public int itemLevel;
            public int itemMaxLv;
            public int itemExp;
            public int enhanceLv;
            public int onlyCharIdx;
            public ItemOptionData[] OptionDataArray;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "Growth", req, ret);
        }
    }

    public class ProtocolTranscendence
    {
        public class Req
        {
            public long baseISN;
            public long materialISN;
        }

        public class Res
        {
            public int resultCode;
            public long giveISN;
            public int giveItemCode;
            public int itemLevel;
            public int itemMaxLv;
            public int itemExp;
            public int enhanceLv;
            public int onlyCharIdx;
            /// <summary>
            /// Transcendence answers giveMaxLv beside itemMaxLv. Both are ints, and readers take
            /// them as separate fields.
            /// </summary>
            public int giveMaxLv;
            public ItemOptionData[] OptionDataArray;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "Transcendence", req, ret);
        }
    }

    public class ProtocolTrainingcenter
    {
        public class Req
        {
            public int characterCode;
            public int trainingIndex;
        }

        public class Res
        {
            public int resultCode;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "Trainingcenter", req, ret);
        }
    }

    public class ProtocolReloadAll
    {
        /// <summary>
        /// The Req has no fields. It keeps the RequestBase&lt;Req, Res&gt; call the same as for the
        /// protocols with a body.
        /// </summary>
        public class Req
        {
        }

        public class Res
        {
            public int resultCode;
            public EventCRM eventCRM;      // the package offers
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "ReloadAll", req, ret);
        }
    }

    public class ProtocolReloadTotal
    {
        public class Req
        {
        }

        public class Res
        {
            /// <summary>
            /// These fields are also the base part of ProtocolPlayerLoginAll.Res. Adding a field
            /// here adds it to the login answer too.
            /// </summary>
            public int resultCode;
            public int gold;
            public int crystal;
            public int friendShipPoint;
            public int wpnHeavenStone;
            public int armHeavenStone;
            public int accHeavenStone;
            public int hpPotion;
            public List<Item> itemList;
            public List<CAchievementList> missionList;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "ReloadTotal", req, ret);
        }
    }

    public class ProtocolReloadMenu
    {
        public class Req
        {
        }

        /// <summary>
        /// PostCountResponse and UserAchieveCompleteResponse come nested inside ReloadMenu's
        /// answer, and each carries its own resultCode besides the outer one.
        /// </summary>
        public class PostCountResponse
        {
            public int resultCode;
            public int friendshipPoint;
            public int ticket;
            public int gift;
            public int roulette;
        }

        public class UserAchieveCompleteResponse
        {
            public int resultCode;
            public List<AchievementProceed> list;
        }

        public class Res
        {
            public int resultCode;
            /// <summary>
            /// One round trip returns both the achievement completions and the post counts. A
            /// reader checks both the outer resultCode and the nested ones.
            /// </summary>
            public UserAchieveCompleteResponse userAchieveCompleteResponse;
            public PostCountResponse postCountResponse;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "ReloadMenu", req, ret);
        }
    }

    public class ProtocolReloadCrystal
    {
        public class Req
        {
        }

        public class Res
        {
            public int resultCode;
            public int count;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "ReloadCrystal", req, ret);
        }
    }

    public class ProtocolReloadGold
    {
        public class Req
        {
        }

        public class Res
        {
            public int resultCode;
            public int count;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "ReloadGold", req, ret);
        }
    }

    public class ProtocolReloadHeavenStone
    {
        public class Req
        {
        }

        public class Res
        {
            public int resultCode;
            /// <summary>
            /// Each of the three counts is parsed into its own field.
            /// </summary>
            public int whCount;
            public int dhCount;
            public int ahCount;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "ReloadHeavenStone", req, ret);
        }
    }

    public class ProtocolsContentsOnOff
    {
        public class Req
        {
        }

        public class Res
        {
            /// <summary>
            /// The answer class holds only resultCode. The class name has an extra s, while the
            /// page it posts to is ContentsOnOff.
            /// </summary>
            public int resultCode;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "ContentsOnOff", req, ret);
        }
    }

    public class ProtocolRechargeBattle1vs1
    {
        public class Req
        {
        }

        public class Res
        {
            public int resultCode;
            /// <summary>
            /// The 1vs1 and 3vs3 recharge answers have the same three fields, but they are separate
            /// classes and are not interchangeable in code.
            /// </summary>
            public int life;
            public long lifeTime;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "RechargeBattle1vs1", req, ret);
        }
    }

    public class ProtocolRechargeBattle3vs3
    {
        public class Req
        {
        }

        public class Res
        {
            public int resultCode;
            public int life;
            public long lifeTime;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "RechargeBattle3vs3", req, ret);
        }
    }

    public class ProtocolEnterQuest
    {
        public class Req
        {
            public int chapter;
            public int stage;
        }

        public class Res
        {
            public int resultCode;
            /// <summary>
            /// EnterQuest answers an HP potion count. ClearQuest's request then reports how many
            /// potions were used through useHpPotion.
            /// </summary>
            public int hpPotionCount;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "EnterQuest", req, ret);
        }
    }

    public class ProtocolClearQuest
    {
        public class Req
        {
            public bool cleared;
            public int chapter;
            public int stage;
            public int useHpPotion;
            public int clearTotalTime;
            /// <summary>
            /// RequestClearQuest fills this from its GameEndResult argument. For example, Lose goes
            /// out as 3.
            /// </summary>
            public int gameEndResult;
        }

        public class Res
        {
            /// <summary>
            /// Typed as PacketResultCode, so an answer of 2 or 3 parses to WEEKLY_BONUS_SUCCESS or
            /// WEEKLY_BONUS_ITEM_SUCCESS instead of being a plain number.
            /// </summary>
            public PacketResultCode resultCode;
            public long giveISN;
            public int giveItemCode;
            public int giveItemCnt;
            public int onlyCharIdx;
            public int level;
            public int maxLv;
            public int exp;
            public int enhanceLv;
            public ItemOptionData[] OptionDataArray;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "ClearQuest", req, ret);
        }
    }

    public class ProtocolClearAdventure
    {
        public class Req
        {
            public long dungeonUniqueKey;
            public int mainStage;
            public int troubleSeq;
            public bool cleared;
            public int addExp;
            public int addGold;
            public int clearTotalTime;
            /// <summary>
            /// starCount is a short. The matching parameter of RequestClearAdventure is a short as
            /// well, so no cast happens along the way.
            /// </summary>
            public short starCount;
            public int useHpPotion;
            public int gameEndResult;
        }

        public class Res
        {
            public int resultCode;
            public List<ClearRewardItemInfo> rewardItem;
            /// <summary>
            /// The answer can carry a BossRaidInfo next to the reward list, plus the guild exp,
            /// point and cp gained.
            /// </summary>
            public BossRaidInfo bossRaid;
            public int guildExp;
            public int guildPoint;
            public int guildCp;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "ClearAdventure", req, ret);
        }
    }

    public class ProtocolContinueAdventure
    {
        public class Req
        {
            public long dungeonUniqueKey;
            /// <summary>
            /// Unlike the weekly dungeon's revive, this continue sends crystalCount in its body and
            /// performs no crystal check on the client.
            /// </summary>
            public int crystalCount;
        }

        public class Res
        {
            public int resultCode;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "ContinueAdventure", req, ret);
        }
    }

    public class ProtocolUserAttendanceInfo
    {
        public class Req
        {
        }

        public class Res
        {
            public int resultCode;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "UserAttendanceInfo", req, ret);
        }
    }

    public class ProtocolWeeklyDungeoninfo
    {
        public class Req
        {
        }

        public class Res
        {
            public int resultCode;
            /// <summary>
            /// dungeonGuid and dungeonUniqueKey have the same names and types as the two fields
            /// that ProtocolContinueWeeklyDungeon.Req sends.
            /// </summary>
            public long weekDate;
            public long dungeonUniqueKey;
            public string dungeonGuid;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "WeeklyDungeoninfo", req, ret);
        }
    }

    public class ProtocolEnterWeeklyDungeon
    {
        public class Req
        {
            public int gameMode;
            /// <summary>
            /// week is a byte, so only 0 to 255 can be sent. ClearWeeklyDungeon's Req also declares
            /// week as a byte.
            /// </summary>
            public byte week;
            public int difficultyLv;
            /// <summary>
            /// Five buff item slots here, where BattleStart and BossRaidEnter have four.
            /// </summary>
            public int buffItemCode1;
            public int buffItemCode2;
            public int buffItemCode3;
            public int buffItemCode4;
            public int buffItemCode5;
        }

        public class Res
        {
            public int resultCode;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "EnterWeeklyDungeon", req, ret);
        }
    }

    public class ProtocolWeeklyTicketCharge
    {
        public class Req
        {
        }

        public class Res
        {
            public int resultCode;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "WeeklyTicketCharge", req, ret);
        }
    }

    public class ProtocolReviveWeeklyDungeon
    {
        public class Req
        {
            public int difficultyLv;
        }

        public class Res
        {
            public int resultCode;
        }

        /// <summary>
        /// crystalCount is the revive's price. It is not sent: the request goes out only while the
        /// player holds that many crystals, otherwise ret gets null at once.
        /// </summary>
        public static void Request(int crystalCount, Req req, Action<Res> ret)
        {
            // The check is a strict less-than against the client's m_nCrystal. With a price of 30,
            // holding 30 sends the request, while holding 29 calls ret with null.
            if (DummyDataManager.Instance.GameUser.m_nCrystal < crystalCount)
            {
                // On this path ret runs before Request returns. The callback has to accept null.
                ret(null);
                return;
            }
            // Only req goes to the server, so the body holds difficultyLv alone.
            RequestBase<Req, Res>(URLBase + "ReviveWeeklyDungeon", req, ret);
        }
    }

    /// <summary>
    /// Continues the weekly dungeon after death; the answer is the revive's.
    /// </summary>
    public class ProtocolContinueWeeklyDungeon
    {
        public class Req
        {
            public string dungeonGuid;
            public long dungeonUniqueKey;
        }

        public static void Request(Req req, Action<ProtocolReviveWeeklyDungeon.Res> ret)
        {
            // The answer is read into ProtocolReviveWeeklyDungeon.Res, whose only field is
            // resultCode.
            RequestBase<Req, ProtocolReviveWeeklyDungeon.Res>(URLBase + "ContinueWeeklyDungeon", req, ret);
        }
    }

    public class ProtocolClearWeeklyDungeon
    {
        public class Req
        {
            public int gameMode;
            public int difficultyLv;
            public bool cleared;
            public int clearTotalTime;
            public byte week;
            public int useHpPotion;
            public int gameEndResult;
        }

        public class Res
        {
            public int resultCode;
            public ClearRewardItemInfo rwdItemInfo;
        }

        /// <summary>
        /// The game's end (success, fail, ...) goes into the request body with the fields the
        /// caller set.
        /// </summary>
        public static void Request(GameEndResult result, Req req, Action<Res> ret)
        {
            // This overwrites any gameEndResult the caller already put in req, so the
            // GameEndResult argument always wins. For example, Fail goes out as 1. The caller's
            // req object is changed in place and keeps this value if it is reused.
            req.gameEndResult = (int)result;
            RequestBase<Req, Res>(URLBase + "ClearWeeklyDungeon", req, ret);
        }
    }

    /// <summary>
    /// Ends the weekly dungeon at the highest floor reached; the answer is the clear's.
    /// </summary>
    public class ProtocolClearWeeklyMaxFloor
    {
        public class Req
        {
            public long dungeonUniqueKey;
        }

        public static void Request(Req req, Action<ProtocolClearWeeklyDungeon.Res> ret)
        {
            // The answer is read into ProtocolClearWeeklyDungeon.Res, so the max-floor end and the
            // normal clear share one reward reader.
            RequestBase<Req, ProtocolClearWeeklyDungeon.Res>(URLBase + "ClearWeeklyMaxFloor", req, ret);
        }
    }

    public class ProtocolBattleStart
    {
        public class Req
        {
            /// <summary>
            /// ticketType and the four buff codes are filled unchanged by RequestBattleStart from
            /// its int arguments.
            /// </summary>
            public int ticketType;
            public int buffItemCode1;
            public int buffItemCode2;
            public int buffItemCode3;
            public int buffItemCode4;
            public int randomBuffItemCode;
        }

        public class Res
        {
            public int resultCode;
            /// <summary>
            /// gsn here has the same name and type as the gsn that BattleEnd's Req sends.
            /// </summary>
            public long gsn;
            /// <summary>
            /// The opponent comes as a RankDataInfoOutput, the type that HelperInfo.SetData can
            /// copy equipment from.
            /// </summary>
            public RankDataInfoOutput matchUser;
            public int matchScore;
            public int hpPotion;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "BattleStart", req, ret);
        }
    }

    public class ProtocolBattleEnd
    {
        /// <summary>
        /// The item given for a win streak.
        /// </summary>
        public class WinStreakRewardItem
        {
            public long giveISN;
            public int giveItemCode;
            public int giveItemCnt;
            public int onlyCharIdx;
            public int level;
            public int maxLv;
            public int exp;
            public int enhanceLv;
            public int optionType1;
            public int optionValue1;
            public int optionType2;
            public int optionValue2;
            public int optionType3;
            public int optionValue3;
        }

        public class Req
        {
            public long gsn;
            public long matchUSN;
            public int useHpPotion;
            /// <summary>
            /// battleResult is passed from RequestBattleEnd's int argument unchanged. gameEndResult
            /// comes from the GameEndResult argument, so the two can carry different values.
            /// </summary>
            public int battleResult;
            public int playTime;
            public int gameEndResult;
        }

        public class Res
        {
            public PacketResultCode resultCode;
            /// <summary>
            /// The answer returns three score fields, befScore, giveScore and totalScore, as
            /// separate values.
            /// </summary>
            public int befScore;
            public int giveScore;
            public int totalScore;
            public int winStreakScore;
            public int winStreakCount;
            /// <summary>
            /// The streak reward uses flat option type/value pairs, like ClearRewardItemInfo, but
            /// names its fields giveItemCode and giveItemCnt.
            /// </summary>
            public WinStreakRewardItem winStreakRewardItem;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "BattleEnd", req, ret);
        }
    }

    public class ProtocolBossRaidList
    {
        public class Req
        {
        }

        public class Res
        {
            public int resultCode;
            public BossRaidInfo[] bossRaidList;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "BossRaidList", req, ret);
        }
    }

    public class ProtocolBossRaidVolunteer
    {
        public class Req
        {
        }

        public class Res
        {
            public int resultCode;
            /// <summary>
            /// The volunteers are RankDataInfoOutput entries, so HelperInfo.SetData can copy each
            /// one as a recommended helper.
            /// </summary>
            public RankDataInfoOutput[] volunteer;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "BossRaidVolunteer", req, ret);
        }
    }

    public class ProtocolBossRaidTutorialVolunteer
    {
        public class Req
        {
        }

        public static void Request(Req req, Action<ProtocolBossRaidVolunteer.Res> ret)
        {
            // The tutorial page answers with the same Res as BossRaidVolunteer, so one handler
            // reads both.
            RequestBase<Req, ProtocolBossRaidVolunteer.Res>(URLBase + "BossRaidTutorialVolunteer", req, ret);
        }
    }

    public class ProtocolBossRaidEnter
    {
        public class Req
        {
            public long gsn;
            /// <summary>
            /// There are four helper slots, each sent as a USN with its own helperRecommend int, in
            /// the order RequestBossRaidEnter receives them.
            /// </summary>
            public long helperUSN1;
            public int helperRecommend1;
            public long helperUSN2;
            public int helperRecommend2;
            public long helperUSN3;
            public int helperRecommend3;
            public long helperUSN4;
            public int helperRecommend4;
            public int buffItemCode1;
            public int buffItemCode2;
            public int buffItemCode3;
            public int buffItemCode4;
        }

        public class Res
        {
            public int resultCode;
            public int hpPotion;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "BossRaidEnter", req, ret);
        }
    }

    public class ProtocolBossRaidClear
    {
        public class Req
        {
            public long gsn;
            public bool cleared;
            public int clearTotalTime;
            public int useHpPotion;
            public int gameEndResult;
        }

        public class Res
        {
            /// <summary>
            /// Like ClearQuest and BattleEnd, the result code is read into PacketResultCode.
            /// </summary>
            public PacketResultCode resultCode;
            public int raidCnt;
            public int clearScore;
            public int totalScore;
            public ClearRewardItemInfo giveItemInfo;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "BossRaidClear", req, ret);
        }
    }

    public class ProtocolBuddyList
    {
        public class Req
        {
        }

        public class Res
        {
            public int resultCode;
            /// <summary>
            /// Both lists hold CFriendInfo, the type that HelperInfo.SetData(CFriendInfo,
            /// FriendType) copies a helper from.
            /// </summary>
            public List<CFriendInfo> buddyList;
            public List<CFriendInfo> waitList;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "BuddyList", req, ret);
        }
    }

    public class ProtocolBuddyRequest
    {
        public class Req
        {
            public long usn;
        }

        public class Res
        {
            public int resultCode;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "BuddyRequest", req, ret);
        }
    }

    public class ProtocolBuddyRemove
    {
        public class Req
        {
            public long usn;
        }

        public class Res
        {
            public int resultCode;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "BuddyRemove", req, ret);
        }
    }

    public class ProtocolBuddyVisit
    {
        public class Req
        {
            public long usn;
        }

        public class Res
        {
            public int resultCode;
            public RankDataInfoOutput userBuddyEquip;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "BuddyVisit", req, ret);
        }
    }

    public class ProtocolGiveFriendShipAll
    {
        public class Req
        {
            public List<long> usnList;
        }

        public class Res
        {
            public int resultCode;
            public string resultMessage;
            /// <summary>
            /// The answer names the USNs that were reached in sentUSNList, separately from the
            /// usnList that was sent.
            /// </summary>
            public List<long> sentUSNList;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "GiveFriendShipAll", req, ret);
        }
    }

    public class ProtocolSendBuddyPointAll
    {
        public class Req
        {
            public List<long> usnList;
        }

        public class Res
        {
            public int resultCode;
            public List<long> sentUSNList;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "SendBuddyPointAll", req, ret);
        }
    }

    public class ProtocolRankReward
    {
        public class Req
        {
            /// <summary>
            /// rankMode is a string and rank a long, both passed as given by RequestRankReward.
            /// </summary>
            public string rankMode;
            public long rank;
        }

        public class Res
        {
            public int resultCode;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "RankReward", req, ret);
        }
    }

    public class ProtocolCheckUserTutorialProgress
    {
        public class Req
        {
            /// <summary>
            /// checkType and the three params are sent as given. Their meaning is decided by the
            /// caller and the server, not by this code.
            /// </summary>
            public int checkType;
            public int param1;
            public int param2;
            public int param3;
        }

        public class Res
        {
            public int resultCode;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "CheckUserTutorialProgress", req, ret);
        }
    }

    /// <summary>
    /// Posts req to the page through RequestBase (the session, the queue and the error handlers),
    /// for the guild and ranking pages that have no Protocol class of their own.
    /// </summary>
    public static void Post<Req, Res>(string page, Req req, Action<Res> ret) where Res : class
    {
        // page is appended to URLBase exactly as given, so it must be the bare page name, as in
        // the Request methods above. The class constraint on Res means the callback's argument is
        // a reference and can be null.
        RequestBase<Req, Res>(URLBase + page, req, ret);
    }

    public class ProtocolGuild_RequestConsentList
    {
        /// <summary>
        /// A guild the player asked to join.
        /// </summary>
        public class GuildConsentInfo
        {
            public long guildSN;
            public int guildEmblem;
            public int guildLv;
            public string guildName;
            public string guildMasterName;
            /// <summary>
            /// consentFlag is parsed as a string, not as a bool.
            /// </summary>
            public string consentFlag;
        }

        public class Req
        {
        }

        public class Res
        {
            public int resultCode;
            /// <summary>
            /// consentList is an array, so readers index it rather than using list methods.
            /// </summary>
            public GuildConsentInfo[] consentList;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "Guild_RequestConsentList", req, ret);
        }
    }

    public class ProtocolGuild_ConsentDelete
    {
        public class Req
        {
            public long guildSN;
        }

        public class Res
        {
            public int resultCode;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "Guild_ConsentDelete", req, ret);
        }
    }

    public class ProtocolGuild_AcceptApplicant
    {
        public class Req
        {
            public long usn;
        }

        public class Res
        {
            public int resultCode;
            /// <summary>
            /// The answer carries a resultMessage beside resultCode.
            /// </summary>
            public string resultMessage;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "Guild_AcceptApplicant", req, ret);
        }
    }

    public class ProtocolAchievementProceedList
    {
        public class Req
        {
            /// <summary>
            /// viewType is sent as given by RequestAchievementProceedList.
            /// </summary>
            public int viewType;
        }

        public class Res
        {
            public int resultCode;
            public List<AchievementProceed> list;
        }

        public static void Request(Req req, Action<Res> ret)
        {
            RequestBase<Req, Res>(URLBase + "AchievementProceedList", req, ret);
        }
    }

    /// <summary>
    /// Claims the reward of an achievement step; the answer is a ResponseReward (the item and its
    /// amount).
    /// </summary>
    public class ProtocolAchievementReward
    {
        public class Req
        {
            public int achievementCode;
        }

        public static void Request(Req req, Action<ResponseReward> ret)
        {
            // The answer is read into ResponseReward rather than into a Res of this protocol.
            RequestBase<Req, ResponseReward>(URLBase + "AchievementReward", req, ret);
        }
    }

    #endregion

    #region Requests

    /// <summary>
    /// Opens the game session of the signed-in player.
    /// </summary>
    public static void RequestSessionStart(string pid, string gameToken, string nickName, string region, string countryCode, string timeZone, Action<ProtocolSessionStart.Res> ret)
    {
        // All six values are copied into the Req unchanged.
        ProtocolSessionStart.Req info = new ProtocolSessionStart.Req();
        info.pid = pid;
        info.gameToken = gameToken;
        info.nickName = nickName;
        info.region = region;
        info.countryCode = countryCode;
        info.timeZone = timeZone;
        // The session the server opens is kept for the later requests, with the player's login
        // step (done, or the account still to be made).
        ProtocolSessionStart.Request(info, (res) =>
            {
                // Only resultCode 1 stores the session. A null or failed answer leaves the
                // previous SessionID and LoginStep as they were.
                if (res != null && res.resultCode == 1)
                {
                    // LoginStep and SessionID are both set before ret is called, so the caller's
                    // callback already sees them.
                    DummyDataManager.Instance.DefalutUserInfo.LoginStep = res.loginStep;
                    SessionID = res.sessionID;
                }
                // ret is called for null and failed answers too, and decides what a failure does.
                ret(res);
            });
    }

    public static void RequestMakeCharacter(int characterCode, Action<ProtocolMakeCharacter.Res> ret)
    {
        ProtocolMakeCharacter.Req info = new ProtocolMakeCharacter.Req();
        info.characterCode = characterCode;
        ProtocolMakeCharacter.Request(info, ret);
    }

    public static void RequestPlayerLoginAll(string certValue, string deviceOS, Action<ProtocolPlayerLoginAll.Res> ret)
    {
        ProtocolPlayerLoginAll.Req info = new ProtocolPlayerLoginAll.Req();
        info.certValue = certValue;
        info.deviceOS = deviceOS;
        ProtocolPlayerLoginAll.Request(info, (res) =>
            {
                // Any non-null answer is stored, whatever its resultCode. SetLoginData runs before
                // ret, so the callback sees the stored record.
                if (res != null)
                    DummyDataManager.Instance.SetLoginData(res);
                ret(res);
            });
    }

    public static void RequestEquipCharacter(int characterCode, Action<ProtocolEquipCharacter.Res> ret)
    {
        ProtocolEquipCharacter.Req info = new ProtocolEquipCharacter.Req();
        info.characterCode = characterCode;
        ProtocolEquipCharacter.Request(info, ret);
    }

    /// <summary>
    /// enableIndicator defaults to true, so existing callers pass only itemCode and ret.
    /// </summary>
    public static void RequestShopBuy(int itemCode, Action<ProtocolShopBuy.Res> ret, bool enableIndicator = true)
    {
        ProtocolShopBuy.Req info = new ProtocolShopBuy.Req();
        info.itemCode = itemCode;
        ProtocolShopBuy.Request(info, ret, enableIndicator);
    }

    public static void RequestShopSell(CItem item, int price, Action<ProtocolShopSell.Res> ret)
    {
        ProtocolShopSell.Req info = new ProtocolShopSell.Req();
        // A null item throws NullReferenceException at this line, before anything is sent.
        info.isn = item.ISN;
        info.price = price;
        ProtocolShopSell.Request(info, ret);
    }

    public static void RequestShopSellList(List<long> isnList, Action<ProtocolShopSellList.Res> ret)
    {
        ProtocolShopSellList.Req info = new ProtocolShopSellList.Req();
        info.isnList = isnList;
        ProtocolShopSellList.Request(info, ret);
    }

    public static void RequestEquipItem(long isn, int characterCode, Action<ProtocolEquipItem.Res> ret)
    {
        ProtocolEquipItem.Req info = new ProtocolEquipItem.Req();
        info.isn = isn;
        info.characterCode = characterCode;
        ProtocolEquipItem.Request(info, ret);
    }

    public static void RequestEquipItemAll(List<long> isnList, int characterCode, Action<ProtocolEquipItemAll.Res> ret)
    {
        ProtocolEquipItemAll.Req info = new ProtocolEquipItemAll.Req();
        info.isnList = isnList;
        info.characterCode = characterCode;
        ProtocolEquipItemAll.Request(info, ret);
    }

    public static void RequestUnequipItem(long isn, Action<ProtocolUnequipItem.Res> ret)
    {
        ProtocolUnequipItem.Req info = new ProtocolUnequipItem.Req();
        info.isn = isn;
        ProtocolUnequipItem.Request(info, ret);
    }

    public static void RequestMix(CItem baseItem, CItem materialItem, Action<ProtocolMix.Res> ret)
    {
        ProtocolMix.Req info = new ProtocolMix.Req();
        // The same holds here: a null baseItem or materialItem throws before the post.
        info.baseISN = baseItem.ISN;
        info.materialISN = materialItem.ISN;
        ProtocolMix.Request(info, ret);
    }

    public static void RequestTrainingcenter(int characterCode, int trainingIndex, Action<ProtocolTrainingcenter.Res> ret)
    {
        ProtocolTrainingcenter.Req info = new ProtocolTrainingcenter.Req();
        info.characterCode = characterCode;
        info.trainingIndex = trainingIndex;
        ProtocolTrainingcenter.Request(info, ret);
    }

    /// <summary>
    /// The package offers of the answer go to EventManager (and the lobby's period package button)
    /// before the caller's callback.
    /// </summary>
    public static void RequestReloadAll(Action<ProtocolReloadAll.Res> ret)
    {
        ProtocolReloadAll.Request(new ProtocolReloadAll.Req(), (res) =>
        {
            if (res != null)
            {
                // eventCRM is passed on exactly as parsed.
                EventManager.Instance.SetEventData(res.eventCRM);
                // The lobby button is refreshed only while MainButton.obj is not null. When it is
                // set, it must carry a UIMainButton component.
                if (UIManager.Instance.MainButton.obj != null)
                {
                    UIManager.Instance.MainButton.obj.GetComponent<UIMainButton>().UpdateEventPeriodBM();
                }
            }
            // ret runs after the event data and the button are updated, and it runs for a null
            // answer too.
            ret(res);
        });
    }

    public static void RequestReloadTotal(Action<ProtocolReloadTotal.Res> ret)
    {
        ProtocolReloadTotal.Request(new ProtocolReloadTotal.Req(), ret);
    }

    public static void RequestReloadMenu(Action<ProtocolReloadMenu.Res> ret)
    {
        ProtocolReloadMenu.Request(new ProtocolReloadMenu.Req(), ret);
    }

    public static void RequestReloadCrystal(Action<ProtocolReloadCrystal.Res> ret)
    {
        ProtocolReloadCrystal.Request(new ProtocolReloadCrystal.Req(), ret);
    }

    public static void RequestReloadGold(Action<ProtocolReloadGold.Res> ret)
    {
        ProtocolReloadGold.Request(new ProtocolReloadGold.Req(), ret);
    }

    public static void RequestReloadHeavenStone(Action<ProtocolReloadHeavenStone.Res> ret)
    {
        ProtocolReloadHeavenStone.Request(new ProtocolReloadHeavenStone.Req(), ret);
    }

    public static void RequestRechargeBattle1vs1(Action<ProtocolRechargeBattle1vs1.Res> ret)
    {
        ProtocolRechargeBattle1vs1.Request(new ProtocolRechargeBattle1vs1.Req(), ret);
    }

    public static void RequestRechargeBattle3vs3(Action<ProtocolRechargeBattle3vs3.Res> ret)
    {
        ProtocolRechargeBattle3vs3.Request(new ProtocolRechargeBattle3vs3.Req(), ret);
    }

    public static void RequestEnterQuest(int chapter, int stage, Action<ProtocolEnterQuest.Res> ret)
    {
        ProtocolEnterQuest.Req info = new ProtocolEnterQuest.Req();
        info.chapter = chapter;
        info.stage = stage;
        ProtocolEnterQuest.Request(info, ret);
    }

    public static void RequestClearQuest(bool cleared, int chapter, int stage, int useHpPotion, int clearTotalTime, GameEndResult inResult, Action<ProtocolClearQuest.Res> ret)
    {
        ProtocolClearQuest.Req info = new ProtocolClearQuest.Req();
        info.cleared = cleared;
        info.chapter = chapter;
        info.stage = stage;
        info.useHpPotion = useHpPotion;
        info.clearTotalTime = clearTotalTime;
        // The GameEndResult is cast to its int before the post. For example, Win goes out as 2.
        info.gameEndResult = (int)inResult;
        ProtocolClearQuest.Request(info, ret);
    }

    public static void RequestClearAdventure(long dungeonUniqueKey, int mainStage, int troubleSeq, bool cleared, int addExp, int addGold, int clearTotalTime, short starCount, int useHpPotion, GameEndResult inResult, Action<ProtocolClearAdventure.Res> ret)
    {
        // The ten arguments map one to one onto Req fields, and inResult becomes gameEndResult as
        // an int.
        ProtocolClearAdventure.Req info = new ProtocolClearAdventure.Req();
        info.dungeonUniqueKey = dungeonUniqueKey;
        info.mainStage = mainStage;
        info.troubleSeq = troubleSeq;
        info.cleared = cleared;
        info.addExp = addExp;
        info.addGold = addGold;
        info.clearTotalTime = clearTotalTime;
        info.starCount = starCount;
        info.useHpPotion = useHpPotion;
        info.gameEndResult = (int)inResult;
        ProtocolClearAdventure.Request(info, ret);
    }

    public static void RequestContinueAdventure(long dungeonUniqueKey, int crystalCount, Action<ProtocolContinueAdventure.Res> ret)
    {
        ProtocolContinueAdventure.Req info = new ProtocolContinueAdventure.Req();
        info.dungeonUniqueKey = dungeonUniqueKey;
        // The crystal count is put in the body, in contrast to the weekly revive, whose price
        // stays on the client.
        info.crystalCount = crystalCount;
        ProtocolContinueAdventure.Request(info, ret);
    }

    public static void RequestContinueWeeklyDungeon(string dungeonGuid, long dungeonUniqueKey, Action<ProtocolReviveWeeklyDungeon.Res> ret)
    {
        // The answer comes back as ProtocolReviveWeeklyDungeon.Res.
        ProtocolContinueWeeklyDungeon.Req info = new ProtocolContinueWeeklyDungeon.Req();
        info.dungeonGuid = dungeonGuid;
        info.dungeonUniqueKey = dungeonUniqueKey;
        ProtocolContinueWeeklyDungeon.Request(info, ret);
    }

    public static void RequestClearWeeklyMaxFloor(long dungeonUniqueKey, Action<ProtocolClearWeeklyDungeon.Res> ret)
    {
        ProtocolClearWeeklyMaxFloor.Req info = new ProtocolClearWeeklyMaxFloor.Req();
        info.dungeonUniqueKey = dungeonUniqueKey;
        ProtocolClearWeeklyMaxFloor.Request(info, ret);
    }

    public static void RequestBattleStart(int ticketType, int buffItem1, int buffItem2, int buffItem3, int buffItem4, int randomBuffItem, Action<ProtocolBattleStart.Res> ret)
    {
        // Buff slots 1 to 4 and the random buff code are copied unchanged.
        ProtocolBattleStart.Req info = new ProtocolBattleStart.Req();
        info.ticketType = ticketType;
        info.buffItemCode1 = buffItem1;
        info.buffItemCode2 = buffItem2;
        info.buffItemCode3 = buffItem3;
        info.buffItemCode4 = buffItem4;
        info.randomBuffItemCode = randomBuffItem;
        ProtocolBattleStart.Request(info, ret);
    }

    public static void RequestBattleEnd(long gsn, long matchUSN, int useHpPotion, int battleResult, int playTime, GameEndResult inResult, Action<ProtocolBattleEnd.Res> ret)
    {
        ProtocolBattleEnd.Req info = new ProtocolBattleEnd.Req();
        info.gsn = gsn;
        info.matchUSN = matchUSN;
        info.useHpPotion = useHpPotion;
        info.battleResult = battleResult;
        info.playTime = playTime;
        // battleResult stays the caller's int, while inResult is cast. For example, Exit goes out
        // as 4.
        info.gameEndResult = (int)inResult;
        ProtocolBattleEnd.Request(info, ret);
    }

    public static void RequestBossRaidList(Action<ProtocolBossRaidList.Res> ret)
    {
        ProtocolBossRaidList.Request(new ProtocolBossRaidList.Req(), ret);
    }

    public static void RequestBossRaidVolunteer(Action<ProtocolBossRaidVolunteer.Res> ret)
    {
        ProtocolBossRaidVolunteer.Request(new ProtocolBossRaidVolunteer.Req(), ret);
    }

    public static void RequestBossRaidTutorialVolunteer(Action<ProtocolBossRaidVolunteer.Res> ret)
    {
        ProtocolBossRaidTutorialVolunteer.Request(new ProtocolBossRaidTutorialVolunteer.Req(), ret);
    }

    public static void RequestBossRaidEnter(long gsn, long helperUSN1, int helperRecommend1, long helperUSN2, int helperRecommend2, long helperUSN3, int helperRecommend3, long helperUSN4, int helperRecommend4, int buffItem1, int buffItem2, int buffItem3, int buffItem4, Action<ProtocolBossRaidEnter.Res> ret)
    {
        // Each helperUSNn is paired with helperRecommendn in the same slot, and slot order follows
        // the argument order.
        ProtocolBossRaidEnter.Req info = new ProtocolBossRaidEnter.Req();
        info.gsn = gsn;
        info.helperUSN1 = helperUSN1;
        info.helperRecommend1 = helperRecommend1;
        info.helperUSN2 = helperUSN2;
        info.helperRecommend2 = helperRecommend2;
        info.helperUSN3 = helperUSN3;
        info.helperRecommend3 = helperRecommend3;
        info.helperUSN4 = helperUSN4;
        info.helperRecommend4 = helperRecommend4;
        info.buffItemCode1 = buffItem1;
        info.buffItemCode2 = buffItem2;
        info.buffItemCode3 = buffItem3;
        info.buffItemCode4 = buffItem4;
        ProtocolBossRaidEnter.Request(info, ret);
    }

    public static void RequestBossRaidClear(long gsn, bool cleared, int clearTotalTime, int useHpPotion, GameEndResult inResult, Action<ProtocolBossRaidClear.Res> ret)
    {
        ProtocolBossRaidClear.Req info = new ProtocolBossRaidClear.Req();
        info.gsn = gsn;
        info.cleared = cleared;
        info.clearTotalTime = clearTotalTime;
        info.useHpPotion = useHpPotion;
        // The end result is sent as its int. For example, Success goes out as 0.
        info.gameEndResult = (int)inResult;
        ProtocolBossRaidClear.Request(info, ret);
    }

    public static void RequestBuddyList(Action<ProtocolBuddyList.Res> ret)
    {
        ProtocolBuddyList.Request(new ProtocolBuddyList.Req(), ret);
    }

    public static void RequestBuddyRequest(long usn, Action<ProtocolBuddyRequest.Res> ret)
    {
        ProtocolBuddyRequest.Req info = new ProtocolBuddyRequest.Req();
        info.usn = usn;
        ProtocolBuddyRequest.Request(info, ret);
    }

    public static void RequestBuddyRemove(long usn, Action<ProtocolBuddyRemove.Res> ret)
    {
        ProtocolBuddyRemove.Req info = new ProtocolBuddyRemove.Req();
        info.usn = usn;
        ProtocolBuddyRemove.Request(info, ret);
    }

    public static void RequestBuddyVisit(long usn, Action<ProtocolBuddyVisit.Res> ret)
    {
        ProtocolBuddyVisit.Req info = new ProtocolBuddyVisit.Req();
        info.usn = usn;
        ProtocolBuddyVisit.Request(info, ret);
    }

    public static void RequestGiveFriendShipAll(List<long> usnList, Action<ProtocolGiveFriendShipAll.Res> ret)
    {
        ProtocolGiveFriendShipAll.Req info = new ProtocolGiveFriendShipAll.Req();
        info.usnList = usnList;
        ProtocolGiveFriendShipAll.Request(info, ret);
    }

    public static void RequestSendBuddyPointAll(List<long> usnList, Action<ProtocolSendBuddyPointAll.Res> ret)
    {
        ProtocolSendBuddyPointAll.Req info = new ProtocolSendBuddyPointAll.Req();
        info.usnList = usnList;
        ProtocolSendBuddyPointAll.Request(info, ret);
    }

    /// <summary>
    /// Asks for the reward of a rank. The reward goes to the post box, so a success only refreshes
    /// the post icon.
    /// </summary>
    public static void RequestRankReward(string rankMode, long rank)
    {
        // There is no callback parameter, so the caller never sees the answer. A null or failed
        // answer does nothing at all.
        ProtocolRankReward.Req info = new ProtocolRankReward.Req();
        info.rankMode = rankMode;
        info.rank = rank;
        ProtocolRankReward.Request(info, (res) =>
            {
                // UITopBar.Instance must exist when an answer with resultCode 1 arrives.
                if (res != null && res.resultCode == 1)
                    UITopBar.Instance.CheckPostNewIcon();
            });
    }

    public static void RequestCheckUserTutorialProgress(int checkType, int param1, int param2, int param3, Action<ProtocolCheckUserTutorialProgress.Res> ret)
    {
        ProtocolCheckUserTutorialProgress.Req info = new ProtocolCheckUserTutorialProgress.Req();
        info.checkType = checkType;
        info.param1 = param1;
        info.param2 = param2;
        info.param3 = param3;
        ProtocolCheckUserTutorialProgress.Request(info, ret);
    }

    public static void RequestAchievementProceedList(int viewType, Action<ProtocolAchievementProceedList.Res> ret)
    {
        ProtocolAchievementProceedList.Req info = new ProtocolAchievementProceedList.Req();
        info.viewType = viewType;
        ProtocolAchievementProceedList.Request(info, ret);
    }

    public static void RequestAchievementReward(int achievementCode, Action<ResponseReward> ret)
    {
        ProtocolAchievementReward.Req info = new ProtocolAchievementReward.Req();
        info.achievementCode = achievementCode;
        // The reward answer is passed to ret without any handling here.
        ProtocolAchievementReward.Request(info, ret);
    }

    public static void RequestCurrentRequestConsentList(Action<ProtocolGuild_RequestConsentList.Res> ret)
    {
        // This posts the empty Req of ProtocolGuild_RequestConsentList and passes its answer
        // through.
        ProtocolGuild_RequestConsentList.Request(new ProtocolGuild_RequestConsentList.Req(), ret);
    }

    public static void RequestConsentDelete(long guildSN, Action<ProtocolGuild_ConsentDelete.Res> ret)
    {
        ProtocolGuild_ConsentDelete.Req info = new ProtocolGuild_ConsentDelete.Req();
        // guildSN is sent alone, and the answer holds only resultCode.
        info.guildSN = guildSN;
        ProtocolGuild_ConsentDelete.Request(info, ret);
    }

    #endregion
}
