/*
 * Palette entry for a value. Dragging it clones this object at its minimum layout size, and the
 * clone is destroyed at drag end. ValueDropSupport reads value and valueName from the dragged
 * entry to create a placed value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ValueType : Draggable
{

    public int value;
    public string valueName;

    public override void OnEndDrag(PointerEventData eventData)
    {
        Destroy(currentDraggable.gameObject);
        currentDraggable = null;
    }

    protected override Draggable getDragObject()
    {
        // The clone carries this component with the same value and valueName.
        GameObject gameObject = Instantiate(this.gameObject, this.gameObject.transform.position, this.gameObject.transform.rotation);
        LayoutElement layoutElement = this.gameObject.GetComponent<LayoutElement>();
        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
        rectTransform.sizeDelta = new Vector2(layoutElement.minWidth, layoutElement.minHeight);
        return gameObject.GetComponent<Draggable>();
    }
}
