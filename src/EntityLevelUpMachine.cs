using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Level-up: the base item is fed with the materials selected in the attached inventory tab.
/// </summary>
public class EntityLevelUpMachine : EntityMachine
{
	public EntityLevelUpMachine() {}

	public override void Start()
	{
		HttpGameServer.ProtocolLevelup.Req req = new HttpGameServer.ProtocolLevelup.Req();
		req.baseISN = BaseTable.item.ISN;
		req.materialISNList = new List<long>(Inven.GetSelectedItemISN());

		HttpGameServer.ProtocolLevelup.Request(req, delegate(HttpGameServer.ProtocolLevelup.Res res)
		{
			if (res == null)
			{
				Smithy.Instance.RequestFail();
				return;
			}

			// The fed materials are used up.
			if (res.resultCode == 1)
			{
				foreach (long isn in req.materialISNList)
				{
					Inven.Remove(DummyDataManager.Instance.GameUser.TotalInventory[isn]);
				}
			}

			UIShopManager.Instance.CallBackMakeItemLevelUp(res);
			Smithy.Instance.StartAni();
		});
	}

	/// <summary>
	/// The first item becomes the base, any later one the material shown in the material slot.
	/// </summary>
	public override RegistType Regist(CItem item)
	{
		if (BaseTable.isSet == true)
		{
			if (MaterialTable.item != null)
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
		else if (item.Regist == RegistType.eMaterial)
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
	/// The selected materials are used up whatever the result.
	/// </summary>
	public override bool CompleteMachine(int _nResult)
	{
		long[] materials = Inven.GetSelectedItemISN();
		for (int i = 0; i < materials.Length; ++i)
		{
			CItem material;
			if (DummyDataManager.Instance.GameUser.TotalInventory.TryGetValue(materials[i], out material))
			{
				Inven.Remove(material);
			}
		}

		Clear();

		return System.Convert.ToBoolean(_nResult);
	}
}
