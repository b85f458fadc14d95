/*
 * Serializable settings for one dash: two animation clips, range limits, speed, the linked combo,
 * and left and right hit windows with collider numbers. It also has five numbered slots, each
 * pairing an effect, its transform, a fixed-position flag, sounds with volumes and a begin frame.
 * Only the effect prefabs are handed to the pool; transforms and sounds are not.
 */
using UnityEngine;

[System.Serializable]
public class PlayerDashInfoData
{
	// 애니 클립
	public AnimationClip AnimClip01;
	public AnimationClip AnimClip02;
	// 시작 위치로부터의 거리
	public float MinRange;
	public float MaxRange;
	public float EnemyDistance;
	
	/// <summary>
	/// Defaults to 4 unless overridden in serialized data.
	/// </summary>
	public float DashSpeed = 4.0f;
	
	public int ComboID;
	
	// 콤보가 가능한 최소 프레임
	public int ComboStartFrame;
	
	// Left, Right 타격 프레임 범위
	public float HitFrameLeftBegin;
	public float HitFrameLeftEnd;
	
	public float HitFrameRightBegin;
	public float HitFrameRightEnd;
	
	// Left, Right 타격 콜라이더 번호
	public int[] HitLeftCollNumber;
	public int[] HitRightCollNumber;
	
	// 스킬 이펙트
	public GameObject EffDefault1;
	public Transform EffTransDefault1;
	/// <summary>
	/// This is slot 1 of five; slots 2 to 5 repeat the same effect, transform and fixed-position
	/// trio.
	/// </summary>
	public bool FixedPosition1 = false;
	public GameObject EffDefault2;
	public Transform EffTransDefault2;
	public bool FixedPosition2 = false;
	public GameObject EffDefault3;
	public Transform EffTransDefault3;
	public bool FixedPosition3 = false;
	public GameObject EffDefault4;
	public Transform EffTransDefault4;
	public bool FixedPosition4 = false;
	public GameObject EffDefault5;
	public Transform EffTransDefault5;
	public bool FixedPosition5 = false;
	
	// 스킬 사운드
	public AudioClip[] SndDefault1;
	public float[] SndDefaultVol1;
	public AudioClip[] SndDefault2;
	public float[] SndDefaultVol2;
	public AudioClip[] SndDefault3;
	public float[] SndDefaultVol3;
	public AudioClip[] SndDefault4;
	public float[] SndDefaultVol4;
	public AudioClip[] SndDefault5;
	public float[] SndDefaultVol5;
	
	// sound and effect starttime
	public float BeginFrame1;
	public float BeginFrame2;
	public float BeginFrame3;
	public float BeginFrame4;
	public float BeginFrame5;
	
	public void CreateEffectPool(EffectPool_PerPlayer _effectPool_player, eRootWeaponType _rootWType)
	{
		if(_effectPool_player == null)
		{
			return;
		}
		
		// Registers each non-null effect prefab under its object name and the root weapon type.
		// The five slots are checked separately, so any of them may be left empty.
		System.Action<GameObject> _nullEffectChecker = (_effect_ref) =>
		{
			if (_effect_ref != null)
				_effectPool_player.CreateEffectPool(_effect_ref.name, _rootWType, _effect_ref);
		};
		
		_nullEffectChecker(EffDefault1);
		_nullEffectChecker(EffDefault2);
		_nullEffectChecker(EffDefault3);
		_nullEffectChecker(EffDefault4);
		_nullEffectChecker(EffDefault5);
	}
}
