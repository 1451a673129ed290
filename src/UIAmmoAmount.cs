using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An ammo amount shown on the ready menu.
/// </summary>
public class UIAmmoAmount : MonoBehaviour
{
    public Text amount;
}
