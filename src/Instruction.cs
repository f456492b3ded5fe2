/*
 * Base for instruction panels in the editor: draggable, convertible to and from a saved
 * InstructionState, and able to report whether it is complete. During any drag, pointer enter and
 * exit are forwarded to its code controller. It remembers the slot it fills, either top-level or
 * nested, so that reactivateDropSupport can free that slot and remove the instruction from its
 * controller's list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public abstract class Instruction : CodeBlockDraggable, IInstructionStateful, ISatisfiable, IPointerEnterHandler, IPointerExitHandler
{

    public Text text;
    public string type;

    public OperationDropSupport operationDropSupport;
    public InnerOperationDropSupport innerOperationDropSupport;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (eventData.pointerDrag != null)
        {
            getCodeController().draggedOverPanel(gameObject, eventData.position);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (eventData.pointerDrag != null)
        {
            getCodeController().draggedOffPanel(gameObject, eventData.position);
        }
    }

    public abstract bool isSatisfied();

    public abstract InstructionState internalGetInstructionState();

    public InstructionState getInstructionState()
    {
        InstructionState instructionState = internalGetInstructionState();
        // The Unity tag is saved because InstructionPanelFactory.fromInstructionState loads the
        // prefab by that tag when the state is restored.
        instructionState.tag = tag;
        return instructionState;
    }

    public abstract void setInstructionState(InstructionState instructionState);

    public void delete()
    {
        getCodeController().removeInstruction(this);
    }

    public void reactivateDropSupport()
    {
        if (operationDropSupport)
        {
            operationDropSupport.clearInstruction();
            operationDropSupport = null;
        }

        if (innerOperationDropSupport)
        {
            // A nested slot was hidden when filled, so it is shown again before being emptied.
            innerOperationDropSupport.gameObject.SetActive(true);
            innerOperationDropSupport.clearInstruction();
            innerOperationDropSupport = null;
        }

        getCodeController().removeInstructionFromList(this);
    }

    protected override Draggable getDragObject()
    {
        return this;
    }
}
