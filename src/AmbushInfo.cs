/// <summary>
/// An ambush: how many zombies, and how far from the spawn point they start.
/// </summary>
[System.Serializable]
public class AmbushInfo
{
    public int numberOfZombies = 1;
    public float ambushStartPoint;
}
