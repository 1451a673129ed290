/*
 * Runs a thrown grenade's countdown and then explodes it once. Start launches a timer coroutine,
 * and an earlier hit on an Enemy-tagged object can trigger the same Explode. Explode freezes the
 * body, plays sound and effects, hides the grenade and starts a coroutine that damages living
 * Destructables of another team within range.
 */
using UnityEngine;
using System.Collections;

public class Grenade : BaseObject {

    public WeaponStats myStats;
    public bool hasExploded;
    public GameObject grenadeObj;
    public GameObject explosion;
    public Rigidbody2D myRig;
    public CircleCollider2D myCol;
    public ParticleSystem expPart;
    public UnitSoundManager mySound;
	// Use this for initialization
	public void Start () {
        StartCoroutine(TimedExplode());
	}

    IEnumerator TimedExplode()
    {
        yield return new WaitForSeconds(myStats.delayTime);
        Explode();
    }

    public void Explode()
    {
        // Both the timer and a collision can call this, and the flag makes any later call do
        // nothing.
        if (hasExploded)
        { return; }
       //setup
        myRig.isKinematic = true;
        if (mySound)
        { mySound.PlayUnitSound(UnitSoundManager.UnitSoundType.impact); }
        hasExploded = true;
        
        if (expPart)
        { expPart.Play(); }

        if (explosion)
        { explosion.SetActive(true); }

        grenadeObj.SetActive(false);
        myCol.enabled = false;
        StartCoroutine(DealTheDamage());
    }

    IEnumerator DealTheDamage()
    {
        Collider2D[] col = Physics2D.OverlapCircleAll(transform.position, myStats.range);

        // Colliders are handled one per frame, so a blast that reaches five targets spreads its
        // damage over five frames. A collider destroyed in the meantime compares equal to null and
        // is skipped.
        foreach (Collider2D c in col)
        {
            if (c == null)
            {
                yield return new WaitForEndOfFrame();
                continue;
            }

            Destructable dest = c.GetComponent<Destructable>();
            if (dest && dest.team != team && !dest.isDead)
            {
                if (dest.blockade)
                { dest.TakeDamage(myStats.damageVsBlockers); }
                else
                { dest.TakeDamage(myStats.damage); }
            }
            yield return new WaitForEndOfFrame();
        }

    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Enemy")
        {
            
            Explode();
        }
    }
}
