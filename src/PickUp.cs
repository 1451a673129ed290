/*
 * Base class for pickups that can come back from the object pool. StartUp resets physics and
 * visuals and may start a decay timer. Touching a Player-tagged collider freezes the pickup, calls
 * the Collected hook that subclasses override, and plays a rise, grow and fade animation. Decay
 * and collection both hand the object back to the pool through Destroyit.
 */
using UnityEngine;
using System.Collections;

public class PickUp : BaseObject {
	public bool collected;
	public int amount;

	public BoxCollider2D trigger;
	public CircleCollider2D groundCollider;
	public Rigidbody2D rigBody;
	public SpriteRenderer canGroup;
	public float fadeSpeed;
	public SpriteRenderer overlay;
	public int pickupNumber;
	public float decay;

	public override void Start()
	{
		base.Start();


	}
	/// <summary>
	/// Must be called on each reuse from the pool, because collection leaves the pickup kinematic,
	/// frozen, enlarged and transparent.
	/// </summary>
	public void StartUp(Vector3 pos)
	{
		groundCollider.enabled = true;
		trigger.enabled = true;

		collected = false;
		canGroup.color = new Color(1,1,1,1);
		transform.localScale = new Vector3(1,1,1);
		rigBody.isKinematic = false;
		rigBody.velocity = Vector2.zero;
		rigBody.angularVelocity = 0;
		rigBody.constraints = RigidbodyConstraints2D.None;
		// This replaces None, so only rotation stays frozen.
		rigBody.constraints = RigidbodyConstraints2D.FreezeRotation;

		rigBody.position = pos;
		if(overlay)
			overlay.enabled = true;

		if(decay>0)
		{
			// The coroutine is started by name so StopCoroutine("DecayTimer") can cancel it on
			// collection.
			StartCoroutine("DecayTimer");
		}

	}

	protected IEnumerator DecayTimer()
	{

		float end = decay;

		// The pickup waits quietly until 1.5 s are left, then blinks for the rest. With decay 10,
		// it blinks from 8.5 s to 10 s and then goes back to the pool.
		while(end>1.5f && !collected)
		{
			end-=Time.deltaTime;

			yield return new WaitForEndOfFrame();
		}
		//blink

		while(end>0 && !collected )
		{

			end-=Time.deltaTime;
			canGroup.color = new Color(1,1,1,Mathf.Cos(end*15));
			yield return new WaitForEndOfFrame();

		}


		if(!collected)
			Destroyit();
	}

	virtual protected void OnTriggerEnter2D(Collider2D other)
	{
		if(collected)
			return;


		if(other.tag == "Player")
		{
			// Decay is stopped first so the timer cannot return the pickup to the pool during the
			// collect animation.
			StopCoroutine("DecayTimer");

			groundCollider.enabled = false;
			trigger.enabled = false;

			collected = true;
			rigBody.isKinematic = true;
			rigBody.velocity = Vector2.zero;
			rigBody.angularVelocity = 0;
			rigBody.constraints = RigidbodyConstraints2D.FreezePosition |RigidbodyConstraints2D.FreezeRotation;
			if(overlay)
				overlay.enabled = false;
			// The collider's DestructablePlayerCharacter is passed to the override.
			Collected(other.gameObject.GetComponent<DestructablePlayerCharacter>());
			StartCoroutine(PickupMovement());
		}
	}
	public virtual void Collected(DestructablePlayerCharacter player)
	{

	}

	public IEnumerator PickupMovement()
	{

		Hashtable h = new Hashtable();
		h.Add("position",gameObject.transform.position+ new Vector3(0,1,0));
		h.Add("time",1.5f);
		iTween.MoveTo(gameObject,h);

		h = new Hashtable();
		h.Add("scale",new Vector3(1.5f,1.5f,1.5f));
		h.Add("time",1.5f);
		iTween.ScaleTo(gameObject,h);

		// fadeSpeed is alpha lost per second and must be above zero for this loop to end. The
		// object goes back to the pool 5 s after it fully fades.
		while(canGroup.color.a>0)
		{

			Color myColor = canGroup.color;
			myColor.a-=Time.deltaTime*fadeSpeed;
			canGroup.color = myColor;

			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(5);
		Destroyit();
	}

	public void Destroyit()
	{
		ObjectPool.instance.ReturnAnObject(gameObject);
	}



}
