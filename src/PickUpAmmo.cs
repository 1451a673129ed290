/*
 * Shows the ammo gain as combat text, then matches the pickup id to a pickup effect index from 1
 * to 7 and the matching UI ammo animation.
 */
using UnityEngine;

public class PickUpAmmo : PickUp {

	public override void Collected (DestructablePlayerCharacter player)
	{

		UICombatText.instance.ShowText(UICombatText.PopUpTypes.ammo,transform.position,"+"+UICombatText.instance.SetNumber(amount));

		// An id that matches no case shows only the combat text.
		switch(id)
		{

		case "Ammo_Pistol":
			player.PlayPickUpEffect(1);
			UIMovement.instance.ShowAmmoPistol(amount,transform);
			break;
		case "Ammo_Assault":
			player.PlayPickUpEffect(2);
			UIMovement.instance.ShowAmmoAssault(amount,transform);
			break;
		case "Ammo_SMG":
			player.PlayPickUpEffect(3);
			UIMovement.instance.ShowAmmoSMG(amount,transform);
			break;
		case "Ammo_Shotgun":
			player.PlayPickUpEffect(4);
			UIMovement.instance.ShowAmmoShotgun(amount,transform);
			break;
		case "Ammo_Pulse":
			player.PlayPickUpEffect(5);
			UIMovement.instance.ShowAmmoPulse(amount,transform);
			break;
		case "Ammo_Launcher":
			player.PlayPickUpEffect(6);
			UIMovement.instance.ShowAmmoLauncher(amount,transform);
		break;
		case "Ammo_Grenade":
			player.PlayPickUpEffect(7);
			UIMovement.instance.ShowAmmoGrenade(amount,transform);
			break;
		}
	}

}
