/*
 * Groups references to two Text components, an Image and a Toggle so other scripts can fill them.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendItem : MonoBehaviour
{
    public Text message;
    public Text pName;
    public Image icon;
    public Toggle tog;
}
