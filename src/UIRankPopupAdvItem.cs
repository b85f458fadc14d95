/*
 * Fills one ranking row when it starts with rank, nickname and a formatted clear time, and
 * downloads the avatar texture asynchronously into the child named Texture.
 */
using UnityEngine;

public class UIRankPopupAdvItem : MonoBehaviour
{
    public int      rank;
    public string   nickName;
    
    public string   imageUrl;
    public int      clearTime;

    void Start()
    {
        Init();
    }

    void Init()
    {
        var RankLabel = Util.ObjectFunc.GetComponentInGameObject<UILabel>(gameObject, "LbRank");

        if (RankLabel != null) {
            RankLabel.text = rank.ToString();
        }

        var NickNameLabel = Util.ObjectFunc.GetComponentInGameObject<UILabel>(gameObject, "LbName");

        if (NickNameLabel != null) {
            NickNameLabel.text = nickName;
        }

        // Avator Image
        var ObjectIcon = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "Texture");

        if (ObjectIcon != null) {
            ObjectIcon.SetActive(true);
        }

        // The callback may run after Init has returned; a null result leaves the current texture
        // in place.
        DownPictureFromWeb.RequestDownloadTexture(imageUrl, (res) =>
        {
            if (res == null)
                return;

            var avatarTexture = Util.ObjectFunc.GetComponentInGameObject<UITexture>(gameObject, "Texture");

            if (avatarTexture != null) {
                avatarTexture.mainTexture = res;
            }
        });

        var ClearTimeLabel = Util.ObjectFunc.GetComponentInGameObject<UILabel>(gameObject, "LbTime");

        if (ClearTimeLabel != null) {
            ClearTimeLabel.text = ToTimeStr(clearTime);
        }
    }

    /// <summary>
    /// Splits seconds into minutes and seconds: 125 gives "2분 5초", 45 gives "45초", and 4000 gives
    /// 66 minutes capped to "60분 40초".
    /// </summary>
    string ToTimeStr(int time)
    {
        int min = time / 60;
        int sec = time % 60;

        // Only minutes are capped, so seconds stay in 0..59 for non-negative input.
        if (min > 60)
            min = 60;

        if (min <= 0)
            return string.Format("{0}초", sec);

        return string.Format("{0}분 {1}초", min, sec);
    }
}
