/*
 * Drop target that destroys a placed value instance dropped on it; palette value types are
 * ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ValueDeleter : MonoBehaviour, IDropHandler
{
    public void OnDrop(PointerEventData eventData)
    {
        GameObject gameObject = eventData.pointerDrag;
        Draggable draggable = gameObject.GetComponent<Draggable>();

        if (draggable is ValueInstance)
        {
            Destroy(gameObject);
        }
    }
}
