/*
 * Handles enhancing an item. Regist puts the first item in the base slot and any later one in the
 * material slot. Start sends the base ISN, and the material ISN if one is set, to the server, then
 * passes the reply to the shop UI and starts the smithy animation. CompleteMachine removes the
 * material from the inventory and empties both slots.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Enhance: raises the base item's enhance level, using up the registered material.
/// </summary>
public class EntityEnhanceMachine : EntityMachine
{
	public EntityEnhanceMachine() {}

	public override void Start()
	{
		HttpGameServer.ProtocolEnhance.Req req = new HttpGameServer.ProtocolEnhance.Req();
		req.baseISN = BaseTable.item.ISN;
		req.materialISNList = new List<long>();
		// With no material registered, the request goes out with an empty material list.
		if (MaterialTable.isSet)
		{
			req.materialISNList.Add(MaterialTable.item.ISN);
		}

		HttpGameServer.ProtocolEnhance.Request(req, delegate(HttpGameServer.ProtocolEnhance.Res res)
		{
			// A null reply reports the failure and skips the UI callback and the animation.
			if (res == null)
			{
				Smithy.Instance.RequestFail();
				return;
			}

			UIShopManager.Instance.CallBackMakeItemEnhance(res);
			Smithy.Instance.StartAni();
		});
	}

	public override RegistType Regist(CItem item)
	{
		if (BaseTable.isSet == true)
		{
			// A new material replaces the old one, whose mark is reset to eNone so it no longer
			// shows as registered.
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
	/// The material is used up whatever the result; the base stays.
	/// </summary>
	public override bool CompleteMachine(int _nResult)
	{
		if (MaterialTable.isSet)
		{
			Inven.Remove(MaterialTable.item);
		}

		Clear();

		// Any nonzero result code counts as success, so 2 gives true and 0 gives false.
		return System.Convert.ToBoolean(_nResult);
	}
}
