/*
 * Static helpers for combat numbers: item and random-option stats scaled by level, critical rate,
 * skill cooldown, and damage. The two damage methods run the same pipeline. Attack is cut by
 * defence weighed against the attacker's level, then scaled by a buff multiplier and a combo or
 * skill bonus. Elemental damage from GetTatalAttributeDamage and penetration are added, and the
 * victim's shield and damage decrease reduce the total. Do_CriticalDamage scales a damage value
 * through its ref parameter, and Do_HpSteal writes the attacker's HP.
 */
using UnityEngine;
using System;

public class CombatFormula
{
	public static int GetItemLevelupStat(OptionType TargetType, int inStat, int ItemLevel, int OriginalMaxLevel, float up_value_ATK, float up_value_DEF )
	{
		// A zero base stat returns zero. Without this, the additive Attack and Defence branches
		// would still grant per-level gains.
		if (inStat == 0 )   //--번들방어구는 고정된 값 때문에, 예외처리가 필요함.
			return 0;
		
		
		int updatelevel = 0;
		// Levels past OriginalMaxLevel count twice: once in ItemLevel-1 and again here. Example
		// for Attack with inStat 100, ItemLevel 12, max 10 and up_value_ATK 5: 100 + 11*5 + 2*5 =
		// 165.
		if( OriginalMaxLevel < ItemLevel )
		{
			updatelevel = ItemLevel - OriginalMaxLevel;		//--최대치 이상의 레벨값.  강화된 레벨값
		}				
		switch( TargetType ) {
		case OptionType.Attack :
			return  ( int ) (inStat + ( ItemLevel -1 ) * up_value_ATK + updatelevel * up_value_ATK);
		case OptionType.Defence :
			return  ( int ) (inStat + ( ItemLevel -1 ) * up_value_DEF +  updatelevel * up_value_DEF);
				default :
			// Other option types grow 2% per level and round up. With the same levels, 100 * (1 +
			// 0.22 + 0.04) = 126.
			float RV = inStat * (  1 + ( ItemLevel -1 ) * 0.02f +  updatelevel * 0.02f );
			return Mathf.CeilToInt( RV );
		}		
	}
	
	
	public static int GetGetRandomOptionItemLevelStat(int itemLevel , int itemClass , OptionType TargetType , int value )
	{
		// A table value of 10000 gives no growth, because p2 = (max-10000)/10000. p runs from 0 at
		// level 1 to 1 at level 30. Example: max 15000, level 30, value 200 gives 1*0.5*200 + 200
		// = 300, truncated by the int cast.
		float originalMaxStat = DataManager.Instance.GetRandomOptionMaxLevelValue(itemClass, TargetType);		
		float p = (itemLevel -1)/ 29.0f;
		float p2 = (originalMaxStat - 10000)/10000;
		int Stat = (int)(p*p2*value + value);
		return Stat;
	}


	//------ 크리티컬 확률 구하기
	public static float GetTotalCriticalRate( Actor actor )
	{
		float vCombo = DataManager.Instance.GetComboCriticalPercent( actor.nComboCount, false );
		float TotalRate = ( actor.Get_Total_CriticalRate() + vCombo );		
		// The combo bonus is added to the actor's rate and capped at 1, so a total of 1 or more
		// crits on every roll.
		return Mathf.Min( 1.0f , TotalRate );
	}
	
	public static float GetTotalSkillCoolTimeDecreases( Actor inActor,  float fSkillCoolTime ) 
	{
		// The decrease is a fraction: 0.2 turns 10 seconds into 8. A value above 1 gives a
		// negative time.
		float ft = fSkillCoolTime * (1.0f - inActor.Get_Total_SkillCooltimeDecrese());		
		return ft;
	}
	
	
	
	public static float GetTatalAttributeDamage( float AttributeAttack, float AttackRate, float TargetAttributeDefence, int AttackLevel )
	{
		float RV = 0.0f;
		
		// Defence is weighed against twice the attacker's level. Attack 100, defence 50, level 25
		// gives 100*(1-50/100) = 50. Negative results become zero.
		RV = AttributeAttack * AttackRate * (1 - TargetAttributeDefence /(TargetAttributeDefence + 2*AttackLevel));
		if(RV<0) 
			RV = 0;
				
		return RV;
	}
	
	
	//---- 공격(콤보) 대미지 구하기.
	public static float GetTotalComboDamege( Actor  InAttacker , Actor InVictim )
	{				
		float Attack = InAttacker.Get_Total_AttackDamage();
		float TargetDefence = InVictim.Get_Total_Defence();
		
		float SuperCriPlus = 0.0f;
		float InflameEnemyPlus = 0.0f;
		float ProtectAllPlus = 0.0f;
		float InflameMyOldPlus = 0.0f;
		float ProtectMyPlus = 0.0f;
		float InflameMyPlus = 0.0f;
		float InflameEnmeyOldPlus = 0.0f;
		float InflameEnmeyPlus = 0.0f;
		float InflameEnmeyMultiplybuf = 0.0f;
		
		float AttributeFire = InAttacker.Basic_FireAttack;
		float AttributeFireDefence = InVictim.Basic_FireDefence;
		
		float AttributeIce = InAttacker.Basic_IceAttack;
		float AttributeIceDefence = InVictim.Basic_IceDefence;
		
		float AttributeLight = InAttacker.Basic_LightAttack;
		float AttributeLightDefence = InVictim.Basic_LightDefence;
		
		float fAttributeAddFire = GetTatalAttributeDamage(AttributeFire, 1.0f , AttributeFireDefence, InAttacker.My_Level);
		float fAttributeAddIce = GetTatalAttributeDamage(AttributeIce, 1.0f , AttributeIceDefence, InAttacker.My_Level);
		float fAttributeAddLight = GetTatalAttributeDamage(AttributeLight, 1.0f , AttributeLightDefence, InAttacker.My_Level);
		
		
		// Every term is zero here, so the product is 0 and the multiplier is 1.
		float fMultiplybuf = 1 + 
						    (SuperCriPlus + InflameEnemyPlus + ProtectAllPlus )* 
						    (InflameMyOldPlus + ProtectMyPlus - InflameMyPlus - InflameEnmeyOldPlus ) * 
						    InflameEnmeyPlus * 
						    InflameEnmeyMultiplybuf; 	
				
		
		// At level 10 the denominator is defence + 1200, so defence 400 keeps 1-400/1600 = 75% of
		// attack.
		float RestPoint = Attack * ( 1- TargetDefence / (TargetDefence + InAttacker.My_Level * 80 + 400) ) * fMultiplybuf;
		RestPoint =  RestPoint * (1+ InAttacker.Basic_ComboDamage );
		// These flat additions come after the combo multiplier, so it does not scale them. The
		// victim reduction on the next line still applies to them.
		RestPoint += fAttributeAddFire + fAttributeAddIce + fAttributeAddLight + InAttacker.Basic_PenetrateDefence;
		// The shield and decrease are summed as fractions: 0.3 + 0.2 halves the damage.
		RestPoint *= (1- (InVictim.fActiveSkillDivineShield + InVictim.Get_Total_DecreaseDamage()));
				
		return RestPoint;
	}
		
	//---- 공격(스킬) 대미지 구하기. SkillAttackRate  <---- 10000 단위로 들어와야 한다.
	public static float GetTotalSkillDamege( Actor InAttacker , float SkillAttackRate , Actor InVictim)
	{				
		// Converts the 10000-based rate to a factor: 15000 becomes 1.5.
		SkillAttackRate = SkillAttackRate *0.0001f;
		
		float Attack = InAttacker.Get_Total_AttackDamage();
		float TargetDefence = InVictim.Get_Total_Defence();
		
		float SuperCriPlus = 0.0f;
		float InflameEnemyPlus = 0.0f;
		float ProtectAllPlus = 0.0f;
		float InflameMyOldPlus = 0.0f;
		float ProtectMyPlus = 0.0f;
		float InflameMyPlus = 0.0f;
		float InflameEnmeyOldPlus = 0.0f;
		float InflameEnmeyPlus = 0.0f;
		float InflameEnmeyMultiplybuf = 0.0f;

		float AttributeFire = InAttacker.Basic_FireAttack;
		float AttributeFireDefence = InVictim.Basic_FireDefence;
		
		float AttributeIce = InAttacker.Basic_IceAttack;
		float AttributeIceDefence = InVictim.Basic_IceDefence;
		
		float AttributeLight = InAttacker.Basic_LightAttack;
		float AttributeLightDefence = InVictim.Basic_LightDefence;
		
		float fAttributeAddFire = GetTatalAttributeDamage(AttributeFire, 1.0f , AttributeFireDefence, InAttacker.My_Level);
		float fAttributeAddIce = GetTatalAttributeDamage(AttributeIce, 1.0f , AttributeIceDefence, InAttacker.My_Level);
		float fAttributeAddLight = GetTatalAttributeDamage(AttributeLight, 1.0f , AttributeLightDefence, InAttacker.My_Level);

		// 0. 1 + 공격자 크리 피해 증가  + 공격자 발화효과 증가 + 공격자 정화 효과 증가
		float fMultiplybuf = 1 + 
						    (SuperCriPlus + InflameEnemyPlus + ProtectAllPlus )* 
						    (InflameMyOldPlus + ProtectMyPlus - InflameMyPlus - InflameEnmeyOldPlus ) * 
						    InflameEnmeyPlus * 
						    InflameEnmeyMultiplybuf; 	

		float RestPoint = Attack * SkillAttackRate * ( 1- TargetDefence / (TargetDefence + InAttacker.My_Level * 80 + 400) ) * fMultiplybuf;
		RestPoint =  RestPoint * (1+ InAttacker.Basic_SkillDamage );
		RestPoint += fAttributeAddFire + fAttributeAddIce + fAttributeAddLight + InAttacker.Basic_PenetrateDefence;
		RestPoint *= (1- (InVictim.fActiveSkillDivineShield + InVictim.Get_Total_DecreaseDamage()));
		
		return RestPoint;
	}
	
	//------ 크리티컬 적용하기
	public static bool Do_CriticalDamage( Actor inAttacker, ref float TotalSkillDamage )
	{		
		float TotalCritiRate = GetTotalCriticalRate( inAttacker );
		float CriticalDamageYperRate = inAttacker.Basic_CriticalDamageRate;		
		float vCriValue = UnityEngine.Random.Range( 0.0f,1.0f );
		
		// A crit happens when the roll is at or below the rate.
		if ( vCriValue > TotalCritiRate )
			return false;
		
		TotalSkillDamage = TotalSkillDamage * ( 1+CriticalDamageYperRate );				
		return true;
	}
	
	
	//--- 흡혈 적용
	public static int Do_HpSteal( Actor AttackActor , float inTotalDamage )
	{				
		// An attacker at or above OriginHP gains nothing and its HP is untouched.
		if(AttackActor.HP >= AttackActor.OriginHP)
			return 0;		
		
		int steal_value = (int)( inTotalDamage * AttackActor.Get_Total_HpSteal() );	
		
		// A steal that truncates below 1 returns 0 without touching HP.
		if( 1 > steal_value )
			return 0;
			
		int preHP = AttackActor.HP;
		AttackActor.HP += steal_value;
	
		if( AttackActor.HP <= AttackActor.OriginHP )
			return steal_value;
		
		// Excess healing is trimmed. With HP 90, max 100 and a steal of 25, HP becomes 100 and the
		// method returns 10.
		steal_value = AttackActor.OriginHP - preHP;  //--과도하게 흡혈 되었을때의 값
		AttackActor.HP  = AttackActor.OriginHP;  //--최대치로 설정
		
		return steal_value;
	}
	
	public static bool Do_Hit_n_Dodge( Actor AttackActor, Actor InVictim )
	{
		//--Attacker의 타격률에 의해,  Victim의 회피율과 상관하여 타격여부가 결정됨.
		float HitNDodgeRate = InVictim.Basic_DodgeRate - AttackActor.Basic_HitRate; //-총 회피율 - 총 타격률
		
		// Returns false when the hit rate reaches the dodge rate, within 0.0001. Otherwise, with
		// dodge 0.3 and hit 0.1, it returns true about 20% of the time.
		if( 0.0001f >= HitNDodgeRate)
			return false;
		
		float vCriValue = UnityEngine.Random.Range( 0.0f,1.0f );
		
		if ( vCriValue > HitNDodgeRate )
			return false;

		return  true;
	}

}
