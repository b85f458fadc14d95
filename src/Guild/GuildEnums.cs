/*
 * Declares guild member rank and the guild war codes for buffs, match format, player and skill
 * state, side and skill.
 */
namespace Guild
{
	public enum GuildMemberClass
	{
	    MEMBER  = 0,
	    VICE_CHAIRMAN,
	    CHAIRMAN,
	}
}

namespace GuildWar
{
	public enum GBuffType
	{
	    _ATTACK  = 0,
	    _DEFENSE,
	    _HEALTH,
	    _REWARD_2TIME,
	    _MAX,
	}

	public enum InGameType_GuildWar
	{
	    _5vs5_1  = 0,
	    _9vs9_3,
	}

	public enum PlayerState_GuildWar
	{
	    _NONE  = 0,
	    _WAIT,
	    _FIGHT,
	    _WIN,
	    _LOSE,
	    _DRAW,
	}

	public enum SkillState
	{
	    /// <summary>
	    /// NONE is -1, so READY is 0 and a default-initialized SkillState reads as READY, not NONE.
	    /// </summary>
	    NONE  = -1,
	    READY,
	    USING,
	    USED,
	}

	public enum UserType_GuildWar
	{
	    _USER_GUILD  = 0,
	    _OPPONENT_GUILD,
	}

	public enum eSkill
	{
	    None  = -1,
	    Attack_Up,
	    Defense_Up,
	    Critical_Up,
	    Anti_Strike,
	    _MAX,
	}
}
