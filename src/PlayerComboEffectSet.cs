/*
 * Fans a pool-creation request out to each per-combo effect entry, passing the player's pool and
 * root weapon type through and skipping null slots; a null pool does nothing.
 */
using UnityEngine;

public class PlayerComboEffectSet : MonoBehaviour
{
	// 각 콤보별 특수능력에 붙어야할 이펙트들
	[HideInInspector] public PlayerComboEffectSetData[] ComboEffectSetDatas;
	
	public void CreateEffectPool(EffectPool_PerPlayer _effectPool_player, eRootWeaponType _rootWType)
	{
		if(_effectPool_player == null)
		{
			return;
		}
		
		for(int i = 0; i < ComboEffectSetDatas.Length; i++)
		{
			if (ComboEffectSetDatas[i] == null)
				continue;
			
			ComboEffectSetDatas[i].CreateEffectPool(_effectPool_player, _rootWType);
		}
	}
}
