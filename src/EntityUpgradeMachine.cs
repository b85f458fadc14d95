using UnityEngine;

/// <summary>
/// Promotion (growth): the base item is turned into the next grade's item, paid with heaven stones. It takes a base item only.
/// </summary>
public class EntityUpgradeMachine : EntityMachine
{
	public EntityUpgradeMachine() {}

	public override void Start()
	{
		HttpGameServer.ProtocolGrowth.Req req = new HttpGameServer.ProtocolGrowth.Req();
		req.baseISN = BaseTable.item.ISN;

		HttpGameServer.ProtocolGrowth.Request(req, delegate(HttpGameServer.ProtocolGrowth.Res res)
		{
			if (res == null)
			{
				Smithy.Instance.RequestFail();
				return;
			}

			UIShopManager.Instance.CallBackMakeItemUpgrade(res);
			Smithy.Instance.StartAni();
		});
	}

	/// <summary>
	/// A new item replaces the base; the old one is released.
	/// </summary>
	public override RegistType Regist(CItem item)
	{
		if (BaseTable.item != null && BaseTable.item != item)
		{
			BaseTable.item.Regist = RegistType.eNone;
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

		return RegistType.eNone;
	}

	public override void Clear()
	{
		BaseTable.Reset();
		MaterialTable.Reset();
	}

	/// <summary>
	/// On success the base is replaced by the promoted item.
	/// </summary>
	public override bool CompleteMachine(int _nResult)
	{
		// The promoted item replaces the base.
		if (_nResult == 1)
		{
			Inven.Remove(BaseTable.item);
		}

		Clear();

		return System.Convert.ToBoolean(_nResult);
	}
}
