/*
 * Serializable instruction pairing a condition with a when branch and an optional otherwise
 * branch.
 */
using System;


[Serializable]
public class WhenInstructionState : InstructionState {
  public ConditionState conditionState;
  
  public InstructionState whenDoInstructionState;
  
  public InstructionState otherwiseDoInstructionState;
}
