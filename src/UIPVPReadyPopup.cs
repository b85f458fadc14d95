/*
 * Drives the PVP ready popup. Start runs Init, which shows DynamicIcon, hides FriendSummonPopup
 * and clears the children of the character list. Init then caches FriendSummonPopup, and Start
 * starts LoadInventory afterwards. OnFriendSummon fades in and shows the cached popup. OnDisable
 * hides it again once Init has run, and OnGameStart hands off to the PVPReady page's
 * GameStartProc.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using Util;

public class UIPVPReadyPopup : MonoBehaviour
{
    #region mem function

    bool IsInit = false;

    private GameObject FriendSummonPopup;

    void Start()
    {
        Init();

        StartCoroutine(LoadInventory());
    }
    void OnDisable()
    {
        // OnDisable can fire before Start has run Init, while FriendSummonPopup is still
        // unassigned; IsInit guards against that.
        if (IsInit == false)
            return;

        FriendSummonPopup.SetActive(false);
    }
    void Init()
    {
        IsInit = true;

        InitTemp();

        FriendSummonPopup = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "FriendSummonPopup");
    }
    void InitTemp()
    {
        GameObject goShowNode = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "DynamicIcon");

        if (goShowNode != null)
        {
            goShowNode.SetActive(true);
        }

        GameObject goCloseNode = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "FriendSummonPopup");

        if (goCloseNode != null)
        {
            goCloseNode.SetActive(false);
        }

        GameObject goCharacterList = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "Character_01_TweenOwner");
        Util.ObjectFunc.DeactiveAndDestroyAllChild(goCharacterList);
    }
    #endregion
    #region CallBack

    void OnGameStart()
    {
        PVPReady page = (PVPReady)UIShopManager.Instance.GetPage(eShopType.ePVPReady);

        page.GameStartProc();
    }
    void OnFriendSummon()
    {
        UITopManager.Instance.fadeIn();
        FriendSummonPopup.SetActive(true);

    }
    #endregion

    #region Event

    #endregion
    #region Engine

    private IEnumerator LoadInventory()
    {
        IIndicator indicator = IndicatorManager.StartIndicatorLifeTime(1 / 4.0f, string.Empty, false, true);

        // The inventory is created only when its object does not exist yet, then deactivated at
        // once, so it is built ahead of use but stays hidden.
        if (null == UIManager.Instance.Inventory.obj)
        {
            UIManager.Instance.Inventory.Show(true);
            UIManager.Instance.Inventory.obj.SetActive(false);
        }

        yield return null;
    }
    #endregion
}
