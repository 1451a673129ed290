/*
 * Shows the dake gain as text and adds it to PlayerInfo.
 */
using UnityEngine;

public class PickUpDake : PickUp {

	public override void Collected (DestructablePlayerCharacter player)
	{
		UICombatText.instance.ShowText(UICombatText.PopUpTypes.dake,transform.position+new Vector3(0,2f,0),"+"+UICombatText.instance.SetNumber(amount));
		PlayerInfo.instance.AddDake(amount,true);
	}
}
