/*
 * Runs every EffectPoint in effectPoints when the trigger is entered, at most once when isOnce is
 * set.
 */
using UnityEngine;

public class EffectSpawnTrigger : UserTrigger
{
    public EffectPoint[] effectPoints;
    public bool isOnce = true;

    public Color ArrowColor = new Color(1f, 1f, 1f, 0.7f);
    public float ArrowSize = 5f;

    void Start () 
    {
    }
	
    public override void OnEnter()
    {
        // isUsed only blocks a repeat when isOnce is true, although it is set after every firing.
        if (isOnce)
        {
            if (isUsed)
            {
                return;
            }
        }

        // Entering while IsStay is already true fires nothing.
        if (IsStay)
        {
            return;
        }
        
        foreach (EffectPoint effect in effectPoints)
        {
            effect.RunEffect();
        }

        isUsed = true;
    }

    public override void OnStay()
    {
        if (isUsed)
        {
            return;
        }
    }

    public override void OnExit()
    {
        if (isUsed)
        {
            return;
        }
    }
}
