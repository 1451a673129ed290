/*
 * Runs a forest boss enemy on top of the shared boss character, driven by a small AI state machine
 * that Update steps every frame. Start copies the first weapon's range into the attack range,
 * hides the boss bar's flower display, enters the spawn state and starts a coroutine that forces
 * ambush waves while the boss lives. Idle wanders left and right and looks for a target; once one
 * is found, pursue walks toward it horizontally, stops inside attack range and attacks. Attack
 * turns the body and weapon toward the target, then DoFire either fires a pooled projectile or
 * deals melee damage directly. TakeDamage, DeadCheck and EnterDead keep the boss health bar
 * current and hand out the death rewards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Class To Handle Custom AI For Zombies
public class DestructableCharacterBossForest : DesructaleCharacterBoss
{

    // ** Starts A AI Section In Enemy Class
    public AIState curAIState;
    public EnemyType zombieType;
    /// <summary>
    /// Layers that block walking: idle and pursue cast a 1-unit horizontal ray against these and
    /// stand still on a hit.
    /// </summary>
    public LayerMask zBlockLayer;
    public bool hasAIStarted;
    public bool startActive;
    public bool ambush;
    public float rotSpeed = 10f;
    /// <summary>
    /// Picks the alternate angle formulas in WeaponTrack, and turns right-facing projectiles a
    /// further 180 degrees about z in DoFire.
    /// </summary>
    public bool reverseRot;
    public float ambushDelay = 10f;
    public AmbushInfo ambushInfo;

    /// <summary>
    /// Seconds left in the current idle walk; at 0 the idle logic counts down wanderDelay instead.
    /// </summary>
    float wanderTimer;
    /// <summary>
    /// Walk direction for idle wandering: 0 walks left, any other value walks right.
    /// </summary>
    int wanderDirection;
    /// <summary>
    /// Idle pause in seconds. Starting at 1 with wanderTimer at 0 means the first idle second is a
    /// pause before the first walk.
    /// </summary>
    float wanderDelay = 1f;

    public enum EnemyType
    {
        common,
        hulking,
        cleaver,
        condor,
        darter
    }
    // ** Handles AI State
    public enum AIState
    {
        idle,
        patrol,
        pursue,
        passive
    }

    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
        // Range is taken from weapons[0] whatever currentWeapon is, so at least one weapon must be
        // assigned; InAttackRange adds a 0.75 margin to it.
        myStats.attackRange = weapons[0].myStats.range;
        UIBossHealth.instance.HideFlowers();
        ChangeState(DestructableCharacter.State.spawn);
        // Waves keep arriving every ambushDelay seconds until the boss dies; a boss that died
        // during the wait calls no more.
        StartCoroutine(AmbushDeploy());
    }

    public IEnumerator AmbushDeploy()
    {
        while (!isDead)
        {
            yield return new WaitForSeconds(ambushDelay);
            if (!isDead)
                AmbushManager.instance.ForceAmbush(ambushInfo);
        }
    }

    //Methods
    public override void TakeDamage(float amount, bool criticalHit, bool ignorehealthpacks = false)
    {
        // A dead boss takes no damage and no longer updates the bar or shows numbers.
        if (isDead)
            return;

        base.TakeDamage(amount, criticalHit, ignorehealthpacks);
        // The bar gets health as a fraction, e.g. 250 of 1000 gives 0.25; the label floors both
        // values, so 249.6 shows as "249/1000".
        UIBossHealth.instance.healthBar.value = (myStats.health / myStats.maxHealth);
        UIBossHealth.instance.SetAmount(Mathf.FloorToInt(myStats.health).ToString() + "/" + Mathf.FloorToInt(myStats.maxHealth).ToString());

        if (criticalHit)
        {
            UICombatText.instance.ShowText(UICombatText.PopUpTypes.critDamage, this.transform.position + (Vector3.up * 2), UICombatText.instance.SetNumber(amount));
        }
        else
        {
            UICombatText.instance.ShowText(UICombatText.PopUpTypes.damage, this.transform.position + (Vector3.up * 2), UICombatText.instance.SetNumber(amount));
        }
    }

    /// <summary>
    /// Each of numberToDrop rounds spawns 3 or 4 pickups, since the integer Random.Range excludes
    /// 5. Each pickup's amount is the gold split over that round's count and rounded up, e.g. gold
    /// 10 over 3 pickups gives 4 each, 12 in all. Each pickup gets an upward impulse of 5 with a
    /// sideways push from -3 to 2.
    /// </summary>
    public override void DropItem()
    {
        if (itemToDrop.Count > 0)
        {
            for (int i = 0; i < numberToDrop; i++)
            {
                int rand = Random.Range(3, 5);
                for (int j = 0; j < rand; j++)
                {
                    GameObject coin = ObjectPool.instance.GetAnObject(itemToDrop[Random.Range(0, itemToDrop.Count)], 10, transform.position);
                    coin.SetActive(true);
                    coin.GetComponent<PickUp>().StartUp(this.transform.position);
                    coin.GetComponent<PickUp>().amount = Mathf.CeilToInt((float)myStats.gold / rand);
                    coin.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-3, 3), 5), ForceMode2D.Impulse);
                }
            }
        }
    }

    /// <summary>
    /// The base check decides isDead; once it is set, colliders are switched off and the boss bar
    /// is hidden.
    /// </summary>
    public override void DeadCheck(bool ignorehealthpacks = false)
    {
        base.DeadCheck(ignorehealthpacks);
        if (isDead)
        {
            DoDeathItems();
            if (myCollider)
                myCollider.enabled = false;
            if (myPolyCollider)
                myPolyCollider.enabled = false;
            if (myBoxCollider)
                myBoxCollider.enabled = false;
            UIBossHealth.instance.obj.SetActive(false);
        }
    }

    protected override void EnterDead()
    {
        base.EnterDead();
        // Gravity off and all constraints frozen, so the corpse stays where it died.
        rigidBody.gravityScale = 0;
        rigidBody.constraints = RigidbodyConstraints2D.FreezeAll;
        XPManager.instance.AddXPItem(myStats.xp, myStats.difficulty, this.transform.position + (Vector3.up));
        TokenManager.instance.DropToken(this.transform.position + (Vector3.up));
        // Each boss death counts as one kill on the leaderboard.
        LeaderboardManager.instance.AddScore(LeaderBoardInfo.LeaderboardType.kills, 1);
    }

    public virtual void SetUpHealthBar()
    {
        myStats.difficulty = PlayerInfo.instance.GetDifficulty(myStats.level);
        myHealthbar = UIHealthBarManager.instance.GetHealthBar(this);
    }

    /// <summary>
    /// An existing target is kept; only a missing one is replaced by the closest. Idle calls this
    /// every frame, so idle ends the first frame a target exists. ChangeAIState ignores a repeat
    /// pursue request.
    /// </summary>
    public virtual void GetTarget()
    {
        if (myTarget == null)
        {
            myTarget = myTargetManager.GetClosestTarget();
        }


        if (myTarget != null)
        {
            ChangeAIState(AIState.pursue);
        }

    }
    /// <summary>
    /// Uses full 3D distance, so height difference counts. With attackRange 2 the target must be
    /// within 2.75. myTarget must be set.
    /// </summary>
    public virtual bool InAttackRange()
    {
        if (Vector3.Distance(myTarget.transform.position, this.transform.position) <= myStats.attackRange + .75f)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public override void Attack()
    {
        // Facing is updated first, so the boss turns toward the target even while frozen or unable
        // to melee.
        LookInDirection();
        if (freeze)
        {
            return;
        }

        if (!canMelee)
            return;

        if (myTarget && weapon)
        {
            if (myTarget.targetPoint)
            {
                WeaponTrack(myTarget.targetPoint.position);
            }
            else
            {
                WeaponTrack(myTarget.transform.position);
            }
        }

        // canAttack is cleared by DoFire at once, so repeated calls during the windup start no
        // second shot.
        if (canAttack)
        {
            StartCoroutine(DoFire());
        }
    }

    /// <summary>
    /// After a 0.3 s windup the attack lands and AttackDelay is started. The weapon type and
    /// currentWeapon are read after the wait. Both ranged branches spawn and set up a pooled
    /// projectile the same way and differ only in how they turn it.
    /// </summary>
    protected virtual IEnumerator DoFire()
    {
        canAttack = false;
        myAnim.SetTrigger("Attack");

        yield return new WaitForSeconds(.3f);
        StartCoroutine(AttackDelay());
        soundManager.PlayUnitSound(UnitSoundManager.UnitSoundType.weapon);
        if (weapons[currentWeapon].type == Weapon.WeaponType.ranged)
        {
            if (!lookingLeft)
            {
                // Guards against weaponEffects having fewer entries than weapons.
                if (weaponEffects.Count > currentWeapon)
                {
                    weaponEffects[currentWeapon].SetTrigger("Fire");
                }

                if (smokeEffect)
                {
                    smokeEffect.Play();
                }
                GameObject proj = ObjectPool.instance.GetAnObject(weapons[currentWeapon].projectile, 3, firepoint.position, firepoint.rotation);
                proj.SetActive(true);
                Projectile p = proj.GetComponent<Projectile>();
                // Weapon stats are copied onto the projectile before Fired is called.
                p.myStats.damage = weapons[currentWeapon].myStats.damage;
                p.myStats.speed = weapons[currentWeapon].myStats.projectileSpeed;
                p.myStats.range = weapons[currentWeapon].myStats.range;
                Vector3 rot = proj.transform.rotation.eulerAngles;
                // Facing right, the projectile is mirrored by setting its y angle to -180 rather
                // than turned about z.
                rot.y = -180;
                if (reverseRot)
                {
                    rot.z -= 180;
                }
                proj.transform.rotation = Quaternion.Euler(rot);

                p.Fired();
            }
            else
            {
                if (weaponEffects.Count > currentWeapon)
                {
                    weaponEffects[currentWeapon].SetTrigger("Fire");
                }

                if (smokeEffect)
                {
                    smokeEffect.Play();
                }
                GameObject proj = ObjectPool.instance.GetAnObject(weapons[currentWeapon].projectile, 3, firepoint.position, firepoint.rotation);
                proj.SetActive(true);
                Projectile p = proj.GetComponent<Projectile>();
                p.myStats.damage = weapons[currentWeapon].myStats.damage;
                p.myStats.speed = weapons[currentWeapon].myStats.projectileSpeed;
                p.myStats.range = weapons[currentWeapon].myStats.range;
                // Facing left, the projectile is turned half a circle about z instead.
                proj.transform.Rotate(0, 0f, 180f);

                p.Fired();
            }
            weapons[currentWeapon].currentAmmoCount--;
        }
        else if (myTarget)
        {
            // Non-ranged attacks skip projectiles and apply the boss's own damage stat to the
            // target at once.
            myTarget.TakeDamage(myStats.damage);
        }

    }

    // ** Change AI States
    public virtual void ChangeAIState(AIState newState)
    {
        // **Check If We Are In Same State
        if (curAIState != newState)
        {
            // ** Change States
            // Set before the enter step, so a state change made by the enter code is kept.
            curAIState = newState;
            EnterAIState(newState);
        }
    }

    // ** Start AI State
    public virtual void EnterAIState(AIState newState)
    {
        // Only idle has an enter action. Entering idle calls GetTarget, which can switch straight
        // to pursue within the same call.
        switch (newState)
        {
            case AIState.idle:
                EnterAIIdle();
                break;
            case AIState.passive:
                break;
            case AIState.patrol:
                break;
            case AIState.pursue:
                break;
        }
    }

    protected override void Update()
    {
        // Pausing or freezing skips base.Update as well as the AI.
        if (GameManager.instance.paused)
        {
            return;
        }
        if (freeze)
        {
            return;
        }

        base.Update();

        // Death is checked after base.Update, so the base still runs on the frame the boss dies.
        if (isDead)
        {
            return;
        }

        if (freeze)
        {
            return;
        }
        switch (curAIState)
        {
            case AIState.idle:
                // ** Do Idle Method
                DoAIIdle();
                break;
            case AIState.passive:
                // ** Do Passive Method
                DoAIPassive();
                break;
            case AIState.patrol:
                // ** Do Patrol Method
                DoAIPatrol();
                break;
            case AIState.pursue:
                // ** Do Pursue Method
                DoAIPursue();
                break;
        }

    }

    // ** AI State Methods
    public virtual void EnterAIIdle()
    {
        GetTarget();
    }

    public virtual void EnterAIPassive()
    {

    }
    public virtual void EnterAIPursue()
    {

    }

    public virtual void EnterAIPatrol()
    {

    }

    public virtual void DoAIIdle()
    {
        rigidBody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
        // Idle wanders: it walks for wanderTimer seconds, then waits for wanderDelay seconds, then
        // picks a new walk.
        if (wanderTimer > 0)
        {
            wanderTimer -= Time.deltaTime;
            Vector2 dir = Vector2.zero;
            // wanderDirection comes from Random.Range(0, 2), so it is 0 or 1.
            if (wanderDirection == 0)
            {
                dir = Vector2.left;
            }
            else
            {
                dir = Vector2.right;
            }

            // The ray starts half a unit above the pivot and reaches 1 unit along the walk. A hit
            // stops the walk, but the walk timer still counts down.
            RaycastHit2D hit2 = Physics2D.Raycast(new Vector2(this.transform.position.x,
                                                              this.transform.position.y) + new Vector2(0, 0.5f),
                                                                dir, 1f, zBlockLayer);

            if (!hit2)
            {
                Move(dir);
            }
            else
            {
                Move(Vector2.zero);
                rigidBody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
            }


            if (wanderTimer <= 0)
            {
                // Integer Random.Range excludes the top, so the pause is 2 to 5 whole seconds.
                wanderDelay = Random.Range(2, 6);
            }
        }
        else if (wanderDelay > 0)
        {
            wanderDelay -= Time.deltaTime;
            Move(Vector2.zero);
            rigidBody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
            if (wanderDelay <= 0)
            {
                // Random.Range(2, 3) with integers gives 2, so each walk lasts 2 seconds.
                wanderTimer = Random.Range(2, 3);
                wanderDirection = Random.Range(0, 2);
            }
        }


        GetTarget();
    }
    public virtual void DoAIPassive()
    {
    }

    /// <summary>
    /// Re-aims the weapon every frame after Update, so it keeps pointing at the target between
    /// attacks.
    /// </summary>
    public virtual void LateUpdate()
    {
        if (myTarget && weapon)
        {
            if (myTarget.targetPoint)
            {
                WeaponTrack(myTarget.targetPoint.position);
            }
            else
            {
                WeaponTrack(myTarget.transform.position);
            }
        }
    }


    /// <summary>
    /// Checked in order: lost sight drops the target and returns to idle, whose enter step may pick
    /// a new target at once. Inside attack range it stops and attacks a living target, and ranged
    /// weapons check sight again. More than 1 unit away horizontally it walks toward the target
    /// unless blocked. Otherwise, e.g. with the target straight above, it stands still.
    /// </summary>
    public virtual void DoAIPursue()
    {
        if (!myTargetManager.CanSee(myTarget.transform))
        {
            myTarget = null;
            ChangeAIState(AIState.idle);
            ChangeState(DestructableCharacter.State.idle);
        }
        else if (InAttackRange())
        {

            ChangeState(DestructableCharacter.State.idle);
            rigidBody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
            Stop();
            if (!myTarget.isDead)
            {
                if (weapons[currentWeapon].type == Weapon.WeaponType.ranged)
                {
                    if (myTargetManager.CanSee(myTarget.transform))
                    {
                        Attack();
                    }
                }
                else
                {
                    Attack();
                }
            }
        }
        else if (Mathf.Abs(transform.position.x - myTarget.transform.position.x) > 1)
        {

            if (myTarget.transform.position.x < transform.position.x)
            {
                RaycastHit2D hit = Physics2D.Raycast(new Vector2(this.transform.position.x,
                                                                this.transform.position.y) + new Vector2(0, 0.5f)
                                                                   , new Vector2(-1, 0), 1f, zBlockLayer);

                if (!hit)
                {
                    Move(new Vector2(-1, 0));
                }
                else
                {
                    Move(Vector2.zero);
                    rigidBody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
                }
            }
            else
            {

                RaycastHit2D hit2 = Physics2D.Raycast(new Vector2(this.transform.position.x,
                                                                this.transform.position.y) + new Vector2(0, 0.5f)
                                                                  , new Vector2(1, 0), 1f, zBlockLayer);

                if (!hit2)
                {
                    Move(new Vector2(1, 0));
                }
                else
                {
                    Move(Vector2.zero);
                    rigidBody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
                }

            }

        }
        else
        {
            Move(Vector2.zero);
            rigidBody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
        }
    }

    public virtual void DoAIPatrol()
    {
    }

    // ** Public Methods
    protected void WeaponTrack(Vector3 lookPos)
    {
        if (!reverseRot)
        {
            Vector3 targ = (lookPos - weapon.position).normalized;
            if (!lookingLeft)
            {
                targ.x = -targ.x;
                float ang = Mathf.Atan2(targ.y, targ.x) * Mathf.Rad2Deg;
                Quaternion _rot = new Quaternion();
                _rot.eulerAngles = new Vector3(180, 0, ang - 180);
                weapon.rotation = _rot;

            }
            else
            {

                float ang = Mathf.Atan2(targ.y, targ.x) * Mathf.Rad2Deg;
                Quaternion _rot = new Quaternion();
                _rot.eulerAngles = new Vector3(0, 0, ang - 180);
                weapon.rotation = _rot;
            }
        }
        else
        {
            if (!lookingLeft)
            {
                Vector3 targ = (lookPos - weapon.position).normalized;
                targ.x = -targ.x;
                float ang = Mathf.Atan2(targ.y, targ.x) * Mathf.Rad2Deg;
                Quaternion _rot = new Quaternion();
                _rot.eulerAngles = new Vector3(0, 0, ang - 180);
                weapon.rotation = _rot;

            }
            else
            {

                Vector3 targ = (lookPos - weapon.position).normalized;
                float ang = Mathf.Atan2(targ.y, targ.x) * Mathf.Rad2Deg;
                Quaternion _rot = new Quaternion();
                _rot.eulerAngles = new Vector3(0, 0, ang + 180);
                weapon.rotation = _rot;
            }
        }
    }

    /// <summary>
    /// Body x scale 1 means looking left and -1 looking right. With no target, or a target at the
    /// same x, facing is left unchanged.
    /// </summary>
    protected void LookInDirection()
    {
        Vector2 dir = new Vector2(0, 0);
        if (myTarget)
        {
            if (myTarget.targetPoint)
            {
                dir = myTarget.targetPoint.position - transform.position;
            }
            else
            {
                dir = myTarget.transform.position - transform.position;
            }
        }

        if (dir.x < 0)
        {
            Vector3 theScale = body.localScale;
            theScale.x = 1;
            body.localScale = theScale;
            lookingLeft = true;
        }
        else if (dir.x > 0)
        {
            Vector3 theScale = body.localScale;
            theScale.x = -1;
            body.localScale = theScale;
            lookingLeft = false;
        }
    }
}
