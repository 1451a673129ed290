/*
 * Plays pickup effect 0 and the token UI animation.
 */
using UnityEngine;

public class PickUpToken : PickUp
{	

	public override void Collected(DestructablePlayerCharacter player)
	{
		player.PlayPickUpEffect(0);
		UIMovement.instance.ShowToken(amount,transform.position);
	}
}
