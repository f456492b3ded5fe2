/*
 * Editor panel for a conditional, with a condition, a required "when" body and an optional
 * "otherwise" body. Saving copies the condition and whichever bodies are filled, and empty bodies
 * stay null in the state. Restoring applies the condition and then both slots; a null slot state
 * leaves that slot empty, because OperationDropSupport.setInstructionState skips null.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WhenInstruction : Instruction
{
    public Condition condition;
    public InnerOperationDropSupport whenDo;
    public InnerOperationDropSupport otherwiseDo;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public override bool isSatisfied()
    {
        // An empty "otherwise" slot is accepted, but a filled one must be complete; for example, a
        // complete condition and "when" body with nothing in "otherwise" counts as satisfied.
        return condition.isSatisfied() && whenDo.isSatisfied() && (otherwiseDo.hasInstruction() ? otherwiseDo.isSatisfied(): true);
    }

    public override InstructionState internalGetInstructionState()
    {
        WhenInstructionState whenInstructionState = new WhenInstructionState();
        whenInstructionState.conditionState = condition.getConditionState();

        if(whenDo.hasInstruction())
        {
            whenInstructionState.whenDoInstructionState = whenDo.getInstruction().getInstructionState();
        }

        if(otherwiseDo.hasInstruction())
        {
            whenInstructionState.otherwiseDoInstructionState = otherwiseDo.getInstruction().getInstructionState();
        }

        return whenInstructionState;
    }

    public override void setInstructionState(InstructionState instructionState)
    {
        if(instructionState is WhenInstructionState)
        {
            WhenInstructionState whenInstructionState = (WhenInstructionState) instructionState;
            condition.setConditionState(whenInstructionState.conditionState);
            whenDo.setInstructionState(whenInstructionState.whenDoInstructionState);
            otherwiseDo.setInstructionState(whenInstructionState.otherwiseDoInstructionState);
        }
    }
}
