/*
 * A mine set off by a living unit from another team. It flashes through a countdown and then
 * explodes once. The blast hides the mine and damages every living enemy Destructable within
 * range.
 */
using UnityEngine;
using System.Collections;

public class Mine : BaseObject {

	public float timer = 3f;
	public SpriteRenderer flash;

	public bool doingExplosion;
	public bool hasExploded;
	public CircleCollider2D  myCol;

	public GameObject mineObj;

	public float damage;
	public float range;

	public GameObject explosion;

	public UnitSoundManager mySound;

	void OnTriggerEnter2D(Collider2D other)
	{
		// doingExplosion keeps further contacts from starting a second countdown.
		if(doingExplosion)
			return;
		Debug.Log("Explode");
		Destructable d = other.gameObject.GetComponent<Destructable>();
		if(d)
		{
			if(d.isDead)
				return;
			if(d.team != team)
				StartCoroutine(DoExplosion());
		}
	}

	IEnumerator DoExplosion()
	{
		doingExplosion = true;
		float end = timer;
		while(end>0)
		{
			end-=Time.deltaTime;

			// Alpha follows cos(end*15), so one flash cycle lasts about 0.42 s.
			flash.color = new Color(1,1,1,Mathf.Cos(end*15));
			yield return new WaitForEndOfFrame();
		}
		Explode();
	}

	public void Explode()
	{
		// hasExploded lets Explode run only once, even when it is also called from outside the
		// countdown.
		if(hasExploded)
			return;

		hasExploded = true;

		if(explosion)
			explosion.SetActive(true);

		if(mySound)
			mySound.PlayUnitSound(UnitSoundManager.UnitSoundType.impact);

		mineObj.SetActive(false);
		flash.gameObject.SetActive(false);
		myCol.enabled = false;

		// The blast hits every collider in the circle, and each one's team is checked separately.
		Collider2D[] cols= Physics2D.OverlapCircleAll(transform.position,range);

		foreach(Collider2D ch in cols)
		{
			Destructable character = ch.GetComponent<Destructable>();

			if(character && character.team != team)
			{
				if(!character.isDead)
					character.TakeDamage(damage,false,false);
			}
		}
	}
}
