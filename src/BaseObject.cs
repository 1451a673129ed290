using UnityEngine;

/// <summary>
/// The base of the stage's plain objects (pickups, projectiles, grenades, mines): an id and a team.
/// </summary>
public class BaseObject : MonoBehaviour
{
    public string id = string.Empty;
    public int team;

    public virtual void Start()
    {
    }
}
