/*
 * Pulses an object's scale between minSize and maxSize times its starting scale, and switches
 * direction when the y axis passes either bound.
 */
using UnityEngine;

public class ScalePulse : MonoBehaviour {

    private Vector3 startScale;
    public float speed = 1;
    public float minSize = 0.8f, maxSize = 1.2f;
    public bool upFirst = true;
    public bool canScale = true;

    // Use this for initialization
    void Start () {
        startScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {

        if (!canScale)
        { return; }

        if (upFirst)
        {
            if (transform.localScale.y <= startScale.y * (maxSize))
            {
                // Growth is in proportion to the current scale. At speed 1 and 60 frames a second,
                // each frame adds about 1.7%, so going from 1 to past 1.2 takes 12 frames.
                transform.localScale += transform.localScale * speed * Time.deltaTime;

            }
            else
            { upFirst = false; }
        }
        else
        {
            if (transform.localScale.y >= startScale.y * minSize)
            {
                transform.localScale -= transform.localScale * speed * Time.deltaTime;

            }
            else
            { upFirst = true; }
        }
    }
}
