using UnityEngine;

public class CharacterData_TorraLor
{
    public int ID;                             // 캐릭터 아이디
    private TORRALOR.TorraLorInt _TORRALOR_ItemCode;						// 캐릭터 착용 번호
    private TORRALOR.TorraLorInt _TORRALOR_HP;								// 캐릭터 기본 HP
    private TORRALOR.TorraLorInt _TORRALOR_HpRegen;                        // 캐릭터 HP 회복(초당 회복 값)
    public int Level;                          // 캐릭터 레벨
    public int RageTake;                       // Rage Level을 깎는 수치
    public int ChangeTime;                     // 캐릭터 교체 쿨타임
    private TORRALOR.TorraLorInt _TORRALOR_SkillCooltimeDecrese;           // 스킬 쿨타임 감소 비율 
    private TORRALOR.TorraLorInt _TORRALOR_Attack;                         // 물리 공격력              // ○ 강화 가능
    private TORRALOR.TorraLorInt _TORRALOR_Defense;                        // 물리 방어력              // ○ 강화 가능
    private TORRALOR.TorraLorInt _TORRALOR_Critical;                       // 치명타 확률              // ○ 강화 가능
    private TORRALOR.TorraLorInt _TORRALOR_MoveSpeed;                      // 이동속도                 // ○ 강화 가능
    private TORRALOR.TorraLorInt _TORRALOR_AttackSpeed;                    // 공격 속도                // ○ 강화 가능
    public int MaxStaminaPerLevel;             // 대쉬 스태미나 레벨 증가량  
    public int MaxBattleStamina;               // 맥스 스태미나 상한      
    public eSaleType SaleType;                      // 판매타입
    public int Price;                          // 판매가
    public int IsStore;                             // 상점에 표시에 대한 값 ( 1 이면 나옴 2 이면 안나옴 )
    public int LevelUpExpPoint;                // 레벨업에 필요한 경험치

    // 스트링
    private SecureString _Name;                           // 캐릭터 이름
    private SecureString _EName;                          // 캐릭터 영어 이름
    private SecureString _ModelPrefName;                  // 캐릭터 모델 파일 이름
    
    public CharacterData_TorraLor()
    {

    }

    public CharacterData_TorraLor(CharacterData _Data)
    {
        Init();
        SetData(_Data);
    }

    public void Init()
    {
        _Name = new SecureString();
        _EName = new SecureString();
        _ModelPrefName = new SecureString();
        _TORRALOR_ItemCode = new TORRALOR.TorraLorInt();
        _TORRALOR_HP = new TORRALOR.TorraLorInt();
        _TORRALOR_HpRegen = new TORRALOR.TorraLorInt();
        _TORRALOR_SkillCooltimeDecrese = new TORRALOR.TorraLorInt();
        _TORRALOR_Attack = new TORRALOR.TorraLorInt();
        _TORRALOR_Defense = new TORRALOR.TorraLorInt();
        _TORRALOR_Critical = new TORRALOR.TorraLorInt();
        _TORRALOR_MoveSpeed = new TORRALOR.TorraLorInt();
        _TORRALOR_AttackSpeed = new TORRALOR.TorraLorInt();
    }

    public void SetData( CharacterData _Data )
    {
        ID = _Data.ID;
        ItemCode = _Data.ItemCode;
        Level = _Data.Level;
        HP = _Data.HP;
        HpRegen = _Data.HpRegen;
        RageTake = _Data.RageTake;
        ChangeTime = _Data.ChangeTime;
        SkillCooltimeDecrese = _Data.SkillCooltimeDecrese;
        Attack = _Data.Attack;
        Defense = _Data.Defense;
        Critical = _Data.Critical;
        MoveSpeed = _Data.MoveSpeed;
        AttackSpeed = _Data.AttackSpeed;
        MaxStaminaPerLevel = _Data.MaxStaminaPerLevel;
        MaxBattleStamina = _Data.MaxBattleStamina;
        SaleType = _Data.SaleType;
        Price = _Data.Price;
        IsStore = _Data.IsStore;
        LevelUpExpPoint = _Data.LevelUpExpPoint;

        Name = _Data.Name;
        EName = _Data.EName;
        ModelPrefName = _Data.ModelPrefName;

        _Data.DataClear();
    }

    public int ItemCode						// 캐릭터 착용 번호
	{
		get { return _TORRALOR_ItemCode.get(); }
		set { bool _result = _TORRALOR_ItemCode.set( value ); }
	}

    public int HP								// 캐릭터 기본 HP
	{
		get { return _TORRALOR_HP.get(); }
		set { bool _result = _TORRALOR_HP.set( value ); }
	}

    public int HpRegen                        // 캐릭터 HP 회복(초당 회복 값)
	{
		get { return _TORRALOR_HpRegen.get(); }
		set { bool _result = _TORRALOR_HpRegen.set( value ); }
	}

    public int SkillCooltimeDecrese           // 스킬 쿨타임 감소 비율 
	{
		get { return _TORRALOR_SkillCooltimeDecrese.get(); }
		set { bool _result = _TORRALOR_SkillCooltimeDecrese.set( value ); }
	}

    public int Attack                         // 물리 공격력              // ○ 강화 가능
	{
		get { return _TORRALOR_Attack.get(); }
		set { bool _result = _TORRALOR_Attack.set( value ); }
	}

    public int Defense                        // 물리 방어력              // ○ 강화 가능
	{
		get { return _TORRALOR_Defense.get(); }
		set { bool _result = _TORRALOR_Defense.set( value ); }
	}

    public int Critical                       // 치명타 확률              // ○ 강화 가능
	{
		get { return _TORRALOR_Critical.get(); }
		set { bool _result = _TORRALOR_Critical.set( value ); }
	}

    public int MoveSpeed                      // 이동속도                 // ○ 강화 가능
	{
		get { return _TORRALOR_MoveSpeed.get(); }
		set { bool _result = _TORRALOR_MoveSpeed.set( value ); }
	}

    public int AttackSpeed                    // 공격 속도                // ○ 강화 가능
	{
		get { return _TORRALOR_AttackSpeed.get(); }
		set { bool _result = _TORRALOR_AttackSpeed.set( value ); }
	}


    public string Name                           // 캐릭터 이름
	{
		get { return _Name.GetData(); }
		set { _Name.SetData( value ); }
	}

    public string EName                          // 캐릭터 영어 이름
	{
		get { return _EName.GetData(); }
		set { _EName.SetData( value ); }
	}

    public string ModelPrefName                  // 캐릭터 모델 파일 이름
	{
		get { return _ModelPrefName.GetData(); }
		set { _ModelPrefName.SetData( value ); }
	}
}
