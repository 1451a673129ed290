/*
 * Flower prop tied to a swamp boss: it reports its death to the boss and can heal the boss after a
 * three-second charge. On death it turns off its collider, stops its dust, plays a swamp effect,
 * drops an item and triggers its death animation, with the death particle following 0.3 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestructableContainerFlower : Destructable
{

    public Animator flowerAnim;
    public ParticleSystem deathParticle;
    public ParticleSystem dust;
    public BoxCollider2D myCollider;

    public GameObject otherObjects;

    public DestructableCharacterBossSwamp boss;

    public int amt = 1;

    public ParticleSystem chargePart;

    public override void Start()
    {
        // Dust starts one second after the flower spawns.
        StartCoroutine(DoDust());
    }

    IEnumerator DoDust()
    {
        yield return new WaitForSeconds(1f);
        dust.Play();
    }

    public override void DeadCheck(bool ignorehealthpacks = false)
    {
        if (isDead)
            return;

        // Health at or below zero marks the flower dead and notifies the boss before the death
        // effects below run.
        if (myStats.health <= 0)
        {
            isDead = true;
            boss.OnFlowerDeath(this);
        }

        // Runs once, on the call that found the flower dead: later calls return above.
        if (isDead)
        {
            myCollider.enabled = false;
            dust.Stop();
            EffectManager.instance.PlayParticle(EffectManager.EffectType.Swamp, transform.position); 
            DropItem();
            StartCoroutine(DeathAnim());
        }
    }

    IEnumerator DeathAnim()
    {
        flowerAnim.SetTrigger("Death");
        yield return new WaitForSeconds(0.3f);
        deathParticle.Play();
    }

    public void ChargeHealth()
    {
        StartCoroutine(DoCharge());
    }

    IEnumerator DoCharge()
    {
        // The heal is cancelled if either flower or boss dies during the wait, e.g. charge at 0 s
        // and flower death at 2 s gives no heal.
        chargePart.Play();
        yield return new WaitForSeconds(3f);
        if(!boss.isDead && !isDead)
            boss.HealIt();
    }
    
}
