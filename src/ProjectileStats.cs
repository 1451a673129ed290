/// <summary>
/// What a fired projectile carries from its weapon.
/// </summary>
[System.Serializable]
public class ProjectileStats
{
    public float damage;
    public float blockadeDamage;
    public float speed;
    public float range;
}
