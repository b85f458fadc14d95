using UnityEngine;

/// <summary>
/// The spawn point is kept both as a transform index and as a direct Transform.
/// </summary>
[System.Serializable]
public class ProjectileDataSet
{	
	// 투사체에 발사될 위치 Transform
	public int ProjectileTransformIdx;
		
	// 투사체 타격정보 설정
	public HitFrameSet[] ProjectilehitFrameColliderSet;
	
	// 투사체 오브젝트
	public GameObject Projectile;
	
	// 투사체 발사될 위치
	public Transform ProjectileTransform;
	
	// 투사체 최초 생성되는 프레임
	public float ProjectileFireFrame;
	public float ProjectileCreateFrame;
	
	// 타겟을 향해 회전하기 시작하는 프레임
	public float ProjectileRotateStartFrame;
	
	// 타겟을 향해 회전이 끝나는  프레임
	public float ProjectileRotateEndFrame;
}

[System.Serializable]
public class HitFrameSet
{
	// 탄속 타격 콜라이더 번호
	public int[] ProjectileCollnumber;
	
	/// <summary>
	/// Start and end frames bound when the listed colliders can hit.
	/// </summary>
	public float ProjectileHitStartFrame;
	
	public float ProjectileHitEndFrame;
}
