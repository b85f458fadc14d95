using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What SelectFriend forwards to a friend picker popup.
/// </summary>
public interface ISelectFriend
{
	void Init();
	void Release();
	void AddHelper(List<HelperInfo> _helperList);
	void Show(SelectFriendInfoDelegate callback);
	void Hide();
	void Click(Transform obj);
	void SortHelperByAttackPoint();
	void SortHelperByHealthPoint();
}
