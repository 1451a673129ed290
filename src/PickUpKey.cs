/*
 * Collection only plays the key UI animation, passing amount.
 */
using UnityEngine;

public class PickUpKey : PickUp
{	

	public override void Collected(DestructablePlayerCharacter player)
	{
		UIMovement.instance.ShowKey(amount,transform); 
	}
}
