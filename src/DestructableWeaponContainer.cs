/*
 * Drops one ammo pickup from a broken container, favouring the ammo the player lacks most. Each
 * itemToDrop prefab whose PickUp id matches a carried weapon's ammoID is a candidate. Candidates
 * below the scaled cap are weighted by the percentage missing and chosen by a cumulative roll. If
 * nothing is missing, a random candidate drops with a fixed refill.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DestructableWeaponContainer : DestructableContainer
{
	public override void DropItem ()
	{
		bool found = false;
		float totalCheck = 0f;
		List<float> checks = new List<float>();
		List<GameObject >dropItems = new List<GameObject>();
		List<int> amounts = new List<int>();

		List<GameObject> ammotDrops = new List<GameObject>();
		//figure out what ammo the player needs
		foreach(Weapon myWeapon in DestructablePlayerCharacter.player.weapons)
		{
			foreach(GameObject itm in itemToDrop)
			{
				PickUp pk = itm.GetComponent<PickUp>();
				if(pk && myWeapon.myStats.ammoID == pk.id)
				{
					ammotDrops.Add(itm);
					float maxAmmo = myWeapon.myStats.maxAmmo * PlayerInfo.instance.myBag.ammoMultiplier;
					if(maxAmmo > PlayerInfo.instance.inventory[myWeapon.myStats.ammoID])
					{
						// Weights add up, so checks holds running totals: missing 50% and 25%
						// gives checks of 50 and 75.
						totalCheck+= (maxAmmo-PlayerInfo.instance.inventory[myWeapon.myStats.ammoID])/maxAmmo*100f;//how much the player is missing
						checks.Add(totalCheck);
					
						amounts.Add(Mathf.FloorToInt(maxAmmo -PlayerInfo.instance.inventory[myWeapon.myStats.ammoID]));
						dropItems.Add(itm);
					}
				}

			}
		}
		float myRandom = UnityEngine.Random.Range(0,totalCheck);

		// The first running total at or above the roll wins, so with 50 and 75 a roll of 60 picks
		// the second entry.
		for(int i=0;i<checks.Count;i++)
		{
			if(myRandom<=checks[i])
			{
				GameObject bubble = Instantiate(dropItems[i],transform.position,Quaternion.identity);

				bubble.GetComponent<PickUpAmmo>().amount = BoxSpawner.instance.GetAmmoAmount(amounts[i]);
				found =true;
				break;
			}

		}
		//already full ammo, give them another random ammo
		if(!found)
		{
			int randomAmmo = UnityEngine.Random.Range(0,ammotDrops.Count);
			GameObject bubble = Instantiate(ammotDrops[randomAmmo],transform.position,Quaternion.identity);
			bubble.GetComponent<PickUpAmmo>().amount = 20;//just give a small refil
		}

	}
}
