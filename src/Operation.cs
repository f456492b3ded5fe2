/*
 * Palette entry for an operation. Dragging it spawns a copy from the prefab named by its own tag,
 * sized to the entry's minimum layout size; at drag end the controller is notified and the copy is
 * destroyed. Drop slots turn the dragged operation's tag, text and type into a real instruction
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Operation : CodeBlockDraggable {

	public Text text;
	public string type;

	public override void OnEndDrag(PointerEventData eventData){
		getCodeController().notifyDragEnd((CodeBlockDraggable) currentDraggable);
		Destroy(currentDraggable.gameObject);
		currentDraggable = null;
  	}

    protected override Draggable getDragObject()
    {
        GameObject gameObjectPrefab = (GameObject)Resources.Load(this.gameObject.tag);
        GameObject gameObject = Instantiate(gameObjectPrefab, this.gameObject.transform.position, this.gameObject.transform.rotation);
        Operation operation = gameObject.GetComponent<Operation>();

        if (text && operation.text)
        {
            operation.text.text = text.text;
        }

        // The copy must not block raycasts, so that drop slots under the pointer still get pointer
        // and drop events.
        gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
        LayoutElement layoutElement = this.gameObject.GetComponent<LayoutElement>();
        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
        rectTransform.sizeDelta = new Vector2(layoutElement.minWidth, layoutElement.minHeight);

        return gameObject.GetComponent<Draggable>();
    }
}
