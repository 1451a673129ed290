/// <summary>
/// The stats of anything that can be destroyed: its health, movement, attack and rewards.
/// </summary>
[System.Serializable]
public class DestructableStats
{
    public string characterName = string.Empty;
    public int level = 1;
    public int difficulty;
    public float health = 100f;
    public float maxHealth = 100f;
    public float speed = 5f;
    public float jumpForce = 500f;
    public float doubleJumpForce = 400f;
    public float attackRange = 1f;
    public float sightRange;
    public float damage;
    public int gold;
    public int xp;
    public float spawnTime;
}
