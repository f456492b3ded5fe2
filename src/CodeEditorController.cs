/*
 * Holds the player's program as instruction panels. On start it creates a placeholder panel from
 * Resources, adds it among the children and hides it. While a code block is dragged over an
 * instruction, it moves the placeholder to the slot above or below that instruction to show where
 * the block will land. When the tracked drag ends, the placeholder is hidden and moved after all
 * other children. The class also checks that the program is complete, exports instruction states
 * in on-screen order and rebuilds instructions from a saved GadgetState.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CodeEditorController : CodeController {

    public GameObject dropTarget;
    public const string CODE_INSTRUCTIONS_PANEL_TAG = "code instructions panel";
    private const string ADD_INSTRUCTION_PANEL = "add instruction panel";
    
    private GameObject addInstructionPanel;
    
	// Use this for initialization
	void Start () {
		GameObject addInstruction = (GameObject) Resources.Load(ADD_INSTRUCTION_PANEL);
		addInstructionPanel = Instantiate(addInstruction);
        // Null text, type and target mean the placeholder is only parented and indexed, at
        // currentAddIndex's starting value.
        internalAddInstruction(addInstructionPanel, null, null, null);
		addInstructionPanel.SetActive (false);
	}

    public override  void notifyDragEnd(CodeBlockDraggable draggable){
        if (currentDraggable == draggable) {
            base.notifyDragEnd(draggable);
            addInstructionPanel.SetActive(false);
            // Parking the hidden placeholder last keeps it from sitting between instructions.
            addInstructionPanel.transform.SetAsLastSibling();
        }
    }
	/// <summary>
	/// Updates the add instruction panel.
	/// </summary>
	/// <param name="position">Position.</param>
	protected override void updateAddInstructionPanel(Vector2 position) {
        if (currentDraggedOverPanel != null) {
            Vector2 localPoint = getLocalPoint(position);
            RectTransform transform = currentDraggedOverPanel.GetComponent<RectTransform>();

            // Top half puts the placeholder at the hovered panel's index, pushing that panel down,
            // unless it is already shown just above. Bottom half uses the next index when it is
            // hidden. Example: instructions at 0, 1, 2 with the placeholder hidden last; the
            // bottom half of the one at 1 gives 2, showing the placeholder between it and the
            // next.
            if (transform.rect.Contains(localPoint)) {
                bool top = getPointerInTop(localPoint);
                int currentIndex = currentDraggedOverPanel.transform.GetSiblingIndex();
                int addInstructionPanelIndex;
                if (top) {
                    addInstructionPanelIndex = (currentAddIndex == (currentIndex - 1) && addInstructionPanel.activeInHierarchy) ? currentAddIndex : currentIndex;
                }
                else {
                    int targetBasedIndex = addInstructionPanel.activeInHierarchy ? currentIndex : currentIndex + 1;
                    addInstructionPanelIndex = (currentAddIndex == (currentIndex + 1) && addInstructionPanel.activeInHierarchy) ? currentAddIndex : targetBasedIndex;
                }
                // Moving only on a change avoids reindexing on every drag event over the same
                // slot.
                if (currentAddIndex != addInstructionPanelIndex) {
                    addInstructionPanel.transform.SetSiblingIndex(addInstructionPanelIndex);
                    addInstructionPanel.SetActive (true);
                    currentAddIndex = addInstructionPanelIndex;
                }
            }
        }
    }
    
    public bool isValidProgram() {
		foreach (Instruction instruction in instructions) {
			if (!instruction.isSatisfied()){
				return false;
			}
		}
		// An empty program passes the loop but is still invalid.
		return instructions.Count > 0;
    }
    
    /// <summary>
    /// Requires an object with this tag that carries this component.
    /// </summary>
    public static CodeEditorController get() {
        GameObject instructionsPanel = GameObject.FindWithTag(CODE_INSTRUCTIONS_PANEL_TAG);
        return instructionsPanel.GetComponent<CodeEditorController>();
    }

    //returns the states of the program's instructions
    //in the order in which they appear in the editor
    public List<InstructionState> getProgramInstructionStates() {
        List<InstructionState> instructionStates = new List<InstructionState>();
        // Sorts the instructions list itself in place, so it stays in sibling order afterwards.
        instructions.Sort(delegate (Instruction instruction1, Instruction instruction2) {
            return instruction1.transform.GetSiblingIndex().CompareTo(instruction2.transform.GetSiblingIndex());
        });
        for (int i = 0; i < instructions.Count; ++i){
            instructionStates.Add(instructions[i].getInstructionState());
        }
        return instructionStates;
    }

    //some functionality for the save state/load state system
    public void clearEditor(){
        foreach (Instruction i in instructions){
            Destroy(i.gameObject);
        }
        // The value list and counter are left as they are; reset handles those.
        instructions.Clear();
    }

    //creates instruction panels from the editor state passed in and adds those instructions to the editor
    public void setState(GadgetState gadgetState){
        //collect instructions and add them to the editor...
        for (int i = 0; i < gadgetState.insructionStates.Count; ++i){
            // Each rebuilt panel goes through addInstruction, which reapplies the panel's own text
            // and type only when both are non-null.
            GameObject instructionPanel = InstructionPanelFactory.fromInstructionState(gadgetState.insructionStates[i]);
            Instruction instruction = instructionPanel.GetComponent<Instruction>();
            string instructionText = (instruction.text != null) ? instruction.text.text : null;
            addInstruction(instructionPanel, dropTarget, instructionText, instruction.type);
        }
    }

}
