/*
 * Moves a platform back and forth along a MovementPath and carries the player. FixedUpdate
 * ping-pongs a 0 to 1 percent along the path points through iTween, while trigger enter and exit
 * parent the player to the platform and can switch this platform and others on or off.
 */
using UnityEngine;

public class Platform : MonoBehaviour
{
    public int curPoint = 1;
    public bool activated = true;
    public MovementPath path;

    private Vector3 startScale = Vector3.zero;

    public float speed;
    public float percent;
    public bool forward;
    private Quaternion startRot;

    public bool triggerActivated;
    public bool triggerDeactivated;

    public Platform[] othersToActivate;

    // Use this for initialization
    void Start()
    {
        startScale = transform.localScale;
        startRot = transform.rotation;
    }

    public void FixedUpdate()
    {
        if (activated == false)
        {
            return;
        }

        if (forward)
        {
            // Inside FixedUpdate Time.deltaTime is the fixed step, so speed is the path fraction
            // per second: speed 0.25 covers one leg in 4 seconds, then percent is clamped to the
            // end and the direction flips.
            percent += Time.deltaTime * speed;
            if (percent >= 1)
            {
                percent = 1;
                forward = false;
            }
        }
        else
        {
            percent -= Time.deltaTime * speed;
            if (percent <= 0)
            {
                percent = 0;
                forward = true;
            }
        }
        transform.position = iTween.PointOnPath(path.points, percent);
        // Scale and rotation are reset to their Start values each step, so the platform keeps its
        // pose while it moves.
        transform.localScale = startScale;
        transform.rotation = startRot;
    }

    void OnTriggerEnter2D( Collider2D other )
    {
        if( other.GetComponent<DestructablePlayerCharacter>())
        {
            other.transform.SetParent(transform);
            if (triggerActivated)
            {
                activated = true;
                foreach (Platform p in othersToActivate)
                {
                    p.activated = true;
                }
            }
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.GetComponent<DestructablePlayerCharacter>())
        {
            other.transform.SetParent(null);
            if (triggerDeactivated)
            {
                activated = false;
            }
        }
    }

}
