/*
 * Holds one fighter's match stats, each kept in a TORRALOR holder and read and written only
 * through the matching property. The constructor runs Init to create the holders. SetData then
 * copies the totals of a CombatPowerFullData into them. PvP_Mode_HP_Handicap, called after
 * SetData, can lower the copied HP. The combat power sums themselves are not copied, so callers
 * that need them read the CombatPowerFullData.
 */
using UnityEngine;

/// <summary>
/// A fighter's in-game stat totals (CombatPowerFullData) in secure form, read by the actors during a
/// match.
/// </summary>
public class CombatPowerFullData_TorraLor
{
    // PVP 모드에서 상대방 HP 보정 비율
    public const float PVP_HP_HANDICAP_RATE = 0.7f;

    /// <summary>
    /// There is one holder per property below: thirteen int holders for flat stats, skill level and
    /// elemental values, and twelve float holders for rates, speeds and RageTake.
    /// </summary>
    private TORRALOR.TorraLorInt _TORRALOR_InGame_AttackDamage;
    private TORRALOR.TorraLorInt _TORRALOR_InGame_Attack_Max;
    private TORRALOR.TorraLorInt _TORRALOR_InGame_Defense;
    private TORRALOR.TorraLorInt _TORRALOR_InGame_HP;
    private TORRALOR.TorraLorInt _TORRALOR_InGame_HpRegen;
    private TORRALOR.TorraLorInt _TORRALOR_InGame_PenetrateDefence;
    private TORRALOR.TorraLorInt _TORRALOR_InGame_Ability_Fire;
    private TORRALOR.TorraLorInt _TORRALOR_InGame_Res_Fire;
    private TORRALOR.TorraLorInt _TORRALOR_InGame_Ability_Ice;
    private TORRALOR.TorraLorInt _TORRALOR_InGame_Res_Ice;
    private TORRALOR.TorraLorInt _TORRALOR_InGame_Ability_Lightning;
    private TORRALOR.TorraLorInt _TORRALOR_InGame_Res_Lightning;
    private TORRALOR.TorraLorInt _TORRALOR_Skill_Level;
    private TORRALOR.TorraLorFloat _TORRALOR_InGame_CriticalRate;
    private TORRALOR.TorraLorFloat _TORRALOR_InGame_AttackSpeed_Sec;
    private TORRALOR.TorraLorFloat _TORRALOR_InGame_MoveSpeed_Sec;
    private TORRALOR.TorraLorFloat _TORRALOR_InGame_HpSteal;
    private TORRALOR.TorraLorFloat _TORRALOR_InGame_Cri_Damage;
    private TORRALOR.TorraLorFloat _TORRALOR_InGame_DodgeRate;
    private TORRALOR.TorraLorFloat _TORRALOR_InGame_SkillCooltimeDecrese;
    private TORRALOR.TorraLorFloat _TORRALOR_InGame_HitRate;
    private TORRALOR.TorraLorFloat _TORRALOR_InGame_DecreaseDamage;
    private TORRALOR.TorraLorFloat _TORRALOR_InGame_ComboDamage;
    private TORRALOR.TorraLorFloat _TORRALOR_InGame_SkillDamage;
    /// <summary>
    /// RageTake is an int on CombatPowerFullData and is widened to float when SetData copies it.
    /// </summary>
    private TORRALOR.TorraLorFloat _TORRALOR_RageTake;

    /// <summary>
    /// Init must run before any property is read or set, because every property dereferences its
    /// holder; the constructor guarantees this.
    /// </summary>
    public CombatPowerFullData_TorraLor()
    {
        Init();
    }

    /// <summary>
    /// Each call replaces every holder with a new one, so stats set earlier are no longer reachable
    /// through the properties and must be copied in again with SetData.
    /// </summary>
    public void Init()
    {
        _TORRALOR_InGame_AttackDamage = new TORRALOR.TorraLorInt();
        _TORRALOR_InGame_Attack_Max = new TORRALOR.TorraLorInt();
        _TORRALOR_InGame_Defense = new TORRALOR.TorraLorInt();
        _TORRALOR_InGame_HP = new TORRALOR.TorraLorInt();
        _TORRALOR_InGame_HpRegen = new TORRALOR.TorraLorInt();
        _TORRALOR_InGame_PenetrateDefence = new TORRALOR.TorraLorInt();
        _TORRALOR_InGame_Ability_Fire = new TORRALOR.TorraLorInt();
        _TORRALOR_InGame_Res_Fire = new TORRALOR.TorraLorInt();
        _TORRALOR_InGame_Ability_Ice = new TORRALOR.TorraLorInt();
        _TORRALOR_InGame_Res_Ice = new TORRALOR.TorraLorInt();
        _TORRALOR_InGame_Ability_Lightning = new TORRALOR.TorraLorInt();
        _TORRALOR_InGame_Res_Lightning = new TORRALOR.TorraLorInt();
        _TORRALOR_Skill_Level = new TORRALOR.TorraLorInt();
        _TORRALOR_InGame_CriticalRate = new TORRALOR.TorraLorFloat();
        _TORRALOR_InGame_AttackSpeed_Sec = new TORRALOR.TorraLorFloat();
        _TORRALOR_InGame_MoveSpeed_Sec = new TORRALOR.TorraLorFloat();
        _TORRALOR_InGame_HpSteal = new TORRALOR.TorraLorFloat();
        _TORRALOR_InGame_Cri_Damage = new TORRALOR.TorraLorFloat();
        _TORRALOR_InGame_DodgeRate = new TORRALOR.TorraLorFloat();
        _TORRALOR_InGame_SkillCooltimeDecrese = new TORRALOR.TorraLorFloat();
        _TORRALOR_InGame_HitRate = new TORRALOR.TorraLorFloat();
        _TORRALOR_InGame_DecreaseDamage = new TORRALOR.TorraLorFloat();
        _TORRALOR_InGame_ComboDamage = new TORRALOR.TorraLorFloat();
        _TORRALOR_InGame_SkillDamage = new TORRALOR.TorraLorFloat();
        _TORRALOR_RageTake = new TORRALOR.TorraLorFloat();
    }

    /// <summary>
    /// Copies by value through the setters, so later changes to _Data are not seen here unless
    /// SetData is called again. _Data must not be null.
    /// </summary>
    public void SetData( CombatPowerFullData _Data )
    {
        // Reads the derived InGame_ values of _Data, not its raw fields. This includes any buffs
        // Calculate_BuffItem already added to the base stats, provided the InGame_ getters reflect
        // those fields.
        InGame_AttackDamage = _Data.InGame_AttackDamage;
        // On CombatPowerFullData this getter falls back to the attack itself when Attack_Max is 0
        // or less, so the stored maximum is never below zero when the attack is not. For example,
        // Attack_Max 0 with attack 120 stores 120.
        InGame_Attack_Max = _Data.InGame_Attack_Max;
        InGame_Defense = _Data.InGame_Defense;
        InGame_HP = _Data.InGame_HP;
        InGame_HpRegen = _Data.InGame_HpRegen;
        InGame_PenetrateDefence = _Data.InGame_PenetrateDefence;
        InGame_Ability_Fire = _Data.InGame_Ability_Fire;
        InGame_Res_Fire = _Data.InGame_Res_Fire;
        InGame_Ability_Ice = _Data.InGame_Ability_Ice;
        InGame_Res_Ice = _Data.InGame_Res_Ice;
        InGame_Ability_Lightning = _Data.InGame_Ability_Lightning;
        InGame_Res_Lightning = _Data.InGame_Res_Lightning;
        Skill_Level = _Data.Skill_Level;
        InGame_CriticalRate = _Data.InGame_CriticalRate;
        // Stores the already-raised speed: AttackSpeed_Sec 1.0 with a bonus of 0.2 is stored as
        // 1.2, so actors must not apply the gear bonus again.
        InGame_AttackSpeed_Sec = _Data.InGame_AttackSpeed_Sec;
        InGame_MoveSpeed_Sec = _Data.InGame_MoveSpeed_Sec;
        InGame_HpSteal = _Data.InGame_HpSteal;
        InGame_Cri_Damage = _Data.InGame_Cri_Damage;
        InGame_DodgeRate = _Data.InGame_DodgeRate;
        InGame_SkillCooltimeDecrese = _Data.InGame_SkillCooltimeDecrese;
        InGame_HitRate = _Data.InGame_HitRate;
        InGame_DecreaseDamage = _Data.InGame_DecreaseDamage;
        InGame_ComboDamage = _Data.InGame_ComboDamage;
        InGame_SkillDamage = _Data.InGame_SkillDamage;
        // The value arrives as an int and is stored as a float with the same value.
        RageTake = _Data.RageTake;
    }

    /// <summary>
    /// In the PVP modes the HP of a fighter other than the user's own hero (the opponent, and the
    /// friends fighting beside either side) is lowered by PVP_HP_HANDICAP_RATE. Outside PVP nothing
    /// changes.
    /// </summary>
    public void PvP_Mode_HP_Handicap( bool _bFriend = false )
    {
        // GlobalVar.IsPVPGameMode decides alone whether the handicap applies; the choice of which
        // fighter gets it is left to the caller.
        if( false == GlobalVar.IsPVPGameMode() )
        {
            return;
        }

        // The product is truncated toward zero by the int cast: HP 1000 becomes 700, and 1001
        // (700.7) also becomes 700. Each call multiplies again, so calling twice after one SetData
        // gives 490 from 1000. Call it once per copy.
        InGame_HP = (int)( InGame_HP * PVP_HP_HANDICAP_RATE );
    }

    /// <summary>
    /// Every property follows the same pattern: the getter returns the holder's get() and the
    /// setter passes the value to the holder's set(). Any encoding of the stored value is done
    /// inside the holder, so the fields above are never read directly.
    /// </summary>
    public int InGame_AttackDamage
    {
        get { return _TORRALOR_InGame_AttackDamage.get(); }
        set { bool _result = _TORRALOR_InGame_AttackDamage.set( value ); }
    }

    public int InGame_Attack_Max
    {
        get { return _TORRALOR_InGame_Attack_Max.get(); }
        set { bool _result = _TORRALOR_InGame_Attack_Max.set( value ); }
    }

    public int InGame_Defense
    {
        get { return _TORRALOR_InGame_Defense.get(); }
        set { bool _result = _TORRALOR_InGame_Defense.set( value ); }
    }

    public int InGame_HP
    {
        get { return _TORRALOR_InGame_HP.get(); }
        set { bool _result = _TORRALOR_InGame_HP.set( value ); }
    }

    public int InGame_HpRegen
    {
        get { return _TORRALOR_InGame_HpRegen.get(); }
        set { bool _result = _TORRALOR_InGame_HpRegen.set( value ); }
    }

    public int InGame_PenetrateDefence
    {
        get { return _TORRALOR_InGame_PenetrateDefence.get(); }
        set { bool _result = _TORRALOR_InGame_PenetrateDefence.set( value ); }
    }

    public int InGame_Ability_Fire
    {
        get { return _TORRALOR_InGame_Ability_Fire.get(); }
        set { bool _result = _TORRALOR_InGame_Ability_Fire.set( value ); }
    }

    public int InGame_Res_Fire
    {
        get { return _TORRALOR_InGame_Res_Fire.get(); }
        set { bool _result = _TORRALOR_InGame_Res_Fire.set( value ); }
    }

    public int InGame_Ability_Ice
    {
        get { return _TORRALOR_InGame_Ability_Ice.get(); }
        set { bool _result = _TORRALOR_InGame_Ability_Ice.set( value ); }
    }

    public int InGame_Res_Ice
    {
        get { return _TORRALOR_InGame_Res_Ice.get(); }
        set { bool _result = _TORRALOR_InGame_Res_Ice.set( value ); }
    }

    public int InGame_Ability_Lightning
    {
        get { return _TORRALOR_InGame_Ability_Lightning.get(); }
        set { bool _result = _TORRALOR_InGame_Ability_Lightning.set( value ); }
    }

    public int InGame_Res_Lightning
    {
        get { return _TORRALOR_InGame_Res_Lightning.get(); }
        set { bool _result = _TORRALOR_InGame_Res_Lightning.set( value ); }
    }

    public int Skill_Level
    {
        get { return _TORRALOR_Skill_Level.get(); }
        set { bool _result = _TORRALOR_Skill_Level.set( value ); }
    }

    public float InGame_CriticalRate
    {
        get { return _TORRALOR_InGame_CriticalRate.get(); }
        set { bool _result = _TORRALOR_InGame_CriticalRate.set( value ); }
    }

    public float InGame_AttackSpeed_Sec
    {
        get { return _TORRALOR_InGame_AttackSpeed_Sec.get(); }
        set { bool _result = _TORRALOR_InGame_AttackSpeed_Sec.set( value ); }
    }

    public float InGame_MoveSpeed_Sec
    {
        get { return _TORRALOR_InGame_MoveSpeed_Sec.get(); }
        set { bool _result = _TORRALOR_InGame_MoveSpeed_Sec.set( value ); }
    }

    public float InGame_HpSteal
    {
        get { return _TORRALOR_InGame_HpSteal.get(); }
        set { bool _result = _TORRALOR_InGame_HpSteal.set( value ); }
    }

    public float InGame_Cri_Damage
    {
        get { return _TORRALOR_InGame_Cri_Damage.get(); }
        set { bool _result = _TORRALOR_InGame_Cri_Damage.set( value ); }
    }

    public float InGame_DodgeRate
    {
        get { return _TORRALOR_InGame_DodgeRate.get(); }
        set { bool _result = _TORRALOR_InGame_DodgeRate.set( value ); }
    }

    public float InGame_SkillCooltimeDecrese
    {
        get { return _TORRALOR_InGame_SkillCooltimeDecrese.get(); }
        set { bool _result = _TORRALOR_InGame_SkillCooltimeDecrese.set( value ); }
    }

    public float InGame_HitRate
    {
        get { return _TORRALOR_InGame_HitRate.get(); }
        set { bool _result = _TORRALOR_InGame_HitRate.set( value ); }
    }

    public float InGame_DecreaseDamage
    {
        get { return _TORRALOR_InGame_DecreaseDamage.get(); }
        set { bool _result = _TORRALOR_InGame_DecreaseDamage.set( value ); }
    }

    public float InGame_ComboDamage
    {
        get { return _TORRALOR_InGame_ComboDamage.get(); }
        set { bool _result = _TORRALOR_InGame_ComboDamage.set( value ); }
    }

    public float InGame_SkillDamage
    {
        get { return _TORRALOR_InGame_SkillDamage.get(); }
        set { bool _result = _TORRALOR_InGame_SkillDamage.set( value ); }
    }

    /// <summary>
    /// This is the last stat SetData copies, and like the others it is only valid after Init has
    /// created its holder.
    /// </summary>
    public float RageTake
    {
        get { return _TORRALOR_RageTake.get(); }
        set { bool _result = _TORRALOR_RageTake.set( value ); }
    }
}
