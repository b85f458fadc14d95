using UnityEngine;

/// <summary>
/// Each array starts with one empty slot, so a new entry shows one field in the inspector.
/// </summary>
[System.Serializable]
public class PartsDestroyData
{	
	// 시작 체력 퍼센트
	public int StartPartHpPercent;
	// 파츠 체력
	public int PartsHp;
	// 파츠 파괴 이펙트
	public GameObject Effect;
	// 파츠 파괴 애니메이션 클립
	public AnimationClip ConditionAni;
	
	// 파츠 파괴 이팩트. 배열이라 다중생성 가능함
	public GameObject[] DestroyObject = new GameObject[1];
	// 파츠에 붙어있는 해당 콜라이더
	public Collider[] DamageCollider = new Collider[1];
	// 파츠 파괴 위치들
	public Transform[] EffectPosition = new Transform[1];
}
