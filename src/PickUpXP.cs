/*
 * An XP orb that is kicked in a random direction at start and pulled toward the player once within
 * 4 units.
 */
using UnityEngine;

public class PickUpXP : PickUp {
	public Transform target;
	public bool boosted;
	public float force = 10f;

	public override void Collected (DestructablePlayerCharacter player)
	{
		UIMovement.instance.ShowXp(amount,transform.position,boosted);
	}

	public override void Start()
	{
		base.Start();

		// Integer Random.Range gives -5 to 4 on each axis.
		rigBody.AddForce(new Vector2(Random.Range(-5,5),Random.Range(-5,5)),ForceMode2D.Impulse);
	}

	public void Update()
	{
		if(!target)
		{
			target = UIManager.instance.playerController.transform;
		}else
		{
			// The factor 4 minus the distance is clamped at zero, so the pull grows as the orb
			// gets closer.
			rigBody.AddForce((target.position - transform.position)*force*Mathf.Max(0,4f-Vector3.Distance(target.position,transform.position)));
		}
	}
}
