/*
 * Instruction that assigns the value in its single slot to a name, shown on its label as "name =".
 * The name is kept apart from the label and saved with the slot's value. Restoring a state sets
 * the name first, then rebuilds the value. It counts as complete once its slot holds a value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ValueInstruction : Instruction, IValueContainer
{
    public ValueDropSupport value;

    private string valueName;
    private ValueInstructionState valueInstructionState;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setValueName(string valueName)
    {
        this.valueName = valueName;
        // For example, the name "a" shows as "a =".
        text.text = valueName + " =";
    }

    public bool hasValueName()
    {
        return !string.Empty.Equals(valueName);
    }

    public override bool isSatisfied()
    {
        return value.hasValue();
    }

    public override InstructionState internalGetInstructionState()
    {
        ValueInstructionState valueInstructionState = new ValueInstructionState();
        valueInstructionState.name = valueName;
        
        // With an empty slot, the saved state keeps a null valueState.
        if(value.hasValue())
        {
            valueInstructionState.valueState = value.getValueState();
        }
        
        return valueInstructionState;
    }

    public void notifyValueDrop(ValueDropSupport valueDropSupport)
    {
    }

    public override void setInstructionState(InstructionState instructionState)
    {
        if(instructionState is ValueInstructionState)
        {
            ValueInstructionState valueInstructionState = (ValueInstructionState)instructionState;
            setValueName(valueInstructionState.name);
            value.setValueState(valueInstructionState.valueState);
        }
    }
}
