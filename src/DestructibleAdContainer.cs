/*
 * On death, hides the container and hands out each configured reward by its item key. The xp key
 * goes to XPManager. Gold and dake split their amount over 3 to 6 pickups. Ammo spreads its units
 * at random over the ammo types the player is short of, each up to its missing count.
 */
using UnityEngine;
using System.Collections.Generic;

public class DestructibleAdContainer : DestructableContainer
{
	public List<RewardItem> rewards = new List<RewardItem>();

	public override void DeadCheck (bool ignorehealthpacks=false)
	{
		if(myStats.health<=0)
		{		
			isDead = true;
			myCollider.enabled = false;
			myRenderer.enabled = false;
			deathParticle.Play();
			if(otherObjects)
				otherObjects.SetActive(false);
			SendOutItems();
		}
	}
	public virtual void SendOutItems()
	{
		// c is declared outside the switch so the gold and dake cases can share it.
		int c = 0;
		foreach(RewardItem r in rewards)
		{
			switch(r.item)
			{
			case "xp":
				XPManager.instance.AddXPItem(r.amount,2,transform.position);
				break;
			case "gold":
				// Integer range gives 3 to 6 pickups, each worth the amount divided by c and
				// rounded up: 10 over 3 gives 4 each.
				c = Random.Range(3,7);
				for(int i =0;i<c;i++)
				{
					// Gold comes from the object pool, so StartUp must reset the pooled pickup.
					// Dake below is instantiated fresh.
					GameObject bubble =  ObjectPool.instance.GetAnObject(r.dropItem,8,transform.position,Quaternion.identity);
					bubble.SetActive(true);
					bubble.GetComponent<PickUp>().StartUp(transform.position);
					bubble.GetComponent<PickUp>().amount = Mathf.CeilToInt((float)r.amount/c);
					bubble.GetComponent<Rigidbody2D>().AddForce( new Vector2(Random.Range(-2,2),Random.Range(0,2)),ForceMode2D.Impulse);
				}
				break;
			
			case "dake":
				c = Random.Range(3,7);
				for(int i =0;i<c;i++)
				{
					GameObject bubble = Instantiate(r.dropItem,transform.position,Quaternion.identity);
					bubble.GetComponent<PickUp>().amount = Mathf.CeilToInt((float)r.amount/c);
					bubble.GetComponent<Rigidbody2D>().AddForce( new Vector2(Random.Range(-2,2),Random.Range(0,2)),ForceMode2D.Impulse);
				}
				break;
			case "ammo":
				
				// amounts counts the units given to each type. ammounts holds that type's missing
				// count, which is the cap.
				List<int> amounts = new List<int>();
				List<GameObject> dropItems = new List<GameObject>();
				List<int> ammounts = new List<int>();

				foreach(Weapon myWeapon in DestructablePlayerCharacter.player.weapons)
				{
					foreach(GameObject itm in itemToDrop)
					{
						PickUp pk = itm.GetComponent<PickUp>();
						if(pk && myWeapon.myStats.ammoID == pk.id)
						{
							float maxAmmo = myWeapon.myStats.maxAmmo * PlayerInfo.instance.myBag.ammoMultiplier;
							if(maxAmmo> PlayerInfo.instance.inventory[myWeapon.myStats.ammoID])
							{
								//missing
								ammounts.Add(Mathf.FloorToInt(maxAmmo-PlayerInfo.instance.inventory[myWeapon.myStats.ammoID]));
								amounts.Add(0);

								dropItems.Add(itm);
							}
						}

					}
				}

				int ammount  = r.amount;
				// Each loop hands one unit to a random type still under its cap. For example, 5
				// units with caps 2 and 10 give the first type no more than 2. Units left after
				// every type is capped are lost.
				while(ammount>0)
				{
					ammount--;
					List<int> checker = new List<int>();
					//random pick
					for(int i=0;i<dropItems.Count;i++)
					{
						if(amounts[i]<ammounts[i])
						{
							checker.Add(i);
						}

					}
					if(checker.Count>0)
						amounts[checker[Random.Range(0,checker.Count)]]++;
				}
				for(int i = 0;i<dropItems.Count;i++)
				{
					GameObject bubble = Instantiate(dropItems[i],transform.position + new Vector3(Random.Range(-1.5f,1.5f),1.5f,0),Quaternion.identity);
					// Every needed type is spawned, even when it was given zero units.
					bubble.GetComponent<PickUpAmmo>().amount = amounts[i];
				}
				break;
			}
		}
	}
}
