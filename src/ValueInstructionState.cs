/*
 * Serializable instruction that names a value and holds its value state.
 */
using System;

[Serializable]
public class ValueInstructionState : InstructionState {

  public string name;
  
  public ValueState valueState;

}
