/*
 * Spawns token pickups from the object pool at a position, with odds read from the current level's
 * info in Start, and counts how many it has dropped.
 */
using UnityEngine;

public class TokenManager : MonoBehaviour
{
    public static TokenManager instance;

    public GameObject tokenObj;
    public int total;
    public float chanceToDrop;
    public float chanceToDropMax;

    public void Awake()
    {
        instance = this;
    }
    public void Start()
    {
        chanceToDrop = GameManager.instance.levelInfo.tokenDrops;
        chanceToDropMax = GameManager.instance.levelInfo.zombieNumbers;
    }

    /// <summary>
    /// A level expects chanceToDrop tokens out of its chanceToDropMax kills; a drop is one token.
    /// </summary>
    public void DropToken(Vector3 position )
    {
        // Drops with probability chanceToDrop / chanceToDropMax: 5 tokenDrops over 50
        // zombieNumbers gives 10% per call, and a value above the max always drops.
        if (Random.Range(0f, chanceToDropMax) >= chanceToDrop)
            return;
        total++;
        GameObject token = ObjectPool.instance.GetAnObject(tokenObj, 3, position);
        token.SetActive(true);
        PickUp pickUp = token.GetComponent<PickUp>();
        pickUp.StartUp(position);
        pickUp.amount = 1;
    }
}
