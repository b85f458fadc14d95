/*
 * Combines an item's own stats with a second set of random option stats, so each stat read from an
 * armor, weapon or accessory is the sum of the two. Each overridden in-game and out-game getter
 * reads the EquipStats value through base and adds the matching value from RandomOptionData. The
 * attack speed bonus sums also go through LimitStatValue, and the HP pair adds the option's single
 * HP value. Every getter dereferences RandomOptionData, so Init must run first unless the field
 * has been assigned some other way. AccessoryStats inherits all of this unchanged.
 */
using UnityEngine;

/// <summary>
/// 방어구와 무기의 정보에서 쓰이며, 인게임 아웃게임 스텟을 갱신한다.
/// 
/// 무기가 가지는 일반적인 스테이터스 클래스.
/// 기본 스텟에 랜덤 옵션 스텟을 더한 값을 돌려준다.
/// </summary>
public class ArmorStats : EquipStats
{
	/// <summary>
	/// 무기 옵션 정보.
	/// 초기화 시 없으면 생성.
	/// </summary>
	public EquipStats RandomOptionData;

	/// <summary>
	/// Sets up the base stats first, then makes sure the option set exists and initializes it too.
	/// Calling it again keeps an existing option object and only calls its Init again.
	/// </summary>
	public override void Init()
	{
		base.Init();

		// The field is public, so it can already hold option data at this point. A new EquipStats
		// is created only when it is null. Because that object is a plain EquipStats, the summing
		// overrides in this class do not apply to it.
		if (RandomOptionData == null)
		{
			RandomOptionData = new EquipStats();
		}
		RandomOptionData.Init();
	}

	/// <summary>
	/// Example: a base in-game attack of 100 with a random option of 15 reads as 115. The out-game
	/// getter below sums its own pair the same way.
	/// </summary>
	public override int InGame_AttackDamage
	{
		get
		{
			return base.InGame_AttackDamage + RandomOptionData.InGame_AttackDamage;
		}
	}
	
	public override int OutGame_AttackDamage
	{
		get
		{
			return base.OutGame_AttackDamage + RandomOptionData.OutGame_AttackDamage;
		}
	}

	public override int InGame_Defense
	{
		get
		{
			return base.InGame_Defense + RandomOptionData.InGame_Defense;
		}
	}

	public override int OutGame_Defense
	{
		get
		{
			return base.OutGame_Defense + RandomOptionData.OutGame_Defense;
		}
	}
	
	public override float InGame_CriticalRate
	{
		get
		{
			return base.InGame_CriticalRate + RandomOptionData.InGame_CriticalRate;
		}
	}
	
	public override float OutGame_CriticalRate
	{
		get
		{
			return base.OutGame_CriticalRate + RandomOptionData.OutGame_CriticalRate;
		}
	}

	public override float InGame_AttackSpeed_Plus
	{
		get
		{
			// The summed bonus is passed as the second argument to LimitStatValue with 0.5f, while
			// the out-game getter passes 50f. For example, 0.3 + 0.4 = 0.7 goes in with 0.5f, so
			// the value returned here depends on that helper and not only on the raw sum.
			return LimitStatValue(0.5f
			                      ,  base.InGame_AttackSpeed_Plus + RandomOptionData.InGame_AttackSpeed_Plus);
		}
	}
	
	public override float OutGame_AttackSpeed_Plus
	{
		get
		{
			return LimitStatValue(50f
			                      ,  base.OutGame_AttackSpeed_Plus + RandomOptionData.OutGame_AttackSpeed_Plus);
		}
	}

	public override int InGame_HP
	{
		get
		{
			// Both the in-game and out-game HP getters add the option's HP property rather than an
			// in-game or out-game variant. An option HP of 20 on base values of 100 therefore
			// gives 120 in both views.
			return base.InGame_HP + RandomOptionData.HP;
		}
	}

	public override int OutGame_HP
	{
		get
		{
			return base.OutGame_HP + RandomOptionData.HP;
		}
	}

	public override float InGame_MoveSpeed_Plus
	{
		get
		{
			return base.InGame_MoveSpeed_Plus + RandomOptionData.InGame_MoveSpeed_Plus;
		}
	}
	
	public override float OutGame_MoveSpeed_Plus
	{
		get
		{
			return base.OutGame_MoveSpeed_Plus + RandomOptionData.OutGame_MoveSpeed_Plus;
		}
	}
	
	public override float InGame_HpSteal
	{
		get
		{
			return base.InGame_HpSteal + RandomOptionData.InGame_HpSteal;
		}
	}
	
	public override float OutGame_HpSteal
	{
		get
		{
			return base.OutGame_HpSteal + RandomOptionData.OutGame_HpSteal;
		}
	}
	
	public override float InGame_Cri_Damage
	{
		get
		{
			return base.InGame_Cri_Damage + RandomOptionData.InGame_Cri_Damage;
		}
	}
	
	public override float OutGame_Cri_Damage
	{
		get
		{
			return base.OutGame_Cri_Damage + RandomOptionData.OutGame_Cri_Damage;
		}
	}


	#region 원소 능력치
	//---------------------------------------------------------------------------이하 원소 능력치-----------------------------------
	public override int InGame_Ability_Fire
	{
		get
		{
			return base.InGame_Ability_Fire + RandomOptionData.InGame_Ability_Fire;
		}
	}

	public override int OutGame_Ability_Fire
	{
		get
		{
			return base.OutGame_Ability_Fire + RandomOptionData.OutGame_Ability_Fire;
		}
	}

	public override int InGame_Ability_Ice
	{
		get
		{
			return base.InGame_Ability_Ice + RandomOptionData.InGame_Ability_Ice;
		}
	}

	public override int OutGame_Ability_Ice
	{
		get
		{
			return base.OutGame_Ability_Ice + RandomOptionData.OutGame_Ability_Ice;
		}
	}

	public override int InGame_Ability_Lightning
	{
		get
		{
			return base.InGame_Ability_Lightning + RandomOptionData.InGame_Ability_Lightning;
		}
	}

	public override int OutGame_Ability_Lightning
	{
		get
		{
			return base.OutGame_Ability_Lightning + RandomOptionData.OutGame_Ability_Lightning;
		}
	}

	public override int InGame_Res_Fire
	{
		get
		{
			return base.InGame_Res_Fire + RandomOptionData.InGame_Res_Fire;
		}
	}

	public override int OutGame_Res_Fire
	{
		get
		{
			return base.OutGame_Res_Fire + RandomOptionData.OutGame_Res_Fire;
		}
	}

	public override int InGame_Res_Ice
	{
		get
		{
			return base.InGame_Res_Ice + RandomOptionData.InGame_Res_Ice;
		}
	}

	public override int OutGame_Res_Ice
	{
		get
		{
			return base.OutGame_Res_Ice + RandomOptionData.OutGame_Res_Ice;
		}
	}

	public override int InGame_Res_Lightning
	{
		get
		{
			return base.InGame_Res_Lightning + RandomOptionData.InGame_Res_Lightning;
		}
	}

	public override int OutGame_Res_Lightning
	{
		get
		{
			return base.OutGame_Res_Lightning + RandomOptionData.OutGame_Res_Lightning;
		}
	}
	#endregion

	/// <summary>
	/// 퍼센테이지 합산으로 나옴. 0~ 으로 나옴. 이미 더해졌기 때문에 %계산하지 않음.
	/// </summary>
	public override float InGame_SkillCooltimeDecrese
	{
		get
		{
				// The two values are summed as stored, with no rescaling: base 0.1 plus option
				// 0.05 returns 0.15.
				return base.InGame_SkillCooltimeDecrese + RandomOptionData.InGame_SkillCooltimeDecrese;
		}
	}
	
	public override float OutGame_SkillCooltimeDecrese
	{
		get
		{
			return base.OutGame_SkillCooltimeDecrese + RandomOptionData.OutGame_SkillCooltimeDecrese;
		}
	}

	public override float InGame_ComboDamage
	{
		get
		{
			return base.InGame_ComboDamage + RandomOptionData.InGame_ComboDamage;
		}
	}
	
	public override float OutGame_ComboDamage
	{
		get
		{
			return base.OutGame_ComboDamage + RandomOptionData.OutGame_ComboDamage;
		}
	}
	
	public override float InGame_SkillDamage
	{
		get
		{
			return base.InGame_SkillDamage + RandomOptionData.InGame_SkillDamage;
		}
	}
	
	public override float OutGame_SkillDamage
	{
		get
		{
			return base.OutGame_SkillDamage + RandomOptionData.OutGame_SkillDamage;
		}
	}

	public override float InGame_StunRate
	{
		get
		{
			return base.InGame_StunRate + RandomOptionData.InGame_StunRate;
		}
	}
	
	public override float OutGame_StunRate
	{
		get
		{
			return base.OutGame_StunRate + RandomOptionData.OutGame_StunRate;
		}
	}

	public override float InGame_DefenceDecreasesRate
	{
		get
		{
			return base.InGame_DefenceDecreasesRate + RandomOptionData.InGame_DefenceDecreasesRate;
		}
	}
	
	public override float OutGame_DefenceDecreasesRate
	{
		get
		{
			return base.OutGame_DefenceDecreasesRate + RandomOptionData.OutGame_DefenceDecreasesRate;
		}
	}
	
	public override int InGame_Resistance_All
	{
		get
		{
			return base.InGame_Resistance_All + RandomOptionData.InGame_Resistance_All;
		}
	}
	
	public override int OutGame_Resistance_All
	{
		get
		{
			return base.OutGame_Resistance_All + RandomOptionData.OutGame_Resistance_All;
		}
	}
	
	public override float InGame_DodgeRate
	{
		get
		{
			return base.InGame_DodgeRate + RandomOptionData.InGame_DodgeRate;
		}
	}
	
	public override float OutGame_DodgeRate
	{
		get
		{
			return base.OutGame_DodgeRate + RandomOptionData.OutGame_DodgeRate;
		}
	}
	
	public override float InGame_HitRate
	{
		get
		{
			return base.InGame_HitRate + RandomOptionData.InGame_HitRate;
		}
	}
	
	public override float OutGame_HitRate
	{
		get
		{
			return base.OutGame_HitRate + RandomOptionData.OutGame_HitRate;
		}
	}
	
	/// <summary>
	/// 받는 데미지 경감 능력치.
	/// % 능력치 라서 0~1 사이라 갱신 하지 않고 그냥 합임.
	/// </summary>
	public override float InGame_DecreaseDamage
	{
		get
		{
			// Summed the same way as the other rate stats: base 0.2 plus option 0.1 gives 0.3, and
			// no other step changes the total here.
			return base.InGame_DecreaseDamage + RandomOptionData.InGame_DecreaseDamage;
		}
	}
	
	public override float OutGame_DecreaseDamage
	{
		get
		{
			return base.OutGame_DecreaseDamage + RandomOptionData.OutGame_DecreaseDamage;
		}
	}

	public override int InGame_Ability_All
	{
		get
		{
			return base.InGame_Ability_All + RandomOptionData.InGame_Ability_All;
		}
	}

	public override int OutGame_Ability_All
	{
		get
		{
			return base.OutGame_Ability_All + RandomOptionData.OutGame_Ability_All;
		}
	}
	
	public override int InGame_PenetrateDefence
	{
		get
		{
			return base.InGame_PenetrateDefence + RandomOptionData.InGame_PenetrateDefence;
		}
	}
	
	public override int OutGame_PenetrateDefence
	{
		get
		{
			return base.OutGame_PenetrateDefence + RandomOptionData.OutGame_PenetrateDefence;
		}
	}
	
	public override int InGame_HpRegen
	{
		get
		{
			return base.InGame_HpRegen + RandomOptionData.InGame_HpRegen;
		}
	}
	
	public override int OutGame_HpRegen
	{
		get
		{
			return base.OutGame_HpRegen + RandomOptionData.OutGame_HpRegen;
		}
	}

	/// <summary>
	/// 아래 변수는 인게임 아웃게임 구분이 없는 변수들.
	/// </summary>
	public override float InGame_AttackSpeed_Sec
	{
		get
		{
			// The seconds-based attack speed is a plain sum. This differs from the _Plus pair
			// above, which goes through LimitStatValue.
			return base.InGame_AttackSpeed_Sec + RandomOptionData.InGame_AttackSpeed_Sec;
		}			
	}
	
	public override float OutGame_AttackSpeed_Sec
	{
		get
		{
			return base.OutGame_AttackSpeed_Sec + RandomOptionData.OutGame_AttackSpeed_Sec;
		}
	}

	public override float InGame_MoveSpeed_Sec
	{
		get
		{
			return base.InGame_MoveSpeed_Sec + RandomOptionData.InGame_MoveSpeed_Sec;
		}
	}
	
	public override float OutGame_MoveSpeed_Sec
	{
		get
		{
			return base.OutGame_MoveSpeed_Sec + RandomOptionData.OutGame_MoveSpeed_Sec;
		}
	}

	/// <summary>
	/// Min and max are summed separately, each with its own option value. For example, a base of 10
	/// to 20 with options of 3 and 5 gives 13 to 25.
	/// </summary>
	public override int InGame_Attack_Min
	{
		get
		{
			return base.InGame_Attack_Min + RandomOptionData.InGame_Attack_Min;
		}
	}

	public override int InGame_Attack_Max
	{
		get
		{
			return base.InGame_Attack_Max + RandomOptionData.InGame_Attack_Max;
		}
	}

	/// <summary>
	/// No in-game rage getter is overridden here, so only the out-game rage value gets the option's
	/// rage added.
	/// </summary>
	public override float OutGame_Rage
	{
		get
		{
			return base.OutGame_Rage + RandomOptionData.OutGame_Rage;
		}
	}
}
