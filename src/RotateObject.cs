/*
 * Spins its object each frame by rotate degrees per second, independent of frame rate.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
    public Vector3 rotate;
    void Update()
    {
        transform.Rotate(rotate * Time.deltaTime);
    }
}
