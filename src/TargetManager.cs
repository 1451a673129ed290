/*
 * Tracks enemies of its owner, myDest, that enter its trigger circle, and answers targeting
 * queries over them. A collider counts when its own object or its parent carries a Destructable of
 * another team. For non-player owners, adding a target wakes the owner through StartUp and losing
 * the last one puts it to sleep through ShutDown. Queries return the nearest visible target,
 * optionally on one side, or all targets within a range, with sight tested by a raycast against
 * groundLayer.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetManager : MonoBehaviour
{
    public Destructable myDest;
    public DestructableAICharacter ai;
    public List<Destructable> targets = new List<Destructable>();
    public Transform tran;
    public bool player;
    public bool canDeactivate = true;
    public LayerMask groundLayer;

    public CircleCollider2D myCircle;


    public void Start()
    {
       
    }
    public void SetRange()
    {
        // The trigger radius is only set here, so detection follows the owner's sight stat as of
        // the last call.
        myCircle.radius = myDest.myStats.sightRange;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        Destructable otherdest = other.gameObject.GetComponent<Destructable>();
        if (otherdest)
        {
            // Dead units are never added, but exits remove units without a death check, so a unit
            // that dies inside still leaves the list when it exits.
            if( otherdest.isDead )
            {
                return;
            }
            if (otherdest.team != myDest.team)
            {
                if (!targets.Contains(otherdest))
                {
                    targets.Add(otherdest);
                    // StartUp runs for each newly added target, not only the first, so an owner
                    // that is already active gets AIStartUp again.
                    if( !player )
                    {
                        StartUp();
                    }
                }
            }
        }
        else
        {
            // A collider without a Destructable is resolved through its parent; only one level up
            // is checked.
            if (other.transform.parent)
            {
                otherdest = other.transform.parent.GetComponent<Destructable>();
                if (otherdest)
                {
                    if (otherdest.isDead)
                    {
                        return;
                    }
                    if (otherdest.team != myDest.team)
                    {
                        if (!targets.Contains(otherdest))
                        {
                            targets.Add(otherdest);
                            if (!player)
                            {
                                StartUp();
                            }
                        }
                    }
                }
            }
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        Destructable otherdest = other.gameObject.GetComponent<Destructable>();
        if (otherdest)
        {
            if (otherdest.team != myDest.team)
            {
                if (targets.Contains(otherdest))
                {
                    targets.Remove(otherdest);
                    // Only an empty list shuts down a non-player owner; player managers keep
                    // running.
                    if( !player && targets.Count == 0 )
                    {
                        ShutDown();
                    }
                }
            }
        }
        else
        {
            if (other.transform.parent)
            {
                otherdest = other.transform.parent.GetComponent<Destructable>();
                if (otherdest)
                {
                    if (otherdest.team != myDest.team)
                    {
                        if (targets.Contains(otherdest))
                        {
                            targets.Remove(otherdest);
                            if (!player && targets.Count == 0)
                            {
                                ShutDown();
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Removes d when it dies; a non-player owner left with no targets then shuts down.
    /// </summary>
    public void Died( Destructable d )
    {
        if( targets.Contains(d) )
        {
            targets.Remove(d);
            if (!player && targets.Count == 0)
            {
                ShutDown();
            }
        }
    }
    /// <summary>
    /// Walks backwards so that RemoveAt never shifts an unvisited entry into an index already
    /// passed; destroyed objects compare equal to null in Unity.
    /// </summary>
    public void CleanIt()
    {
        for( int i = targets.Count - 1; i >= 0; i -- )
        {
            if (targets[i] == null )
            {
                targets.RemoveAt(i);
            }
        }
    }
    public Destructable GetClosestTarget( bool left )
    {
        // Starting at 100 means targets 100 units or more away are never returned, and null comes
        // back when nothing qualifies.
        float dist = 100f;
        Destructable target = null;

        for (int q = 0; q < targets.Count; q++)
        {
            // Skips destroyed, dead and untargetable entries; distance and the side test use
            // targetPoint when it is set, otherwise the unit's transform.
            if (targets[q] && targets[q].isDead == false && targets[q].targetable )
            {
                if (left)
                {
                    if( targets[q].targetPoint )
                    {
                        // Strict comparisons put a target at exactly this object's x on neither
                        // side. Example: at x 0 with A at (-3, 0) and B at (-1, 4), left picks A
                        // at distance 3 over B at about 4.12, unless ground blocks the view to A.
                        if (targets[q].targetPoint.position.x < transform.position.x)
                        {
                            float targetDistance = Vector2.Distance(transform.position, targets[q].targetPoint.position);
                            if (dist > targetDistance && CanSee(targets[q].targetPoint))
                            {
                                dist = targetDistance;
                                target = targets[q];
                            }
                        }
                    }
                    else
                    {
                        if (targets[q].transform.position.x < transform.position.x)
                        {
                            float targetDistance = Vector2.Distance(transform.position, targets[q].transform.position);
                            if (dist > targetDistance && CanSee(targets[q].transform))
                            {
                                dist = targetDistance;
                                target = targets[q];
                            }
                        }
                    }
                }
                else if (!left)
                {
                    if (targets[q].targetPoint)
                    {
                        if (targets[q].targetPoint.position.x > transform.position.x)
                        {
                            float targetDistance = Vector2.Distance(transform.position, targets[q].targetPoint.position);
                            if (dist > targetDistance && CanSee(targets[q].targetPoint))
                            {
                                dist = targetDistance;
                                target = targets[q];
                            }
                        }
                    }
                    else
                    {
                        if (targets[q].transform.position.x > transform.position.x)
                        {
                            float targetDistance = Vector2.Distance(transform.position, targets[q].transform.position);
                            if (dist > targetDistance && CanSee(targets[q].transform))
                            {
                                dist = targetDistance;
                                target = targets[q];
                            }
                        }
                    }
                }
            }
        }

        return target;
    }
    /// <summary>
    /// Same search without the side test, always measured to the unit's transform rather than
    /// targetPoint.
    /// </summary>
    public Destructable GetClosestTarget()
    {
        float dist = 100f;
        Destructable target = null;

        for (int q = 0; q < targets.Count; q++)
        {
            if (targets[q].isDead == false && targets[q].targetable)
            {
                float targetDistance = Vector2.Distance(transform.position, targets[q].transform.position);
                if (dist > targetDistance && CanSee(targets[q].transform))
                {
                    dist = targetDistance;
                    target = targets[q];
                }
            }
        }

        return target;
    }

    public bool CanSee( Transform tar)
    {
        // Casts from one unit above this object toward one unit above the target, with length
        // equal to their distance, so only groundLayer colliders between them count; any hit means
        // no sight.
        RaycastHit2D hit = Physics2D.Raycast(transform.position + Vector3.up, tar.position + Vector3.up - (transform.position + Vector3.up), Vector3.Distance(tar.position + Vector3.up, transform.position + Vector3.up), groundLayer);
        if( hit )
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Returns every living target strictly closer than range, ignoring targetable and line of
    /// sight; the list is new, so changing it leaves targets untouched.
    /// </summary>
    public List<Destructable> GetTargetsInRange( float range )
    {
        List<Destructable> newTargets = new List<Destructable>();
        for (int q = 0; q < targets.Count; q++)
        {
            if (targets[q].isDead == false )
            {
                float targetDistance = Vector2.Distance(transform.position, targets[q].transform.position);
                if (range > targetDistance)
                {
                    newTargets.Add(targets[q]);
                }
            }
        }

        return newTargets;
    }

    public void ShutDown()
    {
        // canDeactivate false or a missing owner makes both ShutDown and StartUp do nothing.
        if( canDeactivate == false )
        {
            return;
        }
        if( myDest == false )
        {
            return;
        }
        DestructableAICharacter da = myDest.GetComponent<DestructableAICharacter>();
        if (da)
        {
            da.ReturnHealthBar();
        }
        // This object is detached and parked at the owner's position before the owner is
        // deactivated, because as a child it would be deactivated too and could not receive the
        // triggers that wake the owner; tran remembers where to reattach.
        tran = myDest.transform;
        transform.SetParent(null);
        transform.position = myDest.transform.position;
        myDest.gameObject.SetActive(false);
    }
    public void StartUp()
    {
        if (canDeactivate == false)
        {
            return;
        }
        if (myDest == false)
        {
            return;
        }
        // A dead owner stays inactive even if targets arrive.
        if( myDest.isDead )
        {
            return;
        }
        myDest.gameObject.SetActive(true);
        // Reattaches under the transform saved by ShutDown and recentres on it, then restarts any
        // AI component and lets it attack.
        transform.SetParent(tran);
        transform.localPosition = Vector3.zero;
        ai = myDest.gameObject.GetComponent<DestructableAICharacter>();
        if( ai)
        {
            ai.AIStartUp();
            ai.canAttack = true;
        }
    }
}
