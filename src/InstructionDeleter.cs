/*
 * Drop target that deletes any instruction panel dropped on it; other draggables are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InstructionDeleter : MonoBehaviour, IDropHandler
{

    public void OnDrop(PointerEventData eventData)
    {
        GameObject gameObject = eventData.pointerDrag;
        Draggable draggable = gameObject.GetComponent<Draggable>();

        if (draggable is Instruction)
        {
            Instruction instruction = (Instruction) draggable;
            // The drag is ended first so drag state is wrapped up before the controller removes
            // the instruction.
            instruction.OnEndDrag(eventData);
            instruction.delete();
        }
    }
}
