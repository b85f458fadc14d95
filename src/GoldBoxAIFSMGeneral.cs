/*
 * Runs a treasure-box enemy as a small state machine. StartAI caches the ItemActor and its model's
 * Animation, applies the spawn-zone clip, and enters Idle. Skill or combo hits switch it to
 * Condition, which plays a randomly chosen damage clip and returns to Idle once that clip's length
 * has passed. DieImmediatly enters Deathing. Deathing rolls a drop item, spawns it with a gold
 * popup, and destroys the object three seconds after the death clip's length has elapsed.
 */
using UnityEngine;
using System.Collections;

public class GoldBoxAIFSMGeneral : EnemyAIFSM
{
    [HideInInspector]
    public bool bRevolve;
    //---static variable
    private static float kDeathFadingTime;

    /// <summary>
    /// None is the initial value of state, so the first ChangeState call runs no leaving hook.
    /// </summary>
    private enum FSMState
    {
        None = 0,
        Idle,
        Condition,
        Deathing,      //die animation is staying

        MAX_
    };

    private FSMState state;
    private ItemActor owner;
    private Animation anim;                       //캐릭터 에니메이션

    private EnemyAISet aiSet;

    private EnemyAIProbSet aiProbSet;

    private int deathingAnimIdx;
    private float deathingStartTime;

    private FadingEnemyRecur fadingRecur;
    private bool isDeathingFade;
    private float deathingFadeStartTime;
    
    private EnemyZone EnemySpawnPoints;
    
    private bool loadAIComplete;
    private EnemyTotalSet totalset;

    private PlayerComboInfoData playerComboInfo;        // 콤보 정보를 저장해두는 변수.
    private PlayerSkillInfoSData playerSkillInfo;       // 스킬 정보를 저장해두는 변수.
    private float beginTimeCondition;                   // 충격 Coroutine의 시작 시간을 가져올 변수.
    /// <summary>
    /// Index of the damage clip picked in ConditionBegin. ConditionProc reads that same clip's name
    /// and length, so ConditionBegin must run first.
    /// </summary>
    private int ConditionAnimationIdx;

    #region EnemyAIFSM
    /// <summary>
    /// Stays null until CoFindDropItem picks an item, and CoDropItem polls it before spawning
    /// anything.
    /// </summary>
    private string dropItemName;

    private float fdeathStartTime;
    private int deathAnimationIdx;

    #region Idle
    /// <summary>
    /// Per-slot effect state passed by ref to owner.FireEffSyncAnim on every Idle frame. It is
    /// allocated once and reset by IdleBegin each time Idle is entered.
    /// </summary>
    private float[] idleEffElapsed;
    private bool[] idleEffFired;
    private int idleAnimationIdx;
    #endregion

    #region Conditiono

    #endregion

    #endregion

    // Use this for initialization
    public override void StartAI()
    {
        // Every later state reads through owner, so ItemActor, its ModelPref, MineProperty and
        // enemyZone are dereferenced here without checks.
        owner = GetComponent<ItemActor>();

        aiSet = owner.MineProperty.AISet;

        anim = owner.ModelPref.animation;
        anim.Stop();

        EnemySpawnPoints = owner.enemyZone;
        // When the zone has a spawn clip, it becomes the model's default clip; anim was already
        // stopped above.
        if (null != EnemySpawnPoints.SpawnAnimation)
        {
            owner.ModelPref.animation.clip = EnemySpawnPoints.SpawnAnimation;
        }

        ChangeState(FSMState.Idle);
    }

    /// <summary>
    /// Runs the leaving state's End hook and stops its coroutine, stores the new state, then runs
    /// the new Begin hook before starting its coroutine. That order lets each Proc see the clip
    /// index and start time its Begin just set.
    /// </summary>
    private void ChangeState(FSMState stateWill)
    {
        // Deathing has no leaving branch. Its coroutine is started from an IEnumerator rather than
        // by name, and StopCoroutine with a string only stops coroutines started by name.
        switch (state)
        {
            case FSMState.None:
                break;
            case FSMState.Idle:
                IdleEnd();
                StopCoroutine("IdleProc");
                break;
            case FSMState.Condition:
                ConditionEnd();
                StopCoroutine("ConditionProc");
                break;

            default:
                break;
        }

        state = stateWill;

        // Re-entering the same state, such as a second hit during Condition, ends and restarts it.
        // This picks a fresh damage clip and resets the timer.
        switch (stateWill)
        {
            case FSMState.Idle:
                IdleBegin();
                StartCoroutine("IdleProc");
                break;
            case FSMState.Condition:
                ConditionBegin();
                StartCoroutine("ConditionProc");
                break;
            case FSMState.Deathing:
                DeathingBegin();
                StartCoroutine(DeathingProc());
                break;

            default:
                break;
        }
    }

    /// <summary> 몹 한마리의 애니메이션을 뽑아오는 함수
    /// </summary>
    private EnemyBasicAnimationSetData GetCurrentAnimSetData(EnemyBasicAnimationSetData.Type aType)
    {
        // Indexes the owner's animation sets by the enum value, so the set array's order must
        // follow the Type enum.
        return owner.MineProperty.AnimSet.AnimSetData[(int)aType];
    }

    /// <summary> 죽을 때 아이템을 떨구는 함수.
    /// </summary>
    IEnumerator CoDropItem(float _fTime, Transform _tr)
    {
        // Waits one frame at a time for CoFindDropItem to set a name; with an empty probability
        // array it does not wait.
        while (dropItemName == null && 0 < owner.MineProperty.AISet.probability.Length)
        {
            yield return 0;
        }

        //dropItem에 넣음
        owner.MineProperty.DropItem = Instantiate(Resources.Load(dropItemName)) as GameObject;
        // The spawned item is kept on MineProperty.DropItem and placed at the given transform,
        // which is the box itself when called from DeathingProc.
        owner.MineProperty.DropItem.transform.position = _tr.position;
        // When the player's IsGoldAuto is on, the item gets an ItemController pointing at the
        // player's GameObject.
        if (InGameInitializer.Instance.PlayerActorInst.IsGoldAuto)
        {
            ItemController controller = owner.MineProperty.DropItem.AddComponent<ItemController>();
            controller.playerGO = InGameInitializer.Instance.PlayerActorInst.gameObject;
        }

        // The gold popup appears 0.7 seconds after the item spawns.
        yield return new WaitForSeconds(0.7f);

        // 데미지 스트링 출력
        HUDText damageText = ResourcePoolManager.Instance.PopHUDTextObject(ResourcePoolManager.eHUDTextType.EHUD_GOLD);
        HUDText dText = damageText.GetComponentInChildren<HUDText>();
        string dmg = "gold + " + owner.MineProperty.rwdGold.ToString();
        dText.Add(dmg, Color.yellow, 0);
        // The tiny scale and the one-unit lift place the text just above the drop, and it faces
        // opposite the normalized OriginManualOffset.
        dText.transform.localScale = new Vector3(0.001f, 0.001f, 1f);
        dText.transform.position = _tr.position + new Vector3(0, 1f, 0);
        dText.transform.forward = -InGameInitializer.Instance.OriginManualOffset.normalized;
    }

    /// <summary> 어떤 아이템을 드랍할 건지 확률로 가져오는 함수.
    /// </summary>
    IEnumerator CoFindDropItem()
    {
        // Each frame rolls one number in 0..1 against one slot's probability, then moves to the
        // next slot, wrapping to 0 after the last. Example: with probabilities {0.2, 0.5}, rolls
        // of 0.7 then 0.4 pick slot 1 on the second frame.
        int probValue = 0;

        if (0 < owner.MineProperty.AISet.probability.Length)
        {
            while (true)
            {
                if (probValue == owner.MineProperty.AISet.probability.Length)
                {
                    probValue = 0;
                }

                float randVal = Random.Range(0.0f, 1.0f);
                if (owner.MineProperty.AISet.probability[probValue] >= randVal)
                {
                    // ItemObj must be at least as long as probability. Only the prefab's name is
                    // kept, and CoDropItem loads it through Resources.Load by that name.
                    dropItemName = owner.MineProperty.AISet.ItemObj[probValue].name;
                    break;
                }

                probValue += 1;

                yield return 0;
            }
        }
    }

    #region Updates
    // Update is called once per frame
    private void Update()
    {
    }

    #endregion

    /// <summary>
    /// Picks one clip by a weighted roll, writes its index to index, and crossfades to it. A
    /// firstProb of 0 gives every clip equal weight; otherwise the first clip gets firstProb and
    /// the rest split the remainder. An empty array sets index 0 and plays nothing.
    /// </summary>
    private void ChangeAnimRandomArray(float firstProb, AnimationClip[] anims, out int index)
    {
        if (anims.Length == 0)
        {
            index = 0;
            return;
        }

        float prob = .0f;
        if (firstProb == .0f)
        {
            prob = 1.0f / anims.Length;
        }
        else
        {
            prob = firstProb;
        }

        // One threshold per clip. The first gets prob, and each later one adds (1 - prob) / (Length - 1)
        // to the previous. With 3 clips and firstProb 0 that gives 0.333, 0.667 and 1.0.
        float[] probs = new float[1 + anims.Length - 1];
        for (int i = 0; probs.Length > i; ++i)
        {
            if (i == 0)
            {
                probs[i] = prob;
            }
            else
            {
                probs[i] = (1.0f - prob) / (anims.Length - 1);
                probs[i] += probs[i - 1];
            }
        }

        // A roll at or above the last threshold (1.0 in the 3-clip case) keeps this
        // default, the last clip.
        int resultIdx = probs.Length - 1;

        // 확률로 정해진 array중에 하나를 return
        float rand = Random.value;
        // Takes the first threshold above the roll. With thresholds 0.333, 0.667 and 1.0, a roll
        // of 0.5 picks index 1.
        for (int i = 0; probs.Length > i; ++i)
        {
            if (probs[i] > rand)
            {
                resultIdx = i;
                break;
            }
        }

        index = resultIdx;

        // 결정된 애니를 플레이
        if (anim.IsPlaying(anims[resultIdx].name))
        {
            anim.Stop(anims[resultIdx].name);
        }
        anim.CrossFade(anims[resultIdx].name);
    }


    #region EnemyAIFSM Interfaces
    //! 즉시 사망.
    public override void DieImmediatly()
    {
        // The owner is marked dead before the death sequence begins.
        owner.IsDead = true;

        ChangeState(FSMState.Deathing);
    }

    //! 스킬 공격을 받음
    public override void OnAttributeSkill(PlayerSkillInfoSData skillData)
    {
        // The stored data only gates ConditionBegin and ConditionProc, which check that either
        // field is non-null.
        playerSkillInfo = skillData;
        ChangeState(FSMState.Condition);
    }

    //! 콤보 공격을 받음.
    public override void OnAttributeCombo(PlayerComboInfoData comboData)
    {
        playerComboInfo = comboData;
        ChangeState(FSMState.Condition);
    }

    //! 스킬 공격이 명중
    public override void OnConditionSkill(PlayerSkillInfoSData skillData)
    {
    }
    //! 콤보 공격이 명중
    public override void OnConditionCombo(PlayerComboInfoData comboData, bool isCritical)
    {
    }
    //! 대쉬 공격이 명중
    public override void OnConditionDash(PlayerDashInfoData dashData, bool isCritical)
    {
    }
    //! 몬스터 스킬. 플레이어에게 인터페이스됨.
    public override void OnEnemyCondition(EnemySkillInfoSData skillData)
    {
    }

    //! 밀어내는 테스트
    public override void PushTest(Vector3 _vDirection, float fBeginFrame, float fFreeFrame, float EndFrame)
    {
    }
    #endregion

    #region EnemyAIFSM_Condition
    //! 보물상자는 이 함수의 존재가 의미가 없다. 그냥 시작 시간 체크하는 general.
    private void ConditionBegin()
    {
        // Both fields keep their last value, so this check stays true after the first hit. It
        // picks a damage clip with equal weights and starts the timer that ConditionProc measures
        // against.
        if (playerSkillInfo != null || playerComboInfo != null)
        {
            ChangeAnimRandomArray(.0f, owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Damage].animation, out ConditionAnimationIdx);
            beginTimeCondition = Time.time;
        }
    }

    /// <summary> 시간을 체크하여 Idle로 돌아가시켜주는 함수
    /// </summary>
    private IEnumerator ConditionProc()
    {
        if (playerSkillInfo != null || playerComboInfo != null)
        {
            // 이펙트 파티클들의 시간이 돌아오기 전까지 효과를 내보낸다.
            {
                bool[] effProc = new bool[(int)EnemyBasicAnimationSetData.eConstDefines.MAX_FX_PER_ANIMATION];
                float[] effBeginFrames = new float[(int)EnemyBasicAnimationSetData.eConstDefines.MAX_FX_PER_ANIMATION];
                EnemyBasicAnimationSetData animData = new EnemyBasicAnimationSetData();
                AnimationState animState = new AnimationState();

                animData = GetCurrentAnimSetData(EnemyBasicAnimationSetData.Type.Damage);
                animState = anim[animData.animation[ConditionAnimationIdx].name];

                for (int j = 0; j < (int)EnemyBasicAnimationSetData.eConstDefines.MAX_FX_PER_ANIMATION; j++)
                {
                    effProc[j] = false;
                    // beginFrame counts frames at 30 per second, so multiplying converts them to
                    // seconds; for example, frame 15 becomes 0.5 s, compared against the clip's
                    // playback time below.
                    effBeginFrames[j] = animData.beginFrame[j] * 0.033333335f;
                }

                while (true)
                {
                    // Once the chosen damage clip's length has passed since ConditionBegin, it
                    // returns to Idle. ChangeState stops this coroutine by name, and the break
                    // ends it as well.
                    if (Time.time - beginTimeCondition > owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Damage].animation[ConditionAnimationIdx].length)
                    {
                        ChangeState(FSMState.Idle);
                        break;
                    }
                    for (int j = 0; j < (int)EnemyBasicAnimationSetData.eConstDefines.MAX_FX_PER_ANIMATION; j++)
                    {
                        if (!effProc[j])
                        {
                            // Each effect slot fires once, on the first frame the clip time
                            // reaches its start.
                            if (animState.time >= effBeginFrames[j])
                            {
                                owner.PlayEffOneShot(animData, j);
                                effProc[j] = true;
                            }
                        }
                    }
                    yield return 0;
                }
            }
        }
    }

    private void ConditionEnd()
    {
    }

    #endregion

    #region EnemyAIFSM_Deathing
    private void DeathingBegin()
    {
        // Started before DeathingProc. If the first roll succeeds, dropItemName is set before the
        // drop is spawned; otherwise CoDropItem waits for it.
        Coroutine coFindItem = StartCoroutine(CoFindDropItem());

        // Picks from the clip set at index 15 with equal weights. DeathingProc times the wait
        // using the Death set's clip at the same index, so both sets need matching clip lists.
        ChangeAnimRandomArray(0.0f, owner.MineProperty.AnimSet.AnimSetData[15].animation, out deathAnimationIdx);
        deathingStartTime = Time.time;

        fdeathStartTime = Time.time;

        isDeathingFade = false;
    }

    private IEnumerator DeathingProc()
    {
        // 이펙트 파티클들의 시간이 돌아오기 전까지 효과를 내보낸다.
        {
            bool done = false;
            bool[] effProc = new bool[1];
            float[] effBeginFrames = new float[1];
            EnemyBasicAnimationSetData animData = new EnemyBasicAnimationSetData();
            AnimationState animState = new AnimationState();

            // The effect arrays are sized and the Death set's first clip state is looked up only
            // when NotRagdoll is set. Otherwise the one-element placeholders are never indexed,
            // because the effect loop also tests NotRagdoll.
            if (owner.MineProperty.AISet.NotRagdoll)
            {
                effProc = new bool[(int)EnemyBasicAnimationSetData.eConstDefines.MAX_FX_PER_ANIMATION];
                effBeginFrames = new float[(int)EnemyBasicAnimationSetData.eConstDefines.MAX_FX_PER_ANIMATION];

                animData = GetCurrentAnimSetData(EnemyBasicAnimationSetData.Type.Death);
                animState = owner.MineProperty.Anim[animData.animation[0].name];
            }

            float deathTime = 0.0f;
            int RewardCount = 0;
            while (true)
            {
                // After the death clip's length has passed, it waits three more seconds and
                // destroys the GameObject, which also ends the coroutines running on it.
                if (Time.time - deathingStartTime > owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Death].animation[deathAnimationIdx].length)
                {
                    yield return new WaitForSeconds(3.0f);

                    Destroy( gameObject);
                    break;
                }

                // The drop coroutine starts on the first frame only; done keeps later frames from
                // spawning more items.
                if (!done)
                {
                    Coroutine coSpawnItem = StartCoroutine(CoDropItem(owner.MineProperty.AISet.dropTime, transform));

                    done = true;
                }


                for (int j = 0; owner.MineProperty.AISet.NotRagdoll && j < (int)EnemyBasicAnimationSetData.eConstDefines.MAX_FX_PER_ANIMATION; j++)
                {
                    if (!effProc[j])
                    {
                        if (animState.time >= effBeginFrames[j])
                        {
                            owner.PlayEffOneShot(animData, j);
                            effProc[j] = true;
                        }
                    }
                }
                yield return 0;
            }
        }
    }

    private void DeathingEnd()
    {
    }
    #endregion

    #region EnemyAIFSM_Idle
    private void IdleBegin()
    {
        // Plays the idle clip at idleAnimationIdx. If anim has no state for that clip name, test
        // is null.
        AnimationState test = anim[owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Idle].animation[idleAnimationIdx].name];
        var flag = anim.Play(test.name);

        if (idleEffElapsed == null) idleEffElapsed = new float[(int)EnemyBasicAnimationSetData.eConstDefines.MAX_FX_PER_ANIMATION];
        for (int i = 0; i < (int)EnemyBasicAnimationSetData.eConstDefines.MAX_FX_PER_ANIMATION; ++i)
        {
            // MaxValue and false mark every slot as not yet handled for this Idle entry.
            idleEffElapsed[i] = float.MaxValue;
        }

        if (idleEffFired == null) idleEffFired = new bool[(int)EnemyBasicAnimationSetData.eConstDefines.MAX_FX_PER_ANIMATION];
        for (int i = 0; i < (int)EnemyBasicAnimationSetData.eConstDefines.MAX_FX_PER_ANIMATION; ++i)
        {
            idleEffFired[i] = false;
        }
    }

    private IEnumerator IdleProc()
    {
        EnemyBasicAnimationSetData animSet = owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Idle];
        // A sized array initializer must list exactly that many values, so this compiles only
        // while MAX_FX_PER_ANIMATION is 2. The frames are converted to seconds at 30 per second.
        float[] effBeginTime = new float[(int)EnemyBasicAnimationSetData.eConstDefines.MAX_FX_PER_ANIMATION] {
            animSet.beginFrame[0] * 0.033333335f, animSet.beginFrame[1] * 0.033333335f
        };

        AnimationState animState = anim[owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Idle].animation[idleAnimationIdx].name];
        while (true)
        {
            // The indexer returns null when anim has no state for the clip, and the loop then only
            // yields.
            if (animState != null)
            {
                // The per-slot arrays are passed by ref, so FireEffSyncAnim's updates persist
                // across frames until IdleBegin resets them.
                owner.FireEffSyncAnim(ref animSet, ref animState, ref idleEffElapsed, ref idleEffFired, ref effBeginTime);
            }

            yield return 0;
        }
    }

    private void IdleEnd()
    {
    }
    #endregion
}
