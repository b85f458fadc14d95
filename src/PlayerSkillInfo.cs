/*
 * Component holding a player's skill entries and forwarding effect-pool creation to each non-null
 * one, either with or without a root weapon type.
 */
using UnityEngine;

[System.Serializable]
public class PlayerSkillInfo : MonoBehaviour 
{
	[HideInInspector]public PlayerSkillInfoSData[] SkillInfoData;
	
	[HideInInspector] public bool AttachedRolling = false;
	
	public void CreateEffectPool(EffectPool_PerPlayer _effectPool_player, eRootWeaponType _rootWType)
	{
		if(_effectPool_player == null)
		{
			return;
		}
		
		for(int i = 0; i < SkillInfoData.Length; i++)
		{
			if (SkillInfoData[i] == null)
				continue;
			
			SkillInfoData[i].CreateEffectPool(_effectPool_player, _rootWType);
		}
	}
	
	/// <summary>
	/// Walks the entries like the overload above, but each entry builds its pool without a weapon
	/// type; a null pool returns at once.
	/// </summary>
	public void CreateEffectPool(EffectPool_PerPlayer _effectPool_player)
	{
		if(_effectPool_player == null)
		{
			return;
		}
		
		for(int i = 0; i < SkillInfoData.Length; i++)
		{
			if (SkillInfoData[i] == null)
				continue;
			
			SkillInfoData[i].CreateEffectPool(_effectPool_player);
		}
	}
}
