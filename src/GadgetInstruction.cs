/*
 * Instruction that is always satisfied and saves or restores its type and displayed text through
 * GadgetInstructionState.
 */
using UnityEngine;

public class GadgetInstruction: Instruction {

	public override bool isSatisfied() {
        return true;
    }

    public override InstructionState internalGetInstructionState() {
        return new GadgetInstructionState{type = type, text = text.text};
    }

    public override void setInstructionState(InstructionState instructionState) {
        // States of any other kind are ignored, leaving the instruction unchanged.
        if (instructionState is GadgetInstructionState){
            GadgetInstructionState gadgetInstructionState = (GadgetInstructionState)instructionState;
            type = gadgetInstructionState.type;
            text.text = gadgetInstructionState.text;
        }
    }
}
