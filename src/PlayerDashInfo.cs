/*
 * Component holding a player's dash entries and forwarding effect-pool creation with the root
 * weapon type to each non-null entry; a null pool does nothing.
 */
using UnityEngine;

[System.Serializable]
public class PlayerDashInfo : MonoBehaviour
{		
	[HideInInspector]public PlayerDashInfoData[] SkillInfoData;
	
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
}
