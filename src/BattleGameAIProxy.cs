/*
 * Turns one BattleGameAISeed's tuning ranges into random draws, one per decision, for a unit's
 * battle AI. Init must run before any getter, because every property and method reads the stored
 * seed. Each behaviour (potion, roll, dash move, step move) has a yes/no draw against a
 * probability, plus draws for its timing and shape. All draws come from UnityEngine.Random, so
 * each call can give a different result.
 */
using UnityEngine;

using System;

// 배틀시 유닛의 AI의 프록시 객체.
public class BattleGameAIProxy : ScriptableObject
{
    private BattleGameAISeed seed;
    private PlayerActor owner;
    private eBattleGameTarget targetType;
   
    void Start()
    {
	
    }
	
    void Update()
    {

    }

    public void Init(PlayerActor _owner, NS_PlayerActor.PlayerActorProperty _property, BattleGameAISeed _seed, eBattleGameTarget _targetType)
    {
        owner = _owner;
        seed = _seed;
        targetType = _targetType;
    }

    public string SeedName 
    {
        get { return seed.name; }
    }

    public float EnableHPCondition
    {
        get { return seed.enableHPCondition; }
    }
    public int PotionCount
    {
        get { return seed.potionCount; }
    }
    
    /// <summary>
    /// Draws uniformly in [0, 1] and passes when the draw is below the seed's probability: a
    /// probability of 0.9 passes about nine calls in ten, and 0 never passes.
    /// </summary>
    public bool GetDecideUsePotion()
    {        
        var rnd = UnityEngine.Random.Range(0.0f, 1.0f);
        return rnd < seed.usePotionProbability;
    }
    
    public float GetRandomizeUsePotionTime()
    {
        return UnityEngine.Random.Range(seed.usePotionTimeMin, seed.usePotionTimeMax);
    }

    //구르기
    public bool GetDecideUseRoll()
    {
        var rnd = UnityEngine.Random.Range(0.0f, 1.0f);
        return rnd < seed.useRollProbability;
    }

    public float GetRandomizeUseRollTime()
    {
        return UnityEngine.Random.Range(seed.useRollTimeMin, seed.useRollTimeMax);
    }    
    /// <summary>
    /// Draws in two stages: first a limit between the seed's min and max, then an angle between
    /// minus and plus that limit; with min and max both 135 the result lies between -135 and 135.
    /// </summary>
    public float GetRandomizeUseRollAngle()
    {
        float angle = UnityEngine.Random.Range(seed.RollAngleLimitMin, seed.RollAngleLimitMax);
        return UnityEngine.Random.Range(-angle, angle);
    }

    //대시
    public bool GetDecideUseMove()
    {
        var rnd = UnityEngine.Random.Range(0.0f, 1.0f);
        return rnd < seed.useMoveProbability;
    }
    public float GetRandomizeUseMoveTime()
    {
        return UnityEngine.Random.Range(seed.useMoveTimeMin, seed.useMoveTimeMax);
    }
    public float GetRandomizeUseMoveRange()
    {                        
        return UnityEngine.Random.Range(seed.moveRangeMin, seed.moveRangeMax);        
    }
    /// <summary>
    /// Uses the same two-stage draw as the roll angle: with a drawn limit of 60, the angle falls
    /// between -60 and 60.
    /// </summary>
    public float GetRandomizeUseMoveAngle()
    {
        float angle = UnityEngine.Random.Range(seed.moveAngleLimitMin, seed.moveAngleLimitMax);
        return UnityEngine.Random.Range(-angle, angle);
    }

    //스텝 이동
    public int GetRandomizeMoveStepCount()
    {
        // The int overload of Random.Range excludes the max, so a range of 3 to 12 yields 3
        // through 11.
        return UnityEngine.Random.Range(seed.moveStepCountMin, seed.moveStepCountMax);
    }
}
