/*
 * Fires through UIManager on press and on every frame after that until the pointer leaves the
 * button; releasing while still over it does not clear the flag here.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShootButton : MonoBehaviour, IPointerDownHandler, IPointerExitHandler
{
    public UIManager myManager;

    private bool down;
    public void OnPointerDown(PointerEventData eventData)
    {
        myManager.OnHoldShoot();
        down = true;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        down = false;
    }
    public void Update()
    {
        if( down )
        {
            myManager.OnHoldShoot();
        }
    }
}
