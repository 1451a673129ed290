/*
 * A coffin that, when broken, does one of three things set by itemType. The ammo setting drops the
 * ammo the player lacks most, weighted by how much is missing. The zombie setting forces a
 * one-zombie ambush at the coffin. The key setting drops nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class DestructibleContainerCoffin : DestructableContainer
{
	public enum ItemType{ammo,key,zombie}
	public ItemType itemType;

	public override void DropItem()
	{
		switch(itemType)
		{
		case ItemType.ammo:
			DoDropAmmo();
			break;
		case ItemType.zombie:
			AmbushInfo myAmbush = new AmbushInfo();
			myAmbush.numberOfZombies = 1;
			// The ambush start is set from the coffin's x position, and the ambush is forced at
			// its full position.
			myAmbush.ambushStartPoint = transform.position.x;
			AmbushManager.instance.ForceAmbushAtLocation(myAmbush,transform.position);
			break;
		case ItemType.key:
			break;
		}
	}
	public void DoDropAmmo()
	{
		bool found = false;
		float totalCheck = 0f;
		List<float> checks = new List<float>();
		List<GameObject >dropItems = new List<GameObject>();
		List<int> amounts = new List<int>();

		// ammotDrops gathers every matching candidate, even full ones, for the fallback below.
		// Only types under the scaled cap go into checks, amounts and dropItems.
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
					if(maxAmmo> PlayerInfo.instance.inventory[myWeapon.myStats.ammoID])
					{
						// If the cap is 100 and 40 are held, the weight is 60. Weights add up as
						// running totals.
						totalCheck+= (maxAmmo-PlayerInfo.instance.inventory[myWeapon.myStats.ammoID])/maxAmmo*100f;//how much the player is missing
						checks.Add(totalCheck);

						amounts.Add(Mathf.FloorToInt(maxAmmo -PlayerInfo.instance.inventory[myWeapon.myStats.ammoID]));
						dropItems.Add(itm);
					}
				}

			}
		}
		// Float Random.Range includes both ends. When nothing is missing, totalCheck is 0 and
		// checks is empty, so found stays false.
		float myRandom = UnityEngine.Random.Range(0,totalCheck);

		for(int i=0;i<checks.Count;i++)
		{
			if(myRandom<=checks[i])
			{
				GameObject bubble = Instantiate(dropItems[i],transform.position,Quaternion.identity);

				// BoxSpawner turns the whole missing count, rounded down, into the amount that
				// actually drops.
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
