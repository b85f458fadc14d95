/// <summary>
/// Assigns a fixed int value to each named result code, in one flat enum whose members are grouped
/// by sign and range. Success-style names sit at small positive values and billing names at 600 to
/// 619. Most failures are negative, gathered in blocks of a hundred or a thousand under headers
/// whose first member usually ends in 00 or 01 and acts as that block's general error. The CLIENT_
/// members sit far below everything else. Several names share one value, so a number read back can
/// map to more than one name, and no member is zero.
/// </summary>
public enum GameServerErrorCode
{
	/// <summary>
	/// The three CLIENT_ values start at -1000000 and count down. Every other member lies between
	/// -202404 and 16106, so these can never be confused with a code from the server-side blocks
	/// below.
	/// </summary>
	CLIENT_RESTART				= -1000000,
	CLIENT_SHUTDOWN				= -1000001,
	CLIENT_RE_REQUEST			= -1000002,

	/// <summary>
	/// No member has the value 0, so default(GameServerErrorCode) or an uninitialised field holds a
	/// number with no name here, and Enum.IsDefined returns false for it.
	/// </summary>
	OK							= 1,
	/// <summary>
	/// The OK_ variants run from 2 to 13 and are positive like OK itself. A comparison against OK
	/// alone treats them as different results. A test for a positive value groups them with OK, but
	/// also with the billing codes, 8000 and 16106 below.
	/// </summary>
	OK_UNSUCCESS				= 2,
	OK_UNSUCCESS_3				= 3,
	OK_ITEM_SEND_POST			= 4,
	OK_UNSUCCESS_5				= 5,
	OK_BATTLE_NORMAL_BREAK_TIME = 6,
	OK_BATTLE_NORMAL_LEAGUE_UPGRADE = 7,
	OK_BATTLE_GUILD_BREAK_TIME	= 8,
	OK_BOSS_RAID_BREAK_TIME		= 9,
	OK_BATTLE_NORMAL_END_SEASON_CHANGE = 10,
	OK_BATTLE_GUILD_END_SEASON_CHANGE = 11,
	OK_BOSS_RAID_END_SEASON_CHANGE = 12,
	OK_WEEK_REWARD_BREAK_TIME	= 13,

	// -------------------- billing

	BILLING						= 600,
	/// <summary>
	/// The billing block is positive, 600 to 619, unlike the negative failure blocks, so sign alone
	/// does not separate these from the OK family above.
	/// </summary>
	BILLING_SERVER_PARAMETER	= 601,
	BILLING_SERVER_INITIALIZE_FAILED = 602,
	BILLING_SERVER_DATABASE		= 603,
	BILLING_SERVER_NOTVALID		= 604,
	BILLING_SERVER_VERIFICATION	= 605,
	BILLING_SERVER_ENCRYPT		= 606,
	BILLING_SERVER_ENCRYPT_PARAMETER = 607,
	BILLING_SERVER_VERIFICATION_TRANSACTIONS_EMPTY = 608,
	BILLING_DB_SERVER			= 609,
	BILLING_BUY_CANCEL			= 610,

	/// <summary>
	/// The BILLING_CONSUME names form a sub-range from 611 to 619. They follow the BILLING_SERVER
	/// names at 601 to 608 and the two codes at 609 and 610.
	/// </summary>
	BILLING_CONSUME				= 611,
	BILLING_CONSUME_INIT		= 612,
	BILLING_CONSUME_PARAMETER	= 613,
	BILLING_CONSUME_ENCRYPT_PARAMETER = 614,
	BILLING_CONSUME_GOOGLE_VERIFIED = 615,
	BILLING_CONSUME_WRONG_STORE_TYPE = 616,
	BILLING_CONSUME_TID_NOT_EXISTS = 617,	
	BILLING_CONSUME_PURCHASE	= 618,
	BILLING_CONSUME_RESULT_DB	= 619,
	/// <summary>
	/// BILLING_CONSUME_RESULT reuses 619 from the line above. C# accepts this, but a switch cannot
	/// carry case labels for both names. ToString on the value 619 returns only one of them, with
	/// no guarantee which.
	/// </summary>
	BILLING_CONSUME_RESULT		= 619,

	// -------------------- common --------------------

	SESSION_NOTMATCHED			= 8000,

	/// <summary>
	/// SESSION_NOTMATCHED above is positive 8000, the same magnitude as
	/// REWARD_GAME_ONEMORE_SP_ERROR at -8000, so only the sign separates the two. The common block
	/// uses the tens digit as a sub-group: -3x for empty results, -4x for ranking, -5x and -6x for
	/// content and login checks, -7x for reward amounts and -9x for exceptions.
	/// </summary>
	COMMON_EMPTY_MAEPPR			= -30,
	COMMON_EMPTY_DB				= -31,
	COMMON_EMPTY_RS				= -32,
	COMMON_EMPTY_RANKING		= -33,
	COMMON_EMPTY_DB_USER_POINT	= -34,

	COMMON_ERROR_RANKING_JSON	= -40,
	COMMON_RANKING_EXCEPTION	= -42,

	COMMON_CONTENT_ERROR		= -50,
	COMMON_CONTENT_NON_ITEM_TYPE = -51,
	COMMON_CONTENT_NON_MODE_TYPE = -52,

	COMMON_CONTENT_INVALID_BUY_ITEM = -54,
    COMMON_CONTENT_FAILED_BUY_ITEM = -55,
    /// <summary>
    /// This name shares -55 with COMMON_CONTENT_FAILED_BUY_ITEM, so a value of -55 cannot say which
    /// of the two purchases failed.
    /// </summary>
    COMMON_CONTENT_FAILED_BUY_PACAKAGE_ITEM = -55,
    COMMON_CONTENT_DUPLICATION_LOGIN = -62,
	/// <summary>
	/// The -70 to -73 order of exp, gold, total time and score is repeated at -200155 to -200158
	/// and again at -200601 to -200604 further down.
	/// </summary>
	COMMON_CONTENT_ACQUIRE_EXP = -70,
	COMMON_CONTENT_ACQUIRE_GOLD = -71,
	COMMON_CONTENT_CLEAR_TOTAL_TIME = -72,
	COMMON_CONTENT_ACQUIRE_SCORE = -73,
	COMMON_CONTENT_ITEM_REWARD_TYPE = -74,

	COMMON_EXCEPTION			= -90,
	COMMON_NOT_HANDLING_EXCEPTION= -91,
	COMMON_RANKING_S_RESULT		= -97,
	COMMON_DB_EXCEPTION			= -98,

	// -------------------- account --------------------

	NOTFOUND_ACCOUNT			= -101,
	/// <summary>
	/// The account, nickname and user groups fill -101 to -141, between the common block and the
	/// first header block at -1000.
	/// </summary>
	FAIL_UPDATE_ACCOUNT			= -102,
	PROCESS_DRWALREQ			= -103,

	// -------------------- nickname --------------------

	EXIST_NICKNAME				= -110,
	FAIL_UPDATE_NICKNAME		= -111,
	INVALID_STR_NICKNAME		= -118,

	// -------------------- user --------------------

	EXIST_GAME_USER				= -120,
	MAKE_GAME_USER				= -121,

	INVALID_ACCOUNT_USER		= -129,
	INVALID_FLOW_MACK_NICKNAME	= -130,
	
	UPDATE_KAKAO_URL_NOTHING_USER = -140,
	UPDATE_KAKAO_URL_FAILED		= -141,


//===========================================================
// ####### SP 에러 코드
//===========================================================	
	// -------------------- accept_buddy --------------------

	ACCEPT_BUDDY_SP_ERROR		= -1000,
	/// <summary>
	/// From here each header's block begins on a round number such as -1000, -1100 or -1200. Its
	/// first member is the general error, and the following ones count down by one. Blocks are not
	/// always contiguous, and some members listed under a header take values from other ranges.
	/// </summary>
	ACCEPT_BUDDY_OVER_LIMIT		= -1001,
	FAIL_ACCEPT_BUDDY			= -1002,
	
	// -------------------- accmulate_achievement --------------------

	ACCMULATE_ACHIEVEMENT_SP_ERROR = -1100,
	NOTFOUND_ACHIEVEMENT		= -1101,
	NOTEXIST_EQUIP_CHARACTER	= -1102,
	LOW_PROCESS_ACHIEVEMENT_LEVEL = -1103,
	FAIL_ACCMULATE_ACHIEVEMENT	= -1104,

	// -------------------- add_buddy --------------------

	ADD_BUDDY_SP_ERROR			= -1200,
	EMPTY_REQ_ADD_BUDDY			= -1201,
	OVER_LIMIT_ADD_BUDDY		= -1202,
	FAIL_ADD_BUDDY				= -1203,

	// -------------------- add_buddy_kakao_friend --------------------

	ADD_KAKAO_BUDDY_SP_ERROR	= -1300,
	NOT_ADD_SELF_BUDDY			= -1301,
	NOT_REMOVE_OR_ACCEPT_WAIT	= -1302,
	FAIL_ADD_KAKAO_BUDDY		= -1303,

	// -------------------- billing_add --------------------

	BILLING_NOTFOUND_GIVE_ITEM	= -1400,
	/// <summary>
	/// The billing_add block has no separate general error: -1400 itself is a named case and -1401
	/// follows.
	/// </summary>
	FAIL_BILLING_ADD			= -1401,

	// -------------------- create_user --------------------
	CREATE_USER_SP_ERROR		= -2000,
	OVERLAP_REQ_SINGUP_EXIST_GAMER	= -2001,
	OVERLAP_REQ_SINGUO_EXIST_NICKNAME = -2002,
	FAIL_MAKE_GAMER_INFOMATION	= -2003,

	/// <summary>
	/// The create_user block jumps from -2003 to a second group at -2050, leaving -2004 to -2049
	/// unused.
	/// </summary>
	OVER_SELECT_CHAR_IDX		= -2050,
	INVALID_FLOW_MAKE_GAMER		= -2051,

	INVALID_ACCOUNT_INFOMATION	= -2052,

	OVER_SELECT_WEAPON_TYPE		= -2053,

	INVALID_CLIENT_APK			= -2054,

	// -------------------- end_battle --------------------

	END_BATTLE_SP_ERROR			= -2100,
	FAIL_UPDATE_BATTLE_RESULT	= -2101,
	FAIL_UPDATE_BATTLE_DONE		= -2102,
	INVALID_END_BATTLE_LOG_TYPE	= -2103,
	FAIL_GET_BATTLE_INFO		= -2104,
	NOT_SEARCH_BATTLE_GAMER		= -2105,
	
	// -------------------- end_boss_raid --------------------

	END_BOSS_RAID_SP_ERROR		= -2200,
	FAIL_UPDATE_BOSS_RAID_RESULT= -2201,
	FAIL_UPDATE_BOSS_RAID_DONE	= -2202,

	FAIL_BOSS_RAID_CHAR_EXP_ACCMULATE = -2203,

	INVALID_END_BOSS_RAID_LOG_TYPE = -2204,
	
	// -------------------- END GAME_MODE --------------------

	END_GAME_SP_ERROR			= -2300,
	FAIL_UPDATE_END_GAME_RESULT = -2301,
	FAIL_UPDATE_END_GAME_DONE	= -2302,

	FAIL_END_GAME_CHAR_EXP_ACCMULATE = -2303,

	INVALID_END_END_GAME_LOG_TYPE = -2304,

	// -------------------- enhance_item --------------------

	ENHANCE_ITEM_SP_ERROR		= -2400,
	INVALID_ENHNACE_TYPE		= -2401,
	NOT_SEARCH_ENHANCE_ITME		= -2402,
	NOT_SEARCH_ENHANCE_MATERIAL	= -2403,
	NOT_SEARCH_ENHANCE_CHANCE	= -2404,
	NOT_SEARCH_ENHANCE_LEVEL	= -2405,
	FAIL_REMOVE_MATERIAL_ITEM	= -2406,
	FAIL_UPDATE_ENHANCE_QUERY	= -2407,
	FAIL_OVER_LIMIT_ENHANCE		= -2408,
	NOT_MATCHED_MAINITEM_TO_METERIAL = -2409,
	FAIL_UPDATE_ENHANCE_POINT	= -2410,

	// -------------------- equip_character --------------------

	EQUIP_CHARACTER_SP_ERROR	= -2500,
	FAIL_EQUIP_CHARACTER		= -2501,
	FAIL_MAIN_CHARACTER_CHANGE	= -2502,

	// -------------------- equip_item --------------------

	EQUIP_ITEM_SP_ERROR			= -2600,
	NOT_SEARCH_CHARACTER		= -2601,
	FAIL_EQUIP_ITEM				= -2602,
	NOT_SEARCH_AMOR_INFO		= -2603,
	NOT_SEARCH_CHARACTER_INFO	= -2604,
	FAIL_AMOR_TO_ONLY_EQUIP		= -2605,
	
	/// <summary>
	/// These two take values from the -1024xx range rather than the -2600 block they are listed in,
	/// so a check for -2600 to -2699 does not include them.
	/// </summary>
	FAIL_ITEM_LEVEL_ERROR		= -102406,
	FAIL_ITEM_EQUIP_CHARACTER_ERROR = -102407,

	// -------------------- boss_raid_get_game_info --------------------

	BOSS_RAID_NOT_SEARCH_USER_INFO	= -3800,
	/// <summary>
	/// The boss raid and game info blocks share one layout. -3800 and -4700 are each followed by 01
	/// and 02 suffixes, with matching names in the same order.
	/// </summary>
	BOSS_RAID_NOT_PLAYING_USER		= -3801,
	BOSS_RAID_NOT_SEARCH_PLAY_DATA	= -3802,

	// -------------------- get_game_info --------------------

	GAMEINFO_NOT_SEARCH_USER_INFO	= -4700,
	GAMEINFO_NOT_PLAYING_USER		= -4701,
	GAMEINFO_NOT_SEARCH_PLAY_DATA	= -4702,
	
	// -------------------- equip_character_level --------------------

	EQUIP_CHARACTER_LEVEL_SP_ERROR	= -5700,
	EQUIP_CHARACTER_LEVEL_NON_USER	= -5701,
	EQUIP_CHARACTER_LEVEL_INFO		= -5702,

	// -------------------- give_item --------------------

	GIVE_ITEM_SP_ERROR				= -5900,

	// -------------------- login_user --------------------

	LOGIN_USER_SP_ERROR				= -6000,
	LOGIN_USER_NON_USER				= -6001,

	/// <summary>
	/// From -6002 to -6008 each value belongs to one resource name: recharging life, cash, date, HP
	/// potion, and the 1vs1, 3vs3 and boss raid lives.
	/// </summary>
	LOGIN_USER_RECHARGING_TIME_LIFE	= -6002,
	LOGIN_USER_USER_CASH			= -6003,
	LOGIN_USER_USER_DATE			= -6004,
	LOGIN_USER_HP_POTION			= -6005,
	LOGIN_USER_BATTLE_LIFE_1VS1		= -6006,
	LOGIN_USER_BATTLE_LIFE_3VS3		= -6007,
	LOGIN_USER_BOSS_RAID_LIFE		= -6008,

	// -------------------- mix_item --------------------

	MIX_ITEM_SP_ERROR				= -6300,
	MIX_ITEM_LOG_TYPE				= -6301,
	MIX_ITEM_MAIN_ITEM				= -6302,
	MIX_ITEM_SUB_ITEM				= -6303,
	MIX_ITEM_TYPE					= -6304,
	MIX_ITEM_LEVEL					= -6305,
	MIX_ITEM_INFO					= -6306,
	MIX_ITEM_DEL_SUB				= -6307,
	MIX_ITEM_DEL_MAIN				= -6308,
	MIX_ITEM_EQUIP					= -6309,
	/// <summary>
	/// MIX_ITEM_MATCH_CHARACATER takes -200802, outside its -6300 block. It shares that value with
	/// CONTENTS_MIX_ITEM_TYPE_ERROR and CONTENTS_MIX_ITEM_EQUIP_LV_ERROR further down, so that
	/// number maps to three names.
	/// </summary>
	MIX_ITEM_MATCH_CHARACATER		= -200802,
	
	// -------------------- recharging_time_battle_life_1vs1 --------------------

	RECHARGING_TIME_BATTLE_LIFE_1VS1_SP_ERROR = -6600,
	/// <summary>
	/// The five recharging headers from -6600 to -7000 each hold two members: the general error at
	/// xx00 and a _TIME code at xx01.
	/// </summary>
	RECHARGING_TIME_BATTLE_LIFE_1VS1_TIME = -6601,

	// -------------------- recharging_time_battle_life_3vs3 --------------------

	RECHARGING_TIME_BATTLE_LIFE_3VS3_SP_ERROR = -6700,
	RECHARGING_TIME_BATTLE_LIFE_3VS3_TIME = -6701,

	// -------------------- recharging_time_bossraid_life --------------------

	RECHARGING_TIME_BOSSRAID_LIFE_SP_ERROR = -6800,
	RECHARGING_TIME_BOSSRAID_LIFE_TIME = -6801,

	// -------------------- recharging_time_hp_potion --------------------

	RECHARGING_TIME_HP_POTION_SP_ERROR = -6900,
	RECHARGING_TIME_HP_POTION_TIME = -6901,
	
	// -------------------- recharging_time_life --------------------

	RECHARGING_TIME_LIFE_SP_ERROR		= -7000,
	RECHARGING_TIME_LIFE_TIME			= -7001,

	// -------------------- remove_buddy --------------------

	REMOVE_BUDDY_SP_ERROR				= -7200,
	REMOVE_BUDDY_DEL_COUNT				= -7201,
	REMOVE_BUDDY_DEL_OVER				= -7202,
	REMOVE_BUDDY_DEL_USER				= -7203,
	REMOVE_BUDDY_DEL_DAY				= -7204,
	REMOVE_BUDDY_LOG_TYPE				= -7205,

	// -------------------- remove_buddy_kakao_friend --------------------

	REMOVE_KAKAO_BUDDY_SP_ERROR			= -7300,
	REMOVE_KAKAO_BUDDY_DEL_USER			= -7301,
	REMOVE_KAKAO_BUDDY_LOG_TYPE			= -7302,

	// -------------------- request_buddy --------------------

	REQUEST_BUDDY_SP_ERROR				= -7400,
	REQUEST_BUDDY_NON_USER				= -7401,
	REQUEST_BUDDY_WAIT_OVER				= -7402,
	REQUEST_BUDDY_ERROR					= -7403,
	REQUEST_BUDDY_SAME_USN				= -7404,
	/// <summary>
	/// ITEM_MIX_CONDITION_ERROR sits at -7405 inside the request_buddy block, next in sequence
	/// after REQUEST_BUDDY_SAME_USN.
	/// </summary>
	ITEM_MIX_CONDITION_ERROR			= -7405,

	// -------------------- resell_item --------------------

	RESELL_ITEM_SP_ERROR				= -7500,
	RESELL_ITEM_NON_ITEM				= -7501,
	RESELL_ITEM_EQUIP					= -7502,
	RESELL_ITEM_ONE_WEAPON				= -7503,
	RESELL_ITEM_LOAD_INFO				= -7504,
	RESELL_ITEM_FORBID					= -7505,
	RESELL_ITEM_DELETE					= -7506,

	// -------------------- reward_achievement --------------------

	REWARD_ACHIEVEMENT_SP_ERROR			= -7600,
	REWARD_ACHIEVEMENT_LOAD_INFO		= -7601,
	REWARD_ACHIEVEMENT_LOAD_TYPE		= -7602,
	REWARD_ACHIEVEMENT_UPDATE			= -7603,
	REWARD_ACHIEVEMENT_LOAD_ITME		= -7604,

	// -------------------- reward_boss_raid --------------------

	REWARD_BOSS_RAID_SP_ERROR			= -7700,
	/// <summary>
	/// The boss raid, boss raid one more, game and game one more reward blocks, at -7700, -7800,
	/// -7900 and -8000, share one suffix layout: 01 update, 02 state update, 03 find item, 04 type.
	/// </summary>
	REWARD_BOSS_RAID_UPDATE				= -7701,
	REWARD_BOSS_RAID_STATE_UPDATE		= -7702,
	REWARD_BOSS_RAID_FIND_ITEM			= -7703,
	REWARD_BOSS_RAID_TYPE				= -7704,
	
	// -------------------- reward_boss_raid_one_more --------------------

	REWARD_BOSS_RAID_ONE_MORE_SP_ERROR		= -7800,
	REWARD_BOSS_RAID_ONE_MORE_UPDATE		= -7801,
	REWARD_BOSS_RAID_ONE_MORE_STATE_UPDATE	= -7802,
	REWARD_BOSS_RAID_ONE_MORE_FIND_ITEM		= -7803,
	REWARD_BOSS_RAID_ONE_MORE_TYPE			= -7804,
	
	// -------------------- reward_game --------------------

	REWARD_GAME_SP_ERROR			= -7900,
	REWARD_GAME_UPDATE				= -7901,
	REWARD_GAME_STATE_UPDATE		= -7902,
	REWARD_GAME_FIND_ITEM			= -7903,
	REWARD_GAME_TYPE				= -7904,
	
	// -------------------- reward_game_onemore --------------------

	REWARD_GAME_ONEMORE_SP_ERROR		= -8000,
	REWARD_GAME_ONEMORE_UPDATE			= -8001,
	REWARD_GAME_ONEMORE_STATE_UPDATE	= -8002,
	REWARD_GAME_ONEMORE_FIND_ITEM		= -8003,
	REWARD_GAME_ONEMORE_TYPE			= -8004,

	// -------------------- reward_quest --------------------

	REWARD_QUEST_SP_ERROR				= -8100,
	REWARD_QUEST_LOAD_INFO				= -8101,
	REWARD_QUEST_MISSION_TYPE			= -8102,
	REWARD_QUEST_REWARD					= -8103,
	REWARD_QUEST_REWARD_LOAD_INFO		= -8104,

	// -------------------- rollback_buddy --------------------

	ROLLBACK_BUDDY_SP_ERROR				= -8200,
	ROLLBACK_BUDDY_UPDATE				= -8201,
	
	// -------------------- send_buddy_post --------------------

	SEND_BUDDY_POST_SP_ERROR			= -8300,
	/// <summary>
	/// The send_buddy_post block skips -8301 and continues at -8302.
	/// </summary>
	SEND_BUDDY_POST_SET					= -8302,
	SEND_BUDDY_POST_RELOAD_TIME			= -8303,
	
	// -------------------- send_post --------------------

	SEND_POST_SP_ERROR					= -8400,
	
	// -------------------- start_battle_1vs1 --------------------

	START_BATTLE_1VS1_SP_ERROR			= -8500,
	START_BATTLE_1VS1_START				= -8501,
	START_BATTLE_1VS1_USER_INFO_UPDATE	= -8502,
	START_BATTLE_1VS1_LOG_TYPE			= -8503,
	
	// -------------------- start_battle_3vs3 --------------------

	START_BATTLE_3VS3_SP_ERROR			= -8600,
	START_BATTLE_3VS3_START				= -8601,
	START_BATTLE_3VS3_USER_INFO_UPDATE	= -8602,
	START_BATTLE_3VS3_LOG_TYPE			= -8603,
	/// <summary>
	/// Bot codes come in pairs, a summon code followed by a reload time code. Bot N's pair is
	/// therefore -8602 - 2N and -8603 - 2N; for bot 2 that gives -8606 and -8607.
	/// </summary>
	START_BATTLE_3VS3_SUMMON_BOT1		= -8604,
	START_BATTLE_3VS3_RELOAD_TIME_BOT1	= -8605,
	START_BATTLE_3VS3_SUMMON_BOT2		= -8606,
	START_BATTLE_3VS3_RELOAD_TIME_BOT2	= -8607,
	
	// -------------------- start_bossraid --------------------

	START_BOSSRAID_SP_ERROR				= -8700,
	START_BOSSRAID_START				= -8701,
	START_BOSSRAID_USER_INFO_UPDATE		= -8702,
	START_BOSSRAID_LOG_TYPE				= -8703,
	/// <summary>
	/// The boss raid start block extends the same pairing to four bots: bot N summons at -8702 - 2N
	/// and reloads at -8703 - 2N. Bot 4 thus gives -8710 and -8711, and the ticket code follows at
	/// -8712.
	/// </summary>
	START_BOSSRAID_SUMMON_BOT1			= -8704,
	START_BOSSRAID_RELOAD_TIME_BOT1		= -8705,
	START_BOSSRAID_SUMMON_BOT2			= -8706,
	START_BOSSRAID_RELOAD_TIME_BOT2		= -8707,
	START_BOSSRAID_SUMMON_BOT3			= -8708,
	START_BOSSRAID_RELOAD_TIME_BOT3		= -8709,
	START_BOSSRAID_SUMMON_BOT4			= -8710,
	START_BOSSRAID_RELOAD_TIME_BOT4		= -8711,
	START_BOSSRAID_TICKET				= -8712,
	
	// -------------------- start_game --------------------

	START_GAME_SP_ERROR					= -8800,
	START_GAME_START					= -8801,
	START_GAME_USER_INFO_UPDATE			= -8802,
	START_GAME_LOG_TYPE					= -8803,
	START_GAME_SUMMON					= -8804,
	START_GAME_RELOAD_TIME				= -8805,
	START_GAME_STAGE_INFO				= -8806,
	START_GAME_STAGE_ERROR				= -8807,
	
	// -------------------- training_character --------------------

	TRAINING_CHARACTER_SP_ERROR			= -8900,
	TRAINING_CHARACTER_RS_DATE			= -8901,
	TRAINING_CHARACTER_MONEY			= -8902,
	TRAINING_CHARACTER_LEVEL_UP			= -8903,

	// -------------------- unequip_character --------------------

	UNEQUIP_CHARACTER_SP_ERROR			= -9000,
	UNEQUIP_CHARACTER_FAIL_UPDATE		= -9001,

	// -------------------- unequip_item --------------------

	UNEQUIP_ITEM_SP_ERROR				= -9100,
	UNEQUIP_ITEM_FAIL_UPDATE			= -9101,

	/// <summary>
	/// INVEN_FULL at -9302 has no header of its own. It lies between the -9100 block and
	/// CONSUME_ITEM_SP_ERROR at -10000.
	/// </summary>
	INVEN_FULL							= -9302,

	CONSUME_ITEM_SP_ERROR				= -10000,


	// -------------------- sp_reward_check_battle_normal --------------------

	SP_REWARD_CHECK_BATTLE_NORMAL_ERROR			= -15000,
	SP_REWARD_CHECK_BATTLE__NORMAL_NOT_FIND_INFO= -15001,

	// -------------------- MONEY_LIFE --------------------

	MONEY_LIFE_SP_ERROR			= -100001,
	/// <summary>
	/// The MONEY_ blocks each take one hundred from -100001 downward, one per currency. The meaning
	/// of suffixes 02 to 04 differs in this first block: for life, 02 is a shortfall, 03 an excess
	/// and 04 a failed update. A suffix therefore cannot be read without knowing its block.
	/// </summary>
	MONEY_LIFE_DEDUCT_LACK		= -100002,
	MONEY_LIFE_EXCEED_LIMIT		= -100003,
	MONEY_LIFE_FAIL_UPDATE		= -100004,
	/// <summary>
	/// -100099 breaks the 01 to 04 run of the life block and sits at the far end of its hundred.
	/// </summary>
	MONEY_LIFE_FAIL_LOG_UPDATE_LIFE = -100099,

	// -------------------- MONEY_GOLD --------------------

	MONEY_GOLD_ERROR			= -100101,	
	/// <summary>
	/// From gold through boss raid life the order is 01 general, 02 failed update, 03 shortfall, 04
	/// over limit or max. Only the life block above uses a different order.
	/// </summary>
	MONEY_GOLD_FAIL_UPDATE		= -100102,
	MONEY_GOLD_DEDUCT_LACK		= -100103,
	MONEY_GOLD_EXCEED_LIMIT		= -100104,

	// -------------------- MONEY_HEAVEN_STONE --------------------

	MONEY_HEAVEN_STONE_SP_ERROR = -100201,
	MONEY_HEAVEN_STONE_FAIL_UPDATE = -100202,
	MONEY_HEAVEN_STONE_DEDUCT_LACK = -100203,
	MONEY_HEAVEN_STONE_EXCEED_LIMIT = -100204,
	
	// -------------------- MONEY_HP_POTION --------------------

	MONEY_HP_POTION_SP_ERROR = -100301,
	MONEY_HP_POTION_FAIL_UPDATE = -100302,
	MONEY_HP_POTION_DEDUCT_LACK = -100303,
	MONEY_HP_POTION_OVER_MAX = -100304,
	
	// -------------------- MONEY_BATTLE_LIFE_1VS1 --------------------

	MONEY_BATTLE_LIFE_1VS1_SP_ERROR = -100401,
	MONEY_BATTLE_LIFE_1VS1_FAIL_UPDATE = -100402,
	MONEY_BATTLE_LIFE_1VS1_DEDUCT_LACK	= -100403,
	MONEY_BATTLE_LIFE1VS1_1VS1_OVER_MAX	= -100404,
	
	// -------------------- MONEY_BATTLE_LIFE_3VS3 --------------------

	MONEY_BATTLE_LIFE_3VS3_SP_ERROR		= -100501,
	MONEY_BATTLE_LIFE_3VS3_FAIL_UPDATE	= -100502,
	MONEY_BATTLE_LIFE_3VS3_DEDUCT_LACK	= -100503,
	MONEY_BATTLE_LIFE1VS1_3VS3_OVER_MAX	= -100504,

	// -------------------- MONEY_BOSS_RAID_LIFE --------------------

	MONEY_BOSS_RAID_LIFE_SP_ERROR		= -100601,
	MONEY_BOSS_RAID_LIFE_FAIL_UPDATE	= -100602,
	MONEY_BOSS_RAID_LIFE_DEDUCT_LACK	= -100603,
	MONEY_BOSS_RAID_LIFE_OVER_MAX		= -100604,

	// -------------------- billing_give_item --------------------

	BILLING_GIVE_ITEM_SP_ERROR			= -101001,
	/// <summary>
	/// Blocks from here run in steps of one hundred from -101001 to -102300. Their starting values
	/// end in either 00 or 01.
	/// </summary>
	BILLING_GIVE_ITEM_MONEY				= -101002,

	// -------------------- billing_reward_item --------------------

	BILLING_REWARD_ITEM_SP_ERROR		= -101101,

	// -------------------- create_user_character --------------------

	CREATE_USER_CHARACTER_SP_ERROR			= -101201,
	CREATE_USER_CHARACTER_INDEX				= -101202,
	CREATE_USER_CHARACTER_EQUIP_CHARACTER	= -101203,
	CREATE_USER_CHARACTER_CHANGE			= -101204,
	CREATE_USER_CHARACTER_EQUIP_WEAPON		= -101205,
	CREATE_USER_CHARACTER_TYPE_CHARACTER	= -101206,
	CREATE_USER_CHARACTER_TYPE_WEAPON		= -101207,

	// -------------------- give_cash --------------------

	GIVE_CASH_SP_ERROR			= -101300,
	GIVE_CASH_LOGIC_FAIL		= -101301,

	// -------------------- give_character --------------------

	GIVE_CHARACTER_SP_ERROR			= -101400,
	GIVE_CHARACTER_NOT_FOUND		= -101401,
	GIVE_CHARACTER_LOGIC_FAIL		= -101402,

	// -------------------- give_item --------------------

	GIVE_ITEM_USP_ERROR				= -101500,
	/// <summary>
	/// This block at -1015xx is separate from GIVE_ITEM_SP_ERROR at -5900, which sits under a
	/// header of the same name. The value range tells the two apart.
	/// </summary>
	GIVE_ITEM_TYPE_ERROR			= -101501,
	GIVE_ITEM_INFO_NOT_FOUND		= -101502,
	GIVE_ITEM_CNT_ERROR				= -101503,
	GIVE_ITEM_SALE_STATUS_ERROR		= -101504,
	GIVE_ITEM_NOT_FOUND_GACHA_INFO	= -101505,
	GIVE_ITEM_NOT_FOUND_REWARD_GACHA_INFO	= -101506,
	GIVE_ITEM_NOT_FOUND_CHARACTER_INFO	= -101507,
	GIVE_ITEM_NOT_FOUND_ARMOR_INFO			= -101508,
	GIVE_ITEM_NOT_FOUND_GACHA_GROUP_INFO	= -101509,
	GIVE_ITEM_NOT_MATCH_GACHA_INFO			= -101510,
	GIVE_ITEM_INVENTORY_SPACE_MAX	= -101511,
	GIVE_ITEM_NOT_FOUND_USER		= -101512,

	// -------------------- give_user_inventory --------------------

	GIVE_USER_INVENTORY_SP_ERROR		= -101600,
	GIVE_USER_INVENTORY_NOT_FOUND		= -101601,
	GIVE_USER_INVENTORY_MAX_COUNT		= -101602,
	GIVE_USER_INVENTORY_ITEM_FAIL		= -101603,
	GIVE_USER_INVENTORY_TYPE_FAIL		= -101604,
	GIVE_USER_INVENTORY_CATEGORY_FAIL	= -101605,
	GIVE_USER_INVENTORY_RANDOM_ITEM_FAIL = -101606,
	GIVE_USER_INVENTORY_NOT_EXIST_USER	= -101607,

	// -------------------- money_cash --------------------

	MONEY_CASH_SP_ERROR			= -101700,
	MONEY_CASH_WRONG_VALUE		= -101701,
	MONEY_CASH_LACK				= -101702,
	MONEY_CASH_FAIL_UPDATE		= -101703,

	// -------------------- recharging_time_battle_life_1vs1 --------------------

	RECHARGING_TIME_BATTLE_LIFE_1VS1_USP_ERROR = -101800,
	
	// -------------------- recharging_time_battle_life_3vs3 --------------------

	RECHARGING_TIME_BATTLE_LIFE_3VS3_USP_ERROR = -101900,
	/// <summary>
	/// This name reuses -101900 from the block's general error above, so the general failure and
	/// the missing-user case return the same number.
	/// </summary>
	RECHARGING_TIME_BATTLE_LIFE_3VS3_NOT_EXIST_USER	= -101900,

	// -------------------- recharging_time_bossraid_life --------------------

	RECHARGING_TIME_BOSSRAID_SP_ERROR = -102001,
	/// <summary>
	/// The bossraid recharging block starts at -102001, while its neighbours start at xx00.
	/// </summary>
	RECHARGING_TIME_BOSSRAID_NOT_EXIST_USER	= -102002,

	// -------------------- recharging_time_hp_potion --------------------

	RECHARGING_TIME_HP_POTION_USP_ERROR		= -102100,
	RECHARGING_TIME_HP_POTION_NOT_EXIST_USER	= -102101,
	
	// -------------------- recharging_time_life --------------------

	RECHARGING_TIME_LIFE_USP_ERROR		= -102200,
	RECHARGING_TIME_NOT_EXIST_USER			= -102201,

	// -------------------- send_post --------------------

	SEND_POST_USP_ERROR					= -102300,
	SEND_POST_SAME						= -102301,
	SEND_POST_ACCEPT_USER				= -102302,
	SEND_POST_NOT_GIFT					= -102303,
	SEND_POST_FAILURE					= -102304,

	// -------------------- make_guild --------------------
	SP_MAKE_GUILD_EXISTS_ERROR			= -12100,
	/// <summary>
	/// Guild creation codes are spread across ranges: -12100 and -12101 here, -201306 for the name,
	/// and -15601 to -15604 for the join and penalty checks.
	/// </summary>
	SP_MAKE_GUILD_DUPLICATE				= -12101,

	SP_MAKE_GUILD_WRONGNAME				= -201306,
	SP_MAKE_GUILD_ALREALY_JOINGUILD		= -15601,
	SP_MAKE_GUILD_NONE_GUILDINFO		= -15602,
	SP_MAKE_GUILD_CREATEPENALTYTIME		= -15603,
	SP_MAKE_GUILD_JOINPENALTYTIME		= -15604,
	// -------------------- checkGold/makeGuild --------------------
	SP_USER_CHECK_GOLD_NOT_ENOUGH_GOLD		= -12200,
	/// <summary>
	/// These check codes continue the guild numbering at -12200 to -12203.
	/// </summary>
	SP_USER_CHECK_GOLD_BLOCK_DATE			= -12201,
	SP_USER_CHECK_GUILD_JOIN_BLOCK_DATE		= -12202,
	SP_USER_CHECK_MAKE_GUILD_BLOCK_DATE		= -12203,

	// -------------------- joinGuild --------------------
	SP_JOIN_GUILD_NOT_EXISTS_USER		= -12300,
	SP_JOIN_GUILD_NOT_EXISTS_GUILD		= -12301,
	/// <summary>
	/// SP_USER_GUILD_CHECK_TO_MASTER_OF_GUILD uses -15901, outside the -12300 join block it is
	/// listed with.
	/// </summary>
	SP_USER_GUILD_CHECK_TO_MASTER_OF_GUILD = -15901,


	SP_CANCELCONSENT_ERROR				= -13000,
	//-------------------deactivateGuild-------------------
	SP_FAILED_VERIFY_DEACTIVATE_GUILD				= -103900,
	/// <summary>
	/// Deactivation codes use -103900 to -103902 and -104000 to -104001, and withdrawal follows at
	/// -102700. Guild codes in the -102xxx to -104xxx range are therefore not listed in numeric
	/// order.
	/// </summary>
	SP_NOT_EXISTS_DEACTIVATE_GUILD					= -103901,
	SP_NOT_DEACTIVATE_GUILD_TO_GUILD_MEMBER_COUNT	= -103902,

	SP_FAILED_SET_DEACTIVATE_GUILD_PENALTY			= -104000,
	SP_NOT_EXISTS_DEACTIVATE_GUILD_MASTER			= -104001,

	SP_WITHDRAWAL_GUILD_NOT_EXISTS_USER		= -102700,
	SP_WITHDRAWAL_GUILD_NOT_EXISTS_GUILD		= -102701,

	// -------------------- changeGuildEmblemImage --------------------
	SP_CHANGE_EMBLEM_GUILD_NOT_ENOUGH_POINT	= -12701,
	/// <summary>
	/// The two emblem codes are -12701 and -19002, in different thousands.
	/// </summary>
	SP_CHANGE_EMBLEM_GUILD_NOT_ENOUGH_COST	= -19002,
	
	FRIENDSHIP_IS_FULL				= -102503,

	//길드 가입 요청
	GUILD_JOIN_REQUEST_FULL			= -16101,
	/// <summary>
	/// GUILD_ADD_MEMBER_AUTO_SUCCESS is the only positive value in this group and the largest in
	/// the enum, at 16106. A check for negative results would not treat it as a failure, unlike its
	/// -16xxx neighbours.
	/// </summary>
	GUILD_ADD_MEMBER_AUTO_SUCCESS	= 16106,
	GUILD_ACCEPT_OTHER_GUILD_USER	= -16007,
	GUILD_ACCEPT_USER_ERROR			= -16003,

	/// <summary>
	/// Adventure enter codes fill -200100 to -200108. The exception is
	/// CONTENTS_ADVENTURE_ENTER_DUNGEON_SP_NULL, whose value -200002 falls outside that range.
	/// </summary>
	CONTENTS_ADVENTURE_ENTER_DUNGEON_ERROR	= -200100,
	CONTENTS_ADVENTURE_ENTER_DUNGEON_NULL_LOG_TYPE		= -200101,
	CONTENTS_ADVENTURE_ENTER_DUNGEON_SP_NULL			= -200002,
	CONTENTS_ADVENTURE_ENTER_DUNGEON_NULL_RS_Adventure	= -200103,

	CONTENTS_ADVENTURE_ENTER_DUNGEON_NULL_RS_GachaItem	= -200104,
	CONTENTS_ADVENTURE_ENTER_DUNGEON_NULL_RS_ItemBase	= -200105,
	CONTENTS_ADVENTURE_ENTER_DUNGEON_NULL_AREAINOF = -200106,
	CONTENTS_ADVENTURE_ENTER_DUNGEON_NULL_STAGE = -200107,
	CONTENTS_ADVENTURE_ENTER_DUNGEON_NULL_ZONE = -200108,


	/// <summary>
	/// Adventure clear codes continue from -200151 to -200166 in a single run.
	/// </summary>
	CONTENTS_ADVENTURE_CLEAR_DUNGEON_NULL_SP_AdventureUserGameInfo	= -200151,
	CONTENTS_ADVENTURE_CLEAR_DUNGEON_NULL_SP_RES_AdventureUserGameInfo = -200152,
	CONTENTS_ADVENTURE_CLEAR_DUNGEON_NULL_LOG_TYPE		= -200153,
	CONTENTS_ADVENTURE_CLEAR_DUNGEON_NULL_RS_Adventure	= -200154,



	CONTENTS_ADVENTURE_CLEAR_DUNGEON_OVER_EXP				= -200155,
	CONTENTS_ADVENTURE_CLEAR_DUNGEON_OVER_GOLD				= -200156,
	CONTENTS_ADVENTURE_CLEAR_DUNGEON_CLEAR_TOTAL_TIME		= -200157,
	CONTENTS_ADVENTURE_CLEAR_DUNGEON_OVER_SCORE				= -200158,

	CONTENTS_ADVENTURE_CLEAR_DUNGEON_NULL_SP_SelectCharExp	= -200159,
	CONTENTS_ADVENTURE_CLEAR_DUNGEON_NULL_RS_Levelup		= -200160,
	CONTENTS_ADVENTURE_CLEAR_DUNGEON_NULL_RS_ItemBase		= -200161,

	CONTENTS_ADVENTURE_CLEAR_DUNGEON_NULL_SP_AdventureClearDungeon		= -200162,
	CONTENTS_ADVENTURE_CLEAR_DUNGEON_NULL_SP_RES_AdventureClearDungeon	= -200163,


	CONTENTS_ADVENTURE_CLEAR_DUNGEON_NULL_SP_GETGuildExp				= -200164,
	CONTENTS_ADVENTURE_CLEAR_DUNGEON_NULL_SP_GuildPointLevUp		= -200165,
	CONTENTS_ADVENTURE_CLEAR_DUNGEON_NULL_SP_UserGuildCbPointAddup	= -200166,
	
	
	CONTENTS_START_NORMAL_ERROR	= -200200,
	CONTENTS_START_NORMAL_NULL_SCORE_INFO	= -200201,
	CONTENTS_START_NORMAL_WRONG_RAING_MODE	= -200202,
	CONTENTS_START_NORMAL_NULL_RankingUserInfo		= -200203,
	/// <summary>
	/// -200204 is used by both CONTENTS_START_NORMAL_RANKING_IOException and the next name, so the
	/// two cannot be told apart by value.
	/// </summary>
	CONTENTS_START_NORMAL_RANKING_IOException			= -200204,
	CONTENTS_START_NORMAL_GLOBAL_INFO			= -200204,
	CONTENTS_START_NORMAL_DB_INSERT_ERROR			= -200205,
	CONTENTS_NOT_GUILDMASTER_SECONDMASTER			= -200206,


	/// <summary>
	/// The guild start block mirrors the normal one at an offset of -100. -200301 to -200304 match
	/// -200201 to -200204 name for name, including the shared value on the last two.
	/// </summary>
	CONTENTS_START_GUILD_ERROR	= -200300,
	CONTENTS_START_GUILD_NULL_SCORE_INFO	= -200301,
	CONTENTS_START_GUILD_WRONG_RAING_MODE	= -200302,
	CONTENTS_START_GUILD_NULL_RankingUserInfo		= -200303,
	CONTENTS_START_GUILD_RANKING_IOException			= -200304,
	CONTENTS_START_GUILD_GLOBAL_INFO			= -200304,

	CONTENTS_END_NOMAL_ERROR	= -200400,
	
	CONTENTS_END_GUILD_ERROR	= -200500,
	/// <summary>
	/// CONTENTS_END_GUILD_NOT_FIND_GUILDSN reuses -200500, the value of CONTENTS_END_GUILD_ERROR.
	/// </summary>
	CONTENTS_END_GUILD_NOT_FIND_GUILDSN = -200500,

	/// <summary>
	/// Boss raid clear codes -200601 to -200604 follow the same exp, gold, total time and score
	/// order as the adventure clear codes at -200155 to -200158.
	/// </summary>
	CONTENTS_BOSSRAID_CLEAR_DUNGEON_OVER_EXP				= -200601,
	CONTENTS_BOSSRAID_CLEAR_DUNGEON_OVER_GOLD				= -200602,
	CONTENTS_BOSSRAID_CLEAR_DUNGEON_CLEAR_TOTAL_TIME		= -200603,
	CONTENTS_BOSSRAID_CLEAR_DUNGEON_OVER_SCORE				= -200604,
	CONTENTS_BOSSRAID_ENTER_DUNGEON_NULL_RS_ItemBase		= -200605,
	CONTENTS_BOSSRAID_CLEAR_DUNGEON_NULL_SP_SelectCharExp	= -200606,
	CONTENTS_BOSSRAID_CLEAR_DUNGEON_NULL_SP_BossraidClearDungeon = -200607,
	CONTENTS_CHARGE_STAMINA_NOT_NULL_SP_SelectCharExp				= -200700,
	CONTENTS_CHARGE_STAMINA_NOT_NULL_SP_ReChargeStamina				= -200701,
	CONTENTS_MIX_NULL_SP_SelectCharExp	= -200800,
	CONTENTS_MIX_NULL_RS_ItemBase		= -200801,
	
	CONTENTS_MIX_ITEM_TYPE_ERROR	= -200802,
	/// <summary>
	/// Both mix item names here share -200802 with each other and with MIX_ITEM_MATCH_CHARACATER;
	/// the next distinct value is -200803.
	/// </summary>
	CONTENTS_MIX_ITEM_EQUIP_LV_ERROR	= -200802,
	
	
	CONTENTS_MIX_ITEM_NOT_MTACH_CLASS		= -200803,

	CONTENTS_POST_SP_SelectCharExp	= -200900,
	CONTENTS_POST_NULL_RS_ItemBase	= -200901,

	CONTENTS_SHOP_SP_SelectCharExp		= -201000,
	CONTENTS_SHOP_NULL_RS_ItemBase		= -201001,


	CONTENTS_RANKING_GLOBAL_INFO		= -201401,
	CONTENTS_GUILD_EXTEND_MEMBER_LIMIT	= -202400,

	CONTENTS_IS_NOT_GUILDCONSENT		= -202404,

	CONTENTS_SHOP_BUY_ITEM_EMPTY_RS		= -22000,
	/// <summary>
	/// Both shop buy names share -22000, so the empty-result case and the general buy failure
	/// return the same number.
	/// </summary>
	CONTENTS_SHOP_BUY_ITEM				= -22000,

	CONTENTS_TRAINING_CENTER_EMPTY_RS	= -22100,
	CONTENTS_TRAINING_CENTER_NONE_RS_LEVEL = -22101,

	CONTENTS_WITHDRAWAL_FLAG_ERROR		= -22200,
	CONTENTS_WITHDRAWAL_SP_ERROR		= -22201,

	/// <summary>
	/// The -22xxx block closes the enum at -22300. Numerically it falls between the -19002 emblem
	/// code and the MONEY_ blocks at -100001, not after the -2024xx values listed before it.
	/// </summary>
	GUILD_CHANGE_NAME_LENGTH_ERROR		= -22300,
}
