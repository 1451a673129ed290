/*
 * Controls an enemy whose fish child spins in a circle. Start randomly mirrors the enemy and spins
 * it to a random angle. The AI starts either at once or when GetTarget finds a target. Damage
 * updates the health bar and shows combat text, and death scatters gold pickups from the object
 * pool.
 */
using UnityEngine;

public class DestructibleAICharacterFish : DestructableAICharacter
{
	public Transform fish;
	public override void Start ()
	{
		// The attack range is copied from the first weapon, so weapons must hold at least one
		// entry.
		myStats.attackRange = weapons[0].myStats.range;

		Vector3 tempScale = transform.localScale;
		// Integer Random.Range returns 1 to 9, so values 6 to 9 mirror it, a 4-in-9 chance. The
		// spin direction is negated along with the scale.
		if(Random.Range(1,10)>5)
		{
			tempScale.x = -tempScale.x;
			circleSize = -circleSize;
			transform.localScale = tempScale;
		}
		fish.Rotate(Vector3.forward*Random.Range(0,360));

		ChangeState(DestructableCharacter.State.spawn);
		if(startActive)
		{
			AIStartUp();
		}
		else
			if(myStats.sightRange>0)
		{
			AIShutDown();

		}else
		{
			AIStartUp();
		}
	}

	protected override void Update ()
	{

		if(GameManager.instance.paused)
			return;
		if(freeze)
			return;

		base.Update();
		// The isDead and freeze checks run again after base.Update, so the spin stops on the frame
		// either one turns true.
		if(isDead)
			return;
		if(freeze)
			return;
		DoJumps();

	}
	public float circleSize = 20f;
	protected virtual void DoJumps()
	{
		
		// circleSize is in degrees per second, and a negative value spins the other way.
		fish.Rotate(Vector3.forward*circleSize*Time.deltaTime);
	}

	public override void TakeDamage (float amount,bool criticalHit, bool ignorehealthpacks =false)
	{
		if(isDead)
			return;
	
		base.TakeDamage(amount,criticalHit,ignorehealthpacks);

		if(myHealthbar)
			myHealthbar.SetHealth(myStats.health/myStats.maxHealth);

		if(criticalHit)
		{
			UICombatText.instance.ShowText(UICombatText.PopUpTypes.critDamage,targetPoint.position+Vector3.up,UICombatText.instance.SetNumber(amount));
		}else
		{
			UICombatText.instance.ShowText(UICombatText.PopUpTypes.damage,targetPoint.position+Vector3.up,UICombatText.instance.SetNumber(amount));
		}
	}
	public override void DropItem()
	{
		if(itemToDrop.Count>0)
		{
			for(int m =0;m<numberToDrop;m++)
			{
				// Each group is 3 or 4 pickups that split gold, rounded up, so gold 10 over 3
				// pickups gives 4 each, 12 in all.
				int howmany = Random.Range(3,5);
				for(int i =0;i<howmany;i++)
				{
					GameObject bubble =  ObjectPool.instance.GetAnObject(itemToDrop[Random.Range(0,itemToDrop.Count)],10,targetPoint.position);
					bubble.SetActive(true);
					bubble.GetComponent<PickUp>().StartUp(targetPoint.position);
					bubble.GetComponent<PickUp>().amount = Mathf.CeilToInt((float)myStats.gold/howmany);
					// The integer range gives a sideways kick of -3 to 2, plus a fixed upward kick
					// of 5.
					bubble.GetComponent<Rigidbody2D>().AddForce( new Vector2(Random.Range(-3,3),5f),ForceMode2D.Impulse);
				}
			}
		}
	}
	public override void DoAIIdle()
	{
		GetTarget();

	}
	public override void Attack()
	{
		if(canAttack)
		{
			StartCoroutine(AttackDelay());

			if(myTarget)
			{
				myTarget.TakeDamage(myStats.damage,false,false);
			}
		}
	}

	public override void GetTarget()
	{
		if(myTarget == null)
		{
			// Finding a target is what wakes an AI that AIShutDown put to sleep.
			myTarget = myTargetManager.GetClosestTarget();
			if(myTarget)
			{
				AIStartUp();
			}				
		}
	}
}
