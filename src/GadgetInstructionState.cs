/*
 * Serializable gadget instruction whose type string selects the code block to build.
 */
using System;

[Serializable]
public class GadgetInstructionState : InstructionState {
  public string type;
  
  public string text;
}
