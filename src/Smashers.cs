/*
 * Moves a smasher between two points along a curve, repeating every 1/speed seconds.
 */
using UnityEngine;

public class Smashers : MonoBehaviour {

	public AnimationCurve moveCurve;
	public Transform smasher;
	public float speed;
	public float curAmt;
	public Transform point1;
	public Transform point2;

	public void Update()
	{
		curAmt+= speed*Time.deltaTime;

		if(curAmt>1)
		{
			// Resets to 0 instead of carrying the overshoot, so each cycle restarts at the curve's
			// start.
			curAmt = 0;
		}

		smasher.transform.position = Vector3.Lerp(point1.position,point2.position,moveCurve.Evaluate(curAmt));
	}
}
