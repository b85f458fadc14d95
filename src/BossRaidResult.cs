/*
 * Fills the boss raid result panel. Show points the panel's retry buttons at the pause object,
 * sets the name and level labels, picks the clear or fail layout and queues the matching pause
 * callback for when the background tween ends. Both branches then call the parameterless
 * ShowRecord. That method sorts the manager's damage entries, sums the damage of real entries and
 * fills up to five rows through the per-row overload. The per-row overload reads level, name and
 * combat power from the local user's data or from the helper manager.
 */
using System;
using UnityEngine;

public class BossRaidResult : MonoBehaviour
{
    private void Awake()
    {
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    // 기록 보여주기
    private void ShowRecord(int rank, BossRaidManager.DamageInfo damageInfo, int totalDamage, GameObject recordObj)
    {
        // 달성점수
        UILabel limitPoint = Util.UtilUI.FindComponent<UILabel>(recordObj, "Label_position_1");
        // rank comes from the caller's competition ranking, so tied entries show the same number.
        limitPoint.text = string.Format(StringTable.Get("RANK_NUMBER"), rank);

        // These defaults remain when the usn is neither the local user's nor a known helper's,
        // giving level 0, an empty name and zero power.
        int characterLevel = 0;
        string nickName = string.Empty;
        int attackPower = 0;
        int defensePower = 0;

        // 자신일때
        if (damageInfo.usn == DummyDataManager.Instance.GameUser.m_GameUsn)
        {
            // The local player's row is read from the live character and combat data instead of
            // the helper list.
            characterLevel = InGameData.CharItemInfo.Character.Level;
            nickName = DummyDataManager.Instance.DefalutUserInfo.nickName;

            CombatPowerFullData combatpower = InGameData.GetCombatPower_MyCharacterTotalValue();
            attackPower = (int)combatpower.CombatPower_ATK;
            defensePower = (int)combatpower.CombatPower_DEF;
        }
        else
        {
            HelperInfo helper = GameClient.HelperManager.GetHelperInfo(damageInfo.usn);

            if (helper != null)
            {
                characterLevel = helper.nCharacterLevel;
                nickName = helper.nickName;
                attackPower = (int)helper.CombatData.CombatPower_ATK;
                defensePower = (int)helper.CombatData.CombatPower_DEF;
            }
        }

        // Boss HP is a floor for the divisor, so a party that dealt less than the boss's HP is
        // measured against the whole boss. For example, with boss HP 1000 and a total of 800, an
        // entry of 400 shows 40%; with a total of 1500, an entry of 600 also shows 40%.
        if (totalDamage < GameClient.BossRaidManager.BossHP)
            totalDamage = GameClient.BossRaidManager.BossHP;

        // 레벨
        UILabel textLv = Util.UtilUI.FindComponent<UILabel>(recordObj, "Text_lv");
        textLv.text = string.Format(StringTable.Get("COMMON_LV_NUMBER"), characterLevel);
        // 닉네임
        UILabel textUserId = Util.UtilUI.FindComponent<UILabel>(recordObj, "Text_userid_1");
        textUserId.text = nickName;
        // 공격력
        UILabel textAttack = Util.UtilUI.FindComponent<UILabel>(recordObj, "Text_ATK");
        textAttack.text = string.Format("{0}%", attackPower);
        // 방어력
        UILabel textDefence = Util.UtilUI.FindComponent<UILabel>(recordObj, "Text_DEF");
        textDefence.text = string.Format("{0}%", defensePower);
        // 딜량
        UILabel textDamage = Util.UtilUI.FindComponent<UILabel>(recordObj, "Text_damage");
        // The int cast truncates the float result, so 333 of 1000 shows 33%.
        textDamage.text = string.Format("{0}%", (int)((float)damageInfo.damage / (float)totalDamage * 100));
    }

    // 시즌포인트 보여주기
    private void showSeasonPoint(bool success)
    {
        // 시즌포인트
        GameObject seasonPoint = Util.UtilUI.GetUIObj(gameObject, string.Format("day{0:d2}/Sprite_angle_day{0:d2}", new object[0]));
        seasonPoint.SetActive(true);
        UILabel limitPoint = Util.UtilUI.FindComponent<UILabel>(seasonPoint, "Text_dia");

        if (success == true)
        {
        }
    }

    // 기록 보여주기
    private void ShowRecord()
    {
        // 나열하기 위해 가공한다

        BossRaidManager.DamageInfo[] damageInfos = GameClient.BossRaidManager.DamageInfos;
        // 정렬한다.
        Array.Sort(damageInfos, delegate(BossRaidManager.DamageInfo damageInfo1, BossRaidManager.DamageInfo damageInfo2)
        {
            // Comparing the second item to the first sorts by descending damage, so the top damage
            // lands at index 0.
            return damageInfo2.damage.CompareTo(damageInfo1.damage);
        });

        // 전체 대미지를 구한다
        int nTotalDamamge = 0;
        for (int i = 0; i < damageInfos.Length; i++)
        {
            // Entries with a usn of zero or below count as empty slots: they add nothing to the
            // total and their rows are hidden below.
            if (damageInfos[i].usn > 0)
                nTotalDamamge += damageInfos[i].damage;
        }

        int nRank = 0;
        // Five rows are filled, so indices 0 to 4 are read and the damage array needs at least
        // five entries.
        for (int i = 0; i < 5; i++)
        {
            // 첫번째인 경우
            if (i == 0)
            {
                nRank = 1;
            }
            // 2등 이상일 대미지가 이전 사람과 다를때
            else if (damageInfos[i - 1].damage != damageInfos[i].damage)
            {
                // A new rank is taken only when damage differs from the previous entry, so damages
                // 500, 500 and 300 become ranks 1, 1 and 3.
                nRank = i + 1;
            }

            // Row paths use the one-based position padded to two digits, so the third row resolves
            // to 03OBJ/AnkhTitle_03_result.
            GameObject recordObj = Util.UtilUI.GetUIObj(gameObject, string.Format("{0:d2}OBJ/AnkhTitle_{0:d2}_result", i + 1));

            if (damageInfos[i].usn > 0)
            {
                recordObj.SetActive(true);
                ShowRecord(nRank, damageInfos[i], nTotalDamamge, recordObj);
            }
            else
            {
                recordObj.SetActive(false);
            }
        }
    }

    private void HideRecord()
    {
        for (int i = 0; i < 5; i++)
        {
            int nRank = i + 1;
            GameObject recordObj = Util.UtilUI.GetUIObj(gameObject, string.Format("{0:d2}OBJ/AnkhTitle_{0:d2}_result", nRank));
            recordObj.SetActive(false);
        }
    }

    /// <summary>
    /// 결과 보여주기
    /// </summary>
    /// <param name="inGamePause"></param>
    public void Show(InGamePause inGamePause)
    {
        UILabel label = Util.UtilUI.FindComponent<UILabel>(gameObject, "Text_submit");

        TweenPosition backAnim = Util.UtilUI.FindComponent<TweenPosition>(gameObject, "Background");

        // 닉네임
        UILabel nickName = Util.UtilUI.FindComponent<UILabel>(gameObject, "UserName");
        nickName.text = DummyDataManager.Instance.DefalutUserInfo.nickName;

        // 도전 레벨
        UILabel level = Util.UtilUI.FindComponent<UILabel>(gameObject, "EpisodeList");
        level.text = string.Format(StringTable.Get("COMMON_LV_NUMBER"), InGameData.StageStartLevel);

        // 포인트, BestPint
        GameObject pointObj = Util.UtilUI.GetUIObj(gameObject, "RecordArea");
        pointObj.SetActive(false);

        // 새회, 클럽회
        GameObject obj_arena = Util.UtilUI.GetUIObj(gameObject, "LayerLeaguePlay");
        obj_arena.SetActive(false);

        // 클럽회
        GameObject obj_club = Util.UtilUI.GetUIObj(gameObject, "LayerClubRaid");
        obj_club.SetActive(false);


        // All five buttons send the same On_Restart message to the pause object, whichever layout
        // ends up visible.
        Raven_ButtonMessage restartMsg = Util.UtilUI.FindComponent<Raven_ButtonMessage>(gameObject, "Button_on");
        restartMsg.target = inGamePause.gameObject;
        restartMsg.functionName = "On_Restart";

        Raven_ButtonMessage leagueMsg = Util.UtilUI.FindComponent<Raven_ButtonMessage>(gameObject, "Button1");
        leagueMsg.target = inGamePause.gameObject;
        leagueMsg.functionName = "On_Restart";

        Raven_ButtonMessage clubMsg = Util.UtilUI.FindComponent<Raven_ButtonMessage>(gameObject, "Button_club");
        clubMsg.target = inGamePause.gameObject;
        clubMsg.functionName = "On_Restart";

        Raven_ButtonMessage restartMessage0 = Util.UtilUI.FindComponent<Raven_ButtonMessage>(gameObject, "Button_Re3");
        restartMessage0.target = inGamePause.gameObject;
        restartMessage0.functionName = "On_Restart";

        Raven_ButtonMessage restartMessage1 = Util.UtilUI.FindComponent<Raven_ButtonMessage>(gameObject, "Button_Re1");
        restartMessage1.target = inGamePause.gameObject;
        restartMessage1.functionName = "On_Restart";


        // Each branch adds a delegate to the tween's onFinished list, so On_ClickRetry or
        // ShowResult runs on the pause object when the tween completes. Calling Show again adds
        // another delegate instead of replacing the first.
        if (GameClient.BossRaidManager.IsBossRaidClear)
        {
            // 밑으로 내려가는 Delegate 
            EventDelegate ed = new EventDelegate(inGamePause, "On_ClickRetry");
            backAnim.onFinished.Add(ed);

            label.text = StringTable.Get("SUPPORT_BOSSRAID_GOAL");

            // 레이아웃
            GameObject success = Util.UtilUI.GetUIObj(gameObject, "layout_clear");
            // Only layout_clear is hidden here; layer_record and layer_fail keep whatever active
            // state they had.
            success.SetActive(false);

            ShowRecord();
        }
        else
        {
            EventDelegate ed = new EventDelegate(inGamePause, "ShowResult");
            backAnim.onFinished.Add(ed);

            label.text = StringTable.Get("SUPPORT_BOSSRAID_CLEAR");

            // 레이아웃
            GameObject record = Util.UtilUI.GetUIObj(gameObject, "layer_record");
            // This branch hides both the record and fail layers and shows layout_clear before the
            // rows are filled.
            record.SetActive(false);
            GameObject fail = Util.UtilUI.GetUIObj(gameObject, "layer_fail");
            fail.SetActive(false);
            GameObject success = Util.UtilUI.GetUIObj(gameObject, "layout_clear");
            success.SetActive(true);

            ShowRecord();
        }
    }
}
