/*
 * Runs a stationary swamp boss through its own SwampBossState machine and ignores the base
 * character state machine. Zones hold a boss position, attack trigger points and flower spawn
 * points; actions hold per-cycle numbers indexed by cycleNumber. The boss spawns, idles for
 * attackSpeed seconds, then swipes at the trigger point the player is in and returns to idle.
 * Killing every spawned flower dazes it, then it retreats and forces an ambush. It reappears in a
 * random zone for the next cycle with new flowers. While the boss is active, flowers recharge
 * every healInterval seconds, and death kills all remaining flowers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One arena location: where the boss stands, its attack trigger points, and the spots flowers may
/// spawn on.
/// </summary>
[System.Serializable]
public class SwampBossZone
{
    public Transform bossPos;
    public List<SwampBossTriggerItem> triggerItems = new List<SwampBossTriggerItem>();
    public List<Transform> flowerSpawn = new List<Transform>();
}

/// <summary>
/// One attack point. The player flag is read by GetTargetItem to choose the swipe and by DoSwipe to
/// decide whether the hit lands; Start links myZone back to this item.
/// </summary>
[System.Serializable]
public class SwampBossTriggerItem
{
    public DestructableCharacterBossSwamp.AttackPoint pointType;
    public bool player;
    public TriggerSwampBossZone myZone;
}

/// <summary>
/// Numbers for one fight cycle, picked by cycleNumber.
/// </summary>
[System.Serializable]
public class SwampAction
{
    public AmbushInfo ambushInfo;
    /// <summary>
    /// Seconds the boss idles before each attack.
    /// </summary>
    public float attackSpeed = 3;
    /// <summary>
    /// Flowers spawned per cycle. Each spawn spot is used at most once, so the zone needs at least
    /// this many spots.
    /// </summary>
    public int flowerNumberMax = 3;
    public float flowerArmor = 0.3f;
    public float flowerResgeration = 100;

    public float damage = 10;

    /// <summary>
    /// Seconds between flower recharges while the boss is active.
    /// </summary>
    public float healInterval = 10;
    public float healAmount = 500;

}

public class DestructableCharacterBossSwamp : DesructaleCharacterBoss
{
    public enum SwampBossState
    {
        Spawn,
        AngrySpawn,
        Idle,
        Attack,
        Dazzed,
        Retreate,
        Death,
    }

    public enum AttackPoint { rightTop, rightMid, rightBottom, center, leftTop, leftMid, leftBottom };
    /// <summary>
    /// Index into zones for the boss's current location, trigger points and flower spots.
    /// </summary>
    public int currentZone;
    public SwampBossState currentBossState;

    /// <summary>
    /// Index into actions; AngrySpawn raises it but clamps it to the last entry.
    /// </summary>
    public int cycleNumber;

    public List<SwampBossZone> zones = new List<SwampBossZone>();
    public List<SwampAction> actions = new List<SwampAction>();
    public List<DestructableContainerFlower> flowers = new List<DestructableContainerFlower>();

    /// <summary>
    /// Countdown for timed states: set on entering a state, lowered each frame in DoBossState,
    /// reset to 0 by ChangeBossState.
    /// </summary>
    public float stateTimer;
    /// <summary>
    /// True while a DoSwipe is running, so DoAttack starts only one swipe at a time.
    /// </summary>
    public bool doingAttack;
    public GameObject flower;

    /// <summary>
    /// Countdown to the next flower recharge in Update.
    /// </summary>
    public float currentTimer;

    public ParticleSystem healParticle;

    /// <summary>
    /// Swipe particles, played by DoSwipe for the matching point: pHR, pMR, pLR for right top, mid
    /// and bottom; pHL, pML, pLL for the left ones; pHM for center.
    /// </summary>
    public ParticleSystem pHR;
    public ParticleSystem pMR;
    public ParticleSystem pLR;

    public ParticleSystem pHL;
    public ParticleSystem pML;
    public ParticleSystem pLL;

    public ParticleSystem pHM;

    public override void Start()
    {
        base.Start();
        // Each trigger zone gets a link to its item before any attack can read it.
        foreach(SwampBossZone z in zones)
        {
            foreach(SwampBossTriggerItem t in z.triggerItems)
            {
                t.myZone.myItem = t;
            }
        }

        // currentBossState starts as Spawn, the first enum value, so without force the enter step
        // would not run.
        ChangeBossState(SwampBossState.Spawn, true);
    }

    protected override void Update()
    {
        // base.Update is not called; this state machine replaces it.
        DoBossState();

        currentTimer -= Time.deltaTime;
        // The recharge countdown runs always but fires only outside retreat and spawns; both spawn
        // states reset it on entry.
        if (!isDead && currentBossState != SwampBossState.Retreate && currentBossState != SwampBossState.Spawn && currentBossState != SwampBossState.AngrySpawn)
        {
            if (currentTimer <= 0)
            {
                FlowerHeal();
                currentTimer = actions[cycleNumber].healInterval;
            }
        }
        
    }

    public void FlowerHeal()
    {
        foreach(DestructableContainerFlower flower in flowers)
        {
            flower.ChargeHealth();
        }
    }

    /// <summary>
    /// So calls like the one in DeadCheck do nothing here; the boss's state lives in
    /// currentBossState.
    /// </summary>
    public override void ChangeState(DestructableCharacter.State newState)
    {

        //Purposely Don't Use The Base Class Change State
    }

    /// <summary>
    /// Plays the heal particle, heals by the current cycle's healAmount and shows it as "+amount".
    /// </summary>
    public void HealIt()
    {
        healParticle.Play();
        Heal(actions[cycleNumber].healAmount);
        UICombatText.instance.ShowText(UICombatText.PopUpTypes.heal, this.transform.position + (Vector3.up * 2), "+" + UICombatText.instance.SetNumber(actions[cycleNumber].healAmount));
    }

    /// <summary>
    /// Health is lowered directly instead of through base.TakeDamage. DeadCheck runs before the bar
    /// update, so the killing blow's bar shows 0 or below.
    /// </summary>
    public override void TakeDamage(float amount, bool criticalHit, bool ignorehealthpacks = false)
    {
        if (isDead)
            return;

        myStats.health -= amount;

        DeadCheck(ignorehealthpacks);

        EffectManager.instance.PlayParticle(EffectManager.EffectType.Swamp, transform.position + Vector3.up);
        UIBossHealth.instance.healthBar.value = (myStats.health / myStats.maxHealth);
        UIBossHealth.instance.SetAmount(Mathf.FloorToInt(myStats.health).ToString() + "/" + Mathf.FloorToInt(myStats.maxHealth).ToString());
        soundManager.PlayUnitSound(UnitSoundManager.UnitSoundType.impact);

        if (criticalHit)
        {
            UICombatText.instance.ShowText(UICombatText.PopUpTypes.critDamage, this.transform.position + (Vector3.up * 2), UICombatText.instance.SetNumber(amount));
        }
        else
        {
            UICombatText.instance.ShowText(UICombatText.PopUpTypes.damage, this.transform.position + (Vector3.up * 2), UICombatText.instance.SetNumber(amount));
        }
    }

    public override void DeadCheck(bool ignorehealthpacks = false)
    {
        if(myStats.health <= 0)
        {
            isDead = true;
        }

        if (isDead)
        {
            GameManager.OnStop -= OnStop;
            GameManager.OnStart -= OnStart;

            ChangeState(DestructableCharacter.State.dead);
            ChangeBossState(SwampBossState.Death);
            soundManager.PlayUnitSound(UnitSoundManager.UnitSoundType.death);
            UIBossHealth.instance.obj.SetActive(false);

            // The flowers are copied first, so the kill loop is unaffected if a dying flower
            // removes itself from flowers through OnFlowerDeath. That call cannot leave Death,
            // which is final.
            List<DestructableContainerFlower> flowerCopy = new List<DestructableContainerFlower>();
            
            foreach(DestructableContainerFlower flower in flowers)
            {
                flowerCopy.Add(flower);
            }
            DoDeathItems();
            for(int i = 0;i < flowerCopy.Count;i++)
            {
                flowerCopy[i].TakeDamage(10000);
            }
        }
    }

    /// <summary>
    /// Death is final: once entered, no state change is accepted. force re-enters the current state
    /// and reruns its enter step.
    /// </summary>
    public void ChangeBossState(SwampBossState newState, bool force = false)
    {
        if (currentBossState == SwampBossState.Death)
        {
            return;
        }
        if(currentBossState != newState || force)
        {
            // States that set no timer, such as Attack and Death, keep it at 0.
            stateTimer = 0;
            currentBossState = newState;
            EnterBossState();
        }
    }

    public void EnterBossState()
    {
        switch (currentBossState)
        {
            case SwampBossState.Spawn:
                currentTimer = actions[cycleNumber].healInterval;
                stateTimer = 2f;
                soundManager.PlayUnitSound(UnitSoundManager.UnitSoundType.spawn);
                myAnim.SetInteger("State", 0);
                StartCoroutine(SpawnFlowers(actions[cycleNumber].flowerNumberMax));
                break;
            case SwampBossState.AngrySpawn:
                // Example with 3 actions: later cycles use 1 and then 2, and every later
                // AngrySpawn stays on 2.
                cycleNumber++;
                if(cycleNumber >= actions.Count)
                {
                    cycleNumber = actions.Count - 1;
                }
                currentTimer = actions[cycleNumber].healInterval;
                stateTimer = 2f;
                myAnim.SetInteger("State", 0);
                myAnim.SetTrigger("Spawn");
                soundManager.PlayUnitSound(UnitSoundManager.UnitSoundType.spawn);
                StartCoroutine(SpawnFlowers(actions[cycleNumber].flowerNumberMax));
                break;
            case SwampBossState.Idle:
                stateTimer = actions[cycleNumber].attackSpeed;
                myAnim.SetInteger("State", 0); 
                break;
            case SwampBossState.Attack:
                break;
            case SwampBossState.Dazzed:
                // Stays dazed 5 seconds, then retreats.
                stateTimer = 5;
                myAnim.SetInteger("State", 1);
                break;
            case SwampBossState.Death:
                soundManager.PlayUnitSound(UnitSoundManager.UnitSoundType.death);

                myAnim.SetInteger("State", 4);
                break;
            case SwampBossState.Retreate:       
		        // Gone for 20 seconds during the forced ambush, then DoRetreate moves it.
		        stateTimer = 20;
                AmbushManager.instance.ForceAmbush(actions[cycleNumber].ambushInfo);
                myAnim.SetTrigger("Retreat");
                break;
        }
        
    }

    public void DoBossState()
    {
        // Freezing stops state timers and actions, but the recharge countdown in Update keeps
        // running.
        if (freeze)
        {
            return;
        }
        stateTimer -= Time.deltaTime;
        switch (currentBossState)
        {
            case SwampBossState.Spawn:
                DoSpawn();
                break;
            case SwampBossState.AngrySpawn:
                DoAngrySpawn();
                break;
            case SwampBossState.Idle:
                DoIdle();
                break;
            case SwampBossState.Attack:
                DoAttack();
                break;
            case SwampBossState.Dazzed:
                DoDazzed();
                break;
            case SwampBossState.Death:
                DoDeath();
                break;
            case SwampBossState.Retreate:
                DoRetreate();
                break;
        }
    }

    public void DoSpawn()
    {
        if(stateTimer <= 0)
        {
            ChangeBossState(SwampBossState.Idle, false);
        }
    }

    public void DoAngrySpawn()
    {
        if (stateTimer <= 0)
        {
            ChangeBossState(SwampBossState.Idle, false);
        }
    }

    public void DoIdle()
    {
        if(stateTimer <= 0)
        {
            ChangeBossState(SwampBossState.Attack, false);
        }
    }

    /// <summary>
    /// Runs every frame in Attack and waits until the player stands in one of the current zone's
    /// trigger points.
    /// </summary>
    public void DoAttack()
    {
        if (doingAttack == false)
        {
            SwampBossTriggerItem target = GetTargetItem();
            if(target == null)
            {
                return;
            }
            if (!target.myZone)
            {
                return;
            }
            StartCoroutine(DoSwipe(target));
        }
    }

    public void DoDazzed()
    {
        if(stateTimer <= 0)
        {
            ChangeBossState(SwampBossState.Retreate, false);
        }
    }

    public void DoRetreate()
    {
        if(stateTimer <= 0)
        {
            // Any zone may be picked, including the current one.
            currentZone = Random.Range(0, zones.Count);
            transform.position = zones[currentZone].bossPos.position;
            ChangeBossState(SwampBossState.AngrySpawn);
        }

    }

    public void DoDeath()
    {

    }

    /// <summary>
    /// Returns the first item, in list order, whose player flag is set; null if none.
    /// </summary>
    public SwampBossTriggerItem GetTargetItem()
    {
        foreach(SwampBossTriggerItem item in zones[currentZone].triggerItems)
        {
            if (item.player)
                return item;
        }
        return null;
    }

    /// <summary>
    /// Sets up the animation, delayed particle and timings for the chosen point; left points mirror
    /// the body first. It then waits damageDelay, applies the hit, and waits delay to recover. For
    /// rightTop that is 1.42 s to the hit plus 0.16 s. The hit lands only if the player is still in
    /// that point when it resolves.
    /// </summary>
    public IEnumerator DoSwipe(SwampBossTriggerItem targ)
    {
        Vector3 theScale;
        float delay = 0;
        float damageDelay = 0;
        doingAttack = true;

        switch (targ.pointType)
        {
            case AttackPoint.rightTop:

                delay = 0.16f;
                damageDelay = 1.42f;

                AttackEffect(0.3f, pHR);
                myAnim.SetTrigger("SwipeHigh");
                break;
            case AttackPoint.rightMid:

                delay = 0.23f;
                damageDelay = 1.35f;

                AttackEffect(0.3f, pMR);
                myAnim.SetTrigger("SwipeMid");
                break;
            case AttackPoint.rightBottom:
                delay = 0.23f;
                damageDelay = 1.35f;

                AttackEffect(0.3f, pLR);
                myAnim.SetTrigger("SwipeLow");
                break;
            case AttackPoint.leftTop:
                delay = 0.16f;
                damageDelay = 1.42f;

                theScale = body.localScale;
                theScale.x *= -1;
                body.localScale = theScale;

                AttackEffect(0.3f, pHL);
                myAnim.SetTrigger("SwipeHigh");
                break;
            case AttackPoint.leftMid:
                delay = 0.23f;
                damageDelay = 1.35f;

                theScale = body.localScale;
                theScale.x *= -1;
                body.localScale = theScale;

                AttackEffect(0.3f, pML);
                myAnim.SetTrigger("SwipeMid");
                break;
            case AttackPoint.leftBottom:
                delay = 0.23f;
                damageDelay = 1.35f;

                theScale = body.localScale;
                theScale.x *= -1;
                body.localScale = theScale;

                AttackEffect(0.3f, pLL);
                myAnim.SetTrigger("SwipeLow");
                break;
            case AttackPoint.center:
                delay = 0.82f;
                damageDelay = 1.18f;

                AttackEffect(0.3f, pHM);
                myAnim.SetTrigger("Smash");
                break;
        }

        yield return new WaitForSeconds(damageDelay);
        soundManager.PlayUnitSound(UnitSoundManager.UnitSoundType.weapon);
        if (targ.player)
        {
            UIManager.instance.playerController.TakeDamage(actions[cycleNumber].damage);
        }

        yield return new WaitForSeconds(delay);
        theScale = body.localScale;

        // Abs restores the normal facing after a mirrored left swipe.
        theScale.x = Mathf.Abs(theScale.x);

        body.localScale = theScale;
        doingAttack = false;

        // If every flower died during the swipe the boss is already Dazzed, so that request
        // changes nothing and its timer runs on; otherwise it goes back to Idle.
        if(isDead)
        {
            ChangeBossState(SwampBossState.Death, false);
        }
        else if (currentBossState == SwampBossState.Dazzed)
        {
            ChangeBossState(SwampBossState.Dazzed, false);
        }
        else
        {
            ChangeBossState(SwampBossState.Idle, false);
        }

    }

    public IEnumerator DoSpit()
    {
        yield return new WaitForFixedUpdate();
    }

    /// <summary>
    /// Plays the particle t seconds later, so it matches the swing animation.
    /// </summary>
    public virtual void AttackEffect(float t, ParticleSystem sys)
    {
        StartCoroutine(DoAttackEffect(t, sys));
    }

    public IEnumerator DoAttackEffect(float t, ParticleSystem sys)
    {
        yield return new WaitForSeconds(t);
        sys.Play();
    }

    /// <summary>
    /// The last flower's death dazes the boss; the boss bar's flower count is updated either way.
    /// </summary>
    public void OnFlowerDeath(DestructableContainerFlower f)
    {
        flowers.Remove(f);
        if(flowers.Count <= 0)
        {
            ChangeBossState(SwampBossState.Dazzed, false);
        }

        UIBossHealth.instance.FlowerCount(flowers.Count);
    }

    /// <summary>
    /// Clears the old list at once, waits 1 to 3 seconds, then places flowers one by one on
    /// distinct random spots, 0.5 to 1.5 seconds apart. Each flower gets a reference to this boss.
    /// It stops early if the boss dies.
    /// </summary>
    public IEnumerator SpawnFlowers(int numberOfFlowers)
    {
        flowers.Clear();
        yield return new WaitForSeconds(Random.Range(1f, 3f));
        List<int> possible = new List<int>();
        for (int i = 0;i < zones[currentZone].flowerSpawn.Count;i++)
        {
            possible.Add(i);
        }
        while(numberOfFlowers > 0 && !isDead)
        {
            numberOfFlowers--;
            int pos = possible[Random.Range(0, possible.Count)];
            GameObject flow = Instantiate(flower, zones[currentZone].flowerSpawn[pos].position, Quaternion.identity);
            // The chosen spot is removed so no two flowers share one.
            possible.Remove(pos);
            flowers.Add(flow.GetComponent<DestructableContainerFlower>());
            flow.GetComponent<DestructableContainerFlower>().boss = this;
            UIBossHealth.instance.FlowerCount(flowers.Count);
            yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
        }
    }
}
