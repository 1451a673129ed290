/*
 * Pooled icon that carries the amount it represents while it flies to the HUD.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMovementItem : BaseObject
{
    public int count;
}
