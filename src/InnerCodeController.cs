/*
 * Code controller for instruction slots nested inside another instruction. It shows no
 * add-instruction panel: a dropped panel simply takes the drop target's place among its siblings,
 * and the target is hidden. It keeps the editor's list of value instructions in step as value
 * instructions are attached here or dragged out. While a code block is dragged over one of its
 * slots, it ends the editor controller's drag tracking, and it restarts that tracking on exit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InnerCodeController : CodeController
{
    public override void notifyDragPosition(CodeBlockDraggable draggable, Vector2 position)
    {
        if (currentDraggable == draggable)
        {
            // Only the draggable this controller is tracking gets through;
            // updateAddInstructionPanel does nothing here.
            updateAddInstructionPanel(position);
        }
    }

    public override void notifyDragStart(CodeBlockDraggable draggable)
    {
        // Base runs first because it sets currentDraggable, which the check below reads.
        base.notifyDragStart(draggable);
        // A value instruction leaving this slot no longer counts for the editor's value names.
        if (currentDraggable != null)
        {
            Instruction instruction = currentDraggable.GetComponent<Instruction>();
            if (instruction is ValueInstruction)
            {
                CodeEditorController.get().removeValueInstructionFromList((ValueInstruction) instruction);
            }
        }
    }

    public override void notifyDragEnd(CodeBlockDraggable draggable)
    {
        if (currentDraggable == draggable)
        {
            // Ignoring other draggables keeps the base from ending a drag this controller did not
            // start.
            base.notifyDragEnd(draggable);
        }
    }

    public override void reinsertInstruction(GameObject instructionPanel, GameObject dropTarget)
    {
        // Moving an existing instruction uses the same attach path as a new panel, but without
        // changing its text or type.
        attachInstruction(instructionPanel, dropTarget);
    }

    protected override GameObject internalAddInstruction(GameObject instructionPanel, GameObject dropTarget, string text, string type)
    {
        Instruction instruction = instructionPanel.GetComponent<Instruction>();
        // A null text or type, as passed when restoring a saved state or when the operation had
        // none, leaves the prefab's own values.
        if (instruction && text != null && type != null)
        {
            if (instruction.text)
            {
                instruction.text.text = text;
            }
            instruction.type = type;
        }

        attachInstruction(instructionPanel, dropTarget);

        return instructionPanel;
    }

    private void attachInstruction(GameObject instructionPanel, GameObject dropTarget)
    {
        // The index is read before reparenting so the panel lands exactly in the target's spot;
        // hiding the target at the end makes the panel appear in its place.
        int index = dropTarget.transform.GetSiblingIndex();
        instructionPanel.transform.SetParent(dropTarget.transform.parent);
        instructionPanel.transform.SetSiblingIndex(index);
        instructionPanel.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        Instruction instruction = instructionPanel.GetComponent<Instruction>();

        addInstructionToList(instruction);
        if (instruction is ValueInstruction)
        {
            CodeEditorController.get().addValueInstructionToList((ValueInstruction)instruction);
        }

        // Remembers the hidden slot so Instruction.reactivateDropSupport can show it again when
        // the instruction leaves.
        instruction.innerOperationDropSupport = dropTarget.GetComponent<InnerOperationDropSupport>();
        instruction.setCodeController(this);
        dropTarget.SetActive(false);
    }

    protected override void updateAddInstructionPanel(Vector2 position)
    { 
    }

    public override void enteredDropSupport(OperationDropSupport operationDropSupport, PointerEventData eventData)
    {
        if (eventData.pointerDrag && Draggable.getCurrentDraggable() is CodeBlockDraggable)
        {
            CodeBlockDraggable codeBlockDraggable = (CodeBlockDraggable) Draggable.getCurrentDraggable();
            if (codeBlockDraggable)
            {
                // While the pointer is over a nested slot, the top-level editor stops treating the
                // block as its own drag; exitedDropSupport hands the drag back.
                CodeEditorController.get().notifyDragEnd(codeBlockDraggable);
            }
        }
        
        base.enteredDropSupport(operationDropSupport, eventData);
    }

    public override void exitedDropSupport(OperationDropSupport operationDropSupport, PointerEventData eventData)
    {
        if (eventData.pointerDrag && Draggable.getCurrentDraggable() is CodeBlockDraggable)
        {
            CodeBlockDraggable codeBlockDraggable = (CodeBlockDraggable)Draggable.getCurrentDraggable();
            if (codeBlockDraggable)
            {
                CodeEditorController.get().notifyDragStart(codeBlockDraggable);
            }
        }
        
        base.exitedDropSupport(operationDropSupport, eventData);
    }
}
