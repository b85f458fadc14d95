/*
 * Builds the daily-adventure result screen and fills in its reward slot.
 * OnResultPopupDailyAdventure creates the result popup and fills in the character name, level and
 * experience bar. It hides the star objects, picks the box effects for the current difficulty, and
 * sets up the reward box and buttons according to bDailyAdventureClear before starting the star
 * display. setRewardItem_Complete reads the shared RewardItemInfo_Daily record, grants the item
 * unless bPostFlag_Daily is set, and lays out the slot's icon, grade frame, level and name. Codes
 * in category 5 get a plain frame with a count label instead of grade details.
 */
using UnityEngine;
using System;

using Util;

public partial class InGamePause : MonoBehaviour 
{        
	/// <summary>
	/// 보상 아이템 셋
	/// </summary>
	/// <param name="objResultPopup">Object result popup.</param>
	public void setRewardItem_Complete(GameObject objResultPopup)
	{
        #region Daily_Adventure

        // Without a reward record nothing is granted or drawn, and bPostFlag_Daily keeps its value
        // because the reset at the end is never reached.
        if (RewardItemInfo_Daily == null)
            return;

        // Integer division keeps the millions digit, so 7001400 / 1000000 = 7 and 7 - 2 = 5. Every
        // count-type code handled further down falls into that category 5, while a 3xxxxxx code
        // would give 1.
        int nDivNum = RewardItemInfo_Daily.giveItemCode / 1000000 - 2;  // 1자리 숫자 가져오기
        // Stays 0 and is only passed to GetRewardItemName.
        int NameIndex = 0;
        // When bPostFlag_Daily is true the item is not granted here. The flag is cleared at the
        // end of the method, so it suppresses a single call.
        if (bPostFlag_Daily == false)
        {
            InGamePause.Instance.Receiving_Item(RewardItemInfo_Daily);
        }


        sItemInfoSet ItemImage = new sItemInfoSet();

        // sName is used as the icon sprite, and sGrade is used both as the frame sprite and as the
        // key for the grade label.
        ItemImage = InGamePause.Instance.GetRewardIconName(nDivNum, RewardItemInfo_Daily.giveItemCode);
        UIAtlas atlasData = null;

        // All later lookups are relative to this slot, except the frame and level backgrounds,
        // which are found through its parent and grandparent.
        GameObject objCloneRewardUI = objResultPopup.transform.FindChild(GlobalVar.GetRewardItemBgPath).gameObject;

        // The icon atlas depends on the item type. A type matching none of the four cases leaves
        // the icon's atlas and sprite as they were at this point.
        switch (DataManager.Instance.WhatType(RewardItemInfo_Daily.giveItemCode))
        {
            case ItemType.eWeapon:
                // Weapon and armor atlases depend on the character index cast to byte, and armor
                // also depends on the item code.
                atlasData = ObjectFunc.GetWeaponAtlas((byte)RewardItemInfo_Daily.onlyCharIdx);
                objCloneRewardUI.transform.FindChild(GlobalVar.ItemIconBgPath_).gameObject.GetComponent<UISprite>().atlas = atlasData;
                objCloneRewardUI.transform.FindChild(GlobalVar.ItemIconBgPath_).gameObject.GetComponent<UISprite>().spriteName = ItemImage.sName;
                // MakePixelPerfect resizes the sprite to its native size, so it has to follow the
                // spriteName change.
                objCloneRewardUI.transform.FindChild(GlobalVar.ItemIconBgPath_).gameObject.GetComponent<UISprite>().MakePixelPerfect();
                break;
            case ItemType.eArmor:
                atlasData = ObjectFunc.GetArmorAtlas(RewardItemInfo_Daily.giveItemCode, (byte)RewardItemInfo_Daily.onlyCharIdx);
                objCloneRewardUI.transform.FindChild(GlobalVar.ItemIconBgPath_).gameObject.GetComponent<UISprite>().atlas = atlasData;
                objCloneRewardUI.transform.FindChild(GlobalVar.ItemIconBgPath_).gameObject.GetComponent<UISprite>().spriteName = ItemImage.sName;
                objCloneRewardUI.transform.FindChild(GlobalVar.ItemIconBgPath_).gameObject.GetComponent<UISprite>().MakePixelPerfect();
                break;
            case ItemType.eAccessory:
                // Accessory and pet atlases are loaded from Resources by a fixed path on every
                // call.
                atlasData = Resources.Load(GlobalVar.ResAccessoryAtlasData, typeof(UIAtlas)) as UIAtlas;
                objCloneRewardUI.transform.FindChild(GlobalVar.ItemIconBgPath_).gameObject.GetComponent<UISprite>().atlas = atlasData;
                objCloneRewardUI.transform.FindChild(GlobalVar.ItemIconBgPath_).gameObject.GetComponent<UISprite>().spriteName = ItemImage.sName;
                objCloneRewardUI.transform.FindChild(GlobalVar.ItemIconBgPath_).gameObject.GetComponent<UISprite>().MakePixelPerfect();
                break;
            case ItemType.ePet:
                atlasData = Resources.Load(GlobalVar.ResPetAtlasData, typeof(UIAtlas)) as UIAtlas;
                objCloneRewardUI.transform.FindChild(GlobalVar.ItemIconBgPath_).gameObject.GetComponent<UISprite>().atlas = atlasData;
                objCloneRewardUI.transform.FindChild(GlobalVar.ItemIconBgPath_).gameObject.GetComponent<UISprite>().spriteName = ItemImage.sName;
                objCloneRewardUI.transform.FindChild(GlobalVar.ItemIconBgPath_).gameObject.GetComponent<UISprite>().MakePixelPerfect();
                break;
        }

        // Graded items get a grade frame, a coloured grade letter and a name; category 5 is
        // handled in the else branch.
        if (nDivNum != 5)
        {

            objCloneRewardUI.transform.FindChild(GlobalVar.ItemFrameBgPath).GetComponent<UISprite>().spriteName = ItemImage.sGrade;
            // A grade string matching none of the GlobalVar grade constants leaves the label's
            // previous colour and text.
            switch (ItemImage.sGrade) // item grade color 
            {
                case GlobalVar.ItemGradeS:
                    objCloneRewardUI.transform.FindChild(GlobalVar.ItemFrameTextBgPath).GetComponent<UILabel>().color = GlobalVar.SGradeColor;
                    objCloneRewardUI.transform.FindChild(GlobalVar.ItemFrameTextBgPath).GetComponent<UILabel>().text = StringTable.Get("2500");      // S
                    break;
                case GlobalVar.ItemGradeA:
                    objCloneRewardUI.transform.FindChild(GlobalVar.ItemFrameTextBgPath).GetComponent<UILabel>().color = GlobalVar.AGradeColor;
                    objCloneRewardUI.transform.FindChild(GlobalVar.ItemFrameTextBgPath).GetComponent<UILabel>().text = StringTable.Get("2501");      // A
                    break;
                case GlobalVar.ItemGradeB:
                    objCloneRewardUI.transform.FindChild(GlobalVar.ItemFrameTextBgPath).GetComponent<UILabel>().color = GlobalVar.BGradeColor;
                    objCloneRewardUI.transform.FindChild(GlobalVar.ItemFrameTextBgPath).GetComponent<UILabel>().text = StringTable.Get("2502");      // B
                    break;
                case GlobalVar.ItemGradeC:
                    objCloneRewardUI.transform.FindChild(GlobalVar.ItemFrameTextBgPath).GetComponent<UILabel>().color = GlobalVar.CGradeColor;
                    objCloneRewardUI.transform.FindChild(GlobalVar.ItemFrameTextBgPath).GetComponent<UILabel>().text = StringTable.Get("2503");      // C
                    break;
                case GlobalVar.ItemGradeD:
                    objCloneRewardUI.transform.FindChild(GlobalVar.ItemFrameTextBgPath).GetComponent<UILabel>().color = GlobalVar.DGradeColor;
                    objCloneRewardUI.transform.FindChild(GlobalVar.ItemFrameTextBgPath).GetComponent<UILabel>().text = StringTable.Get("2504");      // D
                    break;
                case GlobalVar.ItemGradeE:
                    objCloneRewardUI.transform.FindChild(GlobalVar.ItemFrameTextBgPath).GetComponent<UILabel>().color = GlobalVar.EGradeColor;
                    objCloneRewardUI.transform.FindChild(GlobalVar.ItemFrameTextBgPath).GetComponent<UILabel>().text = StringTable.Get("2505");      // E
                    break;
            }

            // frame update
            objCloneRewardUI.transform.FindChild(GlobalVar.ItemFrameBgPath).GetComponent<UISprite>().spriteName = ItemImage.sGrade;
            // The name comes from GetRewardItemName using the category and a name index of 0.
            objCloneRewardUI.transform.FindChild(GlobalVar.BossItemText).GetComponent<UILabel>().text = InGamePause.Instance.GetRewardItemName(nDivNum, RewardItemInfo_Daily.giveItemCode, NameIndex);
            
        }
        else
        {
            // Category 5 keeps only the icon and a normal frame. The grade frame beside the slot
            // and the level background two levels up are hidden when they exist.
            objCloneRewardUI.transform.FindChild(GlobalVar.ItemIconBgPath_).GetComponent<UISprite>().spriteName = ItemImage.sName;
            objCloneRewardUI.transform.FindChild(GlobalVar.ItemIconBgPath_).GetComponent<UISprite>().MakePixelPerfect();
            objCloneRewardUI.transform.FindChild(GlobalVar.ItemFrameNormalBgPath).gameObject.GetComponent<UISprite>().spriteName = GlobalVar.ItemFrameNormalSprite;
			Transform frameBgTransform = objCloneRewardUI.transform.parent.FindChild(GlobalVar.ItemFrameBgPath2);
			if(frameBgTransform != null)
			{
				frameBgTransform.gameObject.SetActive(false);
			}

			Transform levelBgTransform = objCloneRewardUI.transform.parent.parent.FindChild(GlobalVar.BossLvBgPath);
			if(levelBgTransform != null)
			{
				levelBgTransform.gameObject.SetActive(false);
			}
        }
        // The name label, grade frame and grade text are set in both directions, so each fill
        // decides their state regardless of what it was before.
        if (nDivNum == 5)
        {
            objCloneRewardUI.transform.FindChild(GlobalVar.BossItemText).gameObject.SetActive(false);
            objCloneRewardUI.transform.FindChild(GlobalVar.ItemFrameBgPath).gameObject.SetActive(false);
            objCloneRewardUI.transform.FindChild(GlobalVar.ItemFrameTextBgPath).gameObject.SetActive(false);

        }
        else
        {
            objCloneRewardUI.transform.FindChild(GlobalVar.BossItemText).GetComponent<UILabel>().color = Color.white;
            objCloneRewardUI.transform.FindChild(GlobalVar.ItemFrameBgPath).gameObject.SetActive(true);
            objCloneRewardUI.transform.FindChild(GlobalVar.ItemFrameTextBgPath).gameObject.SetActive(true);
        }


        //내용물 Get
        UILabel lvUILabel = objCloneRewardUI.transform.FindChild(GlobalVar.ItemLvTextPath).GetComponent<UILabel>();
        // This sprite shows a weapon's property icon; the switch below hides it for armor and
        // accessories.
        UISprite WaeponUISprite = objCloneRewardUI.transform.FindChild(GlobalVar.ItemCooldownBoxBgPath).GetComponent<UISprite>();
        UISprite FrameGradeUISprite = (UISprite)objCloneRewardUI.transform.FindChild(GlobalVar.ItemFrameBgPath).GetComponent<UISprite>();
        UILabel FrameGradeTextUILabel = (UILabel)objCloneRewardUI.transform.FindChild(GlobalVar.ItemFrameTextBgPath).GetComponent<UILabel>();


        // The grade text label is not checked. Returning here also skips the bPostFlag_Daily reset
        // at the end.
        if (lvUILabel == null || WaeponUISprite == null || FrameGradeUISprite == null)
            return;



                // level set
        switch (DataManager.Instance.WhatType(RewardItemInfo_Daily.giveItemCode))
        {
            // Weapons show their equip level and the icon of their property. The weapon code is
            // looked up as an ability id, that id as property data, and its IconName fills the
            // sprite.
            case ItemType.eWeapon:
                {
					WeaponData_TorraLor weaponData = DataManager.Instance.GetWeaponData_Code(RewardItemInfo_Daily.giveItemCode);
                    lvUILabel.text = weaponData.EquipLv.ToString();

                    int weaponId = DataManager.Instance.GetWeaponAblilty(RewardItemInfo_Daily.giveItemCode);
					WeaponPropData weaponPropData = DataManager.Instance.GetWeaponPropData(weaponId);
                    WaeponUISprite.spriteName = weaponPropData.IconName;


                }
                break;
            case ItemType.eArmor:
                {
                    ArmorData_TorraLor weaponData = DataManager.Instance.GetArmorData_Code(RewardItemInfo_Daily.giveItemCode);
                    lvUILabel.text = weaponData.EquipLv.ToString();

                    // Armor has no property icon, so the property sprite is hidden.
                    WaeponUISprite.gameObject.SetActive(false);
                }
                break;
            case ItemType.eAccessory:
                {
                    AccessoryData_TorraLor weaponData = DataManager.Instance.GetAccessoryData_Code(RewardItemInfo_Daily.giveItemCode);
                    lvUILabel.text = weaponData.EquipLv.ToString();

                    WaeponUISprite.gameObject.SetActive(false);
                }
                // Pets and other types match no case, so the level label keeps its text and the
                // property sprite keeps its state.
                break;
        }


        if (nDivNum == 5)
        {

            // Every direct child of the slot is hidden first, then only the icon, name, normal
            // frame and count box are turned back on.
            for (int i = 0; i < objCloneRewardUI.transform.childCount; ++i)
            {
                objCloneRewardUI.transform.GetChild(i).gameObject.SetActive(false);
            }

            UISprite ItmeIcon = (UISprite)objCloneRewardUI.transform.FindChild(GlobalVar.ItemIconBgPath_).GetComponent<UISprite>();
            UILabel ItmeName = (UILabel)objCloneRewardUI.transform.FindChild(GlobalVar.BossItemText).GetComponent<UILabel>();
            UISprite FrameBgSprite = (UISprite)objCloneRewardUI.transform.FindChild(GlobalVar.ItemFrameNormalBgPath).gameObject.GetComponent<UISprite>();

            UISprite FrameBgCountSprite = (UISprite)objCloneRewardUI.transform.FindChild(GlobalVar.BossItemCountBoxBg).gameObject.GetComponent<UISprite>();

            // Only the icon and name are checked. Either return also skips the bPostFlag_Daily
            // reset.
            if (ItmeIcon == null)
                return;
            if (ItmeName == null)
                return;


            // Scaling to 60% is applied after the MakePixelPerfect calls above, so it shrinks the
            // native-size icon.
            ItmeIcon.transform.localScale = new Vector3(0.6f, 0.6f, 1.0f);
            ItmeIcon.gameObject.SetActive(true);
            ItmeName.gameObject.SetActive(true);
            FrameBgSprite.gameObject.SetActive(true);
            FrameBgSprite.spriteName = GlobalVar.ItemFrameNormalSprite;
            FrameBgCountSprite.gameObject.SetActive(true);

            // The name is a formatted string filled with giveCnt, plus a shared suffix string. For
            // example, code 7001500 with giveCnt 3 formats string 11344 with "3". Codes not listed
            // leave the label's text unchanged even though it is shown.
            switch ((RewardItemInfo_Daily.giveItemCode))
            {
                case 7001400:
                    ItmeName.text = string.Format(StringTable.Get("11337"), RewardItemInfo_Daily.giveCnt.ToString())  + StringTable.Get("12148");
                    break;
                case 7001500:
                    ItmeName.text = string.Format(StringTable.Get("11344"), RewardItemInfo_Daily.giveCnt.ToString())  + StringTable.Get("12148");
                    break;
                case 7001501:
                    ItmeName.text = string.Format(StringTable.Get("11348"), RewardItemInfo_Daily.giveCnt.ToString())  + StringTable.Get("12148");
                    break;
                case 7001502:
                    ItmeName.text = string.Format(StringTable.Get("11351"), RewardItemInfo_Daily.giveCnt.ToString())  + StringTable.Get("12148");
                    break;
                case 7002200:
                    ItmeName.text = string.Format(StringTable.Get("11355"), RewardItemInfo_Daily.giveCnt.ToString())  + StringTable.Get("12148");
                    break;
                default:
                    break;
            }
        }
        // Clearing the flag here means the next call grants its item again unless the flag is set
        // beforehand.
        bPostFlag_Daily = false;


        #endregion
    }

	#region private method

	/// <summary>
	/// Creates a new result popup instance on each call and keeps it in objRewardInfo. It then
	/// fills in the character data, sets up box effects for the difficulty, and configures the
	/// reward box and buttons according to whether the adventure was cleared.
	/// </summary>
	void OnResultPopupDailyAdventure()
	{
       #region Daily_Adventure
        // addExp and StageGetGold are zeroed before the popup is built, so the experience label
        // further down shows 0.
        InGameData.addExp = 0;
        InGameData.StageGetGold = 0;
        objRewardInfo = Instantiate(UIManager.Instance.AdventureResult.Load()) as GameObject;
        // Assigning transform.parent keeps the world position, so local position and scale are
        // reset to place the popup at the parent's origin at unit scale.
        objRewardInfo.transform.parent = InGameStoryResult.transform.parent;
        objRewardInfo.transform.localPosition = Vector3.zero;
        objRewardInfo.transform.localScale = Vector3.one;

        // From here on StageGold refers to the story result object.
        StageGold = InGameStoryResult;
        InGameReward.SetActive(false);

        GameObject resultPopup = objRewardInfo;
        resultPopup.SetActive(true);

        UILabel characterNameObj = (UILabel)resultPopup.transform.FindChild(GlobalVar.CharacterNamePath).GetComponent<UILabel>();
        // A missing name or level label ends setup early, leaving the popup active but without its
        // bar, effects or buttons.
        if (characterNameObj == null)
            return;
        characterNameObj.text = DummyDataManager.Instance.DefalutUserInfo.nickName;


        UILabel characterLvObj = (UILabel)resultPopup.transform.FindChild(GlobalVar.CharLvTextPath).GetComponent<UILabel>();
        if (characterLvObj == null)
            return;
        // Shows the level at the start of the stage, not a level reached during it.
        characterLvObj.text = GlobalVar.CharLvText + InGameData.StageStartLevel;

        // 다음 레벨업 까지 남은 exp 
        CharacterData_TorraLor nowLevelData = DataManager.Instance.GetCharacterData((int)InGameData.CharItemInfo.Character.Code, InGameData.StageStartLevel);
        // Without data for the starting level the method stops before the bar is drawn.
        if (nowLevelData == null)
            return;

        CharacterData_TorraLor NextLevelData = DataManager.Instance.GetCharacterData((int)InGameData.CharItemInfo.Character.Code, (InGameData.StageStartLevel + 1));
        // With no data for the next level, the next threshold equals this level's, so the bar
        // is shown full.

        float minLvExp = (float)nowLevelData.LevelUpExpPoint;
        // Example: with thresholds 100 and 250 and StageStartExp 160, curLvExp is 60, popLvExp is
        // 150 and the bar fills to 0.4. When the span is 0, the fill stays at 1 instead of
        // dividing by zero.
        float maxLvExp = (NextLevelData != null) ? (float)NextLevelData.LevelUpExpPoint : minLvExp;
        float curLvExp = (float)(InGameData.StageStartExp - minLvExp);
        float popLvExp = (float)(maxLvExp - minLvExp);
        float fillAmount = 1f;
        if (popLvExp != 0.0f)
        {
            fillAmount = curLvExp / popLvExp;
        }

        // The bar's sprite is kept in the ExpAmount field as well as being filled here.
        ExpAmount = (UISprite)resultPopup.transform.FindChild(GlobalVar.CharExpBarFrontPath).GetComponent<UISprite>();
        ExpAmount.fillAmount=fillAmount;
        
        UILabel characterGetExp = (UILabel)resultPopup.transform.FindChild(GlobalVar.ExpTextPath).GetComponent<UILabel>();
        characterGetExp.text = InGameData.addExp.ToString();

        // The boss-raid result and reward panels are hidden so only this popup remains.
        InGameBossRaidResult.SetActive(false);
        InGameReward.SetActive(false);

        //도전 별 온오프
        resultPopup.transform.FindChild(GlobalVar.ChallengeStarPath).gameObject.SetActive(false);

        // All three star objects start hidden; StartDisplayStarPoint_Dailyadventure is called
        // after this setup.
        Transform starOneObj = resultPopup.transform.FindChild(GlobalVar.StarOnePath);//별 1 온
        Transform starTwoObj = resultPopup.transform.FindChild(GlobalVar.StarTwoPath);//별 2 온
        Transform starThreeObj = resultPopup.transform.FindChild(GlobalVar.StarThreePath);//별 3 온

        starOneObj.gameObject.SetActive(false);
        starTwoObj.gameObject.SetActive(false);
        starThreeObj.gameObject.SetActive(false);


		// The difficulty chooses which effect group supplies the open and drop effects. A value
		// not listed leaves both fields as they were.
		switch(InGameData.m_eDailyAdventureDifficulty)
		{
		case eDailyDifficulty.eEasy:
			BoxOpenEffect_Daily = resultPopup.transform.FindChild(GlobalVar.EasyEffectPath + GlobalVar.BoxOpenEffectPath );
			BoxDropEffect_Daily = resultPopup.transform.FindChild(GlobalVar.EasyEffectPath + GlobalVar.BoxDropEffectPath );
			break;
		case eDailyDifficulty.eNormal:
			BoxOpenEffect_Daily = resultPopup.transform.FindChild(GlobalVar.NormalEffectPath + GlobalVar.BoxOpenEffectPath );
			BoxDropEffect_Daily = resultPopup.transform.FindChild(GlobalVar.NormalEffectPath + GlobalVar.BoxDropEffectPath );
			break;
		case eDailyDifficulty.eHard:
			BoxOpenEffect_Daily = resultPopup.transform.FindChild(GlobalVar.HardEffectPath + GlobalVar.BoxOpenEffectPath );
			BoxDropEffect_Daily = resultPopup.transform.FindChild(GlobalVar.HardEffectPath + GlobalVar.BoxDropEffectPath );
			break;
		}

		// The drop effect only plays when the player is alive. When its alpha tween finishes, it
		// calls OpenDailyAdventureFinishResultBox.
		if (PlayerActor.playerDead == false)
		{
			// 상자
			if (BoxDropEffect_Daily != null)
			{
				BoxDropEffect_Daily.gameObject.SetActive(true);
				GameObject BoxDropTween = BoxDropEffect_Daily.transform.FindChild(GlobalVar.EffectTweenAlphaPath ).gameObject;
				if(BoxDropTween!=null)
				{
					TweenAlpha tweenAlpha = BoxDropTween.GetComponent<TweenAlpha>();
					tweenAlpha.AddOnFinished(new EventDelegate.Callback(OpenDailyAdventureFinishResultBox));
				}
			}
		}
		// Runs before the clear-dependent button setup below.
		UpdateResultWindow_DailyAdventure();
            
        #endregion

		// If the adventure was not cleared, the reward box and high button are hidden and the
		// share button is shown.
		if (bDailyAdventureClear == false)
		{
			OnResultPopupDailyBtn(resultPopup);

			// Each missing child returns before StartDisplayStarPoint_Dailyadventure, so the star
			// display only starts once every button in the branch is found.
			Transform itemBox = resultPopup.transform.FindChild(GlobalVar.ItemBoxPath);
			if(itemBox == null)
				return;
			itemBox.gameObject.SetActive(false);

			Transform highBtn = resultPopup.transform.FindChild(GlobalVar.HighBtn);
			if(highBtn == null)
				return;
			highBtn.gameObject.SetActive(false);

			Transform KakaoShareoff = resultPopup.transform.FindChild(GlobalVar.KakaoShareOnBtn);
			if(KakaoShareoff == null)
				return;
			KakaoShareoff.gameObject.SetActive(true);

			StartDisplayStarPoint_Dailyadventure();
		}
		else
		{
			OnResultPopupDailyBtn(resultPopup);

			// If the adventure was cleared, the reward box is kept in ItemBox_Daily and shown. Its
			// Raven_ButtonMessage is pointed at this object with the GlobalVar.RewardBoxOpenMM
			// function name.
			ItemBox_Daily = resultPopup.transform.FindChild(GlobalVar.ItemBoxPath);
			if(ItemBox_Daily == null)
				return;
			ItemBox_Daily.gameObject.SetActive(true);
			ItemBox_Daily.GetComponent<Raven_ButtonMessage>().target = this.gameObject;
			ItemBox_Daily.GetComponent<Raven_ButtonMessage>().functionName = GlobalVar.RewardBoxOpenMM;

			Transform highBtn = resultPopup.transform.FindChild(GlobalVar.HighBtn);
			if(highBtn == null)
				return;
			highBtn.gameObject.SetActive(false);
			
			// In this branch the share button is hidden instead of shown.
			Transform KakaoShareoff = resultPopup.transform.FindChild(GlobalVar.KakaoShareOnBtn);
			if(KakaoShareoff == null)
				return;
			KakaoShareoff.gameObject.SetActive(false);

			// The x2 button is only looked up and hidden in the cleared branch.
			Transform HighX2BtnObj = resultPopup.transform.FindChild(GlobalVar.HighBtnX2);
			if(HighX2BtnObj == null)
				return;
			HighX2BtnObj.gameObject.SetActive(false);

			StartDisplayStarPoint_Dailyadventure();
		}
	}

	#endregion
}
