/*
 * Slot holding a single value in an instruction. Dropping a palette ValueType spawns a new value
 * instance from a Resources prefab, while dropping a placed ValueInstance moves it. Either way,
 * the instance takes the slot's place among its siblings and the slot hides itself. The instance
 * keeps a back-reference, so starting to drag it reopens the slot. An owner implementing
 * IValueContainer is told of each drop. getValueState and setValueState save and rebuild the value
 * together with its name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ValueDropSupport : MonoBehaviour, IDropHandler
{
    private const string VALUE_INSTANCE_IMAGE_TAG = "value instance image";

    public GameObject owner;

    private ValueInstance valueInstance;

    public void OnDrop(PointerEventData eventData)
    {
        GameObject gameObject = eventData.pointerDrag;
        Draggable draggable = gameObject.GetComponent<Draggable>();
        
        if (draggable is ValueType || draggable is ValueInstance)
        {
            if (draggable is ValueType)
            {
                ValueType valueType = (ValueType)draggable;
                gameObject = createValueInstance(valueType.value, valueType.valueName);
            }
            else if (draggable is ValueInstance)
            {
            }
            
            addValueInstance(gameObject);
            notifyOwnerOfDrop();
        }
    }

    private GameObject createValueInstance(int value, string valueName)
    {
        GameObject gameObjectPrefab = (GameObject)Resources.Load(VALUE_INSTANCE_IMAGE_TAG);
        GameObject gameObject = Instantiate(gameObjectPrefab);
        ValueInstance valueInstance = gameObject.GetComponent<ValueInstance>();
        valueInstance.value = value;
        valueInstance.setValueName(valueName);
        return gameObject;
    }

    private void addValueInstance(GameObject valueInstanceObject)
    {
        valueInstance = valueInstanceObject.GetComponent<ValueInstance>();
        valueInstance.valueDropSupportObject = this;

        // The index is taken before reparenting so the instance appears exactly where the slot
        // was.
        int index = gameObject.transform.GetSiblingIndex();
        valueInstanceObject.transform.SetParent(gameObject.transform.parent);
        valueInstanceObject.transform.SetSiblingIndex(index);
        valueInstanceObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        // The slot hides itself; ValueInstance.OnBeginDrag shows it again.
        gameObject.SetActive(false);
    }

    private void notifyOwnerOfDrop()
    {
        if (owner)
        {
            IValueContainer valueContainer = owner.GetComponent<IValueContainer>();
            if (valueContainer != null)
            {
                valueContainer.notifyValueDrop(this);
            }
        }
    }

    public bool hasValue()
    {
        return valueInstance != null;
    }

    public ValueState getValueState()
    {
        return new ValueState()
        {
            name = valueInstance.getValueName(),
            value = valueInstance.value
        };
    }

    public void setValueState(ValueState valueState)
    {
        // A null state, such as one saved from an empty slot, leaves the slot empty.
        if (valueState != null)
        {
            GameObject valueInstanceObject = createValueInstance(valueState.value, valueState.name);
            addValueInstance(valueInstanceObject);
        }
    }
}
