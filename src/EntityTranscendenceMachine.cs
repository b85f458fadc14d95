using UnityEngine;

/// <summary>
/// Transcendence: raises the base item's max level. It takes a base item only.
/// </summary>
public class EntityTranscendenceMachine : EntityMachine
{
	public EntityTranscendenceMachine() {}

	public override void Start()
	{
		HttpGameServer.ProtocolTranscendence.Req req = new HttpGameServer.ProtocolTranscendence.Req();
		req.baseISN = BaseTable.item.ISN;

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
	/// The base item stays; only the machine is emptied.
	/// </summary>
	public override bool CompleteMachine(int _nResult)
	{
		Clear();

		return System.Convert.ToBoolean(_nResult);
	}
}
