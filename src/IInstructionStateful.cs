/// <summary>
/// Contract for objects that can report their serializable instruction state.
/// </summary>
public interface IInstructionStateful {
  InstructionState getInstructionState();
}
