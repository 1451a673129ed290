/*
 * Spawns XP pickups from the object pool: Start sizes the pools and reads the Quality setting to
 * decide whether to split drops, and AddXPItem scales an amount by difficulty and spreads it over
 * the pickups.
 */
using UnityEngine;

public class XPManager : MonoBehaviour
{
    public static XPManager instance;

    public GameObject xpItem;
    public GameObject xpBoosted;
    public bool showFX;

    public void Awake()
    {
        instance = this;
    }
    public void Start()
    {
        // A missing Quality key also counts as 10, so effects default to on.
        if (PlayerPrefs.GetInt("Quality", 10) == 10)
        {
            showFX = true;
        }
        else
        {
            showFX = false;
        }
        if( PlayerInfo.instance.HasBuff() )
        {
            // The boosted pool exists only if the buff was active at Start.
            ObjectPool.instance.CreateNewPool(xpBoosted, 25);
        }
        ObjectPool.instance.CreateNewPool(xpItem, 25);
    }

    public void AddXPItem( int amt, int difficulty, Vector3 pos)
    {
        int iter = 4;
        if( showFX == false)
        {
            iter = 1;
        }

        int value = 0;
        int overflow = 0;

        // Difficulty 0 spawns nothing, 1 rounds 60% up, and 3 and 4 give 1.5 and 3 times; 2 and
        // any other value keep amt.
        switch (difficulty)
        {
            case 0:
                amt = 0;
                return;
            case 1:
                amt = Mathf.CeilToInt( amt * 0.6f );
                break;
            case 2:
                break;
            case 3:
                amt = Mathf.CeilToInt( amt * 1.5f );
                break;
            case 4:
                amt = Mathf.CeilToInt( amt * 3f);
                break;
        }
        // Example: amt 10 at difficulty 3 becomes 15; split four ways that gives value 3 and
        // overflow 3, so the first pickup holds 6 and the others 3 each, 15 in all.
        value = Mathf.FloorToInt(amt / (float)iter);
        overflow = amt - (value * iter);

        for ( int i = 0; i < iter; i ++ )
        {
            GameObject newXP = ObjectPool.instance.GetAnObject(xpItem, 10, pos, Quaternion.identity);
            newXP.SetActive(true);
            newXP.GetComponent<PickUp>().StartUp(pos);
            newXP.GetComponent<PickUpXP>().amount = value;
            if( i == 0 )
            {
                newXP.GetComponent<PickUpXP>().amount += overflow;
            }

            // With the buff, each pickup gets a twin from the boosted pool with the same amount,
            // which doubles the XP dropped.
            if (PlayerInfo.instance.HasBuff())
            {
                GameObject newXP2 = ObjectPool.instance.GetAnObject(xpBoosted, 10, pos, Quaternion.identity);
                newXP2.SetActive(true);
                newXP2.GetComponent<PickUp>().StartUp(pos);
                newXP2.GetComponent<PickUpXP>().amount = value;
                if (i == 0)
                {
                    newXP2.GetComponent<PickUpXP>().amount += overflow;
                }
            }
        }
    }
}
