/*
 * SkillEffectInfo is a MonoBehaviour holding a hidden array of SkillEffectInfoData. It forwards
 * pool creation, by root weapon type or with no key, to each non-null entry. SkillEffectInfoData
 * extends SkillEffectData with a skill attribute and condition, plus three numbered sets of left
 * and right weapon-trail frame ranges.
 */
using UnityEngine;

[System.Serializable]
public class SkillEffectInfo : MonoBehaviour 
{
	//플레이어별...
	[HideInInspector]
	public SkillEffectInfoData[] SkillEffectInfoDatas;
	
	public void CreateEffectPool(EffectPool_PerPlayer _effectPool_player, eRootWeaponType _rootWType)
	{
		if( _effectPool_player == null)
			return;
		
		// SkillEffectInfoDatas itself must be non-null, or reading Length throws. Null entries are
		// skipped, so sparse arrays are fine.
		for(int i=0; i<SkillEffectInfoDatas.Length; i++)
		{
			if( SkillEffectInfoDatas[i] == null )
				continue;
			
			SkillEffectInfoDatas[i].CreateEffectPool(_effectPool_player, _rootWType);
		}
	}
	
	public void CreateEffectPool(EffectPool_PerPlayer _effectPool_player)
	{
		if( _effectPool_player == null)
			return;
		
		// Follows the same skip rule as the weapon-type overload, using the unkeyed pool call.
		for(int i=0; i<SkillEffectInfoDatas.Length; i++)
		{
			if( SkillEffectInfoDatas[i] == null )
				continue;
			
			SkillEffectInfoDatas[i].CreateEffectPool(_effectPool_player);
		}
	}
}

[System.Serializable]
public class SkillEffectInfoData : SkillEffectData
{
	public EAttribute SkillAttribute;
	public ECondition SkillCondition;
	
	//쌍검간지- 모션연출용
		public int WeaponTrailLeftFrameBegin;
		public int WeaponTrailLeftFrameEnd;
		
		public int WeaponTrailRightFrameBegin;
		public int WeaponTrailRightFrameEnd;		

		/// <summary>
		/// The second and third sets repeat the first set's left and right begin/end frame layout.
		/// </summary>
		public int WeaponTrailLeftFrameBegin2;
		public int WeaponTrailLeftFrameEnd2;
		
		public int WeaponTrailRightFrameBegin2;
		public int WeaponTrailRightFrameEnd2;		
		
		public int WeaponTrailLeftFrameBegin3;
		public int WeaponTrailLeftFrameEnd3;
		
		public int WeaponTrailRightFrameBegin3;
		public int WeaponTrailRightFrameEnd3;

}
