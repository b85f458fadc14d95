/*
 * Handles whatever touches the player's body: enemy and PvP weapons, spells and projectiles, traps
 * and gold items. OnColliderEnter finds the PlayerActor at the hierarchy root. It hands
 * projectiles to OnTriggerProjectile and otherwise picks a branch by collider type, calling the
 * player's damage methods. Repeat hits are filtered by start times saved on the player
 * (HitSkillStartTime, HitComboStartTime) or on the enemy (LastEnemySkillTime). Projectiles are
 * filtered by a hit flag or hit count on their ProjectileProperty, plus a per-projectile hit
 * timestamp.
 */
using UnityEngine;

public class PlayerBodyCollider : ColliderBase
{
    private bool isDurationDamage = false;
    private float fStartTime = 0f;
    private float fEndTime = 10f;

    protected override void OnColliderEnter(ColliderBase other)
    {
        // Only these collider types are handled; any other type touching the body does nothing.
        if (other.TypeID == COLLIDERTYPE.COLL_ENEMYWEAPON
            || other.TypeID == COLLIDERTYPE.COLL_ENEMYMASIC
            || other.TypeID == COLLIDERTYPE.COLL_ENEMYPROJECTILEWEAPON
            || other.TypeID == COLLIDERTYPE.COLL_ITEM
            || other.TypeID == COLLIDERTYPE.COLL_TRAP
            || other.TypeID == COLLIDERTYPE.COLL_PVPWEAPON
            || other.TypeID == COLLIDERTYPE.COLL_PVPPROJECTILEWEAPON
            || other.TypeID == COLLIDERTYPE.COLL_PVPMASIC
            || other.TypeID == COLLIDERTYPE.COLL_ENEMYWEAPONSPECIAL)
        {
            // The owning player is looked up on the root of this collider's hierarchy; without one
            // nothing is processed, so no later branch runs with a null owner.
            PlayerActor OwnerPlayer = base.transform.root.GetComponent<PlayerActor>();
            if (null == OwnerPlayer)
            {
                return;
            }

            // Projectiles go to a separate path that tracks per-projectile hit state; the flag
            // tells it whether to treat the owner as a PvP enemy or a regular enemy.
            if (other.TypeID == COLLIDERTYPE.COLL_ENEMYPROJECTILEWEAPON || other.TypeID == COLLIDERTYPE.COLL_PVPPROJECTILEWEAPON)
            {
                if (other.TypeID == COLLIDERTYPE.COLL_ENEMYPROJECTILEWEAPON)
                    OnTriggerProjectile(other, false);
                if (other.TypeID == COLLIDERTYPE.COLL_PVPPROJECTILEWEAPON)
                    OnTriggerProjectile(other, true);
                return;
            }

            if (other.TypeID == COLLIDERTYPE.COLL_ITEM)
            {
                // Gold is recognised by the name Unity gives a cloned prefab instance; each touch
                // adds one to both the stage count and the user's total. Items with any other name
                // fall through to the final else branch, which returns unless the item's root has
                // an EnemyActor.
                if (string.Compare(other.name, "Item_Gold(Clone)") == 0)
                {
                    InGameData.StageGetGold += 1;
                    DummyDataManager.Instance.GameUser.m_nGold = DummyDataManager.Instance.GameUser.m_nGold + 1;
                    return;
                }
            }

            if (other.TypeID == COLLIDERTYPE.COLL_TRAP)
            {
                // The cast holds because COLL_TRAP was checked; damage and skill info come from
                // the trap's public fields, and the hit point is this collider's position.
                TrapCollider TrapTriggerProp = (TrapCollider)other;
                OwnerPlayer.OnTrapDamaged(TrapTriggerProp.damage, TrapTriggerProp.skillInfo, base.transform.position);
                return;
            }

            if (other.TypeID == COLLIDERTYPE.COLL_PVPWEAPON || other.TypeID == COLLIDERTYPE.COLL_PVPMASIC)
            {
                PVPEnemyActor PvPEnemy = other.transform.root.GetComponent<PVPEnemyActor>();
                if (PvPEnemy == null)
                {
                    return;
                }

                /// 죽은 상태
                if( PvPEnemy.IsDead )
                {
                    return;
                }

                ///연출시 공격불가
                if( PvPEnemy.IsCinematic )
                {
                    return;
                }

                // vDir points from the body toward the attacker's collider and is scaled to that
                // collider's size: sphere or capsule radius, else half the box width on x, else
                // zero. Example: an attacker 3 units away on +x with sphere radius 0.5 gives (0.5,
                // 0, 0), an offset used to place the hit point.
                Vector3 vDir = other.transform.position - base.transform.position;
                vDir.Normalize();

                SphereCollider _sc = null;
                CapsuleCollider _cc = null;
                BoxCollider _bc = null;

                float size = 0f;

                if (null != (_sc = other.GetComponent<SphereCollider>()))
                {
                    size = _sc.radius;
                }
                else if (null != (_cc = other.GetComponent<CapsuleCollider>()))
                {
                    size = _cc.radius;
                }
                else if (null != (_bc = other.GetComponent<BoxCollider>()))
                {
                    size = _bc.extents.x;
                }

                vDir *= size;

                /// 스킬 피격
                if (PvPEnemy.SkillStartTime == 0f)
                {
                    // When both the skill and combo start times are zero, only the current passive
                    // skill is applied, if there is one. It is placed relative to the attacker's
                    // position rather than the body's, and the method then ends.
                    if (PvPEnemy.ComboStartTime == 0f)
                    {
                        if (PvPEnemy.CurPassiveSkillID != -1)
                        {
                            PlayerSkillInfoSData SkillInfo = PvPEnemy.CurPassiveSkillInfoData;
                            OwnerPlayer.OnDamagedSkill(PvPEnemy, SkillInfo, vDir + other.transform.position, 1f);
                        }
                        return;
                    }
                }


                // A skill lands once per skill start: the enemy's SkillStartTime is saved on the
                // player, so a repeat contact with the same start is not greater and is skipped.
                // Example: with 10.0 saved, a skill starting at 12.5 hits and saves 12.5; further
                // touches during that skill are ignored.
                if (PvPEnemy.SkillStartTime == 0f || PvPEnemy.SkillStartTime > OwnerPlayer.HitSkillStartTime)
                {
                    if (PvPEnemy.MineProperty.CurSkillID != -1)
                    {
                        PlayerSkillInfoSData SkillInfo = PvPEnemy.MineProperty.getCurrentSkillInfo(PvPEnemy.MineProperty.CurSkillID, PvPEnemy.MineProperty.curSkillNumber);

                        // A null skill info skips the hit without saving the start time, so a
                        // later contact during the same skill can still hit.
                        if (SkillInfo != null)
                        {
                            OwnerPlayer.OnDamagedSkill(PvPEnemy, SkillInfo, vDir + base.transform.position, 1f);
                            PvPEnemy.OnEnemyHitSkill();                            
                            OwnerPlayer.HitSkillStartTime = PvPEnemy.SkillStartTime;
                        }
                    }
                }

                /// 콤보 피격                
                if (PvPEnemy.ComboStartTime == 0f || PvPEnemy.ComboStartTime > OwnerPlayer.HitComboStartTime)
                {
                    // Combos use the same rule with ComboStartTime and HitComboStartTime, so one
                    // contact can land both a skill hit and a combo hit.
                    if (PvPEnemy.CurComboID != -1)
                    {
                        #region PVP 동일 에너미 캐릭터 피격처리 방지
                        if (GlobalVar.IsPVPGameMode() || GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR)
                        {
                            // In PvP and guild war the player keeps only the last combo ID that
                            // hit it, compared by ID alone. The same combo step twice in a row
                            // returns early, even from another attacker, and skips the start-time
                            // update below.
                            if (OwnerPlayer.curEnemyComboID == PvPEnemy.CurComboID)
                            {
                                return;
                            }
                            else
                            {
                                OwnerPlayer.curEnemyComboID = PvPEnemy.CurComboID;
                            }
                        }
                        #endregion

                        // CurComboID indexes the enemy's combo data list directly.
                        OwnerPlayer.OnDamagedCombo(PvPEnemy, PvPEnemy.ComboInfo.PlayerComboInfoDatas[PvPEnemy.CurComboID], vDir + base.transform.position);
                        OwnerPlayer.HitComboStartTime = PvPEnemy.ComboStartTime;
                    }
                }

            }
            else if (other.TypeID == COLLIDERTYPE.COLL_ENEMYWEAPONSPECIAL)
            {
                EnemyActor enemy = other.transform.root.GetComponent<EnemyActor>();
                // The Model's parent and grandparent must both exist, or the hit is ignored.
                if (null == Model.transform.parent || null == Model.transform.parent.parent)
                    return;

                if (null == enemy || enemy.IsDead)
                {
                    return;
                }

                if (OwnerPlayer.IsDead || OwnerPlayer.IsCinematic)
                {
                    return;
                }

                // This uses the same skill start-time gate as PvP and shares HitSkillStartTime
                // with it; the enemy is notified before the player takes damage.
                if (enemy.SkillStartTime == 0f || enemy.SkillStartTime > OwnerPlayer.HitSkillStartTime)
                {
                    enemy.OnPlayerHit(OwnerPlayer.TotalSet, OwnerPlayer);
                    OwnerPlayer.OnDamaged(enemy, enemy.SkillInfoData, base.transform.position);
                    OwnerPlayer.HitSkillStartTime = enemy.SkillStartTime;
                }


            }
            else
            {
                EnemyActor enemy = other.transform.root.GetComponent<EnemyActor>();
                if (enemy == null)
                {
                    return;
                }

                // Here the last hit time is kept on the enemy rather than the player, so each new
                // SkillStartTime from that enemy registers one hit through this branch, whichever
                // body collider it touches.
                if (enemy.SkillStartTime != enemy.LastEnemySkillTime)
                {
                    enemy.OnPlayerHit(OwnerPlayer.TotalSet, OwnerPlayer);
                    OwnerPlayer.OnDamaged(enemy, enemy.SkillInfoData, base.transform.position);
                    enemy.LastEnemySkillTime = enemy.SkillStartTime;

                    if (OwnerPlayer.bDamageCompletePassive && OwnerPlayer.IsPassive == false)
                    {
                        // C_Param2 is scaled by 0.01, truncated, and compared with a random
                        // integer from 0 to 100 inclusive. Example: 5000 gives 50 and succeeds on
                        // rolls 0 to 50, 51 of 101 outcomes; 150 gives 1.5, truncated to 1.
                        float Prob = OwnerPlayer.MineProperty.passiveSkilldata.C_Param2 * 0.01f;
                        int irand = Random.Range(0, 101);

                        if ((int)Prob >= irand)
                        {
                            bool active = OwnerPlayer.OnActiveSkill(OwnerPlayer.MineProperty.passiveSkilldata);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Leaving contact has no effect on the body.
    /// </summary>
    protected override void OnColliderExit(ColliderBase other)
    {
    }

    /// <summary>
    /// 프로젝티일 충돌을 체크한다.
    /// </summary>
    /// <param name="other">트리거 충돌체 </param>
    /// <param name="_isPvp">PVP 여부</param>
    private void OnTriggerProjectile(ColliderBase other, bool _isPvp)
    {
        // The only caller has already confirmed that this owner exists.
        PlayerActor OwnerPlayer = base.transform.root.GetComponent<PlayerActor>();
        PVPEnemyActor PvPEnemy = null;
        EnemyActor enemy = null;
        bool bPenetrate = false;

        // trVec keeps the projectile's position for the passive-skill hit point; vDir is built
        // like the melee offset, from the projectile collider's size.
        Vector3 trVec = other.transform.position;
        Vector3 vDir = other.transform.position - base.transform.position;
        vDir.Normalize();

        SphereCollider _sc = null;
        CapsuleCollider _cc = null;
        BoxCollider _bc = null;

        float size = 0f;

        if (null != (_sc = other.GetComponent<SphereCollider>()))
        {
            size = _sc.radius;
        }
        else if (null != (_cc = other.GetComponent<CapsuleCollider>()))
        {
            size = _cc.radius;
        }
        else if (null != (_bc = other.GetComponent<BoxCollider>()))
        {
            size = _bc.extents.x;
        }
        vDir *= size;


        ProjectileProperty pp = null;
        float fDamageRate = 1f;

        // The ProjectileProperty sits on the collider's parent object; a parent the
        // ProjectileManager does not report as existing returns before any state changes.
        if (null != other.transform.parent)
        {
            pp = other.transform.parent.gameObject.GetComponent<ProjectileProperty>();

            if (ProjectileManager.Instance.Exists(other.transform.parent.gameObject) == false)
            {
                return;
            }

            if (_isPvp)
                PvPEnemy = pp.Owner as PVPEnemyActor;
            else
                enemy = pp.Owner as EnemyActor;

            // A normal projectile damages once: its first contact sets bHit and later contacts
            // return. A penetrating one counts hits and halves the rate each time: the 1st hit
            // gets 1, the 2nd 0.5, the 3rd 0.25.
            if (pp.Type != ProjectileProperty.ProjectileType.TYPE_PENETRATE)
            {
                if (pp.bHit)
                {
                    return;
                }
                pp.bHit = true;
            }
            else
            {
                bPenetrate = true;
                pp.nHitCount += 1;
                fDamageRate = Mathf.Pow(0.5f, (float)(pp.nHitCount - 1));
            }
        }

        // Without a parent there is no ProjectileProperty and nothing happens.
        if (null == pp)
        {
            return;
        }

        // The delay is RemoveFrame divided by 30, e.g. 15 gives 0.5. This runs before the owner
        // check below, so it happens even when the owner cast fails.
        InGame.Instance.ReservationsRemoveTarget(other, this, OwnerPlayer.gameObject, pp.RemoveFrame / 30f);

        // The owner cast above yields null if the owner is not of the requested type, and the hit
        // ends here.
        if (PvPEnemy == null)
        {
            if (enemy == null)
            {
                return;
            }
        }

        if (_isPvp)
        {
            // The PvP attacker's current passive skill applies on every contact that reaches this
            // point, at full rate, placed from the projectile's position.
            if (PvPEnemy.CurPassiveSkillID != -1)
            {
                PlayerSkillInfoSData SkillInfo = PvPEnemy.CurPassiveSkillInfoData;
                OwnerPlayer.OnDamagedSkill(PvPEnemy, SkillInfo, vDir + trVec, 1f);
            }

            bool bHited = false;
            // Penetrating projectiles are also rate-limited by projectile root name: a contact
            // counts only if more than 0.3 seconds have passed since the last recorded one.
            // Example: a hit at 10.0, a touch at 10.2 is ignored, and a touch at 10.35 hits and
            // records 10.35.
            if (bPenetrate)
            {
                float fPreHitTime = OwnerPlayer.GetHitTime_OfEnemyProjectile(other.transform.root.name);
                if (Time.time - fPreHitTime > 0.3f)
                {
                    bHited = true;
                    OwnerPlayer.RecordHitTime_OfEnemyProjectile(other.transform.root.name);
                }
            }
            else
            {
                bHited = true;
            }
            if (bHited)
            {
                PlayerSkillInfoSData SkillInfo = null;
                // The projectile's own player skill data is used when present, else the attacker's
                // skill info for ID 0; fDamageRate is applied only in this call.
                if (pp.skillData is PlayerSkillInfoSData)
                    SkillInfo = (PlayerSkillInfoSData)pp.skillData;
                else
                    SkillInfo = PvPEnemy.MineProperty.getCurrentSkillInfo(0);

                if (SkillInfo != null)
                {
                    OwnerPlayer.OnDamagedSkill(PvPEnemy, SkillInfo, vDir + base.transform.position, fDamageRate);
                    PvPEnemy.OnEnemyHitSkill();
                }
            }
        }
        else
        {
            bool bHited = false;
            if (bPenetrate)
            {
                float fPreHitTime = OwnerPlayer.GetHitTime_OfEnemyProjectile(other.transform.root.name);
                if (Time.time - fPreHitTime > 0.3f)
                {
                    bHited = true;
                    OwnerPlayer.RecordHitTime_OfEnemyProjectile(other.transform.root.name);
                }
            }
            else
            {
                bHited = true;
            }
            if (bHited)
            {
                // Enemy projectiles carry enemy skill data. This path applies no damage rate and,
                // unlike the melee branch, passes null as the player to OnPlayerHit.
                EnemySkillInfoSData SkillInfo = (EnemySkillInfoSData)pp.skillData;
                enemy.OnPlayerHit(OwnerPlayer.TotalSet, null);

                OwnerPlayer.OnDamaged(enemy, SkillInfo, base.transform.position);
            }
        }
    }
}
