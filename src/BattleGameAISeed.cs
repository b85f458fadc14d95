using UnityEngine;

using System;

// AI를 구성하기 위하여 필요한 각종 로직의 seed를 모아놓은 클래스.
// 이 seed로부터 값을 채취하여 BattleGameAIProxy를 구성한다.

[Serializable]
public class BattleGameAISeed : MonoBehaviour
{
    // 포션을 사용할 확률 (0.0f ~ 1.0f).
    public float usePotionProbability = 1.0f;
    // 포션을 사용할 경우, 사용하기까지 걸릴 시간.
    public float usePotionTimeMin = 6.0f;
    public float usePotionTimeMax = 10.0f;
    // 포션을 사용하는 체력 조건.
    public float enableHPCondition = 0.65f;
    // 포션의 사용 횟수.
    public int potionCount = 2;

    //구르기
    public float useRollProbability = 0.9f;

    public float useRollTimeMin = 6.0f;
    public float useRollTimeMax = 10.0f;

    /// <summary>
    /// Min equals max, so the roll limit is always 135.
    /// </summary>
    public float RollAngleLimitMin = 135.0f;
    public float RollAngleLimitMax = 135.0f;

    //대시
    public float useMoveProbability = 0.4f;

    public float useMoveTimeMin = 5.0f;
    public float useMoveTimeMax = 10.0f;

    /// <summary>
    /// Dash distance is drawn between these two values, 2 to 6 by default.
    /// </summary>
    public float moveRangeMin = 2.0f;
    public float moveRangeMax = 6.0f;

    public float moveAngleLimitMin = 35.0f;
    public float moveAngleLimitMax = 100.0f;

    //스텝 이동
    public int moveStepCountMin = 3;
    /// <summary>
    /// Exclusive bound: the step count never reaches this value.
    /// </summary>
    public int moveStepCountMax = 12;
}
