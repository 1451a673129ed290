/*
 * Runs a delayed melee attack: it locks attacking, triggers the animation, starts the cooldown and
 * effects after 0.1 s, then hits the current target 0.2 s later, but only if one still exists.
 */
using UnityEngine;
using System.Collections;

public class DestructibleAICharacterBarf : DestructableAICharacter
{

	protected override IEnumerator DoFire()
	{				
		canAttack = false;
		myAnim.SetTrigger("Attack");

		yield return new WaitForSeconds(0.1f);

		StartCoroutine(AttackDelay());
		soundManager.PlayUnitSound(UnitSoundManager.UnitSoundType.weapon);
		if(smokeEffect)
			smokeEffect.Play();

		yield return new WaitForSeconds(0.2f);

		if(myTarget)			
		{
			myTarget.TakeDamage(myStats.damage,false,false);
		}
	}
}
