/*
 * A sequencer event that finds the tagged player when fired and loads the quest animation bundle
 * for the current character and weapon type. It adds the clip registered under actionID, or
 * testAnimationClip as a fallback, and plays it on the player's animation. For a quest clip, a
 * coroutine then runs every frame for two sound-and-effect slots. Each slot fires once the clip
 * passes its begin frame and re-arms after a full clip length has elapsed. Update keeps Duration
 * equal to the test clip's length divided by playbackSpeed while a wrap mode is set.
 */
using System.Collections;
using UnityEngine;

[USequencerFriendlyName("Player Set Animation (Legacy)")]
[USequencerEvent("Animation/Player Set Animation")]
public class UPlayerSetAnimation : USEventBase
{
	public PlayerActor playerActor;

    public int actionID = -1;
    public float playbackSpeed = 1.0f;
    public AnimationClip testAnimationClip;
    public WrapMode wrapMode;

	private QuestAnimationSetData QuestAnimationData;
    /// <summary>
    /// Per-slot time counted since the slot's window began, and whether it has fired; both hold two
    /// entries and are reset by StartAnimation.
    /// </summary>
    private float[] effElapsed = null;
    private bool[] effFired = null;

    public void Update()
    {
		if(wrapMode != WrapMode.Default)
		{
			if(testAnimationClip)
			{
				// E.g. a 2 s clip at playbackSpeed 0.5 gives a Duration of 4.
				Duration = testAnimationClip.length / playbackSpeed;
			}
		}
    }
	public override void FireEvent()
	{
		// The player is looked up on every fire, so any value set in the inspector is overwritten.
		this.playerActor = GameObject.FindGameObjectWithTag(Tag.Player).GetComponent<PlayerActor>();

		WeaponData_TorraLor _weaponData = DataManager.Instance.GetWeaponData_Code(InGameData.CharItemInfo.Weapon.Code);

		QuestAnimationSet QuestAni = null;
		
		GameObject go = null;
		
		// The rest of the work runs in the callback handed to the bundle loader.
		StartCoroutine(AssetBundleManager.Instance.LoadQuestAnimationBundleProc((eCharacterCode)InGameData.CharItemInfo.Character.Code, _weaponData.Type, () => 
		{
			Object anim = AssetBundleManager.Instance.GetQuestAnimation((eCharacterCode)InGameData.CharItemInfo.Character.Code, _weaponData.Type);
		
			if(anim == null)
				return;
			
			// Reuses an already spawned copy, found by Unity's "(Clone)" name suffix, and
			// instantiates one only when none exists.
			go = GameObject.Find(anim.name + "(Clone)");
			
			if(go == null)
				go = Instantiate(anim) as GameObject;
			
			if(null != go)
			{
				QuestAni = go.GetComponent<QuestAnimationSet>() as QuestAnimationSet;
			}

			if (QuestAni != null)
			  {
				// Kept in a field because DoSetAnimationTime and CoAnimation read it later.
				QuestAnimationData = QuestAni.FindAnimationforID(actionID);
				if (QuestAnimationData != null)
				{
					if (QuestAnimationData.animation == null)
						return;
						playerActor.AddAnimationClip(QuestAnimationData.animation);
				}
				else if (null != this.testAnimationClip)
				{
						// With no quest entry the test clip is added instead, and
						// DoSetAnimationTime plays it by name because QuestAnimationData is null.
						playerActor.AddAnimationClip(this.testAnimationClip);
				}
				else
				{
					return;
				}
			}
			else if (null != this.testAnimationClip)
			{
					playerActor.AddAnimationClip(this.testAnimationClip);
			}
			else
			{
				return;
			}
			
			this.DoSetAnimationTime();
			
		}));
	}

    public override void ProcessEvent(float deltaTime)
    {
    }

    public override void StopEvent()
    {
    }

    #region Private Functions
    private void DoSetAnimationTime()
    {
        if (playerActor == null)
            return;

        if(playerActor.MineProperty.anim == null)
            return;

        if (QuestAnimationData == null)
        {
            playerActor.MineProperty.anim.Play(testAnimationClip.name);
        }
        else
        {
            if(QuestAnimationData.animation == null)
                return;

            // Only quest clips go through StartAnimation, so only they drive the effect coroutine.
            StartAnimation(QuestAnimationData.animation.name);
        }
    }

	protected void StartAnimation(string name)
	{
		playerActor.MineProperty.anim.Play(name);
		
		// The arrays are made once and reused; elapsed starts at float.MaxValue so that the first
		// FireEffSyncAnim pass resets it from the clip's current time.
		if (null == this.effElapsed)
			this.effElapsed = new float[2];

		for (int i = 0; 2 > i; ++i)
		{
			this.effElapsed[i] = float.MaxValue;
		}

		if (null == this.effFired)
			this.effFired = new bool[2];

		for (int i = 0; 2 > i; ++i)
		{
			this.effFired[i] = false;
		}
		
		// Stopping by name first leaves only one CoAnimation running after a restart.
		StopCoroutine("CoAnimation");
		StartCoroutine("CoAnimation");
	}
	
	
	
	IEnumerator CoAnimation()
	{
		float[] beginTime = new float[2];
		// Begin frames are converted at 30 frames per second, e.g. frame 15 becomes 0.5 s.
		beginTime[0] = this.QuestAnimationData.beginFrame[0] * (1.0f / 30.0f);
		beginTime[1] = this.QuestAnimationData.beginFrame[1] * (1.0f / 30.0f);

		AnimationState animState = playerActor.MineProperty.anim[QuestAnimationData.animation.name];

		// The loop never ends by itself; it stops only through StartAnimation's StopCoroutine or
		// when the object is disabled or destroyed.
		do
		{
	        if (animState != null)
	        {
	            this.FireEffSyncAnim(ref this.QuestAnimationData, ref animState, ref this.effElapsed, ref this.effFired, ref beginTime);
	        }

			yield return 0;
		} while (true);
	}
   

    protected void FireEffSyncAnim(ref QuestAnimationSetData animSetData, ref AnimationState animState, ref float[] elapsed, ref bool[] fired, ref float[] beginTime)
    {
        // Wrapping by length gives the position within the current loop, e.g. time 3.2 on a 1.5 s
        // clip gives 0.2.
        float time = animState.time % animState.length;

        for (int ii = 0; 2 > ii; ++ii)
        {
			if(fired[ii] == false)
			{
				//짤림 현상 보완 2013-10-10
	            if (animState.length < elapsed[ii])
	            {
	                elapsed[ii] = time - Time.deltaTime * animState.speed;
	            }

	            // E.g. with a begin time of 0.5 s, the slot fires on the first frame whose loop
	            // time passes 0.5 and stays fired until elapsed exceeds the clip length.
	            if (time > beginTime[ii])
	            {
	                this.PlayEffOneShot(animSetData, ii);

	                fired[ii] = true;
	            }
			}

            // Elapsed advances at the animation speed on every frame, fired or not, so a slot
            // re-arms one clip length after its count began.
            elapsed[ii] += Time.deltaTime * animState.speed;

            if (animState.length < elapsed[ii])
            {
                fired[ii] = false;
            }
        }
    }

    protected void PlayEffOneShot(QuestAnimationSetData animSetData, int effectIdx)
    {
    	// set sound
        QuestAnimationSetData.AudioClipArr[] audioArr = animSetData.audioArr;
        if (audioArr != null)
        {
            // Only the first length is checked, so a non-empty array needs both slots. With effect
            // sound off, only the sound is skipped.
			//FEB-25570: 소울스톤 비활성화, 액션 이펙트 사운드도 OFF로 처리
            if (OptionManager.Instance.IsEnableEffectSound && 0 < audioArr.Length && null != audioArr[effectIdx].audio && 0 < audioArr[effectIdx].audio.Length)
            {
                // The index from EXPHelper.Probability picks both the clip and its volume, so the
                // two arrays must line up.
                int audioIdx = EXPHelper.Probability(audioArr[effectIdx].audio.Length);
                // A per-slot audio source is used when set; otherwise the player's own source
                // plays the sound.
                if (null != animSetData.audioSource[effectIdx])
                {                    
                    animSetData.audioSource[effectIdx].PlayOneShot(audioArr[effectIdx].audio[audioIdx], audioArr[effectIdx].volume[audioIdx]);
                }
                else
                {
					playerActor.MineProperty.AudSource.PlayOneShot(audioArr[effectIdx].audio[audioIdx], audioArr[effectIdx].volume[audioIdx]);
                }
            }
        }

        // show effect
        if (null != animSetData.effect && 0 < animSetData.effect.Length)
        {
            if (null != animSetData.effect[effectIdx])
            {
                GameObject go = null;

                // Fixed effects stay unparented at the slot's offset, with the slot's local
                // rotation added on top of this object's rotation; other effects are parented to
                // this object so they follow it.
                if (animSetData.effectFixed[effectIdx])
                {
                	//FEB-24536: 부유청산 근접평타 무기 이펙트 터짐
					go = Instantiate(animSetData.effect[effectIdx], transform.TransformPoint(animSetData.effectTransform[effectIdx].localPosition), transform.rotation) as GameObject;
					go.transform.parent = null;
					//회전됨 transform.rotation에 의해.
					go.transform.Rotate(animSetData.effectTransform[effectIdx].localRotation.eulerAngles, Space.Self);
                }
                else
				{//FEB-24387:참전용사 우측 근접평타 이펙트 무기에 붙지 않음.
                    go = Instantiate(animSetData.effect[effectIdx],
                        transform.TransformPoint(animSetData.effectTransform[effectIdx].localPosition),
                        Quaternion.LookRotation(transform.TransformDirection(
                            animSetData.effectTransform[effectIdx].localRotation * Vector3.forward))) as GameObject;

                    	// After parenting, local position and rotation are set again so the effect
                    	// sits exactly at the slot transform relative to this object.
                    	go.transform.parent = transform;
                    	go.transform.localPosition = animSetData.effectTransform[effectIdx].localPosition;
                    	go.transform.localRotation = animSetData.effectTransform[effectIdx].localRotation;
                }
            }
        }
    }

    #endregion
  
}
