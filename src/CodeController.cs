/*
 * Tracks a drag-and-drop list of instruction panels parented under this object. It records which
 * code block is being dragged, which panel the pointer is over, and the sibling index where a
 * dropped block will be placed. Drop supports call enteredDropSupport and exitedDropSupport to
 * start or end that tracking. Subclasses turn drag positions into an insertion index in
 * updateAddInstructionPanel, and addInstruction or reinsertInstruction then parent the panel at
 * that index. The instructions list mirrors the panels, and value instructions are also kept in a
 * second list that getNextValueName searches for names already in use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class CodeController : MonoBehaviour {

    /// <summary>
    /// Value that currentAddIndex is reset to when a tracked drag ends.
    /// </summary>
    protected const int STARTING_INDEX = -1;

    /// <summary>
    /// Sibling index among this object's children at which the next added or reinserted panel is
    /// placed.
    /// </summary>
    protected int currentAddIndex = STARTING_INDEX;
    /// <summary>
    /// Only the first panel entered is kept; draggedOverPanel ignores others until draggedOffPanel
    /// clears this one.
    /// </summary>
    protected GameObject currentDraggedOverPanel;
    /// <summary>
    /// One draggable is tracked at a time; position and end notifications from any other are
    /// ignored.
    /// </summary>
    protected CodeBlockDraggable currentDraggable;

    protected List<Instruction> instructions = new List<Instruction>();
    protected List<ValueInstruction> valueInstructions = new List<ValueInstruction>();
    
    protected bool currentTop = false;
    
    /// <summary>
    /// Static, so every controller shares it. getNextValueName increments it and reset sets it back
    /// to zero.
    /// </summary>
    protected static int VALUE_COUNTER = 0;
    
    public virtual void addInstruction(GameObject instructionPanel, GameObject dropTarget, string text, string type) {
        internalAddInstruction(instructionPanel, dropTarget, text, type);
    }
    
    /// <summary>
    /// Adds the instruction to the instruction list.
    /// </summary>
    /// <param name="instruction">Instruction.</param>
	public void addInstructionToList(Instruction instruction) {
		instructions.Add (instruction);
        // Every value instruction is held in both lists, and removeInstructionFromList removes it
        // from both.
        if (instruction is ValueInstruction) {
            addValueInstructionToList((ValueInstruction)instruction);
        }
	}
    
    public void addValueInstructionToList(ValueInstruction valueInstruction) {
        valueInstructions.Add(valueInstruction);
    }
    
    public virtual void removeInstruction(CodeBlockDraggable instructionPanel) {
        // Clears the drag tracking first if this panel is the one being tracked, so no reference
        // to it remains once it is destroyed.
        notifyDragEnd(instructionPanel);
        removeInstructionFromList((Instruction)instructionPanel);
        Destroy(instructionPanel.gameObject);
    }
    
    public void removeInstructionFromList(Instruction instruction) {
        instructions.Remove(instruction);
        if (instruction is ValueInstruction){
            removeValueInstructionFromList((ValueInstruction)instruction);
        }
    }
    
    public void removeValueInstructionFromList(ValueInstruction valueInstruction) {
        valueInstructions.Remove(valueInstruction);
    }
    
	/// <summary>
	/// Reinserts the instruction.
	/// </summary>
	/// <param name="instructionPanel">Instruction panel.</param>
	/// <param name="dropTarget">Drop target.</param>
	public virtual void reinsertInstruction(GameObject instructionPanel, GameObject dropTarget) {
        // The panel is reparented before its index is set, because the sibling index counts this
        // object's children.
        instructionPanel.transform.SetParent(gameObject.transform);
		addInstructionToList (instructionPanel.GetComponent<Instruction> ());
        setInstructionIndex(instructionPanel, currentAddIndex);
	}

	/// <summary>
	/// Notifies the dragged over panel.
	/// </summary>
	/// <param name="otherGameObject">Other game object.</param>
	public virtual void draggedOverPanel(GameObject otherGameObject, Vector2 position) {
        // The position argument is unused here. Entering a second panel while one is held does not
        // replace it.
        if (currentDraggedOverPanel == null) {
            currentDraggedOverPanel = otherGameObject;
        }
	}
    
	/// <summary>
	/// Notifies the dragged off panel.
	/// </summary>
	/// <param name="otherGameObject">Other game object.</param>
    public virtual void draggedOffPanel(GameObject otherGameObject, Vector2 position) {
        if (otherGameObject == currentDraggedOverPanel) {
            currentDraggedOverPanel = null;
        }
	}

    public virtual void notifyDragStart(CodeBlockDraggable draggable) {
        // A start from a different draggable while one is tracked is ignored. Reactivating drop
        // support only happens when the block carries an Instruction.
        if (currentDraggable == null) {
            currentDraggable = draggable;
            Instruction currentInstruction = currentDraggable.GetComponent<Instruction>();
            if (currentInstruction) {
                currentInstruction.reactivateDropSupport();
            }
        }
    }
    
    public virtual void notifyDragEnd(CodeBlockDraggable draggable) {
        // Ends from a draggable other than the tracked one are ignored. This also leaves the
        // insertion index in place. A panel left after the drag sends no exit, so it is forgotten.
        if (currentDraggable == draggable) {
            currentDraggable = null;
            currentAddIndex = STARTING_INDEX;
            currentDraggedOverPanel = null;
        }
    }
    
    public virtual void notifyDragPosition(CodeBlockDraggable draggable, Vector2 position) {
        if (currentDraggable == draggable) {
            updateAddInstructionPanel(position);
        }
    }
    
	protected abstract void updateAddInstructionPanel(Vector2 position);
    
    public virtual void enteredDropSupport(OperationDropSupport operationDropSupport, PointerEventData eventData) {
        // Only code blocks are handled. The block is bound to this controller so that its later
        // notifications reach it.
        if (eventData.pointerDrag && Draggable.getCurrentDraggable() is CodeBlockDraggable) {
            CodeBlockDraggable codeBlockDraggable = (CodeBlockDraggable) Draggable.getCurrentDraggable();
            if (codeBlockDraggable) {
                codeBlockDraggable.setCodeController(this);
                notifyDragStart(codeBlockDraggable);
            }
        }
    }
    
    public virtual void exitedDropSupport(OperationDropSupport operationDropSupport, PointerEventData eventData) {
        if (eventData.pointerDrag && Draggable.getCurrentDraggable() is CodeBlockDraggable) {
            CodeBlockDraggable codeBlockDraggable = (CodeBlockDraggable) Draggable.getCurrentDraggable();
            if (codeBlockDraggable) {
                notifyDragEnd(codeBlockDraggable);
            }
        }
    }
    
    public string getNextValueName() {
        string textName = string.Empty;
        
        bool hasValue = true;
        // Increments until the name is unused, comparing against each value instruction's text
        // with " =" appended. Example: counter at 0 and an existing "value 1 =" gives a first try
        // of "value 1", which is taken, then "value 2", which is returned with the counter left at
        // 2.
        while (hasValue) {
            textName = "value " + (++VALUE_COUNTER);
            string fullText = textName + " =";
            hasValue = valueInstructions.Exists(instruction => fullText.Equals(instruction.text.text));    
        }
        
        return textName;
    }

    /// <summary>
    /// Clears only the value list and counter; the instructions list is untouched.
    /// </summary>
    public void reset() {
        VALUE_COUNTER = 0;
        valueInstructions.Clear();
    }
    
    protected Vector2 getLocalPoint(Vector2 screenPoint) {
        // Needs currentDraggedOverPanel to be set. The null camera argument is the form used for
        // screen-space overlay canvases.
        RectTransform transform = currentDraggedOverPanel.GetComponent<RectTransform>();
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform, screenPoint, null, out localPoint);
        return localPoint;
    }
    
    protected bool getPointerInTop(Vector2 localPoint) {
        
        bool top = false;
        RectTransform transform = currentDraggedOverPanel.GetComponent<RectTransform>();
        // A point exactly on the panel's vertical centre counts as the bottom half.
        if (localPoint.y > transform.rect.center.y) {
            top = true;
        }
        return top;
    }

	protected virtual GameObject internalAddInstruction(GameObject instructionPanel, GameObject dropTarget, string text, string type) {
        Instruction instruction = instructionPanel.GetComponent<Instruction>();
        // The drop target is read only when the panel has an Instruction component. Text and type
        // are applied only when both are non-null.
        if (instruction) {
            addInstructionToList(instruction);
            instruction.operationDropSupport = dropTarget.GetComponent<OperationDropSupport>();
            if (text != null && type != null) {
                if (instruction.text) {
                    instruction.text.text = text;
                }
                instruction.type = type;
            }
        }
        instructionPanel.transform.SetParent(gameObject.transform);
		// Resets to unit scale after reparenting, matching the scale Draggable gives blocks on the
		// canvas.
		instructionPanel.transform.localScale = new Vector3 (1F, 1F, 1F);
        setInstructionIndex(instructionPanel, currentAddIndex);
        return instructionPanel;
	}
    
    protected virtual void setInstructionIndex(GameObject instructionPanel, int index) {
        instructionPanel.transform.SetSiblingIndex(index);
    }
}
