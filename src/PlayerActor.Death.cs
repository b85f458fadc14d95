using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using static GameClient;

//캐릭터 객체의 컨트롤과 관리를 하는 스크립트로 입력을 받으면 각종 컴포넌트들에 전달하고 적당한 처리를 해준다.
//입력을 이용해서 움직임 또는 기타 명령들의 처리를 하고 추가 컨트롤과 행동을 만든다.

public partial class PlayerActor : Actor
{
	public enum PlayerState
	{
		None = 0,
		Idle,
		Moving,
		Jumping,
		Attacking,
		MAX_
	}

	public enum PlayerBuffFunctionID
	{
		None = 0,
		// 버프 분류.
		HPUp,					// 체력 상승(max 상승. current에는 증가치 만큼만 합산)
		HpRegenUp,				// 체력 재생 상승
		CriticalProbUp,         // 크리티컬 확률 상승
		Revive, // 부활
		GoldAuto, // 골드 획득(자동)
		StatsUp, // 스탯 상승
		RageMax, // 용사의 분노 충전량 증가
		RageTakeUp,	// 용사의 분노 증가량 증가
		ChangeTimeUp, // 용사의 분노 발동시 변신 시간 증가
		AttackUp, //공격력 증가(어썸으로만 스킬로는 없음)
		DefenseUp, // 방어력 증가(어썸으로만 스킬로는 없음)
		GoldTakeUp, // 골드 획득 증가
		AttackSpeedUp, // 공격 속도 증가
		MoveSpeedUp, // 이동 속도 증가
		HPTakeFromOther, // 흡혈
	};

	//// 아이템 버프
	public enum PlayerBuffItemType
	{
		Attack,
		Defense,
		HPUp,
		AutoSkill,
		MAX_
	};

    /// <summary>
    /// Polls every frame until the death clip stops; in guild war, PVP and quest it also waits out
    /// the defeat clip. Returns at once if neither is playing.
    /// </summary>
    IEnumerator WaitDeathAnimation()
    {
        while(true)
        {
            if (GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR ||
                GlobalVar.IsPVPGameMode() ||
                GlobalVar.GameMode == EGameMode.E_GM_QUEST)
            {

                if (MineProperty.anim.IsPlaying(MineProperty.animDeath.name) ||
                MineProperty.anim.IsPlaying(MineProperty.animDefeat.name))
                {
                    yield return 0;
                    continue;
                }

            }
            else
            {
                if (MineProperty.anim.IsPlaying(MineProperty.animDeath.name))
                {
                    yield return 0;
                    continue;
                }
            }

            break;
        }
    }

	protected IEnumerator WaitForFail()
    {
        // Set before any wait so PlayDamagedAnimation sees the death on its next frame and
        // restores the colour.
        IsDead = true;
        if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
        {
            // 보스 레이드 게임 실패
            bool isClearPVPBoss = true;
            foreach (var enemy in EnemyManager.Instance.dicPvpList.Values)
            {
                if (!enemy.IsDead)
                {
                    isClearPVPBoss = false;
                    break;
                }
            }

            yield return StartCoroutine(WaitDeathAnimation());

            // If the raid already counts as cleared, no failure popup is shown.
            if (!GameClient.BossRaidManager.IsBossRaidClear)
            {
                OnDieImmediatly();
                var failData = GameClient.BossRaidManager.GetSelectRaidBossData();
                InGamePause.Instance.bossRaidFailePopup.Show(failData, isClearPVPBoss, EnemyManager.Instance.dicPvpList.Count);
                PushAllActiveUI(MineProperty);
            }
        }
        else
        {
            yield return StartCoroutine(WaitDeathAnimation());

            if (GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR ||
                GlobalVar.IsPVPGameMode() ||
                GlobalVar.GameMode == EGameMode.E_GM_QUEST)
            {
                OnDieImmediatly();
                InGamePause.Instance.FinishStage();
                PushAllActiveUI(MineProperty);
                yield break;
            }
            else
            {
                OnDieImmediatly();
                yield return StartCoroutine(InGamePause.Instance.revivabilityPopup.Show());

                // Only Confirm revives and only Cancel runs the death flow; any other result
                // leaves the player dead with nothing further started.
                if (InGamePause.Instance.revivabilityPopup.result == RevivabilityPopup.Result.OK)
                {
                    // 부활 성공
                    // 돈으로 확인 눌렀을때
                    OnReviveImmediatly(false, true);
                }
                else if (InGamePause.Instance.revivabilityPopup.result == RevivabilityPopup.Result.Cancel)
                {
                    // 취소 눌렀을때
                    yield return StartCoroutine(DeathingProc());
                }
            }
        }
    }

	protected IEnumerator DeathingProc()
	{
		// Stopping every clip first makes the death clip start from its beginning instead of
		// blending from whatever was playing.
		MineProperty.anim.Stop();

		MineProperty.anim.Play(MineProperty.animDeath.name);
        InGamePause.Instance.HideInGameUI();
		while (MineProperty.anim.IsPlaying(MineProperty.animDeath.name))
		{
			yield return 0;
		}
		InGamePause.Instance.FinishStage();
        // Runs only after FinishStage, once the death clip has ended.
        PushAllActiveUI(MineProperty);	// 게임 실패 이후, UI Pool에 등록된 모든 UI 닫기
    }

    /// <summary>
    /// Frame arguments are at 30 fps. The tint is applied at once and reset after begin plus
    /// duration. For example, begin 6 and duration 9 give 0.2 s + 0.3 s, so the reset comes 0.5 s
    /// after start, or sooner if the actor dies.
    /// </summary>
    IEnumerator PlayDamagedAnimation(float in_beginframe, float in_duration)
    {
        SetColor_ToSkinnedMShader(MineProperty.totalSet.Model, new Color(150.0f / 255.0f, 150.0f / 255.0f, 150.0f / 255.0f, 0.5f));

        float beginTime = in_beginframe * (1.0f / 30.0f);
        float durationTime = in_duration * (1.0f / 30.0f);

        var toRed = false;

        // The first loop pass adds deltaTime before any time has passed; starting at minus one
        // frame makes that pass count as zero.
        float timeFromStart = -Time.deltaTime;		// 루프 0회차에 오차가 있어 한텀 밀어준다.

        while (true)
        {
            timeFromStart += Time.deltaTime;

            if (IsDead)
            {
                SetColor_ToSkinnedMShader(MineProperty.totalSet.Model, new Color(0 / 255.0f, 0 / 255.0f, 0 / 255.0f, 1.0f));
                break;
            }            

            if (!toRed)
            {
                if (beginTime > timeFromStart)
                {
                    yield return 0;
                    continue;
                }
                else
                {
                    toRed = true;
                    // Carries the overshoot past beginTime into the duration phase.
                    timeFromStart -= beginTime;
                }
            }

            if(durationTime <= timeFromStart)
            {
                SetColor_ToSkinnedMShader(MineProperty.totalSet.Model, new Color(0 / 255.0f, 0 / 255.0f, 0 / 255.0f, 1.0f));
                yield break;
            }
            else
            {
                yield return 0;
                continue;
            }
        }
    }
}
