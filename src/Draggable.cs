/*
 * Base for UI elements that can be dragged. A single static currentDraggable is shared by every
 * instance, so only one drag runs at a time. On begin drag, the object from getDragObject is moved
 * under the tagged canvas, drawn on top and made invisible to raycasts so drop targets beneath it
 * receive pointer events. End drag restores raycasts and clears the shared reference.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public abstract class Draggable : MonoBehaviour, IEventSystemHandler, IBeginDragHandler, IDragHandler, IEndDragHandler {

    protected static Draggable currentDraggable;
    protected const string CANVAS_TAG = "canvas";

    public virtual void OnBeginDrag(PointerEventData eventData) {
        // A begin while another drag is in progress is ignored, yet OnDrag and OnEndDrag still act
        // on the shared object.
        if (currentDraggable == null) {
            GameObject canvasObject = GameObject.FindWithTag(CANVAS_TAG);
            currentDraggable = getDragObject();
            currentDraggable.transform.SetParent(canvasObject.transform);
            currentDraggable.transform.localScale = new Vector3(1F, 1F, 1F);
            // Last sibling is drawn above the rest of the canvas.
            currentDraggable.transform.SetAsLastSibling();
            enableRaycastTargets(currentDraggable.transform, false);
        }
    }

    public virtual void OnDrag(PointerEventData eventData) {
        currentDraggable.transform.position = eventData.position;
    }

    public virtual void OnEndDrag(PointerEventData eventData) {
        enableRaycastTargets(currentDraggable.transform, true);
        currentDraggable = null;
    }

    /// <summary>
    /// Recurses through all children, toggling each Graphic's raycastTarget and any CanvasGroup's
    /// blocksRaycasts.
    /// </summary>
    protected void enableRaycastTargets(Transform currentTransform, bool enable) {
        Graphic[] currentGraphics = currentTransform.GetComponents<Graphic>();
        foreach (Graphic currentGraphic in currentGraphics) {
            currentGraphic.raycastTarget = enable;
        }
        CanvasGroup canvasGroup = currentTransform.GetComponent<CanvasGroup>();
        if (canvasGroup != null) {
            canvasGroup.blocksRaycasts = enable;
        }
        for (int i = 0; i < currentTransform.childCount; i++) {
            enableRaycastTargets(currentTransform.GetChild(i), enable);
        }
    }

    protected abstract Draggable getDragObject();

    public static Draggable getCurrentDraggable() {
        return currentDraggable;
    }
}
