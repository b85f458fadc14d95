using UnityEngine;

public class PetActor : Actor {

    public GameObject PlayerGO;
    public GameObject OffsetPosGO;
    GameObject PetPrefab;
    float fAngle;
    PetTotalSet totalSet;

    float fStopDistance = 0.3f;

    float fFollowRatioValue = 0.001f;        // <!-- 툴로 조정되는 primitive 값에 곱해지는 적정 비율상수값으로 건드리지 않는다
    float fMoveDistanceRatioValue = 0.01f;   // <!-- 툴로 조정되는 primitive 값에 곱해지는 적정 비율상수값으로 건드리지 않는다
    float fIdleRotateSpeedRatioValue = 50f;  // <!-- 툴로 조정되는 primitive 값에 곱해지는 적정 비율상수값으로 건드리지 않는다

    Vector3 vLeftRightMoveValue = Vector3.zero; // <!-- 펫의 pivot 과 ModelPref 의 pivot 은 다르다. ModelPref 는 회전만 되므로 반복회전 이동무빙시 좌우로 날라가게 하려면 별도의 엑스트라 체인지 값이 요구된다

	void Start () {

        if (null == ModelPref)
        {
            // if the mesh is not defined this component will just disable it self.
            this.gameObject.SetActive(false);
            return;
        }
	  
        // Update reads totalSet every frame, so the parent of ModelPref must carry a PetTotalSet.
        PetPrefab = ModelPref.transform.parent.gameObject;
        totalSet = PetPrefab.GetComponent<PetTotalSet>();     
	}
	
	
	void Update () {

        if (null == PlayerGO)
            return;

        if (null == OffsetPosGO)
            return;

        Vector3 vTargetPos = OffsetPosGO.transform.position;
        // Flattening the target to the pet's own height keeps the follow distance horizontal, so
        // the player moving up or down doesn't make the pet chase.
        vTargetPos.y = transform.position.y;   // <!-- 플레이어 유닛이 상하이동할때 펫액터가 이에 예의주시하는 반응을 보이지 않게 하기 위해 필요

        Vector3 vToTargetPosDistance = vTargetPos - transform.position;

        Vector3 vToSetPetActorPos = transform.position;
        vToSetPetActorPos.x = transform.position.x;            // <!-- 펫액터 행동파트에 관하여 상하이동(y축)에 대한 반응 카운터는 완전배제하고 의도적으로 아이들 무빙에 다른 상하 조절에 관한 무빙처리를 그렇지 않아도 12시 6시 고정형으로 구현되어 있으므로 따로 두지 않는다
        vToSetPetActorPos.y = PlayerGO.transform.position.y + 1.7f;            // <!--1.7f는 플레이어의 가슴정도의 위치라 보면되고 추후 툴작업으로 조절이 가능하게 할수 있으나 굳이 그럴필요까진 바라지 않는다의 의미로 1.7f로 고정값으로 남겨놓겠다. 별로 들어다 볼만한 필요성이 누락되어 있거나 프로그래머가 본인만족의 정도로 의도적으로 이씩구 에씩구 하는 변칙성 예외상황에는 다른 처리가 요망된다는 말이기도 하다
        vToSetPetActorPos.z = transform.position.z;            // <!-- 펫액터 행동파트에 관하여 전방후방이동(z축)에 대한 반응 카운터는 완전배제하고 의도적으로 아이들 무빙에 다른 상하 조절에 관한 무빙처리를 그렇지 않아도 12시 6시 고정형으로 구현되어 있으므로 따로 두지 않는다
        transform.position = vToSetPetActorPos ;
        vTargetPos.y = transform.position.y;

        Vector3 vToRotatePetActorPos = vTargetPos - transform.position;

        float fDistance = vToRotatePetActorPos.magnitude;
        
        // Inside 0.3 units the pet stops following, and only the idle motion runs.
        if(fDistance > fStopDistance){

            if (totalSet.IdleType == PetTotalSet.PetIdleType.PetIdleType_LeftRight)
                ModelPref.transform.parent.transform.localPosition = Vector3.zero;


            // Angles are read before the parent turns, so the model keeps its earlier world x and
            // z tilt and takes only the new yaw.
            Vector3 vModelPrefEuler = ModelPref.transform.eulerAngles;

            PetPrefab.transform.forward = PlayerGO.transform.forward;

          	vModelPrefEuler.y = ModelPref.transform.eulerAngles.y;
            ModelPref.transform.eulerAngles = vModelPrefEuler;
            
            Vector3 vToMove = Vector3.zero;

            // The step grows with distance. For example, FollowMoveSpeed 100 at 2 units gives
            // 0.001 * 100 * 2 = 0.2 units this frame.
            float fCurrentDistance = fFollowRatioValue * totalSet.FollowMoveSpeed * fDistance ;

            // Each axis step is clamped by the remaining gap, so a step never carries the pet past
            // the target on x or z.
            if(vToTargetPosDistance.x >= 0)
                vToMove.x += Mathf.Min(vToTargetPosDistance.x, vToTargetPosDistance.normalized.x*fCurrentDistance);
            else
                vToMove.x += Mathf.Max(vToTargetPosDistance.x, vToTargetPosDistance.normalized.x*fCurrentDistance);

            if(vToTargetPosDistance.z >= 0)
                vToMove.z += Mathf.Min(vToTargetPosDistance.z, vToTargetPosDistance.normalized.z*fCurrentDistance);
            else
                vToMove.z += Mathf.Max(vToTargetPosDistance.z, vToTargetPosDistance.normalized.z*fCurrentDistance);

            transform.position += vToMove;
           
        }
        
		fAngle += Time.deltaTime * totalSet.MoveSpeed;
        
        // Wrapping keeps the angle from growing without bound.
        if(fAngle >= Mathf.PI * 2f)
            fAngle -= Mathf.PI * 2f;
	
	    if(totalSet.IdleType == PetTotalSet.PetIdleType.PetIdleType_Circle)
	    {
	        Vector3 vCircleRotate = Vector3.zero;
	        
	        // The radius is MoveDistance * 0.01. For example, MoveDistance 50 gives a 0.5-unit
	        // circle.
	        vCircleRotate.x = Mathf.Cos(fAngle) * totalSet.MoveDistance * fMoveDistanceRatioValue;
	        vCircleRotate.z = Mathf.Sin(fAngle) * totalSet.MoveDistance * fMoveDistanceRatioValue;
	        
	        Vector3 vRotationSet = vCircleRotate.normalized;
	        
	        // The cross of the radial direction with up is the circle's tangent, so the model
	        // faces its direction of travel.
	        ModelPref.transform.rotation = Quaternion.LookRotation(Vector3.Cross(vRotationSet, Vector3.up));
	        ModelPref.transform.parent.transform.localPosition = vCircleRotate; 
	    }
        else if(totalSet.IdleType == PetTotalSet.PetIdleType.PetIdleType_UpDown)
		{
			Vector3 vUpDownMove = ModelPref.transform.parent.transform.up; 
	       	ModelPref.transform.parent.transform.localPosition = vUpDownMove * Mathf.Cos(fAngle) * totalSet.MoveDistance * fMoveDistanceRatioValue;
		}
        else if(totalSet.IdleType == PetTotalSet.PetIdleType.PetIdleType_LeftRight)
        {
            Vector3 vLeftRightMove = ModelPref.transform.right;

            if(totalSet.IdleRotateSpeed > 0)
                vLeftRightMove = PlayerGO.transform.right; // <!-- 회전이 0인게 아니면 당연하게 앞으로 나아가져야 하므로 회전처리된 영향을 아니 받도록 손을 보았다. 
            
	       	ModelPref.transform.parent.transform.localPosition = vLeftRightMove * Mathf.Cos(fAngle) * totalSet.MoveDistance * fMoveDistanceRatioValue;
        }

    }
    
    
}
