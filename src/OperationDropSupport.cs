/*
 * Slot that accepts dropped blocks. A palette Operation becomes a new instruction panel built from
 * the dragged object's tag, carrying the operation's text and type. An existing Instruction is
 * moved here instead. In both cases the controller attaches the panel and the slot records the
 * instruction, which is what hasInstruction and isSatisfied report. The controller defaults to the
 * editor's, and the nested subclass looks up its parent instead. setInstructionState rebuilds a
 * saved instruction into this slot.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class OperationDropSupport : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{

    protected CodeController codeController;
    protected Instruction instruction;

    public void OnDrop(PointerEventData eventData)
    {

        GameObject gameObject = eventData.pointerDrag;
        Draggable draggable = gameObject.GetComponent<Draggable>();
        
        if (draggable is Operation)
        {
            Operation operation = (Operation)draggable;
            string operationText = null;
            string operationType = null;

            if (operation.text)
            {
                operationText = operation.text.text;
            }
            // An empty type is passed on as null, so the panel keeps its prefab's type.
            if (!string.Empty.Equals(operation.type))
            {
                operationType = operation.type;
            }

            GameObject instructionPanel = createInstructionPanel(gameObject.tag);
            getCodeController().addInstruction(instructionPanel, this.gameObject, operationText, operationType);
        }
        else if (draggable is Instruction)
        {
            // A moved instruction is recorded here and pointed at this slot's controller before it
            // is reinserted.
            instruction = (Instruction)draggable;
            instruction.setCodeController(getCodeController());
            getCodeController().reinsertInstruction(gameObject, this.gameObject);
        }
    }
    
    private GameObject createInstructionPanel(string tag)
    {
        GameObject instructionPanel = InstructionPanelFactory.fromImageTag(tag);
        instruction = instructionPanel.GetComponent<Instruction>();

        if (instruction is ValueInstruction)
        {
            ValueInstruction valueInstruction = (ValueInstruction)instruction;

            // hasValueName is false only for an exactly empty name; a value instruction with any
            // other name, null included, gets the editor's next value name.
            if (valueInstruction.hasValueName())
            {
                valueInstruction.setValueName(CodeEditorController.get().getNextValueName());
            }
        }

        return instructionPanel;
    }

    public virtual CodeController getCodeController()
    {
        if (!codeController)
        {
            codeController = CodeEditorController.get();
        }

        return codeController;
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        getCodeController().enteredDropSupport(this, eventData);
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        getCodeController().exitedDropSupport(this, eventData);
    }

    public bool hasInstruction()
    {
        return instruction != null;
    }

    public bool isSatisfied()
    {
        // An empty slot is never satisfied.
        return instruction != null && instruction.isSatisfied();
    }

    public Instruction getInstruction()
    {
        return instruction;
    }

    public void clearInstruction()
    {
        instruction = null;
    }

    public void setInstructionState(InstructionState instructionState)
    {
        if (instructionState != null)
        {
            GameObject instructionPanel = InstructionPanelFactory.fromInstructionState(instructionState);
            instruction = instructionPanel.GetComponent<Instruction>();
            // Null text and type keep whatever the restored state already put on the panel.
            getCodeController().addInstruction(instructionPanel, this.gameObject, null, null);
        }
    }
}
