/*
 * Moves a pooled bullet along its local x axis and damages Destructables it touches. After its
 * last hit, or at maximum range, it plays an impact and returns itself to ObjectPool. Fired resets
 * the per-shot state on reuse, and GameManager's start and stop events resume and pause movement.
 * passThrough counts the hits it may still pierce, hitalready keeps one trigger collider from
 * counting twice, and explosive shots hurt everything within explosiveRange.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Projectile : BaseObject {

    public ProjectileStats myStats;
    public float dis;
    public bool canMove = true;
    public BoxCollider2D col;
    public GameObject bullet;
    public ParticleSystem impactPart;
    public float waitTime;
    /// <summary>
    /// DoImpact sets this so that FixedUpdate stops moving the bullet while the impact plays. Fired
    /// clears it.
    /// </summary>
    private bool impacted;
    public bool crit;
    /// <summary>
    /// Remaining pierces. Each hit decrements it, and a value below zero ends the shot.
    /// </summary>
    public int passThrough;
    public bool explosive;
    public bool isExploding;
    public LayerMask destructLayer;

    public List<Collider2D> hitalready = new List<Collider2D>();

    public float explosiveRange = 3;
   
    void OnEnable()
    {
        // Subscribed while enabled only: OnDisable removes the handlers again.
        GameManager.OnStop += OnStop;
        GameManager.OnStart += OnStart;
    }

    void OnDisable()
    {
        GameManager.OnStop -= OnStop;
        GameManager.OnStart -= OnStart;
    }

    public override void Start()
    {
        base.Start();
    }

    public virtual void OnStart()
    {
        canMove = true;
    }

    public virtual void OnStop()
    {
        canMove = false;
    }

    /// <summary>
    /// Call this on each reuse, because a returned bullet still has its collider and bullet object
    /// disabled and impacted set.
    /// </summary>
    public void Fired()
    {
        hitalready.Clear();
        dis = 0;
        col.enabled = true;
        bullet.SetActive(true);
        impacted = false;
    }

    public void FixedUpdate()
    {
        if (impacted)
        { return; }

        if (!canMove)
        { return; }

        if (dis < myStats.range)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step. With speed 20, range 10 and a
            // 0.02 s step, the bullet moves 0.4 per step and impacts after about 25 steps.
            dis += Time.deltaTime * myStats.speed;
            transform.Translate(myStats.speed * Time.deltaTime, 0, 0, Space.Self);
            return;
        }

        DoImpact();
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        Destructable dest = coll.gameObject.GetComponent<Destructable>();
        if (dest)
        {

            if (dest.team != team)
            {
               
                if (dest.blockade)
                { dest.TakeDamage(myStats.blockadeDamage, crit); }
                else
                { dest.TakeDamage(myStats.damage, crit); }
            }
        }
        else if (coll.transform.parent)
        {
            dest = coll.transform.parent.gameObject.GetComponent<Destructable>();

            if (dest && dest.team != team)
            {
                if (dest.blockade)
                { dest.TakeDamage(myStats.blockadeDamage, crit); }
                else
                { dest.TakeDamage(myStats.damage, crit); }
            }
        }

        // Ground sets passThrough to zero, so the decrement below drops it to -1 and the shot ends
        // however much pierce was left.
        if (coll.gameObject.tag == "Ground")
        {
            passThrough = 0;
        }

        passThrough--;
        if (passThrough < 0)
        {
            DoImpact();
        }

    }

    void OnTriggerEnter2D(Collider2D coll)
    {

        // A collider already pierced is ignored, so re-entering it costs no further pierce.
        if (hitalready.Contains(coll))
        { return; }

        if (coll.gameObject.tag == "Ground" )
        {
            passThrough = 0;
        }

        Destructable dest = coll.gameObject.GetComponent<Destructable>();
        // With passThrough 1, the first enemy drops it to 0 and is recorded in hitalready. The
        // second enemy drops it to -1 and ends the shot, though that second enemy still takes
        // damage below.
        passThrough--;
        // A same-team unit never ends a plain bullet: the pierce spent here is refunded below.
        if (passThrough < 0 && (explosive || !(dest && dest.team == team)))
        {
            DoImpact();
        }
        else
        {
            hitalready.Add(coll);
        }


        if (explosive)
        {
            // An explosive shot starts the area blast on each trigger and returns. The touched
            // collider gets no separate direct hit unless it lies on destructLayer within range.
            StartCoroutine(DoExposion());
            return;
        }

        if (dest)
        {

            if (dest.team != team)
            {
             
                if (dest.blockade)
                { dest.TakeDamage(myStats.blockadeDamage, crit); }
                else
                { dest.TakeDamage(myStats.damage, crit); }
            }
            else
            {
                passThrough++;
            }
        }
        else if (coll.transform.parent)
        {
            // A collider on a child object resolves to a Destructable on its direct parent.
            dest = coll.transform.parent.gameObject.GetComponent<Destructable>();

            if (dest && dest.team != team)
            {
                if (dest.blockade)
                { dest.TakeDamage(myStats.blockadeDamage, crit); }
                else
                { dest.TakeDamage(myStats.damage, crit); }
            }
        }

    }

    IEnumerator DoExposion()
    {

        // Only colliders on destructLayer count. One is processed per frame, so the damage lands
        // over as many frames as there are colliders.
        Collider2D[] col = Physics2D.OverlapCircleAll(transform.position, explosiveRange, destructLayer);

        foreach (Collider2D c in col)
        {
            if (c != null)
            {

                Destructable dest = c.GetComponent<Destructable>();
                if (dest)
                {

                    if (dest.team != team && !dest.isDead)
                    {
                       
                        if (dest.blockade)
                        { dest.TakeDamage(myStats.blockadeDamage, crit); }
                        else
                        { dest.TakeDamage(myStats.damage, crit); }
                    }
                }
                else if (c.transform.parent)
                {
                    dest = c.transform.parent.gameObject.GetComponent<Destructable>();

                    if (dest && dest.team != team)
                    {
                        if (dest.blockade)
                        { dest.TakeDamage(myStats.blockadeDamage, crit); }
                        else
                        { dest.TakeDamage(myStats.damage, crit); }
                    }
                }
            }

            yield return new WaitForEndOfFrame();
        }
    }

    public void DoImpact()
    {
        col.enabled = false;
        impacted = true;
        bullet.SetActive(false);
        impactPart.Play();

        if (crit)
        { EffectManager.instance.PlayParticle(EffectManager.EffectType.Crit, transform.position); }

        // Waits waitTime so the impact particles can play before the object goes back to the pool
        // and is disabled.
        StartCoroutine(Return());
    }

    IEnumerator Return()
    {
        yield return new WaitForSeconds(waitTime);
        ObjectPool.instance.ReturnAnObject(gameObject);
    }
}
