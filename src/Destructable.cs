using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Anything that has a team and health and can be destroyed: characters, crates and flowers.
/// </summary>
public class Destructable : MonoBehaviour
{
    public int team;
    public DestructableStats myStats = new DestructableStats();
    public bool isDead;
    // Blockades (crates, gates) take the weapons' damage versus blockers instead of their damage.
    public bool blockade;
    public bool targetable = true;
    public Transform targetPoint;
    public DeathType deathType;
    public UnitSoundManager soundManager;

    public List<GameObject> itemToDrop = new List<GameObject>();
    public int numberToDrop = 1;

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
    }

    public void TakeDamage(float amount)
    {
        TakeDamage(amount, false);
    }

    public virtual void TakeDamage(float amount, bool criticalHit, bool ignorehealthpacks = false)
    {
        if (isDead)
            return;

        myStats.health -= amount;
        DeadCheck(ignorehealthpacks);
    }

    /// <summary>
    /// Dies once: the first check at zero health or below sets isDead and drops the items.
    /// </summary>
    public virtual void DeadCheck(bool ignorehealthpacks = false)
    {
        if (isDead || myStats.health > 0)
            return;

        isDead = true;
        DropItem();
    }

    public virtual void DropItem()
    {
        for (int m = 0; m < numberToDrop; m++)
        {
            foreach (GameObject item in itemToDrop)
            {
                GameObject drop = ObjectPool.instance.GetAnObject(item, 10, transform.position);
                drop.SetActive(true);
                PickUp pickUp = drop.GetComponent<PickUp>();
                if (pickUp)
                {
                    pickUp.StartUp(transform.position);
                }
            }
        }
    }
}
