using UnityEngine;

/// <summary>
/// A zone of the swamp boss's arena: marks its item while the player stands in it.
/// </summary>
public class TriggerSwampBossZone : MonoBehaviour
{
    public SwampBossTriggerItem myItem;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (myItem != null && other.GetComponent<DestructablePlayerCharacter>())
            myItem.player = true;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (myItem != null && other.GetComponent<DestructablePlayerCharacter>())
            myItem.player = false;
    }
}
