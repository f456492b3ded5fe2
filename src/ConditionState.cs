/*
 * Serializable instruction state pairing a conditional string with two value states.
 */
using System;

[Serializable]
public class ConditionState : InstructionState {
	public string conditional;
	
	public ValueState conditionValue1;
	
	public ValueState conditionValue2;
}
