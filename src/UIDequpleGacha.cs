/*
 * Shows the result of a multi-card gacha purchase: face-down covers that open into item cards,
 * plus one bonus card, followed by confirm and rebuy buttons. SetData stores copies of the
 * received items, the bonus item and the store entry. Start then uses them to fill every slot, so
 * SetData has to run before Start. Covers open one at a time through OpenCardEffect, or all at
 * once through the coOpenAll coroutine. After each opening, CheckConfirmButtonCondition decides
 * whether the accept and rebuy buttons appear. Rebuy asks for confirmation, then checks the
 * crystal balance and inventory space before sending a new purchase request through UIShop.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using StaticHolders;

public class UIDequpleGacha : MonoBehaviour {
    /// <summary>
    /// CardSlots, CardImage and CardEffect are parallel arrays where index i belongs to the i-th
    /// received item, so CardSlots must hold at least as many entries as receiveItemList.
    /// </summary>
    public ItemCard[] CardSlots;                // 아이템카드 슬롯
    public GameObject[] CardImage;              // 실제 카드 모습(레어리티)
    public GameObject[] CardEffect;             // 카드 등장 이펙트
    public ItemCard bonusCardSlot;
    public GameObject bonusCardImage;
    public GameObject bonusCardEffect;
    public GameObject skipButton;               // 스킵버튼(전체 카드 오픈)
    public GameObject acceptButton;             // 확인버튼
    public GameObject reBuyButton;              // 재구매 버튼

    /// <summary>
    /// Both intervals are seconds passed to WaitForSeconds in coOpenAll.
    /// </summary>
    public float normalCardOpenInterval = 0.1f;
    public float bonusCardOpenInterval = 1.0f;

    /// <summary>
    /// Holds Clone copies made in SetData rather than the caller's list.
    /// </summary>
    private List<CItem> receiveItemList;        // 획득 아이템 목록
    private CItem bonusItem;
    private StoreItemData currentStoreItem;

    [HideInInspector]
    public bool isDequpleGacha;     // 가챠 연출 완료 여부

    [HideInInspector]
    public bool isDetailPopup;          // 카드 상세보기 팝업
    [HideInInspector]
    public bool isGachaView;            // 가챠창 확인용

    void Start ()
    {
        // Builds the cards first so the button check sees the covers in their starting state.
        CreateItemCardStart();
        CheckConfirmButtonCondition();
    }

    // 카드 데이터 설정
    public void SetData(List<CItem> inReceiveItemList, CItem inBonusItem, StoreItemData inStoreItemData)
    {
        // Each call replaces the list, so calling SetData again drops the earlier items.
        receiveItemList = new List<CItem>();
        for(int i = 0; i < inReceiveItemList.Count; i++)
        {
            receiveItemList.Add(inReceiveItemList[i].Clone());
        }
        bonusItem = inBonusItem.Clone();
        currentStoreItem = new StoreItemData(inStoreItemData);
        UILabel tex = reBuyButton.transform.FindChild(StringLookup.GetString2(180254)).GetComponent<UILabel>();
        if(null != tex)
        {
            // The rebuy label shows a looked-up prefix followed by the stored price.
            tex.text = StringLookup.GetString2(19344) + currentStoreItem.Price.ToString();
        }
    }

    // 슬롯 생성 & 연출
    public void CreateItemCardStart()
    {
        int index = 0;
        while(index < receiveItemList.Count)
        {
            // The shown item's Class chooses the look: above 2 (for example 3) gets one sprite
            // with both bottom parts turned on, while 2 or lower gets the other sprite with them
            // turned off.
            DBInfomation_TorraLor itemData = DataManager.Instance.GetData(receiveItemList[index].ItemCode);
            InGameData.CreateItemCard(CardSlots[index], receiveItemList[index], itemData);
            if(itemData.Class > 2)
            {
                UISprite sprite = CardImage[index].GetComponent<UISprite>();
                if(null != sprite)
                {
                    sprite.spriteName = StringLookup.GetString2(203353);
                }
                Transform bottomSlot = CardImage[index].transform.FindChild(StringLookup.GetString2(203372));
                Transform bottomImage = CardSlots[index].transform.FindChild(StringLookup.GetString2(203372));
                // The bottom parts change only when both the cover and the slot have that child.
                if(null != bottomSlot)
                {
                    if(null != bottomImage)
                    {
                        bottomSlot.gameObject.SetActive(true);
                        bottomImage.gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                UISprite sprite = CardImage[index].GetComponent<UISprite>();
                if(null != sprite)
                {
                    sprite.spriteName = StringLookup.GetString2(203387);
                }
                Transform bottomSlot = CardImage[index].transform.FindChild(StringLookup.GetString2(203372));
                Transform bottomImage = CardSlots[index].transform.FindChild(StringLookup.GetString2(203372));
                if(null != bottomSlot)
                {
                    if(null != bottomImage)
                    {
                        bottomSlot.gameObject.SetActive(false);
                        bottomImage.gameObject.SetActive(false);
                    }
                }
            }
            ++index;
        }
        // The bonus card uses the same Class rule with its own single slot, cover and effect.
        DBInfomation_TorraLor itemData1 = DataManager.Instance.GetData(bonusItem.ItemCode);
        InGameData.CreateItemCard(bonusCardSlot, bonusItem, itemData1);
        if(itemData1.Class > 2)
        {
            UISprite sprite = bonusCardImage.GetComponent<UISprite>();
            if(null != sprite)
            {
                sprite.spriteName = StringLookup.GetString2(203353);
            }
            Transform bottomSlot = bonusCardImage.transform.FindChild(StringLookup.GetString2(203372));
            Transform bottomImage = bonusCardSlot.transform.FindChild(StringLookup.GetString2(203372));
            if(null != bottomSlot)
            {
                if(null != bottomImage)
                {
                    bottomSlot.gameObject.SetActive(true);
                    bottomImage.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            UISprite sprite = bonusCardImage.GetComponent<UISprite>();
            if(null != sprite)
            {
                sprite.spriteName = StringLookup.GetString2(203387);
            }
            Transform bottomSlot = bonusCardImage.transform.FindChild(StringLookup.GetString2(203372));
            Transform bottomImage = bonusCardSlot.transform.FindChild(StringLookup.GetString2(203372));
            if(null != bottomSlot)
            {
                if(null != bottomImage)
                {
                    bottomSlot.gameObject.SetActive(false);
                    bottomImage.gameObject.SetActive(false);
                }
            }
        }
    }

    // 아이템 상세 보기 창을 띄운다.
    private void OpenStatusPopup(MessageArg _arg)
    {
        // The tapped object's name is read as the inventory key, so names that are not numeric
        // make long.Parse throw, and negative keys stop here.
        long itemKey = long.Parse(_arg.gameObject.name);
        if(0 > itemKey)
        {
            return;
        }
        CItem item = DummyDataManager.Instance.GameUser.TotalInventory[itemKey];
        if(null == item)
        {
            return;
        }
        // When the popup's obj differs from the holder's object, the popup is hidden before being
        // shown again.
        if(UIManager.Instance.ShopPopup.obj != UnityObjectHolder.UnityObject)
        {
            UIManager.Instance.ShopPopup.Show(false);
        }
        UIManager.Instance.ShopPopup.Show(true);
        isDetailPopup = true;

        StatusPopup popup = UIManager.Instance.ShopPopup.obj.transform.FindChild(StringLookup.GetString2(107707)).GetComponent<StatusPopup>();
        if(null != popup)
        {
            // The close callback hides the popup, but isDetailPopup is not reset here.
            popup.Refresh(item, () =>
            {
                UIManager.Instance.ShopPopup.Show(false);
            }, null, false);
        }
    }

    // 선택한 카드 연출
    private void OpenCardEffect(MessageArg _arg)
    {
        int cardIndex = 0;
        // Covers are matched by name; if several match, the last one wins, and if none match the
        // index stays 0.
        for(int i = 0; i < CardImage.Length; i++)
        {
            if(CardImage[i].name == _arg.gameObject.name)
            {
                cardIndex = i;
            }
        }
        // The bonus cover's name takes precedence and turns into index -1, which picks the bonus
        // effect and slot below.
        if(bonusCardImage.name == _arg.gameObject.name)
        {
            cardIndex = -1;
        }
        // Hiding the cover is what later counts as opened in CheckConfirmButtonCondition.
        _arg.gameObject.SetActive(false);
        if(cardIndex < 0)
        {
            bonusCardEffect.SetActive(true);
            bonusCardSlot.gameObject.SetActive(true);
        }
        else
        {
            CardEffect[cardIndex].SetActive(true);
            CardSlots[cardIndex].gameObject.SetActive(true);
        }
        CheckConfirmButtonCondition();
    }

    // 전부 오픈 시킨다.
    private void OpenAllCardEffect(MessageArg _arg)
    {
        // The skip button is hidden right away so the sequence cannot start twice from it.
        Coroutine coMothod = StartCoroutine(coOpenAll());
        _arg.gameObject.SetActive(false);
    }

    // 지연 시간을 두고 카드를 오픈한다.
    IEnumerator coOpenAll()
    {
        int cardIndex = 0;
        while(cardIndex < CardImage.Length)
        {
            // Only covers that are still active get a delay and a message. With ten covered cards
            // and the default 0.1, the normal cards take about one second before the bonus wait.
            if(CardImage[cardIndex].activeSelf)
            {
                yield return new WaitForSeconds(normalCardOpenInterval);
                CardImage[cardIndex].SendMessage(StringLookup.GetString2(17422), null, SendMessageOptions.DontRequireReceiver);
            }
            ++cardIndex;
        }

        // The bonus message is sent after its own interval, whether or not its cover is still
        // active.
        yield return new WaitForSeconds(bonusCardOpenInterval);

        bonusCardImage.SendMessage(StringLookup.GetString2(17422), null, SendMessageOptions.DontRequireReceiver);
        CheckConfirmButtonCondition();
    }

    // 모든 카드가 오픈 됬는지 확인하는 메서드
    private bool IsCardAllOpened()
    {
        // Only the normal covers are checked here, so the bonus cover does not affect the result.
        bool isAllOpened = true;
        for(int i = 0; i < CardImage.Length; i++)
        {
            if(CardImage[i].activeSelf)
            {
                isAllOpened = false;
                return isAllOpened;
            }
        }
        return isAllOpened;
    }

    // 첫 창에서 OK 버튼 활성화 비활성화 결정
    private void CheckConfirmButtonCondition()
    {
        bool isButtonActive = true;
        // The buttons stay hidden while any cover is active, including the bonus cover.
        for (int index = 0; index < CardImage.Length; ++index)
        {
            if (CardImage[index].activeSelf)
            {
                isButtonActive = false;
            }
        }
        if (bonusCardImage.activeSelf)
        {
            isButtonActive = false;
        }
        acceptButton.SetActive(isButtonActive);
        reBuyButton.SetActive(isButtonActive);
        if(isButtonActive)
        {
            // isDequpleGacha is only ever set to true in this class.
            isDequpleGacha = true;
        }
        if(isButtonActive)
        {
            skipButton.SetActive(false);
        }
    }

    // 인게임 버튼-----------------------------------------------------------------
    public void ConfirmButtonDown()
    {
        UITopBar.Instance.IsFadeOut(false);
        UIManager.Instance.DequpleGacha_Ef.Show(false);
    }

    // 재구매 버튼
    private void ReBuyButtonDown()
    {
        StringBuilder currencyString = new StringBuilder();
        currencyString.Append(StringLookup.GetString2(203410));
        // Only Crystal and FriendShip sale types build a message; any other type returns without
        // opening a dialog.
        switch(currentStoreItem.SaleType)
        {
        case eSaleType.Crystal:
            currencyString.Append(StringLookup.GetString2(203438));
            break;
        case eSaleType.FriendShip:
            currencyString.Append(StringLookup.GetString2(203423));
            break;
        default:
            return;
        }
        // The final table key is the prefix, the currency part and the item type string appended
        // in that order.
        currencyString.Append(StoreItemDataRefer.GetItemTypeString((StoreItemData.ItemType)(currentStoreItem.Type)));
        MessageBox.Show(string.Empty, string.Format(StringTable.Get(StringLookup.GetString2(203457))
            , StringTable.Get(currencyString.ToString()) + StringTable.Get(StringLookup.GetString2(203484))
            , StringTable.Get(StringLookup.GetString2(203513))), true
            , () => { RebuyRoutine(); }, () => { }, MessageBox.PopupDepth.RefPrefab);
    }

    // 재구매 실제 처리
    private void RebuyRoutine()
    {
        UIShop gachaConfirm = UIManager.Instance.ItemShop.obj.GetComponent<UIShop>();
        if(null == gachaConfirm)
        {
            return;
        }
        // The flag lives on UIShop, so it blocks repeated rebuy taps across dialogs.
        if(true == gachaConfirm.preventRetryBuyDequpleItemDuplicateClick)
        {
            return;
        }
        // The flag is set before the checks. The two failure paths below clear it again, and the
        // request path leaves it set.
        gachaConfirm.preventRetryBuyDequpleItemDuplicateClick = true;
        // The balance check compares against the stored price no matter which sale type was used.
        if(false == UIShopManager.Instance.IsEnoughCrystal(currentStoreItem.Price))
        {
            // Accepting closes this view and, if the shop exists, switches it to its crystal tab.
            MessageBox.Show(string.Empty, string.Format(StringTable.Get(StringLookup.GetString2(181639)), StringTable.Get(StringLookup.GetString2(114114)))
                , true, () => { UITopBar.Instance.IsFadeOut(false); UIManager.Instance.DequpleGacha_Ef.Show(false); if(null != UIManager.Instance.ItemShop.obj) { UIManager.Instance.ItemShop.obj.GetComponent<UIShop>().MoveToCrystalTab(); } }
                , () => { }, MessageBox.PopupDepth.RefPrefab);
                gachaConfirm.preventRetryBuyDequpleItemDuplicateClick = false;
            return;
        }

        StoreItemData.ItemType type = (StoreItemData.ItemType)currentStoreItem.Type;
        // A full inventory shows a message. Accepting it closes this view and pushes the inventory
        // stage, first moving the current stage from the message popup to the item shop.
        if(true == gachaConfirm.CheckInventoryFull_Decuple(type))
        {
            MessageBox.Show(string.Empty, StringTable.Get(StringLookup.GetString2(178544)), true
                , () => { if(GameClient.Instance.CurrentStage == UIStats.e_MESSAGE_POPUP) { GameClient.Instance.CurrentStage = UIStats.e_ITEMSHOP; }
                UITopBar.Instance.IsFadeOut(false); UIManager.Instance.DequpleGacha_Ef.Show(false); GameClient.Instance.PushStage(UIStats.e_INVENTORY); }
                , () => { }, MessageBox.PopupDepth.RefPrefab);
                gachaConfirm.preventRetryBuyDequpleItemDuplicateClick = false;
            return;
        }
        gachaConfirm.RequestBuyItemChest_Dequple(currentStoreItem);
    }

    // 카드 오픈 연출시 뒤의 영역 터치 막기를 해제시킨다.
    public void DisableBlockCardOpen()
    {
        // isGachaView becomes true only when the blocking child is found and turned off.
        Transform block = transform.FindChild(StringLookup.GetString2(203542));
        if(null != block)
        {
            isGachaView = true;
            block.gameObject.SetActive(false);
        }
    }
}
