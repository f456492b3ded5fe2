/*
 * Gadget action that enables the Light on the gadget's first child and reports success.
 */
using System.Diagnostics;
using UnityEngine;

public class HandLightTurnOn : GadgetCodeBlock
{
	public HandLightTurnOn ()
	{
	}
	
	public override bool internalExecute (Stopwatch stopwatch, Gadget gadget)
	{
		Light light = gadget.gameObject.transform.GetChild (0).GetComponent<Light>();
		
		light.enabled = true;
		return true;
	}
}
