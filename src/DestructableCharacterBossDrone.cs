/*
 * Runs a drone boss fight in phases, each described by a DronePosition with hover points, shot
 * settings and a health fraction. While hovering, the drone fires and eases toward random points
 * of the current phase. When damage pushes its health fraction below that phase's healthAmt, it
 * retreats: it advances curPosition, flies to the next phase's start position, then idles for
 * idleDelay seconds before hovering again. Its own Update replaces the base state machine and aims
 * the weapon at the player every frame, and TakeDamage keeps the boss health bar and combat text
 * in step with each hit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings for one phase: healthAmt is a fraction of max health, fireRate is the number of seconds
/// between volleys, and fireType is "burst", "spread" or anything else for straight shots.
/// </summary>
[System.Serializable]
public class DronePosition
{
    public Animator pipeDrop;
    public Transform startPosition;
    public List<Transform> positions;

    public float speed;

    public float healthAmt = 0.7f;
    public float fireRate = 2f;
    public float damage = 100;
    public string fireType = "none";
    public int projectileCount = 1;
}

public class DestructableCharacterBossDrone : DesructaleCharacterBoss
{
    /// <summary>
    /// Death is terminal, since ChangeBossState ignores every change once it is set.
    /// </summary>
    public enum DroneBossState { Idle, Hover, Retreate, Death }

    public int curPosition = 0;
    public DroneBossState currentBossState;

    public List<DronePosition> positions = new List<DronePosition>();

    public float hoverSpeed = 1f;
    public float idleDelay = 15.0f;
    float idleTimer;

    Vector3 hoverPos;
    Vector3 startPos;

    float moveTime, moveTotalTime;

    public ParticleSystem partFire;
    public ParticleSystem partExplo;

    public GameObject myProjectile;

    public bool reverseRot = false;

    /// <summary>
    /// Hover is forced even if currentBossState already holds it, so SetMovePos picks a first
    /// point; the player controller becomes the target.
    /// </summary>
    public override void Start()
    {
        base.Start();
        ChangeBossState(DroneBossState.Hover, true);

        myTarget = UIManager.instance.playerController;
    }

    /// <summary>
    /// The base Update is not called, so the base pause check and state handlers do not run;
    /// DoBossState returns while freeze is set.
    /// </summary>
    protected override void Update()
    {
        DoBossState();
        WeaponTrack(myTarget.transform.position);
    }

    /// <summary>
    /// force re-enters the current state and reruns its enter logic.
    /// </summary>
    public void ChangeBossState(DroneBossState newState, bool force = false)
    {
        if (currentBossState == DroneBossState.Death)
            return;

        if (currentBossState != newState || force)
        {
            currentBossState = newState;
            EnterBossState();
        }
    }

    public void EnterBossState()
    {
        switch (currentBossState)
        {
            case DroneBossState.Idle:
                idleTimer = idleDelay;
                break;
            case DroneBossState.Hover:
                SetMovePos();
                break;
            case DroneBossState.Retreate:
                // A retreat enables the finished phase's pipeDrop animator, then moves on to the
                // next phase and targets its startPosition.
                positions[curPosition].pipeDrop.enabled = true;
                curPosition++;

                hoverPos = positions[curPosition].startPosition.position;
                startPos = transform.position;
                moveTime = 0;
                moveTotalTime = Vector3.Distance(startPos, hoverPos) / hoverSpeed;
                break;
            case DroneBossState.Death:
                break;
            default:
                break;
        }
    }

    public void DoBossState()
    {
        if (freeze) return;

        switch (currentBossState)
        {
            case DroneBossState.Idle:
                DoIdle();
                break;
            case DroneBossState.Hover:
                DoHover();
                break;
            case DroneBossState.Retreate:
                DoRetreate();
                break;
            case DroneBossState.Death:
                break;
            default:
                break;
        }
    }


    public void DoIdle()
    {
        idleTimer -= Time.deltaTime;

        if (idleTimer <= 0.0f)
            ChangeBossState(DroneBossState.Hover);
    }

    public void DoHover()
    {
        Attack();

        // A Lerp with t = hoverSpeed × deltaTime covers a fixed fraction of the remaining distance
        // each frame, easing in; at hoverSpeed 1 and 60 frames a second that is about 1/60. Within
        // 1 unit a new random point is chosen, so the drone keeps moving.
        transform.position = Vector3.Lerp(transform.position, hoverPos, hoverSpeed * Time.deltaTime);
        if (Vector3.Distance(transform.position, hoverPos) < 1.0f)
            SetMovePos();
    }

    public void DoRetreate()
    {
        // A retreat covers twice that fraction per frame and ends in Idle once within 1 unit of
        // the start position.
        transform.position = Vector3.Lerp(transform.position, hoverPos, hoverSpeed * Time.deltaTime * 2);
        if (Vector3.Distance(transform.position, hoverPos) < 1.0f)
            ChangeBossState(DroneBossState.Idle);
    }

    private void SetMovePos()
    {
        // Random.Range with integers excludes the upper bound, so any point in the list can be
        // chosen, including the current one.
        hoverPos = positions[curPosition].positions[UnityEngine.Random.Range(0, positions[curPosition].positions.Count)].position;
        startPos = transform.position;
        moveTime = 0;
        moveTotalTime = Vector3.Distance(startPos, hoverPos) / hoverSpeed;
    }

    public override void TakeDamage(float amount, bool criticalHit, bool ignorehealthpacks = false)
    {
        if (isDead)
            return;

        myStats.health -= amount;
   
        DeadCheck(ignorehealthpacks);

        EffectManager.instance.PlayParticle(EffectManager.EffectType.Swamp, transform.position + Vector3.up);

        // The bar shows health as a fraction and the label as whole numbers: 690.6 of 1000 shows
        // 0.6906 and "690/1000".
        UIBossHealth.instance.healthBar.value = myStats.health / myStats.maxHealth;
        UIBossHealth.instance.SetAmount(Mathf.FloorToInt(myStats.health) + "/" + Mathf.FloorToInt(myStats.maxHealth));

        soundManager.PlayUnitSound(UnitSoundManager.UnitSoundType.impact);
        if (criticalHit)
            UICombatText.instance.ShowText(UICombatText.PopUpTypes.critDamage, transform.position + Vector3.up * 2, UICombatText.instance.SetNumber(amount));
        else
            UICombatText.instance.ShowText(UICombatText.PopUpTypes.damage, transform.position + Vector3.up * 2, UICombatText.instance.SetNumber(amount));

        if (!isDead)
        {
            // A phase ends when the health fraction falls below its healthAmt: with 0.7 and 1000
            // max health, dropping to 699 starts the retreat.
            if (myStats.health / myStats.maxHealth < positions[curPosition].healthAmt)
            {
                ChangeBossState(DroneBossState.Retreate);
            }
        }
        else
        {
            // On the killing blow the current phase's pipeDrop is enabled as at a retreat, and the
            // death animation plays along with the fire and explosion particles.
            positions[curPosition].pipeDrop.enabled = true;
            myAnim.SetTrigger("Death");
            partFire.Play();
            partExplo.Play();
        }
    }

    /// <summary>
    /// Once dead, the drone drops its items, disables each of its colliders that is set so it stops
    /// colliding, and hides the boss health UI.
    /// </summary>
    public override void DeadCheck(bool ignorehealthpacks = false)
    {
        base.DeadCheck(ignorehealthpacks);
        if (isDead)
        {
            DoDeathItems();

            if (myCollider) myCollider.enabled = false;
            if (myPolyCollider) myPolyCollider.enabled = false;
            if (myBoxCollider) myBoxCollider.enabled = false;
            UIBossHealth.instance.obj.SetActive(false);
        }
    }

    /// <summary>
    /// The wait uses the current phase's fireRate instead of a weapon's fire interval.
    /// </summary>
    public override IEnumerator AttackDelay()
    {
        runningCo = true;
        canAttack = false;

        yield return new WaitForSeconds(positions[curPosition].fireRate);

        runningCo = false;
        canAttack = true;
    }

    /// <summary>
    /// Aims the weapon at lookPos using the direction's angle offset by 180 degrees.
    /// Quaternion.Lerp clamps t to 1, so with deltaTime × 100 the weapon snaps straight to the
    /// target angle at 100 frames a second or fewer.
    /// </summary>
    protected void WeaponTrack(Vector3 lookPos)
    {
        lookingLeft = true;

        ///	ROTATE TOWARDS POINT	///
        Vector3 relativePos = (lookPos - weapon.position).normalized;

        if (!lookingLeft) relativePos.x = -relativePos.x;

        float ang = (Mathf.Atan2(relativePos.y, relativePos.x) * Mathf.Rad2Deg);


        Quaternion targetRot = new Quaternion();
        targetRot.eulerAngles = new Vector3(0, 0, ang - 180);
        weapon.rotation = Quaternion.Lerp(weapon.rotation, targetRot, Time.deltaTime * 100.0f);
    }

    /// <summary>
    /// Fires one volley per fireRate: projectileCount pooled projectiles with the phase's damage
    /// and speed, a fixed range of 25, no blockade damage and no pass-through, each turned 180
    /// degrees after spawning.
    /// </summary>
    public override void Attack()
    {
        if (freeze || isDead)
            return;

        float projectilespread = 12f;
        Vector3 firePointPosition = firepoint.position;
        Quaternion firePointRot = firepoint.rotation;

        if (canAttack)
        {

            StartCoroutine(AttackDelay());

            ////RANGE ATTACK
            weaponEffects[currentWeapon].SetTrigger("Fire");

            for (int i = 0; i < positions[curPosition].projectileCount; i++)
            {
                if (positions[curPosition].fireType == "burst")
                {
                    // Burst stacks shots upward from 0.2 below the fire point in 0.2 steps, so
                    // three shots sit at -0.2, 0 and +0.2.
                    firePointPosition = (firepoint.position + new Vector3(0f, -0.2f, 0f) + new Vector3(0, 0.2f * i, 0));
                }
                if (positions[curPosition].fireType == "spread")
                {
                    // Spread fans out symmetrically. For example, 3 shots at a 12 degree step give
                    // offsets of -12, 0 and +12.
                    firePointRot = Quaternion.Euler(firepoint.rotation.eulerAngles + new Vector3(0, 0, -(projectilespread * ((positions[curPosition].projectileCount - 1) * 0.5f))) + new Vector3(0, 0, (projectilespread * i)));
                }

                GameObject proj = ObjectPool.instance.GetAnObject(myProjectile, 3, firePointPosition, firePointRot);
                proj.SetActive(true);
                Projectile proj2 = proj.GetComponent<Projectile>();
                proj2.team = team;
                proj2.myStats.damage = positions[curPosition].damage;
                proj2.myStats.blockadeDamage = 0;
                proj2.myStats.speed = positions[curPosition].speed;
                proj2.myStats.range = 25;
                proj2.passThrough = 0;

                Vector3 rot = proj.transform.rotation.eulerAngles;
                rot.z += 180;
                proj.transform.rotation = Quaternion.Euler(rot);

                proj2.Fired();
            }
        }

    }
}
