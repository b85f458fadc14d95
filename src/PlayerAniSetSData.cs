/// <summary>
/// Effect slots of the player's basic animation set used when the player is hit: AN_TYPE values
/// are indexes into PlayerBasicAnimationSet.AnimSetData (the PlayerBasicAnimationSetData.Type
/// slots).
/// </summary>
public class PlayerAniSetSData
{
	public enum AN_TYPE
	{
		// 일반 피격
		NM_ATTACKED = (int)PlayerBasicAnimationSetData.Type.Damage,
		// 원거리 피격 (막힘): normal, fire, ice, lightning
		NM_BLOCKED = (int)PlayerBasicAnimationSetData.Type.Explosion,
		FR_BLOCKED = (int)PlayerBasicAnimationSetData.Type.ExplosionFire,
		IC_BLOCKED = (int)PlayerBasicAnimationSetData.Type.ExplosionIce,
		EC_BLOCKED = (int)PlayerBasicAnimationSetData.Type.ExplosionLightning,
	}
}
