using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Repeat block in the editor; it saves an empty state and never reports itself as satisfied.
/// </summary>
public class RepeatInstruction : Instruction
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override InstructionState internalGetInstructionState()
    {
        return new InstructionState();
    }

    public override bool isSatisfied()
    {
        // Always false, so a program containing this block never passes the satisfaction check.
        return false;
    }

    public override void setInstructionState(InstructionState instructionState)
    {
    }
}
