/*
 * Maps a gadget instruction's type string to a new hand-light code block. Any other type throws
 * InvalidOperationException.
 */
using System;
using UnityEngine;

public class GadgetCodeBlockFactory
{
	public GadgetCodeBlockFactory ()
	{
	}
	
	public static CodeBlock fromGadgetInstructionState (GadgetInstructionState gadgetInstructionState, Gadget gadget)
	{
		// Matching is exact and case-sensitive, so "hand_light_turn_on" falls to the default case.
		switch (gadgetInstructionState.type) {
		case "HAND_LIGHT_TURN_ON":
			return new HandLightTurnOn ();
		case "HAND_LIGHT_TURN_OFF":
			return new HandLightTurnOff ();
		default:		
			throw new InvalidOperationException ("No CodeBlock corresponds to the supplied GadgetInstructionState");
		}
	}
}
