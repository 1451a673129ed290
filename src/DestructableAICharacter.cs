/*
 * Runs an enemy's behaviour each frame. Update drives an idle or pursue state once AIStartUp has
 * run, either in Start when startActive is set or when AIStartUp is called directly. Pursuit moves
 * toward the target and attacks within attackRange, and each attack deals its damage after a delay
 * in a coroutine. TakeDamage reports hits on the health bar and as combat text, and DeadCheck
 * grants the death rewards once.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// An enemy's AI: asleep until the player comes in sight, then pursues the target and attacks it
/// in range; on death it drops its coins and XP and tells the goals of the kill.
/// </summary>
public class DestructableAICharacter : DestructableCharacter
{
    public enum AIState { idle, pursue }

    public AIState curAIState;
    public bool startActive;
    public bool hasAIStarted;

    public override void Start()
    {
        if (startActive)
            AIStartUp();
    }

    public void AIStartUp()
    {
        hasAIStarted = true;
        // A health bar is taken only when none is held, health bars are on in PlayerPrefs (on by
        // default) and a UIHealthBarManager exists.
        if (!myHealthbar && PlayerPrefs.GetInt("ShowHealthBars", 1) == 1 && UIHealthBarManager.instance)
        {
            myStats.difficulty = PlayerInfo.instance.GetDifficulty(myStats.level);
            myHealthbar = UIHealthBarManager.instance.GetHealthBar(this);
        }
    }

    /// <summary>
    /// Undoes AIStartUp: the AI stops, forgets its target and gives its health bar back to the
    /// pool.
    /// </summary>
    public void AIShutDown()
    {
        hasAIStarted = false;
        myTarget = null;
        curAIState = AIState.idle;
        ReturnHealthBar();
    }

    public void ReturnHealthBar()
    {
        if (myHealthbar)
        {
            // The bar is marked as pooled before it is returned, and the reference is cleared so a
            // later AIStartUp can take a new bar.
            myHealthbar.inPool = true;
            ObjectPool.instance.ReturnAnObject(myHealthbar.gameObject);
            myHealthbar = null;
        }
    }

    /// <summary>
    /// A hit shows on the health bar and pops up its damage over the target point.
    /// </summary>
    public override void TakeDamage(float amount, bool criticalHit, bool ignorehealthpacks = false)
    {
        if (isDead)
            return;
        base.TakeDamage(amount, criticalHit, ignorehealthpacks);
        // The bar shows health as a fraction, e.g. 15 of 30 gives 0.5.
        if (myHealthbar)
            myHealthbar.SetHealth(myStats.health / myStats.maxHealth);
        UICombatText.instance.ShowText(criticalHit ? UICombatText.PopUpTypes.critDamage : UICombatText.PopUpTypes.damage, targetPoint.position + Vector3.up, UICombatText.instance.SetNumber(amount));
    }

    public virtual void GetTarget()
    {
        if (myTarget == null)
            myTarget = myTargetManager.GetClosestTarget();
        if (myTarget != null)
            curAIState = AIState.pursue;
    }

    public virtual void DoAIIdle()
    {
        Move(Vector2.zero);
        GetTarget();
    }

    public virtual void DoAIPursue()
    {
        // If the target is gone, dead or out of sight, the AI drops back to idle and stops.
        if (!myTarget || myTarget.isDead || !myTargetManager.CanSee(myTarget.transform))
        {
            myTarget = null;
            curAIState = AIState.idle;
            Move(Vector2.zero);
            return;
        }
        float dx = myTarget.transform.position.x - transform.position.x;
        // Within attackRange, measured on x alone, it stops, faces the target and attacks;
        // otherwise it walks toward the target.
        if (Mathf.Abs(dx) <= myStats.attackRange)
        {
            Move(Vector2.zero);
            if (dx < 0) TurnLeft(); else TurnRight();
            Attack();
        }
        else
        {
            Move(dx < 0 ? Vector2.left : Vector2.right);
        }
    }

    public override void Attack()
    {
        if (freeze || isDead || !canAttack)
            return;
        StartCoroutine(DoFire());
    }

    protected virtual IEnumerator DoFire()
    {
        // canAttack is cleared first, so Attack starts no second coroutine while this one runs.
        canAttack = false;
        myAnim.SetTrigger("Attack");
        // Damage lands 0.3 s after the attack animation starts, on whatever target is held at that
        // moment.
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(AttackDelay());
        soundManager.PlayUnitSound(UnitSoundManager.UnitSoundType.weapon);
        if (myTarget)
            myTarget.TakeDamage(myStats.damage, false, false);
    }

    protected override void Update()
    {
        if (GameManager.instance.paused || freeze)
            return;
        base.Update();
        // The base Update runs even before the AI starts; the state machine waits for AIStartUp,
        // for the character to be alive and for the spawn state to end.
        if (isDead || !hasAIStarted || curState == State.spawn)
            return;
        if (curAIState == AIState.idle)
            DoAIIdle();
        else
            DoAIPursue();
    }

    /// <summary>
    /// Coins split the gold between them, rounded up.
    /// </summary>
    public override void DropItem()
    {
        for (int m = 0; m < numberToDrop && itemToDrop.Count > 0; m++)
        {
            // The int overload of Random.Range excludes its maximum, so 3 or 4 coins drop in each
            // round.
            int howmany = Random.Range(3, 5);
            for (int i = 0; i < howmany; i++)
            {
                GameObject coin = ObjectPool.instance.GetAnObject(itemToDrop[Random.Range(0, itemToDrop.Count)], 10, transform.position);
                coin.SetActive(true);
                coin.GetComponent<PickUp>().StartUp(transform.position);
                // Each coin gets its share of the gold, rounded up: 9 gold over 4 coins gives 3
                // each, 12 in all.
                coin.GetComponent<PickUp>().amount = Mathf.CeilToInt((float)myStats.gold / howmany);
            }
        }
    }

    public override void DeadCheck(bool ignorehealthpacks = false)
    {
        // Comparing with the state before the check grants the XP, token and kill only once, on
        // the change to dead.
        bool wasDead = isDead;
        base.DeadCheck(ignorehealthpacks);
        if (isDead && !wasDead)
        {
            ReturnHealthBar();
            XPManager.instance.AddXPItem(myStats.xp, PlayerInfo.instance.GetDifficulty(myStats.level), transform.position + Vector3.up);
            TokenManager.instance.DropToken(transform.position + Vector3.up);
            if (GoalManager.instance)
                GoalManager.instance.GoalKill();
            if (myTargetManager)
                myTargetManager.canDeactivate = false;
        }
    }
}
