/*
 * Fills one ranking row when it starts: a background tint for the player's own row, rank icons or
 * a numeric rank label, name, number, score and a band sprite. OnInvite fetches the listed user's
 * score data and, if that response is null, buddy equipment from the game server. It stores the
 * result in the shared VisitUserSet.curUserSet and then opens the player-visit stage. The source
 * that answered decides which fields of that shared set are filled before ShowVisit reads it.
 */
using System;
using UnityEngine;
using Util;

public class UIRankPopupItem : MonoBehaviour {

    public bool allRank; // 월드랭킹.

    public bool myrank;

    public long rank;

    public long gameUsn;

    public string userId;

    public string nickName;

    public int level;

    public long score;

    public string imageUrl;

    public int charCode;

    public string rankMode;
    public string rankModeStr;

	void Start () {
        Init();
    }

    void Init() 
    {
        var background = Util.ObjectFunc.GetComponentInGameObject<UISprite>(gameObject, "Background");
        
        if (background != null) {
            background.color = myrank ? Color.red : Color.white;
        }

        // Hides all five rank objects so each branch below turns on only what it needs. GetUIObj
        // results are used without null checks, so all five children must exist.
        Action SetRankingIconEnable = () =>
        {
            var obj = Util.UtilUI.GetUIObj(gameObject, "Icon_first2");
            obj.SetActive(false);
            
            obj = Util.UtilUI.GetUIObj(gameObject, "Icon_two2");
            obj.SetActive(false);
            
            obj = Util.UtilUI.GetUIObj(gameObject, "Icon_third2");
            obj.SetActive(false);
            
            obj = Util.UtilUI.GetUIObj(gameObject, "Icon_four2");
            obj.SetActive(false);
            
            obj = Util.UtilUI.GetUIObj(gameObject, "Icon_five2");
            obj.SetActive(false);
        };

        // Ranks 1, 2 and 3 turn on Icon_third2, Icon_four2 and Icon_five2 respectively. Any other
        // rank, including zero or negative, shows Icon_two2 plus the Icon_first2 label holding the
        // number; for example, rank 57 shows "57".
        if (rank == 1) {
            SetRankingIconEnable();
            GameObject obj = Util.UtilUI.GetUIObj(gameObject, "Icon_third2");
            obj.SetActive(true);

        }
        else if (rank == 2) {
            SetRankingIconEnable();
            GameObject obj = Util.UtilUI.GetUIObj(gameObject, "Icon_four2");
            obj.SetActive(true);
        }
        else if (rank == 3) {
            SetRankingIconEnable();
            GameObject obj = Util.UtilUI.GetUIObj(gameObject, "Icon_five2");
            obj.SetActive(true);
        }
        else {
            SetRankingIconEnable();

            GameObject obj = Util.UtilUI.GetUIObj(gameObject, "Icon_two2");
            obj.SetActive(true);

            var res = Util.UtilUI.FindComponent<UILabel>(gameObject, "Icon_first2");

            res.gameObject.SetActive(true);

            res.text = rank.ToString();
        }

        var nickname = Util.ObjectFunc.GetComponentInGameObject<UILabel>(gameObject, "LbName");

        if (nickname != null) {
            // The name label is set to 65% on x and y each time Init runs, and z stays 1.
            nickname.transform.localScale = new Vector3(0.65f, 0.65f, 1f);
            nickname.text = nickName;
        }

        var personNumberLabel = Util.ObjectFunc.GetComponentInGameObject<UILabel>(gameObject, "LbNum");

        if (personNumberLabel != null) {
            personNumberLabel.text = gameUsn.ToString();
        }

        var scoreLabel = Util.ObjectFunc.GetComponentInGameObject<UILabel>(gameObject, "Label");

        if (scoreLabel != null) {
            scoreLabel.text = score.ToString();
        }

        var rankicon = Util.ObjectFunc.GetComponentInGameObject<UISprite>(gameObject, "SpRankUpdown");
        
        if (rankicon != null) {
            // With rank 2500, GetRankIconNum returns 4, so the sprite becomes
            // popup_ranking_icon_04.
            rankicon.spriteName = string.Format("popup_ranking_icon_0{0}", GetRankIconNum(rank));
        }
    }


    /// <summary>
    /// Picks the up/down sprite suffix by rank band: 100 gives 6, 101 gives 5, 3000 gives 4, 5000 gives 3, 20001
    /// gives 1. Zero or negative ranks also give 6.
    /// </summary>
    public static int GetRankIconNum(long rank) {
        if (rank <= 100)
            return 6;

        if (rank <= 1000)
            return 5;

        if (rank <= 3000)
            return 4;

        if (rank <= 5000)
            return 3;

        // Ranks 5001 through 20000 give 2.
        if (rank <= 20000)
            return 2;

        return 1;
    }

    /// <summary>
    /// Looks up this row's userId under the init game code and rankModeStr. Both callbacks replace
    /// the shared VisitUserSet.curUserSet, so a later response overwrites an earlier one.
    /// </summary>
    void OnInvite() {

        string gameCode = FenretoRanking.GameCode_Init;

        FenretoRanking.RequestMyScore(gameCode, rankModeStr, this.userId, 0, (res1) =>
        {
            if (res1 != null) {
                // A missing extraInfo or user block ends the flow silently, without the
                // buddy-visit fallback. That fallback runs only when the score response itself is
                // null.
                var extraInfo = JsonParse.Deserialize<FenretoRanking.ExtraInfo>(res1.extraInfo);
                if (extraInfo == null || extraInfo.user == null) {
                    return;
                }

                // 예전 포맷으로 변경해준다.
                FenretoRanking.ExtraInfo.ParseItemInfo(extraInfo.user);

                VisitUserSet.curUserSet = new VisitUserSet();

                VisitUserSet.curUserSet.userId = userId;
                VisitUserSet.curUserSet.nickName = nickName;
                
                VisitUserSet.curUserSet.FromExtraInfoWeaponSet(extraInfo.user);
                VisitUserSet.curUserSet.imageUrl = imageUrl;
                VisitUserSet.curUserSet.Type = (allRank) ? FriendType.All : FriendType.Country;

                ShowVisit();
            }
            else {
                // When gameUsn equals -1, no request is sent and the visit stage is not opened.
                if (gameUsn != -1) {
                    HttpGameServer.RequestBuddyVisit(gameUsn, (res2) =>
                    {
                        if (res2 == null)
                            return;

                        VisitUserSet.curUserSet = new VisitUserSet();
                        VisitUserSet.curUserSet.userId = userId;
                        VisitUserSet.curUserSet.SetData(res2.userBuddyEquip);
                        // The set is passed by ref, so the manager may replace curUserSet itself.
                        // imageUrl and Type are set afterwards, so they land on whatever object it
                        // then holds.
                        DataManager.Instance.SetNudeItemCode_VisitUserSet(ref VisitUserSet.curUserSet);

                        VisitUserSet.curUserSet.imageUrl = imageUrl;
                        VisitUserSet.curUserSet.Type = (allRank) ? FriendType.All : FriendType.Country;

                        ShowVisit();
                    });
                }
            }
        });
    }

    /// <summary>
    /// Pushes the stage before calling PlayerVisitStart and reads usn and nickName from curUserSet,
    /// so callers must assign that set first.
    /// </summary>
    void ShowVisit() {
        GameClient.Instance.PushStage(UIStats.e_PLAYERVISIT);
        UIManager.Instance.PlayerVisit.obj.GetComponent<PlayerVisit>().PlayerVisitStart(VisitUserSet.curUserSet.usn, VisitUserSet.curUserSet.nickName);
    }
}
