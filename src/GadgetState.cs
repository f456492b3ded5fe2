/*
 * Serializable gadget record of its unlock, pickup and program-validity flags plus its stored
 * instruction list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GadgetState : WorldObjectState {
	public bool unlocked;
	
	public bool pickedUp;
	
	public bool hasValidProgram;

  public List<InstructionState> insructionStates = new List<InstructionState>();
}
