using System;
using UnityEngine;

[Serializable]
public class CharacterData
{
    public int      ID;                             // 캐릭터 아이디
    public string   Name;                           // 캐릭터 이름
    public string   EName;                          // 캐릭터 영어 이름

	public string   Info;                           // 캐릭터 설명
	public string   Category;					    // 캐릭터 착용 부위
	public int      ItemCode;						// 캐릭터 착용 번호
	public string   ModelPrefName;                  // 캐릭터 모델 파일 이름

	public int      Level;                          // 캐릭터 레벨
	public int      HP;								// 캐릭터 기본 HP
	public int      HpRegen;                        // 캐릭터 HP 회복(초당 회복 값)
    public int      RageTake;                       // Rage Level을 깎는 수치
    public int      ChangeTime;                     // 캐릭터 교체 쿨타임
    public int      SkillCooltimeDecrese;           // 스킬 쿨타임 감소 비율 
    public int      Attack;                         // 물리 공격력              // ○ 강화 가능
    public int      Defense;                        // 물리 방어력              // ○ 강화 가능
    public int      Critical;                       // 치명타 확률              // ○ 강화 가능
    public int      MoveSpeed;                      // 이동속도                 // ○ 강화 가능
    public int      AttackSpeed;                    // 공격 속도                // ○ 강화 가능
    public int      MaxStaminaPerLevel;             // 대쉬 스태미나 레벨 증가량  
    public int      MaxBattleStamina;               // 맥스 스태미나 상한      
    public eSaleType SaleType;                      // 판매타입
    public int      Price;                          // 판매가
    public int      IsStore;                             // 상점에 표시에 대한 값 ( 1 이면 나옴 2 이면 안나옴 )
    public int      LevelUpExpPoint;                // 레벨업에 필요한 경험치
    
	public void DataClear()
	{
		// 숫자
		int rn = UnityEngine.Random.Range( 1, 100000 );
		ID					  += rn;
		Name				   = string.Empty;
		EName				   = string.Empty;
		Info				   = string.Empty;
		Category			   = string.Empty;
		ItemCode			  += rn;
		ModelPrefName		   = string.Empty;
		Level				  += rn;
		HP					  += rn;
		HpRegen				  += rn;
		RageTake			  += rn;
		ChangeTime			  += rn;
		SkillCooltimeDecrese  += rn;
		Attack				  += rn;
		Defense				  += rn;
		Critical			  += rn;
		MoveSpeed			  += rn;
		AttackSpeed			  += rn;
		MaxStaminaPerLevel	  += rn;
		MaxBattleStamina	  += rn;
		Price				  += rn;
		IsStore				  += rn;
		LevelUpExpPoint		  += rn;
	}
}
