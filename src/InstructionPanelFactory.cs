/*
 * Builds instruction panels from Resources prefabs loaded by tag. The tag comes either from a
 * palette image, mapped to a panel tag, or from a saved state, in which case the state is then
 * applied to the new panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class InstructionPanelFactory : MonoBehaviour
{
    private static Dictionary<string, string> imageTagsToPanelTags = new Dictionary<string, string>()
    {
        {"value image", "value panel"},
        {"when image", "when panel"},
        {"repeat image", "repeat panel"},
        {"gadget operation image", "gadget instruction image"}
    };

    public static GameObject fromImageTag(string imageTag)
    {
        // An image tag missing from the map throws KeyNotFoundException.
        string panelTag = imageTagsToPanelTags[imageTag];
        return createFromTag(panelTag);
    }

    public static GameObject fromInstructionState(InstructionState instructionState)
    {
        GameObject instructionPanel = createFromTag(instructionState.tag);
        Instruction instruction = instructionPanel.GetComponent<Instruction>();
        instruction.setInstructionState(instructionState);
        return instructionPanel;
    }

    private static GameObject createFromTag(string tag)
    {
        GameObject gameObjectPrefab = (GameObject)Resources.Load(tag);
        GameObject gameObject = Instantiate(gameObjectPrefab);
        Instruction instruction = gameObject.GetComponent<Instruction>();
        // The prefab's resource name is stored as the tag so that a later getInstructionState
        // saves it and a reload finds the same prefab.
        instruction.tag = tag;
        return gameObject;
    }
}
