/*
 * Value placed in a slot. Its name lives only in its text label, so getValueName returns whatever
 * the label shows. A drag starts only when no other drag is active, and starting one reopens the
 * slot it came from.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ValueInstance : Draggable
{
    public int value;
    public Text text;

    public ValueDropSupport valueDropSupportObject;

    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (currentDraggable == null)
        {
            base.OnBeginDrag(eventData);
            // The slot hid itself when this instance was placed, so it is shown again to let the
            // value be dropped back.
            valueDropSupportObject.gameObject.SetActive(true);
        }
    }

    protected override Draggable getDragObject()
    {
        return this;
    }

    public void setValueName(string valueName)
    {
        text.text = valueName;
    }

    public string getValueName()
    {
        return text.text;
    }
}
