using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The platform leaderboards and achievements (game center / play games): the scores the game
/// submits are summed per board, and an achievement step is unlocked once.
/// </summary>
public class GameCenterController
{
    public const string BOARD_ADVENTURE = "adventure";
    public const string BOARD_ITEM = "item";
    public const string BOARD_ITEM_GOLD = "item_gold";
    public const string BOARD_ITEM_EQUIP = "item_equip";

    private static GameCenterController _instance;
    public static GameCenterController Instance
    {
        get
        {
            if (_instance == null)
                _instance = new GameCenterController();
            return _instance;
        }
    }

    private Dictionary<string, long> scores = new Dictionary<string, long>();
    private HashSet<string> unlockedAchievements = new HashSet<string>();

    public long GetScore(string board)
    {
        long score;
        return scores.TryGetValue(board, out score) ? score : 0;
    }

    void Submit(string board, long value)
    {
        scores[board] = GetScore(board) + value;
        Debug.Log("[GameCenter] " + board + " += " + value);
    }

    public void SubmitScoreAdventure(int count)
    {
        Submit(BOARD_ADVENTURE, count);
    }

    public void SubmitScoreItem_Gold(int amount)
    {
        Submit(BOARD_ITEM_GOLD, amount);
    }

    public void SubmitScoreItem_Equip(int count)
    {
        Submit(BOARD_ITEM_EQUIP, count);
    }

    public void SubmitScoreItem(int itemCode, int amount)
    {
        Submit(BOARD_ITEM, amount);
    }

    /// <summary>
    /// A reward: gold counts on the gold board, anything else on the equipment board.
    /// </summary>
    public void SubmitScoreItem(long giveISN, int itemCode, int itemCnt)
    {
        if (IsItemGold(giveISN, itemCode))
            SubmitScoreItem_Gold(itemCnt);
        else
            SubmitScoreItem_Equip(itemCnt);
    }

    /// <summary>
    /// Gold is no inventory item (no serial number) and its code is of the gold kind.
    /// </summary>
    public bool IsItemGold(long giveISN, int itemCode)
    {
        if (giveISN > 0)
            return false;

        return DataManager.Instance.WhatType(itemCode) == ItemType.eGold;
    }

    /// <summary>
    /// Unlocks the step of an achievement; false when it was unlocked before.
    /// </summary>
    public bool UnlockAchievement(int code, int step, bool isFinal)
    {
        string key = code + "_" + step + (isFinal ? "_final" : string.Empty);
        return unlockedAchievements.Add(key);
    }
}
