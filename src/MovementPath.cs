using UnityEngine;

/// <summary>
/// Stores path data only. Platform reads points to place itself along the path.
/// </summary>
public class MovementPath : MonoBehaviour
{

    /// <summary>
    /// Path Color
    /// </summary>
    public Color color;

    /// <summary>
    /// Path Points
    /// </summary>
    public Transform[] points;

    void Start()
    {
    }

    void Update()
    {

    }
}
