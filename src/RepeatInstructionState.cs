/*
 * Serializable loop instruction with a count, a condition and a body instruction.
 */
using System;


[Serializable]
public class RepeatInstructionState : InstructionState {

  public ValueState countState;

  public ConditionState conditionState;

  public InstructionState doInstructionState;
}
