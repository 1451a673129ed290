/*
 * Player character driven by keyboard and gamepad: LateUpdate reads input into moveDirection and
 * fires attacks, jumps, grenades and weapon switches, and FixedUpdate then moves the body with
 * that direction and updates the camera. Health, ammo, grenades and the bag come from the shared
 * PlayerInfo singleton, and each change is pushed to UIManager through the Update helpers. Start
 * loads weapons from the inventory, clones them and sets health from the player's level. While
 * alive, a coroutine records a grounded checkpoint every three seconds, which respawn and reload
 * use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class DestructablePlayerCharacter : DestructableCharacter
{
    /// <summary>
    /// Assigned in Start, so it is only set once a player has started.
    /// </summary>
    public static DestructablePlayerCharacter player;
    public Vector2 moveDirection = Vector2.zero;
    public Camera myCam;

    public LayerMask lookLayer;

    public bool movedLeft;
    public bool movedRight;

    public Transform defaultLookPos;

    public Destructable currentTarget;

    public int coins;
    public Vector3 lastcheckPoint = Vector3.zero;

    public PlayerStat myPlayerStats;
    public BagInfo myBag;

    public int healthPack;

    public Sprite knifeHandFront;
    public Sprite knifeHandRear;
    public Sprite gunRear;
    public SpriteRenderer frintarm;
    public SpriteRenderer rearArm;
    public GameObject knifeRearArm;
    public Transform camTarget;

    public List<ParticleSystem> pickUpEffects = new List<ParticleSystem>();

    public ParticleSystem shield;
    public ParticleSystem landParticle;
    /// <summary>
    /// Edge flag for the left trigger: it is re-armed only after the trigger is released, so
    /// holding it throws one grenade.
    /// </summary>
    private bool canThrowGrenade;

    public List<Weapon> pistols = new List<Weapon>();
    public List<Weapon> rifles = new List<Weapon>();
    public List<Weapon> shotguns = new List<Weapon>();
    public List<Weapon> smgs = new List<Weapon>();
    public List<Weapon> pulses = new List<Weapon>();
    public List<Weapon> launchers = new List<Weapon>();
    public List<Weapon> allweapons = new List<Weapon>();

    public List<Animator> weaponEffectOptions = new List<Animator>();

    public float rotSpeed = 10;

    /// <summary>
    /// Last position recorded while not falling, updated at the end of each LateUpdate.
    /// </summary>
    public Vector3 lastPosNonJump = Vector3.zero;

    /// <summary>
    /// Invulnerability length granted by Continue.
    /// </summary>
    public float invncibTimer = 3;

    /// <summary>
    /// Remaining invulnerability; counted down in Update and checked in TakeDamage, so its starting
    /// value of 3 makes a new player immune for three seconds.
    /// </summary>
    public float invTimer = 3;

    public override void Awake()
    {
        base.Awake();
        // The UI is found by the object name GameCanvas.
        UIManager _ui = GameObject.Find("GameCanvas").GetComponent<UIManager>();
        if (_ui == null)
            Debug.Log("No ui");

        _ui.playerController = this;
    }

    public void Start()
    {
        player = this;

        // GetWeapons fills weapons with components from prefab assets, so each entry is replaced
        // below by a component on a fresh instance.
        GetWeapons();

        for (int i = 0; i < weapons.Count; i++)
        {
            if (weapons[i])
            {
                GameObject _go = Instantiate(weapons[i].gameObject);
                weapons[i] = _go.GetComponent<Weapon>();
                // Asks ObjectPool for each weapon's projectile with a count of 25.
                ObjectPool.instance.GetAnObject(weapons[i].projectile, 25);
            }
        }

        // Only the weapon at currentWeapon sets the shown sprite and HUD icon.
        if (weapons.Count > 0)
        {
            if (weapons[currentWeapon])
            {
                weaponRenderer.sprite = weapons[currentWeapon].weapon;
                UIManager.instance.SetWeaponIcon(weapons[currentWeapon].weaponHud, weapons[currentWeapon].myStats.level.ToString());
            }
        }
        lastcheckPoint = transform.position;

        UIManager.instance.playerController = this;
        UIManager.instance.SetHealthPacks(healthPack);
        myStats.health = PlayerInfo.instance.currentHealth;
        myStats.maxHealth = PlayerInfo.instance.maxHealth;
        // A player saved at full health is raised to the full health of the current level, e.g. a
        // saved 100 of 100 with a level value of 120 starts at 120, while 80 of 100 stays at 80
        // with a maximum of 120.
        if(myStats.health == myStats.maxHealth)
        {
            PlayerInfo.instance.currentHealth = PlayerInfo.instance.levels[PlayerInfo.instance.level].health;
            myStats.health = PlayerInfo.instance.currentHealth;
        }

        PlayerInfo.instance.maxHealth = PlayerInfo.instance.levels[PlayerInfo.instance.level].health;
        myStats.maxHealth = PlayerInfo.instance.maxHealth;

        UIManager.instance.SetHealth(myStats.health/myStats.maxHealth);
        UpdateAmmoAmmount();
        UpdateGrenadeAmmount();
        // Stats are saved once the health and UI values above are in place.
        myPlayerStats.SaveStats();

        // Begins the loop that records grounded checkpoints every three seconds while alive.
        StartCoroutine(SavePoint());
    }

    public void UpdateSightRange()
    {
        myTargetManager.SetRange();
    }

    public override void Move(Vector2 direction)
    {
        if (isDead || freeze)
        {
            rigidBody.velocity = Vector3.zero;
            return;
        }

        if (direction.magnitude > 0.1f && !freeze)
        {
            // Moving bodies only lock rotation, undoing the FreezeAll set while standing still.
            rigidBody.constraints = RigidbodyConstraints2D.FreezeRotation;
           
            ChangeState(State.running);
            if (myAnim)
                myAnim.SetInteger("State", 1);

            if (freeze)
                return;

            // With canMelee false the state and animation still switch to running, but velocity
            // and facing are left unchanged.
            if (!canMelee)
                return;

            // Only the horizontal velocity comes from input; the vertical velocity is kept so
            // gravity and jumps still act.
            Vector2 _direction = rigidBody.velocity;
            _direction.x = direction.x * myStats.speed * speedOffset;

            if (raycast)
            {
                float angle = 0; 
                RaycastHit2D ray = Physics2D.Raycast(transform.position, -Vector2.up, 3f, groundLayer);
                if (ray)
                {
                    // Slope angle from the ground normal, 0 on flat ground; horizontal speed grows
                    // with it, e.g. 30 degrees at a deltaTime of 0.02 multiplies it by 1.6.
                    angle = Mathf.Abs(Mathf.Atan2(ray.normal.x, ray.normal.y) * Mathf.Rad2Deg);
                    _direction.x *= 1 +  angle* Time.deltaTime;
                    if (angle > 30)
                    {
                    }
                }
            }

            _direction.y = rigidBody.velocity.y;
            
            rigidBody.velocity = _direction;

            // The player cannot move further left than x = -9.
            if (transform.position.x <= -9)
            {
                Vector3 pos = transform.position;
                pos.x = -9f;
                transform.position = pos;
            }

            // The body faces left at scale x 1 and right at scale x -1; zero horizontal input
            // keeps the previous facing.
            if (direction.x < 0)
            {
                Vector3 scale = body.localScale;
                scale.x = 1;
                body.localScale = scale;
                lookingLeft = true;

            }

            else if (direction.x > 0)
            {
                Vector3 scale = body.localScale;
                scale.x = -1;
                body.localScale = scale;
                lookingLeft = false;
            }
        }

        else
        {
            // The ray starts one unit above the player and reaches two units down, so it finds
            // ground within about one unit below.
            RaycastHit2D hitGround = Physics2D.Raycast(transform.position + Vector3.up, Vector2.down, 2f, groundLayer);
            // Standing on ground and not falling freezes all movement so the body holds still;
            // otherwise only rotation is locked so it can still fall.
            if (hitGround && !falling)
                rigidBody.constraints = RigidbodyConstraints2D.FreezeAll;
            else
                rigidBody.constraints = RigidbodyConstraints2D.FreezeRotation;
            direction = Vector2.zero;
            rigidBody.angularVelocity = 0;
            
            ChangeState(State.idle);

            Vector2 _direction = rigidBody.velocity;
            _direction.x = 0;
            rigidBody.velocity = _direction;

            if (freeze)
                return;

            if (!canMelee)
                return;

        }
    }

    /// <summary>
    /// Returns to the last checkpoint and restores saved stats, then refreshes the health, ammo and
    /// grenade UI.
    /// </summary>
    public void LoadAtCheckPoint()
    {
        transform.position = lastcheckPoint;
        myPlayerStats.LoadStats();
        UIManager.instance.SetHealth(myStats.health/myStats.maxHealth);
        UpdateAmmoAmmount();
        UpdateGrenadeAmmount();
    }

    /// <summary>
    /// Respawns at the last checkpoint with full health and a short invulnerability shown by the
    /// shield effect.
    /// </summary>
    public void Continue()
    {
        transform.position = lastcheckPoint;
        myAnim.SetTrigger("Respawn");
        isDead = false;
        myStats.health = PlayerInfo.instance.currentHealth = PlayerInfo.instance.maxHealth;
        myStats.maxHealth = PlayerInfo.instance.maxHealth;
        UIManager.instance.SetHealth(myStats.health / myStats.maxHealth);
        UpdateAmmoAmmount();
        UpdateGrenadeAmmount();
        invTimer = invncibTimer;
        shield.Play();
        // The checkpoint loop ends when the player dies, so it is restarted here.
        StartCoroutine(SavePoint());
    }

    /// <summary>
    /// Records a checkpoint every three seconds and stops once isDead is set.
    /// </summary>
    public IEnumerator SavePoint()
    {
        while (!isDead)
        {
            SaveconPoint();
            yield return new WaitForSeconds(3f);
        }

    }

    /// <summary>
    /// Stores the position only when ground tagged "Ground" lies within 0.5 units below, so
    /// checkpoints are never taken in mid-air or on other surfaces.
    /// </summary>
    public void SaveconPoint()
    {
        if (!isDead)
        {
            RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, 0.5f, groundLayer);
            if (hit && hit.transform.gameObject.tag == "Ground")
            {
                lastcheckPoint = transform.position;
            }
        }
    }

    public void SaveAtCheckpoint()
    {
        if (!isDead)
        {
            SaveconPoint();
            myPlayerStats.SaveStats();
        }
    }

    /// <summary>
    /// These flags last one frame: LateUpdate reads them into moveDirection and clears them, so
    /// they must be set again each frame to keep moving.
    /// </summary>
    public void MoveLeft()
    {
        movedLeft = true;
    }

    public void MoveRight()
    {
        movedRight = true;
    }

    /// <summary>
    /// DoubleJump is called before Jump, matching the order used for keyboard and gamepad jumps.
    /// </summary>
    public void Jumped()
    {
        DoubleJump();
        Jump();
    }

    public override void TakeDamage(float amount, bool criticalHit, bool ignorehealthpacks = false)
    {

        // While invulnerable the hit is ignored and a "0" popup is shown.
        if(invTimer >0)
        {
            UICombatText.instance.ShowText(UICombatText.PopUpTypes.playerDamage, transform.position + Vector3.up * 2, "0");
            return;
        }
    

        if (isDead)
        {
            return;
        }

        // Only positive damage counts toward the damage goal.
        if(amount > 0)
            GoalManager.instance.GoalTakeDamage();

        UIManager.instance.damaged = true;
        // The shared PlayerInfo health is reduced before the base class applies the same damage to
        // myStats.
        PlayerInfo.instance.RemoveHealth(amount);
        base.TakeDamage(amount, criticalHit, ignorehealthpacks);
        UIManager.instance.SetHealth(myStats.health /myStats.maxHealth);
        UICombatText.instance.ShowText(UICombatText.PopUpTypes.playerDamage, transform.position + Vector3.up * 2, UICombatText.instance.SetNumber(amount));
    }

    public override void DeadCheck(bool ignorehealthpacks = false)
    {

        if (myStats.health <= 0)
        {
            soundManager.PlayUnitSound(UnitSoundManager.UnitSoundType.death);
            // The checkpoint is saved before isDead is set, because SaveconPoint does nothing once
            // the player is dead.
            SaveconPoint();
            isDead = true;
            GoalManager.instance.GoalDied();
            GameManager.instance.PlayerDied();
            ChangeState(State.dead);
        }
    }

    /// <summary>
    /// The ammo is added once, capped at the max ammo of the first held weapon with this ammo ID
    /// times the bag multiplier, e.g. 30 times 1.5 gives 45.
    /// </summary>
    public override void AddAmmo(string id, int amt)
    {
        // If no held weapon uses this ammo ID, nothing is added, but the UI is still refreshed.
        foreach (var _weapon in weapons)
        {
            if(_weapon.myStats.ammoID == id)
            {
                PlayerInfo.instance.AddInventoryItem(id, amt, Mathf.CeilToInt(_weapon.myStats.maxAmmo*myBag.ammoMultiplier));
                break;
            }
        }

        UpdateAmmoAmmount();
    }

    public override void AddGrenade(int amt)
    {
        PlayerInfo.instance.grenades+= amt;
        // Grenades are capped by the bag, e.g. 2 held plus 3 with a bag limit of 4 leaves 4.
        PlayerInfo.instance.grenades = Mathf.Min(PlayerInfo.instance.grenades, myBag.grenadeCount);
        UpdateGrenadeAmmount();
    }

    public void AddHealthPack(int amt)
    {
        // Each call adds one pack, up to at most 3.
        healthPack++;
        healthPack = Mathf.Min(3, healthPack);
        UIManager.instance.SetHealthPacks(healthPack);
    }

    /// <summary>
    /// Copies health from PlayerInfo into myStats and shows the ratio on the UI.
    /// </summary>
    public void SetHealth()
    {
        myStats.health = PlayerInfo.instance.currentHealth;
        myStats.maxHealth = PlayerInfo.instance.maxHealth;
        UIManager.instance.SetHealth(myStats.health / myStats.maxHealth);
    }

    public override void Landed()
    {
        if (!isDead)
        {
            doneLanding = true;
            if (myAnim)
                myAnim.SetBool("Falling", false);

            // Landing also records a checkpoint and resets the jump count so jumping is possible
            // again.
            SaveconPoint();
            jumpNumer = 0;
            falling = false;
            landParticle.Play();
            UIManager.instance.CanJump();
        }
    }

    /// <summary>
    /// Ammo is read from PlayerInfo.inventory by the current weapon's ammo ID: with none left the
    /// player melees instead, otherwise ranged weapons spawn pooled projectiles and other weapons
    /// damage myTarget directly.
    /// </summary>
    public override void Attack()
    {
        int _amount = 0;
        if (freeze)
            return;

        if (!canMelee)
            return;

       if (canAttack && PlayerInfo.instance.inventory[weapons[currentWeapon].myStats.ammoID] == 0)
        {
            UpdateAmmoAmmount();
            MeleeAttack();
            return;
        }
        else if (canAttack && PlayerInfo.instance.inventory[weapons[currentWeapon].myStats.ammoID] > 0)
        {
           // AttackDelay starts before the shot is fired.
           StartCoroutine(AttackDelay());

            if (weapons[currentWeapon].type == Weapon.WeaponType.ranged)
            {
                bool _crit = false;
                // Crit chance is a percentage compared against a random int 0..99, so 100 or more
                // always crits and 0 never does.
                if (weapons[currentWeapon].myStats.critChance > Random.Range(0, 100))
                    _crit = true;

                // Facing right and facing left build the same projectiles and differ only in how
                // the final rotation is turned.
                if (!lookingLeft)
                {
                    if(firePoints.Count > 0)
                        FireWeaponEffects();

                    Vector3 _newfirepoint = firepoint.position;
                    Quaternion _myFireRot = firepoint.rotation;
                    
                    float _rotOffset = 5f;

                    for (int i = 0; i < weapons[currentWeapon].myStats.projectileCount; i++)
                    {
                        // Burst stacks shots vertically 0.2 apart starting 0.2 below the fire
                        // point, e.g. 3 shots at -0.2, 0 and +0.2.
                        if (weapons[currentWeapon].myStats.fireMode == "burst")
                            _newfirepoint = (firepoint.position + new Vector3(0, -0.2f, 0) + new Vector3(0, 0.2f * i, 0));

                        // Spread fans shots 5 degrees apart, centred on the aim, e.g. 3 shots at
                        // -5, 0, +5.
                        if (weapons[currentWeapon].myStats.fireMode == "spread")
                            _myFireRot = Quaternion.Euler(firepoint.rotation.eulerAngles + new Vector3(0, 0,
                                -_rotOffset *
                                ((weapons[currentWeapon].myStats.projectileCount - 1) * 0.5f)) + new Vector3(0, 0, _rotOffset * i));

                        GameObject proj = ObjectPool.instance.GetAnObject(weapons[currentWeapon].projectile, 3, _newfirepoint, _myFireRot);
                        proj.SetActive(true);
                        Projectile myproj = proj.GetComponent<Projectile>();

                        myproj.team = team;
                        myproj.myStats.damage = weapons[currentWeapon].myStats.damage;
                        myproj.myStats.blockadeDamage = weapons[currentWeapon].myStats.damageVsBlockers;
                        myproj.myStats.speed = weapons[currentWeapon].myStats.projectileSpeed;
                        myproj.myStats.range = weapons[currentWeapon].myStats.range;
                        myproj.passThrough = weapons[currentWeapon].myStats.passTrhough;
                        myproj.explosiveRange = weapons[currentWeapon].myStats.explosiveRange;
                        // A crit multiplies the weapon damage, e.g. 10 damage with a critAmount of
                        // 2 gives 20.
                        myproj.crit = _crit;
                        if (_crit)
                            myproj.myStats.damage = weapons[currentWeapon].myStats.damage * weapons[currentWeapon].myStats.critAmount;

                        // Facing right, the z angle is mirrored to match the body flipped to scale
                        // x -1.
                        Vector3 _rot = proj.transform.rotation.eulerAngles;
                        _rot.z = -_rot.z;
                        proj.transform.rotation = Quaternion.Euler(_rot);

                        myproj.Fired();
                    }
                    // One unit of ammo is used per attack, however many projectiles it fires.
                    _amount++;
                }
                else
                {
                    if (firePoints.Count > 0)
                        FireWeaponEffects();

                    Vector3 _newfirepoint = firepoint.position;
                    Quaternion _myFireRot = firepoint.rotation;

                    float _rotOffset = 5f;

                    for (int i = 0; i < weapons[currentWeapon].myStats.projectileCount; i++)
                    {
                        if (weapons[currentWeapon].myStats.fireMode == "burst")
                            _newfirepoint = (firepoint.position + new Vector3(0, -0.2f, 0) + new Vector3(0, 0.2f * i, 0));

                        if (weapons[currentWeapon].myStats.fireMode == "spread")
                            _myFireRot = Quaternion.Euler(firepoint.rotation.eulerAngles + new Vector3(0, 0,
                                -_rotOffset *
                                ((weapons[currentWeapon].myStats.projectileCount - 1) * 0.5f)) + new Vector3(0, 0, _rotOffset * i));

                        GameObject proj = ObjectPool.instance.GetAnObject(weapons[currentWeapon].projectile, 3, _newfirepoint, _myFireRot);
                        proj.SetActive(true);
                        Projectile myproj = proj.GetComponent<Projectile>();

                        myproj.team = team;
                        myproj.myStats.damage = weapons[currentWeapon].myStats.damage;
                        myproj.myStats.blockadeDamage = weapons[currentWeapon].myStats.damageVsBlockers;
                        myproj.myStats.speed = weapons[currentWeapon].myStats.projectileSpeed;
                        myproj.myStats.range = weapons[currentWeapon].myStats.range;
                        myproj.passThrough = weapons[currentWeapon].myStats.passTrhough;
                        myproj.explosiveRange = weapons[currentWeapon].myStats.explosiveRange;
                        myproj.crit = _crit;
                        if (_crit)
                            myproj.myStats.damage = weapons[currentWeapon].myStats.damage * weapons[currentWeapon].myStats.critAmount;

                        // Facing left, the projectile is turned half a circle so it travels left.
                        proj.transform.Rotate(0, 0, 180);

                        myproj.Fired();
                    }
                    _amount++;
                }
            }
            else
            {
                soundManager.PlayUnitSound(UnitSoundManager.UnitSoundType.weapon);
                myAnim.SetTrigger("Attack");
                // Non-ranged weapons hit myTarget directly, and _amount stays 0, so no ammo is
                // used.
                myTarget.TakeDamage(weapons[currentWeapon].myStats.damage, true);
            }
        }

       // When no shot was fired, _amount is 0 and the inventory is left unchanged.
       PlayerInfo.instance.RemoveInventoryItem(weapons[currentWeapon].myStats.ammoID, _amount);
        UpdateAmmoAmmount();
    }

    public override void SwitchWeapon()
    {
        base.SwitchWeapon();
        UpdateAmmoAmmount();
    }

    public override void ThrowGrenade()
    {
        // The gun rear arm is shown for the throw in place of the knife arm.
        rearArm.gameObject.SetActive(true);
        knifeRearArm.SetActive(false);
        base.ThrowGrenade();
        UpdateGrenadeAmmount();
    }


    public virtual IEnumerator DoGrenadeThrow()
    {
        // The grenade spawns half a second after the coroutine starts.
        yield return new WaitForSeconds(0.5f);

        if (!lookingLeft)
        {
            GameObject proj = Instantiate(grenade, firepoint.position, firepoint.rotation);
            Vector3 rot = proj.transform.rotation.eulerAngles;
            rot.z = -rot.z;

            proj.GetComponent<Grenade>().myStats.SetWeaponStats(myGrenade.myStats);
            proj.transform.rotation = Quaternion.Euler(rot);
            // Force goes forward and half as much upward, e.g. a projectileSpeed of 400 pushes
            // with (400, 200); facing left the x force is negated and the grenade turned around y.
            proj.GetComponent<Rigidbody2D>().AddForce(new Vector3(myGrenade.myStats.projectileSpeed, myGrenade.myStats.projectileSpeed * 0.5f, 0f));
        }

        else
        {
            GameObject proj = Instantiate(grenade, firepoint.position, firepoint.rotation);
            proj.transform.Rotate(0, 180, 0);
            proj.GetComponent<Grenade>().myStats.SetWeaponStats(myGrenade.myStats);
            proj.GetComponent<Rigidbody2D>().AddForce(new Vector3(-myGrenade.myStats.projectileSpeed, myGrenade.myStats.projectileSpeed * 0.5f, 0f));
        }

        // After the throw the knife arm returns if the current weapon has no ammo.
        if (PlayerInfo.instance.inventory[weapons[currentWeapon].myStats.ammoID] == 0)
        {
            rearArm.gameObject.SetActive(false);
            knifeRearArm.SetActive(true);
        }
    }

    public virtual void UpdateAmmoAmmount()
    {
        // With no ammo for the current weapon, the arms show the knife; otherwise they show the
        // gun.
        if(PlayerInfo.instance.inventory[weapons[currentWeapon].myStats.ammoID] == 0)
        {
            frintarm.sprite = knifeHandFront;
            rearArm.gameObject.SetActive(false);
            knifeRearArm.SetActive(true);
        }
        else
        {
            weaponRenderer.sprite = weapons[currentWeapon].weapon;
            rearArm.sprite = gunRear;
            rearArm.gameObject.SetActive(true);
            knifeRearArm.SetActive(false);
        }
  
        // The flag is true if any held weapon still has ammo, and is sent to the UI with the
        // current count.
        bool ammo = false;
        foreach(var _weapon in weapons)
        {
            if (PlayerInfo.instance.inventory[_weapon.myStats.ammoID] > 0)
            {
                ammo = true;
            }
        }

        UIManager.instance.SetAmmoCount(PlayerInfo.instance.inventory[weapons[currentWeapon].myStats.ammoID], ammo);
        // The UI shows the bag-scaled capacity, e.g. a maxAmmo of 30 with a multiplier of 1.5
        // shows 45.
        UIManager.instance.SetAmmoTotal(Mathf.CeilToInt(weapons[currentWeapon].myStats.maxAmmo * myBag.ammoMultiplier));
    }

    public virtual void UpdateGrenadeAmmount()
    {
        UIManager.instance.SetGrenadeCount(PlayerInfo.instance.grenades);
        UIManager.instance.SetGrenadeTotal(myBag.grenadeCount);
    }

    public virtual void AddCoin(int amt)
    {
        // Coins are totalled in UISalvage, not in this class's coins field.
        UISalvage.instance.coinsCollected += amt;
        UIManager.instance.SetCoinAmount(UISalvage.instance.coinsCollected);
    }
   
    private void LateUpdate()
    {
        if (isDead)
            return;

        // After game over, moveDirection.x stays at 1 and input is skipped, so FixedUpdate keeps
        // moving the player right while canMelee holds.
        if (UIManager.instance.gameOver)
        {
            moveDirection.x = 1;
            return;
        }

        if (canMelee)
        {
            // Aims at the closest target on the facing side, or at defaultLookPos when there is
            // none, and does not re-aim while jumpNumer is 2.
            currentTarget = myTargetManager.GetClosestTarget(lookingLeft);

            if (currentTarget && jumpNumer != 2)
            {
                // A target within 0.5 units horizontally leaves the weapon's rotation unchanged.
                if (Mathf.Abs(transform.position.x - currentTarget.transform.position.x) > 0.5f)
                {
                    if (currentTarget.targetPoint)
                    {
                        WeaponTrack(currentTarget.targetPoint.position);
                    }

                    else
                    {
                        WeaponTrack(currentTarget.transform.position);
                    }
                }
            }

            else if (!currentTarget && jumpNumer != 2)
            {
                WeaponTrack(defaultLookPos.position);
            }
        }

        // Pushing the right stick past 0.1 either way turns the player that way and melees.
        if (PadController.instance && canMelee)
        {
            if( PadController.instance.getAnalog(ControllerAnalogs.RIGHTX) > 0.1)
            {
                TurnRight();
                MeleeAttack();
            }

            else if (PadController.instance.getAnalog(ControllerAnalogs.RIGHTX) < -0.1)
            {
                TurnLeft();
                MeleeAttack();
            }
        }
    

        // moveDirection is rebuilt every frame: stick input first, then keys or the one-frame
        // flags set it to exactly -1 or 1.
        moveDirection = Vector3.zero;

        if(PadController.instance)
            moveDirection.x = PadController.instance.getAnalog(ControllerAnalogs.LEFTX);

        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow) || movedLeft)
        {
            moveDirection.x = -1f;
        }
        // Right is checked last, so holding both directions moves right.
        if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow) || movedRight)
        {
            moveDirection.x = 1f;
        }
        if (Input.GetKeyDown(KeyCode.V) || Input.GetKeyDown(KeyCode.C))
        {
            DoubleJump();
            Jump();
        }

        if(PadController.instance && PadController.instance.isPressed(ControllerButtons.BUTA))
        {
            DoubleJump();
            Jump();
        }
        if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.K) )
        {
            
                if (canMelee){
                    Stop();
                    MeleeAttack();
                }
            
            
        }

        if (Input.GetKeyDown(KeyCode.LeftAlt) || Input.GetKeyDown(KeyCode.J))
        {
            ThrowGrenade();
        }

        // The left trigger throws only on a fresh press: release re-arms canThrowGrenade and a
        // press uses it.
        if (PadController.instance && !canThrowGrenade && !PadController.instance.triggerPressed(ControllerAnalogs.LEFTTRIGGER))
        {
            canThrowGrenade = true;
        }

        if (PadController.instance && PadController.instance.triggerPressed(ControllerAnalogs.LEFTTRIGGER) && canThrowGrenade)
        {
            ThrowGrenade();
            canThrowGrenade = false;
        }

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            SwitchWeapon();
        }

        if(PadController.instance && PadController.instance.isPressed(ControllerButtons.BUTX))
        {
            SwitchWeapon();
        }

        // Attack is called every frame these keys are held.
        if (Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.L))
        {
            Attack();
        }

        if(PadController.instance && PadController.instance.triggerPressed(ControllerAnalogs.RIGHTTRIGGER))
        {
            Attack();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameManager.instance.TogglePause();
        }

        if(PadController.instance && PadController.instance.isPressed(ControllerButtons.BUTY))
        {
            GameManager.instance.TogglePause();
        }

        // R reloads the last checkpoint and its saved stats.
        if (Input.GetKeyDown(KeyCode.R))
        {
            LoadAtCheckPoint();
        }

        // U applies 10000 damage through TakeDamage, so invulnerability still blocks it.
        if (Input.GetKeyDown(KeyCode.U))
        {
           TakeDamage(10000, false);
        }

        // The one-frame move flags are cleared after they have been read above.
        movedLeft = false;
        movedRight = false;
        if (!falling)
            lastPosNonJump = transform.position;
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();

        // Movement uses the moveDirection built in the last LateUpdate and is skipped while
        // canMelee is false.
        if(canMelee)
            Move(moveDirection);

        CameraFollow.instance.Follow();
    }

    protected override void Update()
    {
        base.Update();
        // invTimer keeps counting below zero; TakeDamage only checks whether it is above zero.
        invTimer -= Time.deltaTime;
    }
   
    /// <summary>
    /// Turns the weapon toward a world point, easing from its current rotation rather than
    /// snapping.
    /// </summary>
    void WeaponTrack(Vector3 lookPos)
    {
        Vector3 difference = (lookPos - weapon.position).normalized;

        // Facing right, the x direction is mirrored because the body is flipped to scale x -1.
        if (!lookingLeft)
        {
            difference.x = -difference.x;
        }
        
        float rotation_z = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;

        Quaternion lookRotation = new Quaternion();
        // Subtracting 180 gives zero rotation for a target straight ahead, e.g. facing left with a
        // target directly left, the direction (-1, 0) gives 180 degrees, which becomes 0.
        lookRotation.eulerAngles = new Vector3(0, 0, rotation_z - 180);

        // Each frame covers a deltaTime times rotSpeed share of the remaining turn, e.g. 0.016
        // times 10 moves 16 percent of the way.
        weapon.rotation = Quaternion.Lerp(weapon.rotation, lookRotation, Time.deltaTime * rotSpeed);
        
    }

    public override void MeleeAttack()
    {
        if (isDead)
            return;

        // The weapon turns toward its default pose before the base melee attack runs.
        WeaponTrack(defaultLookPos.position);
        base.MeleeAttack();
    }

    public virtual void PlayPickUpEffect(int effect)
    {
        pickUpEffects[effect].Play();
    }

    public void TakeHealthPack()
    {
        if (healthPack <= 0)
            return;

        healthPack--;

        // A pack restores full health in both myStats and PlayerInfo.
        myStats.health = PlayerInfo.instance.currentHealth = myStats.maxHealth;
        UIManager.instance.SetHealth(1f);
        UIManager.instance.SetHealthPacks(healthPack);
    }

    //=============================weapon changers

    public void GetWeapons()
    {
        // Inventory keys are matched by substring: keys with "Bag" load the bag, and keys with
        // "Wep" load the knife as the melee weapon, a grenade, or otherwise a ranged weapon.
        foreach(var _value in PlayerInfo.instance.inventory)
        {
            if (_value.Key.Contains("Bag"))
            {
                myBag = Resources.Load<BagInfo>("Bag/" + _value.Key);
            }
            if (_value.Key.Contains("Wep"))
            {
                if (_value.Key.Contains("Knife"))
                {
                    WeaponInfo _wepInfo = Resources.Load<WeaponInfo>("Weapons/" + _value.Key);
                    Weapon _weaponScript = _wepInfo.myPrefab.GetComponent<Weapon>();
                    // Stats from the WeaponInfo asset are copied onto the prefab's Weapon, which
                    // Start then clones.
                    _weaponScript.myStats.SetWeaponStats(_wepInfo.myStats);
                    meleeWeapon = _weaponScript;

                    // A weapon whose ammo ID is not in the inventory starts with no ammo.
                    if (PlayerInfo.instance.inventory.ContainsKey(_weaponScript.myStats.ammoID))
                    {
                        _weaponScript.currentAmmoCount = PlayerInfo.instance.inventory[_weaponScript.myStats.ammoID];
                    }
                    else
                    {
                        _weaponScript.currentAmmoCount = 0;
                    }
                }
                else if (_value.Key.Contains("Grenade"))
                {
                    myGrenade = Resources.Load<WeaponInfo>("Weapons/" + _value.Key);
                }   
                else
                {
                    WeaponInfo _wepInfo = Resources.Load<WeaponInfo>("Weapons/" + _value.Key);
                    Weapon _weaponScript = _wepInfo.myPrefab.GetComponent<Weapon>();
                    _weaponScript.myStats.SetWeaponStats(_wepInfo.myStats);
                    // Ranged weapons are added in the order the inventory is enumerated.
                    weapons.Add(_weaponScript);

                    if (PlayerInfo.instance.inventory.ContainsKey(_weaponScript.myStats.ammoID))
                    {
                        _weaponScript.currentAmmoCount = PlayerInfo.instance.inventory[_weaponScript.myStats.ammoID];
                    }
                    else
                    {
                        _weaponScript.currentAmmoCount = 0;
                    }
                }
            }
        }
    }

}
