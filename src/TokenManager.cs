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

    public void DropToken(Vector3 position )
    {
    }
}
