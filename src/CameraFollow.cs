using UnityEngine;

/// <summary>
/// The stage camera: keeps the target (the player's camera target) in view.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public static CameraFollow instance;

    public Camera myCam;
    public Transform target;
    public float smooth = 5f;

    public void Awake()
    {
        instance = this;
    }

    public void Follow()
    {
        if (!target)
            return;
        Vector3 pos = Vector3.Lerp(transform.position, target.position, smooth * Time.deltaTime);
        pos.z = transform.position.z;
        transform.position = pos;
    }
}
