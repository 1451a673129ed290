/*
 * A coin that shows its gold gain when collected and is pulled toward the player when nearby.
 */
using UnityEngine;

public class PickUpCoin : PickUp {
	public Transform target;
	public bool boosted;
	public float force = 10f;



	public override void Collected (DestructablePlayerCharacter player)
	{
		player.PlayPickUpEffect(0);
		UIMovement.instance.ShowCoins(amount,transform);
		UICombatText.instance.ShowText(UICombatText.PopUpTypes.gold,transform.position + new Vector3(0,2,0),"+"+UICombatText.instance.SetNumber(amount));
	}

	public void Update()
	{
		if(!target)
		{
			target = UIManager.instance.playerController.transform;
		}else
		{
			// The pull scales with the offset times 4 minus the distance, and stops beyond 4
			// units. At distance 1 the factor is 3.
			rigBody.AddForce((target.position - transform.position)*force*Mathf.Max(0,4f-Vector3.Distance(target.position,transform.position)));
		}
	}
}
