using UnityEngine;

/// <summary>
/// The base of the three bosses: their death rewards and healing.
/// </summary>
public class DesructaleCharacterBoss : DestructableCharacter
{
    public override void Start()
    {
        UIBossHealth.instance.obj.SetActive(true);
        ShowHealth();
    }

    /// <summary>
    /// A boss drops its items and XP, and counts as a kill for the goals.
    /// </summary>
    public void DoDeathItems()
    {
        XPManager.instance.AddXPItem(myStats.xp, PlayerInfo.instance.GetDifficulty(myStats.level), transform.position + Vector3.up);
        if (GoalManager.instance)
            GoalManager.instance.GoalKill();
    }

    public void Heal(float amount)
    {
        myStats.health = Mathf.Min(myStats.maxHealth, myStats.health + amount);
        ShowHealth();
    }

    void ShowHealth()
    {
        UIBossHealth.instance.healthBar.value = myStats.health / myStats.maxHealth;
        UIBossHealth.instance.SetAmount(Mathf.FloorToInt(myStats.health) + "/" + Mathf.FloorToInt(myStats.maxHealth));
    }
}
