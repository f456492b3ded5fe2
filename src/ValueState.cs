/*
 * Serializable named integer value, used as an operand by the condition and repeat instruction
 * states.
 */
using System;

[Serializable]
public class ValueState { 
  public string name;
  
  public int value;
}
