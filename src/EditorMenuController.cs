/*
 * Runs the gadget programming screen. showEditor pauses the game, fills the operations panel with
 * one prefab copy per gadget operation and hands the gadget's saved state to CodeEditorController.
 * closeButtonClicked destroys those copies and writes program validity and instructions back into
 * the gadget state before clearing the editor, then hideEditor unpauses. Testing shows a busy
 * image, runs the program through a local ScriptEngine a moment later, and then waits for the
 * status close button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EditorMenuController : MonoBehaviour {
    /// <summary>
    /// Also the resource name loaded from a Resources folder to build each operation entry.
    /// </summary>
    public const string GADGET_OPERATION_TAG = "gadget operation image";

    public GameObject editorMenuPanel;
    public GameObject gadgetOperationsPanel;
    public Button testButton;
    public GameObject testingImage;
    public Text statusText;
    public Button statusCloseButton;

    private Gadget currentGadget;
    private ScriptEngine scriptEngine = new ScriptEngine();

    void Start() {

	}

    void FixedUpdate()
    {
        // Polled every physics step so the test button follows program validity while the player
        // edits.
        setTestButtonEnabled();
    }

    public void showEditor(Gadget gadget)
    {
        Settings.getInstance().paused = true;

        currentGadget = gadget;
        
        if (currentGadget.gadgetOperations.Count > 0)
        {
            GameObject gadgetOperationImage = (GameObject)Resources.Load(GADGET_OPERATION_TAG);

            foreach (GadgetOperation gadgetOperation in currentGadget.gadgetOperations)
            {
                GameObject operationObject = Instantiate(gadgetOperationImage);
                Operation operation = operationObject.GetComponent<Operation>();

                operation.text.text = gadgetOperation.operationText;
                operation.type = gadgetOperation.operationType;

                operationObject.transform.SetParent(gadgetOperationsPanel.transform);
                // SetParent keeps the world transform by default, which can distort scale under a
                // scaled canvas; resetting localScale to one restores the prefab's size.
                operationObject.transform.localScale = new Vector3(1, 1, 1);
            }
        }

        editorMenuPanel.SetActive(true);
        CodeEditorController.get().setState((GadgetState)currentGadget.getState());
    }

    public void hideEditor()
    {
        CodeEditorController.get().reset();
        editorMenuPanel.SetActive(false);

        Settings.getInstance().paused = false;
    }

    public void closeButtonClicked()
    {
        // need to clear all the current gadget operations when the editor closes to prepare for the next gadget
        for (int x = 0; x < gadgetOperationsPanel.transform.childCount; x++)
        {
            GameObject gadgetOperationObject = gadgetOperationsPanel.transform.GetChild(x).gameObject;
            // Destroy is deferred to the end of the frame, so childCount stays constant during the
            // loop and indexing by x reaches every child.
            Destroy(gadgetOperationObject);
        }

        // save the current gadget's state so it can be referenced later
        GadgetState gadgetState = (GadgetState)currentGadget.getState();
        CodeEditorController codeEditorController = CodeEditorController.get();

        // Must be read before clearEditor below, which resets the program components these calls
        // report on.
        gadgetState.hasValidProgram = codeEditorController.isValidProgram();
        gadgetState.insructionStates = codeEditorController.getProgramInstructionStates();

        // reset all program components in editor
        codeEditorController.clearEditor();

        hideEditor();
    }

    public void testButtonClicked()
    {
        testingImage.SetActive(true);
        // The 0.2 second delay lets the testing image appear before the test runs; the string must
        // match the method name exactly.
        Invoke("asyncTestProgram", 0.2f);
    }
    // asynchronous test for showing user the testing image
    public void asyncTestProgram()
    {
        List<InstructionState> instructionStates = CodeEditorController.get().getProgramInstructionStates();
        statusText.text = scriptEngine.test(instructionStates);
        statusCloseButton.interactable = true;
    }

    public void statusPanelCloseButtonClicked()
    {
        testingImage.SetActive(false);
        statusCloseButton.interactable = false;
        // Resets the panel so the next test shows the placeholder text until its result arrives.
        statusText.text = "testing...";
    }

    private void setTestButtonEnabled()
    {
        if (editorMenuPanel.activeInHierarchy)
        {
            // The button is interactable only when the editor reports a valid program; while the
            // panel is hidden, the button keeps its last setting.
            testButton.interactable = CodeEditorController.get().isValidProgram();
        }
    }
}
