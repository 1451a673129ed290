using UnityEngine;

/// <summary>
/// Something the player switches by walking into it.
/// </summary>
public class Activatable : MonoBehaviour
{
    public bool activated;

    public virtual void StartActivity()
    {
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (activated || !other.GetComponent<DestructablePlayerCharacter>())
            return;
        activated = true;
        StartActivity();
    }
}
