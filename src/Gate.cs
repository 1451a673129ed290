/*
 * Opens once when a living team-1 unit touches it while the key is held. Opening uses up the key
 * and turns off the trigger.
 */
using UnityEngine;

public class Gate : MonoBehaviour {

	public GameObject closed;
	public GameObject open;
	public BoxCollider2D trigger;

	void OnTriggerEnter2D(Collider2D other)
	{
		Debug.Log("Explode");
		Destructable d = other.gameObject.GetComponent<Destructable>();
		if(d)
		{
			if(d.isDead)
				return;
			
			if(d.team ==1 && UIManager.instance.hasKey)
			{
				trigger.enabled = false;
				closed.SetActive(false);
				open.SetActive(true);
				UIManager.instance.hasKey = false;
				UIManager.instance.keyIcon.SetActive(false);

			}
		}
	}
}
