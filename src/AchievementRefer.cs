using UnityEngine;

public class AchievementRefer : MonoBehaviour
{
    /// <summary>
    /// Both codes default to -1 until set in the Inspector.
    /// </summary>
    public int firstAchievementCode = -1;           // 최초 업적 Achievement ID
    public int relayAchievementCode = -1;           // 연계 업적 Achievement ID

#region Unity Function

    void Start()
    {
    }

    void Update()
    {
    }

#endregion
}
