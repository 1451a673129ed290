/*
 * Plays pickup effect 8 and the health-pack UI animation.
 */
using UnityEngine;

public class PickUpHealthPack : PickUp {
	
	public override void Collected (DestructablePlayerCharacter player)
	{
		player.PlayPickUpEffect(8);
		UIMovement.instance.ShowHealthPack(amount,transform);
	}
}
