/*
 * Serializable settings for one combo step, extending SkillInfoData with movement and direction
 * windows, hold and hit windows, combo timing adjustments, rage cost, animation speeds and a link
 * to a following skill.
 */
using UnityEngine;

[System.Serializable]
public class PlayerComboInfoData : SkillInfoData
{
	public bool AbleMove = false;
	public bool AbleDirection = true;
	
	public bool IgnoreAnimMove = false;
	public bool IgnoreDamage = false;
	public bool HoldingAttack = false;
	
	public bool WeaponPropHit = false;
	
	public bool PrivateNextSkill = false;
	
	public bool IsNextSkill = false;
	public int ConsumeRage = 0;
	
	public int FrameStart = 0;
	public int FrameEnd = 0;
	
	public int NextSkillID = 0;
	public int MoveID = 0;
	
	/// <summary>
	/// These are begin/end pairs in frames. By default moving and turning are allowed from frame 0
	/// to 10, while the hold window is empty at 0 to 0.
	/// </summary>
	public float AbleMoveBeginFrame = 0.0f;
	public float AbleMoveEndFrame = 10.0f;
	public float AbleDirectionBeginFrame = 0.0f;
	public float AbleDirectionEndFrame = 10.0f;
	public float HoldingStartFrame = 0.0f;
	public float HoldingEndFrame = 0.0f;
	
	public float MovingAllowTimeMinus = 0.0f;
	public float ComboAllowTimeMinus = 0.0f;
	public float ComboAllowTimePlus = 0.0f;
	public float SkillFrame = 0.0f;
	/// <summary>
	/// Up to three separate hit windows, each a begin and end frame, all zero by default.
	/// </summary>
	public float HitFrameMasicBegin = 0.0f;
	public float HitFrameMasicEnd = 0.0f;
		
	public float HitFrameMasicBegin2 = 0.0f;
	public float HitFrameMasicEnd2 = 0.0f;
		
	public float HitFrameMasicBegin3 = 0.0f;
	public float HitFrameMasicEnd3 = 0.0f;
	
	public float StayHitTime = 0.0f;
	
	public float AnimSpeed_First = 1.0f;
	public float AnimSpeed_Second = 1.0f;
	
	public int Divided_SkillFrame = 0;

	// the last step push of the enemy this combo hit (EnemyAIFSMGeneral.StepForce)
	public Vector3 E_Force;
	
	public PlayerSkillInfo NextSkillInfo;
	public SkillEffectInfo NextSkillEffectInfo;
	
	// 무기에 애니메이션 클립을 넣어서 바로 사용하는 용도
	public AnimationClip WeaponLAnimClip;
	public AnimationClip WeaponRAnimClip;
}
