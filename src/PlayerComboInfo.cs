/*
 * Component holding a player's combo chain as an array of combo steps. It sums their frames into a
 * full combo length and forwards effect-pool creation to each non-null step.
 */
using UnityEngine;

[System.Serializable]
public class PlayerComboInfo : MonoBehaviour 
{
	[HideInInspector]public PlayerComboInfoData[] PlayerComboInfoDatas;
	
	[HideInInspector] public bool AttachedRolling = false;
	
	[HideInInspector] private int _NumOfAttack = 0;
	public int NumOfAttack{get{return _NumOfAttack;}set{_NumOfAttack = value;}}

	// 맥스 프레임의 전부 더하면, 끝까지 갈수 있다
	public float Get_TotalComboFrame()
	{
			// Every step but the last adds its SkillFrame, and the last adds its whole clip in
			// frames. For example, SkillFrames 10 and 12 followed by a 1.5 s clip at 30 fps give
			// 10 + 12 + 45 = 67. Null steps other than the last add nothing.
			float totalValue = 0.0f;
			PlayerComboInfoData _comboInfo = null;
			for (int i = 0; i < PlayerComboInfoDatas.Length; i++)
			{
				_comboInfo = PlayerComboInfoDatas[i];
				if (i == PlayerComboInfoDatas.Length - 1)
				{
					totalValue += _comboInfo.AnimClip.length * _comboInfo.AnimClip.frameRate;
				}
				else
				{
					if (_comboInfo != null)
						totalValue += _comboInfo.SkillFrame;
				}
			}
			return totalValue;
	}
	
	public void CreateEffectPool(EffectPool_PerPlayer _effectPool_player, eRootWeaponType _rootWType)
	{
		if(_effectPool_player == null)
		{
			return;
		}
		
		for(int i = 0; i < PlayerComboInfoDatas.Length; i++)
		{
			if (PlayerComboInfoDatas[i] == null)
				continue;
			
			PlayerComboInfoDatas[i].CreateEffectPool(_effectPool_player, _rootWType);
		}
	}
}
