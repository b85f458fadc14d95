using UnityEngine;



/// <summary>
/// 머신에 등록된 아이템 테이블.
/// </summary>
public struct sTable
{
	public bool isSet;
	public CItem item;

	public void Reset() {
		isSet = false;
		item = null;
	}
}



/// <summary>
/// 실제 아이템을 가지고 있는 클래스.
/// </summary>
public abstract class EntityMachine
{
	

	protected sTable BaseTable;
	protected sTable MaterialTable;

	
	protected AbInventory Inven;
	/// <summary>
	/// 인벤토리 붙여주세용
	/// </summary>
	public AbInventory AttachInventory{ get{return Inven;}set{Inven = value;} }

	
	/// <summary>
	/// 베이스 직접 접근용.
	/// </summary>
	public CItem BaseEntity { get { return BaseTable.item; } }
	
	/// <summary>
	/// 메테리얼 직접 접근용.
	/// </summary>
	public CItem MaterialEntity { get { return MaterialTable.item; } }

	/// <summary>
	/// BaseTable이랑 MaterialTable 둘다 세팅됬는지 체크
	/// </summary>
	/// <returns>둘다 세팅이 되있으면 true</returns>
	public bool IsComplete() {
		return BaseTable.isSet && MaterialTable.isSet;
	}

	public abstract void Start();
	
	public abstract RegistType Regist(CItem item);
	public abstract RegistType UnRegist(CItem item);

	public abstract void Clear();

	public abstract bool CompleteMachine( int _nResult );
}



/// <summary>
/// Base 테이블과, Material테이블을 이용해 서버에 조합 요청을 한다.
/// </summary>
public class EntityMixMachine : EntityMachine
{
	public override void Start()
	{
		CItem	cBase = BaseTable.item;
		CItem	cMat = MaterialTable.item;

		HttpGameServer.RequestMix	(	cBase, cMat,  delegate(HttpGameServer.ProtocolMix.Res res)
#region Server connect
		{
			// On a null response the smithy is told the request failed, and no mix count is sent.
			if(res == null )
			{
				Smithy.Instance.RequestFail();
				return;
			}

			GameCenterController.Instance.SubmitScoreItem_Equip(1);//장비 조합 업적 카운트전송
			
			UIShopManager.Instance.CallBackMakeItemMix( res );
			// The pet nest combines with this machine too and shows its own result: the smithy's
			// scene is the smithy's only, as the inventory tabs reach the smithy only in its state.
			if (InGameData.InvenState == e_InvenState.e_SMITHY)
				Smithy.Instance.StartAni();
		});
#endregion
	}
	
	public EntityMixMachine() {}


	#region Regist, UnRegist functions.

	/// <summary>
	/// 조합기계에 아이템 넣기.
	/// </summary>
	/// <param name="item">넣으려는 아이템 원본</param>
	/// <returns>아이템 정보 semi의 값</returns>
	public override RegistType Regist(CItem item)
	{
		// Once a base is set, every further item goes to the material slot. It replaces the
		// previous material and resets that item's Regist to eNone. The base changes only after
		// UnRegist.
		if ( BaseTable.isSet == true )
		{
			//mat을 먼저 넣은것은 상관없이 하나라도 넣을수 있다.
			if(MaterialTable.item != null)
			{
				MaterialTable.item.Regist = RegistType.eNone;
			}
			
			item.Regist = RegistType.eMaterial;
			MaterialTable.item = item;
			MaterialTable.isSet = true;
			return RegistType.eMaterial;
		}
		
		item.Regist = RegistType.eBase;
		BaseTable.item = item;
		BaseTable.isSet = true;
		return RegistType.eBase;
	}

	/// <summary>
	/// 조합기계에서 아이템 빼기.
	/// </summary>
	/// <param name="item">뺴려는 아이템 원본</param>
	/// <returns>아이템 정보 semi의 값</returns>
	public override RegistType UnRegist(CItem item)
	{
		// The slot is chosen by the item's own Regist value, not by comparing it with the stored
		// item. An unregistered item changes nothing and returns eNone.
		if(item.Regist == RegistType.eBase)
		{
			BaseTable.Reset();
			item.Regist = RegistType.eNone;
			return RegistType.eBase;
		}
		else if(item.Regist == RegistType.eMaterial)
		{
			MaterialTable.Reset();
			item.Regist = RegistType.eNone;
			return RegistType.eMaterial;
		}

		return RegistType.eNone;
	}

	#endregion

	

	/// <summary>
	/// 조합기계 내용물 초기화
	/// </summary>
	public override void Clear() {
		BaseTable.Reset();
		MaterialTable.Reset();//재료 테이블 삭제.
	}

	
	/// <summary>
	/// 서버에 조합 요청 완료이후.
	/// </summary>
	/// <param name="_nResult">true false.</param>
	/// <returns>작업 완료시 true리턴.</returns>
	public override bool CompleteMachine( int _nResult )
	{
		// The material is always removed, and the base only when the result is 1. Any non-zero
		// result returns true, so 2 returns true but keeps the base.
		Inven.Remove( MaterialTable.item );//재료 삭제.

		if ( _nResult == 1 )
		{
			Inven.Remove( BaseTable.item );//아이템 삭제 ( item이 다이아몬드는 아니다. )
		}
		else if ( BaseTable.item != null )
		{
			BaseTable.item.Regist = RegistType.eNone;
		}

		// Runs after the removals, which read the stored items. Only the slots are reset; a kept
		// base item has its Regist value cleared above.
		Clear();//머신 초기화
		
		return System.Convert.ToBoolean(_nResult);
	}
}
