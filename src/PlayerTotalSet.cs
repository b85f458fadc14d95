using UnityEngine;

/// <summary>
/// A player prefab's root: the character model and, per weapon type (indexed by eWeaponType),
/// the sets the player uses with that weapon.
/// </summary>
public class PlayerTotalSet : MonoBehaviour
{
	/// <summary>
	/// The sets of one weapon type: basic and victory animations, dash, combo, weapon property
	/// skill and the four skill slots.
	/// </summary>
	[System.Serializable]
	public class SetData
	{
		public PlayerBasicAnimationSet BasicAnimation;
		public PlayerBasicAnimationSet WinAnimation;

		public PlayerDashInfo DashInfo;
		public PlayerComboInfo ComboInfo;
		public PlayerComboEffectSet ComboEffectSet;
		public WeaponPropInfo WeaponPropInfo;
		public WeaponPropEffect WeaponPropEffect;

		public PlayerSkillInfo Skill1Info;
		public SkillEffectInfo Skill1Effect;
		public PlayerSkillInfo Skill2Info;
		public SkillEffectInfo Skill2Effect;
		public PlayerSkillInfo Skill3Info;
		public SkillEffectInfo Skill3Effect;
		public PlayerSkillInfo Skill4Info;
		public SkillEffectInfo Skill4Effect;

		/// <summary>
		/// Takes the basic animation set of character _charCode with weapon family _rootWType
		/// from the basic ability bundle and keeps it in BasicAnimation. BasicAnimation is null
		/// when the bundle holds no such set.
		/// </summary>
		public void Set_BasicAnimation(eCharacterCode _charCode, eRootWeaponType _rootWType)
		{
			BasicAnimation = null;

			GameObject prefab = AssetBundleManager.Instance.GetBasicAbility(_charCode, _rootWType, AssetBundleManager.BasicAbility.BasicAnim) as GameObject;
			if (null == prefab)
				return;

			BasicAnimation = prefab.GetComponent<PlayerBasicAnimationSet>();
		}
	}

	public GameObject Model;
	public SetData[] SetDatas;
}
