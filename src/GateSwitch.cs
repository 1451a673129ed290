/*
 * Each activation flips the gate between open and closed and then clears activated. Since isOpen
 * starts true, the first activation closes it.
 */
using UnityEngine;

public class GateSwitch : Activatable {
	public GameObject closed;
	public GameObject open;
	public bool isOpen = true;

	public override void StartActivity ()
	{
		isOpen= !isOpen;
		if(isOpen)
		{
			closed.SetActive(false);
			open.SetActive(true);

		}else
		{
			closed.SetActive(true);
			open.SetActive(false);
		}
		activated = false;
	}
}
