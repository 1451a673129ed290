/*
 * Drives a physics-based 2D character: horizontal movement on a Rigidbody2D, single and double
 * jumps, landing detection, ranged, melee and grenade attacks, and a small state machine that
 * picks animations. Callers drive it through Move, Jump, Attack and the other action methods, and
 * every one of them returns early while freeze is set. The GameManager OnStop and OnStart events
 * set and clear freeze, and they also park and restore the body's velocity. Jump and DoubleJump
 * count up jumpNumer, and Landed, reached from FixedUpdate or from a ground collision, resets it
 * to zero. ChangeState runs an Enter handler once per transition, and Update calls the per-frame
 * Do handler for the current state unless the game is paused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestructableCharacter : Destructable
{
    /// <summary>
    /// Only idle, running, dead and spawn have Enter and per-frame handlers; jump and fall reach
    /// the default cases and do nothing.
    /// </summary>
    public enum State { idle = 0, running, dead, jump, fall, spawn }

    public State curState;

    public Rigidbody2D rigidBody;

    /// <summary>
    /// currentWeapon indexes this list, and SwitchWeapon wraps it back to 0 past the end.
    /// </summary>
    public List<Weapon> weapons = new List<Weapon>();

    public List<Animator> weaponEffects = new List<Animator>();

    public List<WeaponFirePoint> firePoints = new List<WeaponFirePoint>();
    public CircleCollider2D myCollider;
    public PolygonCollider2D myPolyCollider;
    public BoxCollider2D myBoxCollider;
    public Transform body;
    public bool lookingLeft;
    public Transform weapon;
    public Animator myAnim;

    /// <summary>
    /// Counts jumps since the last landing: 0 allows Jump, 1 allows DoubleJump, and 2 allows
    /// neither until Landed resets it.
    /// </summary>
    public int jumpNumer;
    /// <summary>
    /// Set by both jumps and cleared by Landed; while it is set, any drop in Y reopens the landing
    /// check in FixedUpdate, and MeleeAttack uses it to choose the vertical slice.
    /// </summary>
    public bool falling;
    public TargetManager myTargetManager;

    public int currentWeapon;

    public ParticleSystem smokeEffect;

    public WeaponInfo myGrenade;
    public GameObject grenade;
    public SpriteRenderer weaponRenderer;
    public SpriteRenderer knifeRenderer;

    /// <summary>
    /// canAttack is cleared for the weapon's fire interval by AttackDelay; canMelee is cleared for
    /// the whole DoingMelee swing and also holds back Move and Attack meanwhile.
    /// </summary>
    public bool canAttack = true;
    public bool canMelee = true;
    public Transform firepoint;

    public float spawnTimer;
    public bool finishedSpawning;

    public Destructable myTarget;

    public int grenadeCount;

    public bool freeze;
    /// <summary>
    /// Multiplies myStats.speed in Move, so 1 keeps the stat speed unchanged.
    /// </summary>
    public float speedOffset = 1.0f;
    /// <summary>
    /// Seconds a dead character stays before DoDead destroys it.
    /// </summary>
    public float deadDestroyTimer = 2.0f;

    public Weapon meleeWeapon;

    public LayerMask groundLayer;

    public bool spawnSound;

    public UIHealthBar myHealthbar;
    public Transform hbarPos;

    /// <summary>
    /// Turns on slope compensation in Move.
    /// </summary>
    public bool raycast;
    /// <summary>
    /// Velocity saved by OnStop and written back by OnStart.
    /// </summary>
    public Vector2 pauseVelocity;

    /// <summary>
    /// False while the landing check in FixedUpdate still has to run; Landed sets it.
    /// </summary>
    public bool doneLanding;
    /// <summary>
    /// Y position at the previous FixedUpdate, used both to detect descent and to spot a body that
    /// has stopped moving vertically.
    /// </summary>
    public float lastYPos;
    /// <summary>
    /// True while AttackDelay is waiting.
    /// </summary>
    public bool runningCo;

    /// <summary>
    /// Links the target manager back to this character so it can query targets; the spawn sound
    /// plays once here, and only when spawnSound is set.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        myTargetManager.myDest = this;

        if (myAnim)
        {
            myAnim.logWarnings = false;
        }

        if (spawnSound) soundManager.PlayUnitSound(UnitSoundManager.UnitSoundType.spawn);
    }

    /// <summary>
    /// Subscribing here and removing the same handlers in OnDisable keeps a disabled character from
    /// reacting to stop and start events; DeadCheck also removes them, and removing a handler that
    /// is not subscribed has no effect in C#.
    /// </summary>
    public virtual void OnEnable()
    {
        GameManager.OnStop += OnStop;
        GameManager.OnStart += OnStart;
    }

    public virtual void OnDisable()
    {
        GameManager.OnStop -= OnStop;
        GameManager.OnStart -= OnStart;
    }

    /// <summary>
    /// Undoes OnStop: the body is made dynamic again before its saved velocity is written back, so
    /// the character resumes moving as it was when stopped.
    /// </summary>
    public virtual void OnStart()
    {
        freeze = false;

        if (rigidBody)
        {
            rigidBody.isKinematic = false;
            rigidBody.velocity = pauseVelocity;
        }

        if (myAnim) myAnim.enabled = true;
    }

    /// <summary>
    /// The velocity is copied before it is zeroed, otherwise OnStart would restore zero; the
    /// kinematic body is then left unmoved by gravity and collisions until OnStart.
    /// </summary>
    public virtual void OnStop()
    {
        freeze = true;
        if (rigidBody)
        {
            pauseVelocity = rigidBody.velocity;
            rigidBody.velocity = Vector2.zero;
            rigidBody.isKinematic = true;
        }

        if (myAnim) myAnim.enabled = false;
    }

    /// <summary>
    /// Zeroes only horizontal velocity, so a character in the air keeps falling.
    /// </summary>
    public virtual void Stop()
    {
        if (rigidBody)
        {
            Vector2 velocity = rigidBody.velocity;
            velocity.x = 0;
            rigidBody.velocity = velocity;
        }
    }

    /// <summary>
    /// Damage to a dead character is ignored. Health is lowered before DeadCheck so a killing blow
    /// takes effect at once, and the blood effect still plays on that blow, one unit above the
    /// pivot.
    /// </summary>
    public override void TakeDamage(float amount, bool criticalHit, bool ignorehealthpacks = false)
    {
        if (isDead)
            return;

        myStats.health -= amount;

        DeadCheck(ignorehealthpacks);

        EffectManager.instance.PlayParticle(EffectManager.EffectType.Blood, transform.position + Vector3.up);
    }

    /// <summary>
    /// Inputs with a magnitude of 0.1 or less count as no input and take the idle branch; a dead or
    /// frozen character is held still.
    /// </summary>
    public virtual void Move(Vector2 direction)
    {
        if (isDead || freeze)
        {
            rigidBody.velocity = Vector3.zero;
            return;
        }

        if (direction.magnitude > 0.1f && !freeze)
        {
            // Releases the Y freeze set while idle, so the body can follow the ground while
            // running.
            rigidBody.constraints = RigidbodyConstraints2D.FreezeRotation;

            // ChangeState ignores repeated calls with the same state, so running's enter logic
            // does not rerun every frame.
            ChangeState(State.running);
            if (myAnim) myAnim.SetInteger("State", 1);

            if (freeze)
            {
                return;
            }

            // During a melee swing the state and animation switch to running, but the velocity is
            // left as it is.
            if (!canMelee)
            {
                return;
            }

            Vector2 vel = rigidBody.velocity;
            vel.x = direction.x * myStats.speed * speedOffset;

            // Slope compensation: ang is the ground normal's angle from vertical in degrees, and
            // speed is scaled by 1 + ang × fixedDeltaTime. A 30 degree slope with a 0.02 second
            // fixed step gives a factor of 1.6; flat ground gives 0 and leaves the speed
            // unchanged.
            if (raycast)
            {
                float ang = 0;
                RaycastHit2D hit = Physics2D.Raycast(transform.position, -Vector2.up, 3.0f, groundLayer);
                if (hit) ang = Mathf.Abs(Mathf.Atan2(hit.normal.x, hit.normal.y) * Mathf.Rad2Deg);

                vel.x = (vel.x * (1.0f + ang * Time.fixedDeltaTime));
            }

            // Vertical velocity is kept so running does not cancel gravity or a jump.
            vel.y = rigidBody.velocity.y;
            rigidBody.velocity = vel;

            // Moving input cannot carry the character left of x = -9; the clamp runs only in this
            // branch.
            if (transform.position.x <= -9f)
            {
                Vector3 temp = transform.position;
                temp.x = -9;
                transform.position = temp;
            }

            // A local X scale of 1 means facing left and -1 facing right; a zero X input leaves
            // the facing unchanged.
            if (direction.x < 0)
            {
                Vector3 temp = body.localScale;
                temp.x = 1;
                body.localScale = temp;
                lookingLeft = true;
            }
            else if (direction.x > 0)
            {
                Vector3 temp = body.localScale;
                temp.x = -1;
                body.localScale = temp;
                lookingLeft = false;
            }
        }
        else
        {
            // When idle, Y is frozen so the character does not slide down slopes. Jump releases
            // this constraint.
            rigidBody.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY;

            direction = Vector2.zero;

            // Angular and horizontal velocity are cleared so the idle character stops at once
            // instead of coasting.
            rigidBody.angularVelocity = 0;
            ChangeState(State.idle);
            Vector2 newVel = rigidBody.velocity;
            newVel.x = 0;
            rigidBody.velocity = newVel;

            if (freeze)
            {
                return;
            }

            if (!canMelee)
            {
                return;
            }
        }
    }

    /// <summary>
    /// Applies the same facing rule as Move without moving the body.
    /// </summary>
    public virtual void TurnLeft()
    {
        Vector3 temp = body.localScale;
        temp.x = 1;
        body.localScale = temp;
        lookingLeft = true;
    }

    public virtual void TurnRight()
    {
        Vector3 temp = body.localScale;
        temp.x = -1;
        body.localScale = temp;
        lookingLeft = false;
    }

    /// <summary>
    /// While doneLanding is false, landing is detected in one of two ways: a 0.55 unit ray straight
    /// down onto groundLayer, or, failing that, a Y change under 0.0001 since the last step, which
    /// treats a body that has come to rest as landed. lastYPos is written last so the next step
    /// compares against this one.
    /// </summary>
    public virtual void FixedUpdate()
    {
        if (falling)
        {
            if (lastYPos - transform.position.y > 0f)
            {
                doneLanding = false;
            }
        }

        if (!doneLanding)
        {
            RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, 0.55f, groundLayer);
            if (hit)
            {
                Landed();
            }
            else
            {
                doneLanding = false;
            }

            if (!doneLanding)
            {
                if (Mathf.Abs(lastYPos - transform.position.y) < 0.0001f)
                {
                    Landed();
                }
            }
        }

        lastYPos = transform.position.y;
    }

    /// <summary>
    /// Only a grounded character (jumpNumer 0) can jump. Velocity is zeroed before the upward force
    /// so earlier motion does not add to it, and the constraints drop the idle Y freeze, without
    /// which the force could not lift the body. lastYPos is reset so the no-movement test starts
    /// from the take-off height.
    /// </summary>
    public virtual void Jump()
    {
        if (freeze || isDead)
        {
            return;
        }

        if (jumpNumer == 0)
        {
            myAnim.SetTrigger("Jumped");
            myAnim.SetBool("Falling", true);
            falling = true;
            rigidBody.gravityScale = 1.5f;
            rigidBody.velocity = Vector2.zero;
            rigidBody.constraints = RigidbodyConstraints2D.FreezeRotation;
            rigidBody.AddForce(new Vector3(0, myStats.jumpForce));
            lastYPos = transform.position.y;
            jumpNumer++;
        }
    }

    /// <summary>
    /// Allowed only after one jump and before landing; velocity is zeroed here too, so the second
    /// jump's height does not depend on whether the body was still rising or already falling.
    /// </summary>
    public virtual void DoubleJump()
    {

        if (freeze || isDead)
        {
            return;
        }

        if (jumpNumer == 1)
        {
            myAnim.SetTrigger("DoubleJump");
            myAnim.SetBool("Falling", true);
            falling = true;
            rigidBody.gravityScale = 1.5f;
            rigidBody.velocity = Vector2.zero;
            rigidBody.AddForce(new Vector3(0, myStats.doubleJumpForce));
            jumpNumer++;
        }
    }

    /// <summary>
    /// Plays the fire effect on each fire point whose weaponType appears in the current weapon's
    /// weaponID and points firepoint at it; if several match, the last in the list becomes the
    /// firepoint used for the projectile.
    /// </summary>
    public virtual void FireWeaponEffects()
    {
        foreach (WeaponFirePoint wep in firePoints)
        {
            if (weapons[currentWeapon].myStats.weaponID.Contains(wep.weaponType))
            {
                firepoint = wep.transform;

                wep.Fired(soundManager);
            }
        }
    }

    /// <summary>
    /// Fires the current weapon once per fire interval. The ammo check applies to melee weapons as
    /// well, but only ranged shots use ammo up.
    /// </summary>
    public virtual void Attack()
    {
        if (freeze || isDead)
        {
            return;
        }

        // During a melee swing an attack press only re-applies the Y freeze that MeleeAttack set.
        if (!canMelee)
        {
            rigidBody.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY;
            return;
        }

        if (canAttack && weapons[currentWeapon].currentAmmoCount > 0)
        {
            // AttackDelay clears canAttack right away, so calls made before the interval ends do
            // nothing.
            StartCoroutine(AttackDelay());

            if (weapons[currentWeapon].type == Weapon.WeaponType.ranged)
            {
                bool crit = false;
                // critChance is read as a percentage. Range(0, 100) returns integers 0 to 99, so a
                // critChance of 100 or more always crits and 0 never does.
                if (weapons[currentWeapon].myStats.critChance > UnityEngine.Random.Range(0, 100)) crit = true;

                // Facing right, the fire point's Z rotation is mirrored; facing left, the
                // projectile is turned 180 degrees instead. When firePoints is empty, firepoint
                // keeps whatever it last held.
                if (!lookingLeft)
                {
                    if (firePoints.Count > 0)
                    {
                        FireWeaponEffects();
                    }

                    GameObject proj = ObjectPool.instance.GetAnObject(weapons[currentWeapon].projectile, 3, firepoint.position, firepoint.rotation);
                    proj.SetActive(true);
                    Projectile proj2 = proj.GetComponent<Projectile>();
                    proj2.team = team;
                    proj2.myStats.damage = weapons[currentWeapon].myStats.damage;
                    proj2.myStats.blockadeDamage = weapons[currentWeapon].myStats.damageVsBlockers;
                    proj2.myStats.speed = weapons[currentWeapon].myStats.projectileSpeed;
                    proj2.myStats.range = weapons[currentWeapon].myStats.range;
                    proj2.passThrough = weapons[currentWeapon].myStats.passTrhough;
                    proj2.crit = crit;
                    // A critical hit multiplies the base damage by critAmount, so 20 damage with a
                    // critAmount of 2 becomes 40.
                    if (crit) proj2.myStats.damage = weapons[currentWeapon].myStats.damage * weapons[currentWeapon].myStats.critAmount;

                    Vector3 rot = proj.transform.rotation.eulerAngles;
                    rot.z = -rot.z;
                    proj.transform.rotation = Quaternion.Euler(rot);

                    proj2.Fired();
                }
                else
                {
                    if (firePoints.Count > 0)
                    {
                        FireWeaponEffects();
                    }
                    GameObject proj = ObjectPool.instance.GetAnObject(weapons[currentWeapon].projectile, 3, firepoint.position, firepoint.rotation);
                    proj.SetActive(true);
                    Projectile proj2 = proj.GetComponent<Projectile>();
                    proj2.team = team;
                    proj2.myStats.damage = weapons[currentWeapon].myStats.damage;
                    proj2.myStats.blockadeDamage = weapons[currentWeapon].myStats.damageVsBlockers;
                    proj2.myStats.speed = weapons[currentWeapon].myStats.projectileSpeed;
                    proj2.myStats.range = weapons[currentWeapon].myStats.range;
                    proj2.passThrough = weapons[currentWeapon].myStats.passTrhough;
                    proj2.crit = crit;
                    if (crit) proj2.myStats.damage = weapons[currentWeapon].myStats.damage * weapons[currentWeapon].myStats.critAmount;

                    proj.transform.Rotate(0, 0, 180);
                    proj2.Fired();
                }

                weapons[currentWeapon].currentAmmoCount--;
            }

            ////MELEE ATTACK
            else
            {
                // A melee weapon here hits only myTarget, with no range or facing test; blockades
                // take the weapon's damageVsBlockers instead of its damage.
                soundManager.PlayUnitSound(UnitSoundManager.UnitSoundType.weapon);
                myAnim.SetTrigger("Attack");

                //hit one target
                if (myTarget.blockade)
                    myTarget.TakeDamage(weapons[currentWeapon].myStats.damageVsBlockers, false);
                else
                    myTarget.TakeDamage(weapons[currentWeapon].myStats.damage, false);
            }
        }
    }

    /// <summary>
    /// Ammo goes into the shared player inventory rather than into this character's weapons.
    /// </summary>
    public virtual void AddAmmo(string id, int amt)
    {
        PlayerInfo.instance.AddInventoryItem(id, amt);
    }

    /// <summary>
    /// Grenades are counted on PlayerInfo, the same counter that ThrowGrenade checks and spends.
    /// </summary>
    public virtual void AddGrenade(int amt)
    {
        PlayerInfo.instance.grenades += amt;
    }

    /// <summary>
    /// A grenade is spent as soon as the throw starts, while the grenade object appears 0.5 seconds
    /// later in DoGrenadeThrow; Stop halts horizontal movement for the throw.
    /// </summary>
    public virtual void ThrowGrenade()
    {
        if (freeze)
            return;

        if (PlayerInfo.instance.grenades > 0)
        {
            myAnim.SetTrigger("Grenade");
            Stop();
            StartCoroutine(DoGrenadeThrow());

            PlayerInfo.instance.grenades--;
        }
    }

    /// <summary>
    /// Each grenade is a new instance rather than a pooled one. Its stats are copied from
    /// myGrenade, and the force is projectileSpeed along the facing direction with half of it
    /// upward: a speed of 400 gives (400, 200) facing right and (-400, 200) facing left.
    /// </summary>
    public virtual IEnumerator DoGrenadeThrow()
    {
        yield return new WaitForSeconds(0.5f);

        if (!lookingLeft)
        {
            GameObject proj = Instantiate(grenade, firepoint.position, firepoint.rotation);
            Vector3 rot = proj.transform.rotation.eulerAngles;
            rot.z = -rot.z;

            proj.GetComponent<Grenade>().myStats.SetWeaponStats(myGrenade.myStats);

            proj.transform.rotation = Quaternion.Euler(rot);
            proj.GetComponent<Rigidbody2D>().AddForce(new Vector3(myGrenade.myStats.projectileSpeed, myGrenade.myStats.projectileSpeed * 0.5f));
        }
        else
        {
            GameObject proj = Instantiate(grenade, firepoint.position, firepoint.rotation);
            proj.transform.Rotate(0, 180, 0);
            proj.GetComponent<Grenade>().myStats.SetWeaponStats(myGrenade.myStats);

            proj.GetComponent<Rigidbody2D>().AddForce(new Vector3(-myGrenade.myStats.projectileSpeed, myGrenade.myStats.projectileSpeed * 0.5f));
        }
    }

    /// <summary>
    /// Picks the vertical slice while falling and otherwise the left or right swing. The weapon
    /// sprite is hidden and Y is frozen, so an airborne swing holds the character in the air until
    /// Move with input or a jump releases the constraint.
    /// </summary>
    public virtual void MeleeAttack()
    {
        if (freeze || !canMelee)
            return;

        bool ver = false;
        if (falling)
        {
            myAnim.SetTrigger("MeleeVert");
            ver = true;
        }
        else if (lookingLeft)
        {
            myAnim.SetTrigger("MeleeLeft");
        }
        else
        {
            myAnim.SetTrigger("Melee");
        }

        weaponRenderer.enabled = false;
        rigidBody.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY;
        StartCoroutine(DoingMelee(ver));
    }

    /// <summary>
    /// The wait length is the current weapon's fireInterval at the moment the coroutine starts.
    /// </summary>
    public virtual IEnumerator AttackDelay()
    {
        runningCo = true;
        canAttack = false;

        yield return new WaitForSeconds(weapons[currentWeapon].myStats.fireInterval);

        runningCo = false;
        canAttack = true;
    }

    /// <summary>
    /// canMelee stays false for the whole swing, which holds back MeleeAttack, Move's velocity
    /// update and Attack. The hit lands 0.4 seconds in for a vertical slice and 0.3 seconds in for
    /// a horizontal one, and the weapon sprite returns 0.15 seconds after that.
    /// </summary>
    public IEnumerator DoingMelee(bool ver)
    {
        canMelee = false;

        if (ver)
        {
            yield return new WaitForSeconds(0.2f);
            soundManager.PlayUnitSound(UnitSoundManager.UnitSoundType.knife);
            yield return new WaitForSeconds(0.2f);
        }
        else
        {
            yield return new WaitForSeconds(0.2f);
            soundManager.PlayUnitSound(UnitSoundManager.UnitSoundType.knife);
            yield return new WaitForSeconds(0.1f); 
        }

        bool didEffect = false;
        // Targets within the melee weapon's range are hit only on the facing side, with 0.5 units
        // of slack: facing left, a target up to 0.5 units to the right still counts.
        foreach (Destructable target in myTargetManager.GetTargetsInRange(meleeWeapon.myStats.range))
        {
            bool canHit = false;
            if (target.transform.position.x - 0.5f < transform.position.x && lookingLeft)
                canHit = true;
            else if (target.transform.position.x + 0.5f > transform.position.x && !lookingLeft)
                canHit = true;

            if (canHit)
            {
                // deathType is set before TakeDamage so that, if the blow kills a character,
                // EnterDead can pick the matching slice animation.
                if (ver)
                    target.deathType = DeathType.verticleSlice;
                else
                    target.deathType = DeathType.horizontalSlice;

                // Blockades take damageVsBlockers, and other targets hit by a vertical slice take
                // double damage marked critical.
                if (target.blockade)
                    target.TakeDamage(meleeWeapon.myStats.damageVsBlockers, criticalHit: false);
                else if (ver)
                    target.TakeDamage(meleeWeapon.myStats.damage * 2, criticalHit: true);
                else
                    target.TakeDamage(meleeWeapon.myStats.damage, criticalHit: false);

                // Only the first target hit plays an effect at firepoint: a slash for characters
                // and a break for anything else.
                if (target as DestructableCharacter)
                {
                    if (!didEffect)
                        EffectManager.instance.PlayParticle(EffectManager.EffectType.Slash, firepoint.position);
                }
                else
                {
                    if (!didEffect)
                        EffectManager.instance.PlayParticle(EffectManager.EffectType.Break, firepoint.position);
                }
                didEffect = true;
            }
        }

        yield return new WaitForSeconds(0.15f);

        knifeRenderer.enabled = false;
        weaponRenderer.enabled = true;
        canMelee = true;
    }

    /// <summary>
    /// Cycles through weapons and wraps to 0, so with three weapons index 2 goes to 0. The weapon
    /// sprite, switch sound and HUD icon with its level text then follow the new weapon.
    /// </summary>
    public virtual void SwitchWeapon()
    {
        if (freeze)
            return;

        currentWeapon++;

        if (currentWeapon >= weapons.Count)
        {
            currentWeapon = 0;
        }

        weaponRenderer.sprite = weapons[currentWeapon].weapon;
        soundManager.PlayUnitSound(weapons[currentWeapon].soundType);

        UIManager.instance.SetWeaponIcon(weapons[currentWeapon].weaponHud, weapons[currentWeapon].myStats.level.ToString());
    }

    /// <summary>
    /// Only objects tagged Ground or GroundMove count. A 0.5 unit ray down settles a landing;
    /// otherwise each contact more than 0.15 below the pivot calls Landed and every other contact
    /// clears doneLanding. The last contact therefore decides doneLanding, although any low contact
    /// still resets the jumps.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Ground" || coll.gameObject.tag == "GroundMove")
        {
            doneLanding = false;

            RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, 0.5f, groundLayer);
            if (hit)
            {
                Landed();
            }
            else if (coll.contacts.Length > 0)
            {
                doneLanding = false;

                foreach (var item in coll.contacts)
                {
                    Debug.Log(item.point.y + "   vs   " + transform.position.y);
                    if (item.point.y < transform.position.y - 0.15f)
                    {
                        Landed();
                    }
                    else
                    {
                        doneLanding = false;
                    }
                }
            }
            else
            {
                doneLanding = false;
            }
        }
    }

    /// <summary>
    /// Resets the jump counter and the falling flag, which allows a fresh Jump.
    /// </summary>
    public virtual void Landed()
    {
        doneLanding = true;
        if (myAnim)
            myAnim.SetBool("Falling", false);
        jumpNumer = 0;
        falling = false;
    }

    /// <summary>
    /// Removing the handlers keeps a dead character from being frozen or resumed by later stop and
    /// start events; the dead state then runs Stop and the death animation through EnterDead.
    /// </summary>
    public override void DeadCheck(bool ignorehealthpacks = false)
    {
        base.DeadCheck(false);
        if (isDead)
        {
            GameManager.OnStop -= OnStop;
            GameManager.OnStart -= OnStart;

            ChangeState(State.dead);
            soundManager.PlayUnitSound(UnitSoundManager.UnitSoundType.death);
        }
    }

    /// <summary>
    /// Enter handlers run only on an actual change, so a call with the current state does nothing.
    /// </summary>
    public virtual void ChangeState(State newState)
    {
        if (curState == newState) return;
        curState = newState;
        EnterState();
    }

    /// <summary>
    /// Skipped while the game is paused; jump and fall have no per-frame work here.
    /// </summary>
    protected virtual void Update()
    {
        if (GameManager.instance.paused)
            return;

        switch (curState)
        {
            case State.idle:
                DoIdle();
                break;
            case State.running:
                DoRunning();
                break;
            case State.dead:
                DoDead();
                break;
            case State.spawn:
                DoSpawn();
                break;
            default:
                break;
        }
    }

    protected virtual void EnterState()
    {
        switch (curState)
        {
            case State.idle:
                EnterIdle();
                break;
            case State.running:
                EnterRunning();
                break;
            case State.dead:
                // Horizontal motion is stopped before the death animation starts.
                Stop();
                EnterDead();
                break;
            case State.spawn:
                EnterSpawn();
                break;
            default:
                break;
        }
    }

    protected virtual void EnterIdle()
    {
        myAnim.SetInteger("State", 0);
    }

    protected virtual void EnterRunning()
    {
        myAnim.SetInteger("State", 1);
    }

    /// <summary>
    /// Only big, horizontal slice and vertical slice deaths set a trigger here; any other death
    /// type plays no animation.
    /// </summary>
    protected virtual void EnterDead()
    {
        if (deathType == DeathType.big)
        {
            myAnim.SetTrigger("Death");
        }
        else if (deathType == DeathType.horizontalSlice)
        {
            myAnim.SetTrigger("Death_slice_hor");
        }
        else if (deathType == DeathType.verticleSlice)
        {
            myAnim.SetTrigger("Death_slice_ver");
        }
    }

    /// <summary>
    /// The trigger is skipped when the animator is disabled, as it is after OnStop.
    /// </summary>
    protected virtual void EnterSpawn()
    {
        spawnTimer = myStats.spawnTime;

        finishedSpawning = false;
        if (myAnim.enabled)
            myAnim.SetTrigger("Spwan");
    }

    protected virtual void DoIdle()
    {
    }

    protected virtual void DoRunning()
    {
    }

    protected virtual void DoDead()
    {
        // Counted down by each rendered frame's time, so the delay is the same at any frame rate.
        deadDestroyTimer -= Time.deltaTime;

        // The player controller's own object is never destroyed here, however long it stays dead.
        if (deadDestroyTimer <= 0f && UIManager.instance.playerController.gameObject != gameObject)
            Destroy(gameObject);
    }

    protected virtual void DoSpawn()
    {
        // After myStats.spawnTime seconds the character is marked as spawned and becomes idle.
        spawnTimer -= Time.deltaTime;

        if (spawnTimer <= 0)
        {
            finishedSpawning = true;
            ChangeState(State.idle);
        }
    }
}
