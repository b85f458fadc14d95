using UnityEngine;

/// <summary>
/// Transcendence: raises the base item's max level, using up a material of the same code. The
/// first item registered is the base, the next the material.
/// </summary>
public class EntityTranscendenceMachine : EntityMachine
{
	public EntityTranscendenceMachine() {}

	public override void Start()
	{
		HttpGameServer.ProtocolTranscendence.Req req = new HttpGameServer.ProtocolTranscendence.Req();
		req.baseISN = BaseTable.item.ISN;
		req.materialISN = MaterialTable.item.ISN;

		HttpGameServer.ProtocolTranscendence.Request(req, delegate(HttpGameServer.ProtocolTranscendence.Res res)
		{
			if (res == null)
			{
				Smithy.Instance.RequestFail();
				return;
			}

			UIShopManager.Instance.CallBackMakeItemTranscendence(res);
			Smithy.Instance.StartAni();
		});
	}

	/// <summary>
	/// With a base set, the item becomes the material (a former material is released);
	/// otherwise it becomes the base.
	/// </summary>
	public override RegistType Regist(CItem item)
	{
		if (BaseTable.isSet)
		{
			if (MaterialTable.item != null && MaterialTable.item != item)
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

	public override RegistType UnRegist(CItem item)
	{
		if (item.Regist == RegistType.eBase)
		{
			BaseTable.Reset();
			item.Regist = RegistType.eNone;
			return RegistType.eBase;
		}
		if (item.Regist == RegistType.eMaterial)
		{
			MaterialTable.Reset();
			item.Regist = RegistType.eNone;
			return RegistType.eMaterial;
		}

		return RegistType.eNone;
	}

	public override void Clear()
	{
		BaseTable.Reset();
		MaterialTable.Reset();
	}

	/// <summary>
	/// The base item stays; only the machine is emptied.
	/// </summary>
	public override bool CompleteMachine(int _nResult)
	{
		Clear();

		return System.Convert.ToBoolean(_nResult);
	}
}
