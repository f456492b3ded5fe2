using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Base for dragged code blocks; it reports each drag of the block being dragged to its
/// CodeController.
/// </summary>
public abstract class CodeBlockDraggable : Draggable
{
    private CodeController codeController;

    /// <summary>
    /// The controller told of the drag start; a drop may point the block at another controller, so
    /// both are told of the end.
    /// </summary>
    private CodeController dragStartCodeController;

    public CodeController getCodeController()
    {
        // Blocks without their own controller report to the global editor controller.
        if (!codeController)
        {
            return CodeEditorController.get();
        }

        return codeController;
    }

    public void setCodeController(CodeController codeController)
    {
        this.codeController = codeController;
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (currentDraggable == null)
        {
            base.OnBeginDrag(eventData);
            dragStartCodeController = getCodeController();
            dragStartCodeController.notifyDragStart((CodeBlockDraggable)currentDraggable);
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        getCodeController().notifyDragPosition((CodeBlockDraggable)currentDraggable, eventData.position);
    }

    /// <summary>
    /// Ends a drag once; a second call, as after InstructionDeleter ended it, does nothing.
    /// </summary>
    public override void OnEndDrag(PointerEventData eventData)
    {
        if (currentDraggable != null)
        {
            CodeBlockDraggable draggable = (CodeBlockDraggable)currentDraggable;
            dragStartCodeController.notifyDragEnd(draggable);
            getCodeController().notifyDragEnd(draggable);
            base.OnEndDrag(eventData);
        }
    }
}
