/*
 * Serializable base of the program instruction states, carrying only a tag string.
 */
using System;

[Serializable]
public class InstructionState {

  public string tag;

}
