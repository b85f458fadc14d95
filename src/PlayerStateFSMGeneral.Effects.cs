/*
 * Coroutines that drive a player's combat presentation: timed dash effects and sounds, combo
 * playback, a physics step push and a camera shake. PlayCombo is the centre: it waits out the
 * current animation pause, loads combo and effect data by combo ID, charges rage and plays body
 * and weapon clips. It then turns the owner toward a nearby target and starts StepForce plus
 * either PlayDelayedComboEff or PlayDelayedWeaponPropEff as separate coroutines.
 * DashFrameEffectChk reads Property.elapsedDashTime every frame. ShakeCamera sets
 * owner.IsShakeCamera until it finishes.
 */
using UnityEngine;
using System.Collections;

public partial class PlayerStateFSMGeneral : PlayerStateFSM
{
	private IEnumerator PlaySwapSkill( int skillID, GameObject skillEff, Transform skillEffTran, bool isLocalEff,
	                                   WeaponPropEffectData weaponPropEffectData, float effAriseTime )
	{
		yield break;
	}

	IEnumerator DashFrameEffectChk()
	{
		const int DASH_EFFECT_MAX = 5;
		// Frame counts from the data are turned into seconds at 30 frames per second, e.g.
		// BeginFrame 15 becomes 0.5 s.
		const float SEC_PER_FRAME = 0.033333335f;

		if( null == this.Property.DashInfoData )
			yield break;

		#region Set Dash Effect List
		// One flag per slot so each of the five slots fires at most once per run of this
		// coroutine.
		bool[] bEffList = new bool[DASH_EFFECT_MAX];
		float[] effFrameTime = new float[DASH_EFFECT_MAX]{
				(this.Property.DashInfoData.BeginFrame1 * SEC_PER_FRAME),
				(this.Property.DashInfoData.BeginFrame2 * SEC_PER_FRAME),
				(this.Property.DashInfoData.BeginFrame3 * SEC_PER_FRAME),
				(this.Property.DashInfoData.BeginFrame4 * SEC_PER_FRAME),
				(this.Property.DashInfoData.BeginFrame5 * SEC_PER_FRAME),
			};

		GameObject[] effPrefab = new GameObject[DASH_EFFECT_MAX]{
				this.Property.DashInfoData.EffDefault1,
				this.Property.DashInfoData.EffDefault2,
				this.Property.DashInfoData.EffDefault3,
				this.Property.DashInfoData.EffDefault4,
				this.Property.DashInfoData.EffDefault5,
			};

		Transform[] effTransPrefab = new Transform[DASH_EFFECT_MAX]{
				this.Property.DashInfoData.EffTransDefault1,
				this.Property.DashInfoData.EffTransDefault2,
				this.Property.DashInfoData.EffTransDefault3,
				this.Property.DashInfoData.EffTransDefault4,
				this.Property.DashInfoData.EffTransDefault5,
			};

		bool[] isFixedPosition = new bool[DASH_EFFECT_MAX] {
				this.Property.DashInfoData.FixedPosition1,
				this.Property.DashInfoData.FixedPosition2,
				this.Property.DashInfoData.FixedPosition3,
				this.Property.DashInfoData.FixedPosition4,
				this.Property.DashInfoData.FixedPosition5,
			};

		AudioClip[][] effSound = new AudioClip[DASH_EFFECT_MAX][] {
				this.Property.DashInfoData.SndDefault1,
				this.Property.DashInfoData.SndDefault2,
				this.Property.DashInfoData.SndDefault3,
				this.Property.DashInfoData.SndDefault4,
				this.Property.DashInfoData.SndDefault5,
			};
		float[][] effSoundVol = new float[DASH_EFFECT_MAX][] {
				this.Property.DashInfoData.SndDefaultVol1,
				this.Property.DashInfoData.SndDefaultVol2,
				this.Property.DashInfoData.SndDefaultVol3,
				this.Property.DashInfoData.SndDefaultVol4,
				this.Property.DashInfoData.SndDefaultVol5,
			};
		#endregion

		bool bEnd = true;
		GameObject effObj = null;
		// Runs once per frame; a slot fires on the first frame where elapsedDashTime has reached
		// its start time.
		while( true ) {
			bEnd = true;
			for( int i=0; i < DASH_EFFECT_MAX; ++i ) {
				if( effFrameTime[i] <= this.Property.elapsedDashTime && !bEffList[i] ) {
					#region Effect Action
					//- Play Effect
					if( null != effPrefab[i] ) {
						// The effect comes from the owner's pool, keyed by the prefab's name and
						// the owner's RootWType, rather than being instantiated.
						effObj = this.owner.PlayerEffectPool.PopEffect( effPrefab[i].name, this.owner.RootWType );
						if( null != OptionManager.Instance ) {
							if( !OptionManager.Instance.IsEnableEffectSound ) {
								if( null != effObj.audio ) {
									effObj.audio.mute = true;
									effObj.audio.playOnAwake = false;
								}
							}
						}
						//- Play Effect
						if( isFixedPosition[i] ) {
							effObj.transform.parent = this.owner.transform;
							effObj.transform.position = this.owner.transform.TransformPoint(
									effTransPrefab[i].localPosition
									);
							effObj.transform.rotation = this.owner.transform.rotation;
							effObj.transform.Rotate( effTransPrefab[i].localRotation.eulerAngles, Space.Self );
						} else {
							effObj.transform.parent = null;
							effObj.transform.position = this.owner.transform.TransformPoint(
									effTransPrefab[i].localPosition
									);
							effObj.transform.rotation = this.owner.transform.rotation;
							effObj.transform.Rotate( effTransPrefab[i].localRotation.eulerAngles, Space.Self );
						}
					}
					//- Play Sound
					if( null != effSound[i] && 0 < effSound[i].Length ) {
						// One clip is picked per slot; the volume array is read with the same
						// index, so it must be at least as long as the clip array.
						int probId = EXPHelper.Probability( effSound[i].Length );
						if( null != effSound[i][probId] ) {
							if( OptionManager.Instance._isEnabledEffect ) {
								this.Property.AudSource.PlayOneShot( effSound[i][probId], effSoundVol[i][probId] );
							}
						}
					}
					// The slot is marked done even when it had no prefab or sound, so empty slots
					// do not keep the loop alive.
					bEffList[i] = true;
					#endregion
				}
				// bEnd stays true only if every slot has fired. The coroutine keeps running until
				// all five start times have been reached.
				bEnd = bEnd && bEffList[i];
			}
			if( bEnd )
				yield break;
			yield return null;
		}
	}

	IEnumerator PlayCombo( int curComboID )
	{
		// Waits out any pending animation pause before the new combo overrides the animation
		// state.
		yield return new WaitForSeconds( this.animPauseTime );

		#region Re-Setting
		this._ResetCombo();				// Re-Setting Weapon State

		this.animPauseTime = 0;			// Re-Setting Pause Time
		this.animPause = false;			// Re-Setting Pause State

		this.Property.curComboID = curComboID;				// Set Combo ID
		// The combo data and effect data lists are indexed by the same combo ID, so their entries
		// must line up.
		this.curComboData = this.Property.comboInfo.PlayerComboInfoDatas[this.Property.curComboID];		// Set Data
		this.curComboEffectData = this.Property.comboEffectSet.ComboEffectSetDatas[this.Property.curComboID];
		this.Property.anim[this.curComboData.AnimClip.name].enabled = true;
		#endregion

		//- Apply Skill Changing Speed Operation
		this.Set_ChangingAnimSpeedData( this.curComboData );
		this.Apply_ComboSpeed_ToAnimSpeed( this.curComboData );

		#region Rage Check
		// If the rage cost cannot be paid, the last queued entry of skillControlSeq is dropped and
		// the combo is reset before anything plays.
		if( false == this.owner.OnConsumeRageAmount(this.curComboData.ConsumeRage) ) {
		    this.Property.skillControlSeq.RemoveAt( this.Property.skillControlSeq.Count-1 );
		    this._ResetCombo();               //- Cancel
		    yield break;
		}
		#endregion

		#region Play Combo
		// A NextSkillID of 0 means the combo has no follow-up.
		if( 0 != this.curComboData.NextSkillID )
			this.bIsNextCombo = true;

		this.Property.anim[this.curComboData.AnimClip.name].speed = this.animSpeed;
		#region Play Weapon Animation
		this.Property.anim.Play( this.curComboData.AnimClip.name );
		this.Property.ComboStartTime = Time.time;

		// Weapon clips restart from time 0 at the body's speed, so weapon and body animations stay
		// in step.
		if ( (null != this.curComboData.WeaponLAnimClip) )
		{
			this.attackAnimState = this.Property.animWeaponL[this.curComboData.WeaponLAnimClip.name];
			this.attackAnimState.time = 0;
			this.attackAnimState.speed = this.animSpeed;
			this.Property.animWeaponL.Play( this.curComboData.WeaponLAnimClip.name );
		}
		if ( (null != this.curComboData.WeaponRAnimClip) )
		{
			this.attackAnimState = this.Property.animWeaponR[this.curComboData.WeaponRAnimClip.name];
			this.attackAnimState.time = 0;
			this.attackAnimState.speed = this.animSpeed;
			this.Property.animWeaponR.Play( this.curComboData.WeaponRAnimClip.name );
		}
		#endregion

		// Movement is locked unless the combo allows moving, and leftover velocity is cleared
		// before any step force is applied.
		this.Property.movement.PreventMoving = !this.curComboData.AbleMove;
		this.owner.rigidbody.velocity = Vector3.zero;

		#region GetTargetPos
		Vector3 targetPos = Vector3.zero;
		// The owner only turns toward a target closer than the dash MaxRange. Heights are zeroed
		// so the turn is horizontal: a target at (3,5,4) from the origin gives forward
		// (0.6,0,0.8).
		if( this.TargetAgent &&
			this.Property.DashInfoData.MaxRange > (this.TargetAgent.transform.position-this.owner.transform.position).magnitude ) {
			targetPos = this.TargetAgent.transform.position;
		}
		if( Vector3.zero != targetPos ) {
			Vector3 vPos = this.owner.transform.position;
			vPos.y = 0;
			targetPos.y = 0;
			this.owner.transform.forward = (targetPos-vPos).normalized;
		}
		#endregion

		//- Skill Forward
		Vector3 force;
		// There is no step in boss raid mode. The step also needs a positive x or z force; a y
		// value alone does not start one.
		if( GlobalVar.GameMode != EGameMode.E_GM_BOSSRAID ) {
			if( 0 < this.curComboData.StepForce.x || 0 < this.curComboData.StepForce.z ) {
				force = Vector3.zero;
				force += this.owner.transform.forward * this.curComboData.StepForce.z;
				force += this.owner.transform.right   * this.curComboData.StepForce.x;
				force += this.owner.transform.up      * this.curComboData.StepForce.y;
				Coroutine
					tempCo = this.StartCoroutine(
						this.StepForce(
							force,
							this.curComboData.StepBeginFrame,
							this.curComboData.StepFreeFrame,
							this.curComboData.StepEndFrame ));
			}
		}

		//- Char TimeScale
		if( 0f < this.curComboData.FrameTimeShiftTime )
			this.Property.LastCharTimeScaleStartTime = Time.time;
		else
			this.Property.LastCharTimeScaleStartTime = 0f;

		//- Weapon Property Skill Application
		if( null != this.Property.weaponPropInfo ) {
			// The current weapon prop level indexes both the info and effect lists, so both need
			// an entry for that level.
			int skillLv = InGameData.CurrentWeaponPropLevel;
			if( WPEffectInfoSData.REQUIRE_RATE.NONE == this.Property.weaponPropInfo.WPInfoDatas[skillLv].Rate ) {
				// If weapon prop's required rate is not set, skip step and play combo effect
				Coroutine
				tempCo = this.StartCoroutine( this.PlayDelayedComboEff(this.curComboEffectData) );
			} else {
				if( this.curComboData.WeaponPropHit ) {
					// The int Range gives 0 to 99, so a Rate of 50 triggers on 50 of 100
					// outcomes.
					int checkRate = UnityEngine.Random.Range( 0, 100 );
					if( checkRate < this.Property.weaponPropInfo.WPInfoDatas[skillLv].Rate ) {
						WeaponPropEffectData data = this.Property.weaponPropEffect.WPEffectDatas[skillLv];
						Coroutine
						tempCo = this.StartCoroutine( this.PlayDelayedWeaponPropEff(data) );
					} else {
						Coroutine
						tempCo = this.StartCoroutine( this.PlayDelayedComboEff(this.curComboEffectData) );
					}
				} else { // Default play
					Coroutine
					tempCo = this.StartCoroutine( this.PlayDelayedComboEff(this.curComboEffectData) );
				}
			}
		} else { // Default play
			Coroutine
				tempCo = this.StartCoroutine( this.PlayDelayedComboEff(this.curComboEffectData) );
		}
		#endregion
	}

	IEnumerator DisableAttackEff()
	{
		yield break;
	}

	IEnumerator StepForce(
			Vector3 force,
			float beginFrame,
			float freeFrame,
			float endFrame
			) {
		const float SEC_PER_FRAME = 0.033333335f;
		// Same 30 frames per second conversion as the dash effects.
		float beginTime = beginFrame * SEC_PER_FRAME;
		float freeTime  = freeFrame  * SEC_PER_FRAME;
		float endTime   = endFrame   * SEC_PER_FRAME;

		// The push follows the current movement direction, or the facing when the owner is
		// standing still.
		Vector3 vDir;
		if( Vector3.zero != this.owner.rigidbody.velocity )
			vDir = this.owner.rigidbody.velocity.normalized;
		else
			vDir = this.owner.transform.forward;
		bool bBeginStep = false;

		// Starting at minus deltaTime makes the first pass evaluate at time 0.
		float tp = -Time.deltaTime;
		Vector3 pushForce = Vector3.zero;
		// The push is the unit direction plus the raw force, so it always has a small extra push
		// along the direction of travel.
		pushForce.x =  vDir.x + force.x;
		pushForce.y =  vDir.y + force.y;
		pushForce.z =  vDir.z + force.z;
		while( true ) {
			tp += Time.deltaTime;
			if( endTime <= tp ) break;
			else if( freeTime <= tp ) {
				// Forces are scaled by deltaTime over fixedDeltaTime to match the physics step
				// rate; a 60 fps frame with a 0.02 fixed step gives about 0.83.
				this.owner.rigidbody.AddForce(
						-pushForce * (Time.deltaTime/Time.fixedDeltaTime),
						ForceMode.Force
						);
			}
			else if( false == bBeginStep && beginTime <= tp ) {
				bBeginStep = true;
			}
			if( bBeginStep ) {
				this.owner.rigidbody.AddForce(
						pushForce * (Time.deltaTime/Time.fixedDeltaTime),
						ForceMode.Force
						);
			}
			yield return 0; // = yield return null;
		}
		// The velocity is zeroed once endTime passes, so the step never leaves leftover drift.
		this.owner.rigidbody.velocity = Vector3.zero;
	}

	private IEnumerator ShakeCamera( Vector3 force, float fPlayTime )
	{
		{
			this.owner.IsShakeCamera = true;
			// iTween shakes a throwaway dummy object, and each frame the main camera copies that
			// dummy's position and rotation.
			this.shakeCameraDummy = new GameObject();
			this.shakeCameraDummy.name = App._FNAME_TEMP_DUMMY;
			this.shakeCameraDummy.transform.position = Camera.mainCamera.transform.position;
			this.shakeCameraDummy.transform.rotation = Camera.mainCamera.transform.rotation;
			iTween.ShakeRotation( this.shakeCameraDummy, force, fPlayTime );
			float playTime = -Time.deltaTime;
			while( true ) {
				// When an external camera takes over, the shake stops early; cleanup still runs.
				if( this.externalCamera ) {
					break;
				}
				playTime += Time.deltaTime;
				if( playTime >= fPlayTime ) break;

				Camera.mainCamera.transform.position = this.shakeCameraDummy.transform.position;
				Camera.mainCamera.transform.rotation = this.shakeCameraDummy.transform.rotation;
				yield return 0;
			}
			// The dummy is destroyed and IsShakeCamera is cleared on either exit path.
			DestroyObject(this.shakeCameraDummy);
			this.owner.IsShakeCamera = false;
		}
	}
}
