/*
 * Serializable settings for one skill, extending SkillInfoData with the same movement, direction,
 * hold, hit-window and combo timing fields as a combo step. It adds a cooldown but has no
 * animation speeds, push force or next-skill references.
 */
using UnityEngine;

[System.Serializable]
public class PlayerSkillInfoSData : SkillInfoData
{
	public bool AbleMove = false;
	public bool AbleDirection = true;
	public bool IgnoreAnimMove;
	public bool IgnoreDamage = false;
	public bool HoldingAttack = false;
	
	public bool WeaponPropHit = false;
	
	public bool PrivateNextSkill = false;
	
	public bool IsNextSkill = false;
	public int NextSkillID = 0;
	public int ConsumeRage = 0;
	
	public int FrameStart = 0;
	public int FrameEnd = 0;
	
	/// <summary>
	/// Unlike combo steps, skills carry a cooldown, zero by default.
	/// </summary>
	public float SkillCooltime = 0.0f;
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
	/// Three hit windows as begin/end frame pairs, all zero unless set.
	/// </summary>
	public float HitFrameMasicBegin = 0.0f;
	public float HitFrameMasicEnd = 0.0f;
		
	public float HitFrameMasicBegin2 = 0.0f;
	public float HitFrameMasicEnd2 = 0.0f;
		
	public float HitFrameMasicBegin3 = 0.0f;
	public float HitFrameMasicEnd3 = 0.0f;
	
	public float StayHitTime = 0.0f;
	
	// 무기에 애니메이션 클립을 넣어서 바로 사용하는 용도
	public AnimationClip WeaponLAnimClip;
	public AnimationClip WeaponRAnimClip;
	
}
