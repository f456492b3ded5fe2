using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Repeat block in the editor: its "do" slot runs count times when the count slot holds a value,
/// otherwise while its condition holds.
/// </summary>
public class RepeatInstruction : Instruction
{
    public ValueDropSupport count;
    public Condition condition;
    public InnerOperationDropSupport repeatDo;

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
        RepeatInstructionState repeatInstructionState = new RepeatInstructionState();

        // An empty count is saved as null, which makes the block loop on its condition.
        if (count.hasValue())
        {
            repeatInstructionState.countState = count.getValueState();
        }

        repeatInstructionState.conditionState = condition.getConditionState();

        if (repeatDo.hasInstruction())
        {
            repeatInstructionState.doInstructionState = repeatDo.getInstruction().getInstructionState();
        }

        return repeatInstructionState;
    }

    public override bool isSatisfied()
    {
        // Needs a body, and either a count or a complete condition to stop it.
        return repeatDo.isSatisfied() && (count.hasValue() || condition.isSatisfied());
    }

    public override void setInstructionState(InstructionState instructionState)
    {
        if (instructionState is RepeatInstructionState)
        {
            RepeatInstructionState repeatInstructionState = (RepeatInstructionState)instructionState;
            count.setValueState(repeatInstructionState.countState);
            condition.setConditionState(repeatInstructionState.conditionState);
            repeatDo.setInstructionState(repeatInstructionState.doInstructionState);
        }
    }
}
