// A stand-in of Unity's engine for running the game here: the UI components, the event system's
// pointer handlers and UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
public delegate void UnityAction();

// Serializable, so that a copied button keeps its listeners (the start wires them in place of the
// listeners that Unity keeps in a scene).
[Serializable]
public class UnityEvent {
    List<UnityAction> calls = new List<UnityAction>();
    public void AddListener(UnityAction call) => calls.Add(call);
    public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
}
}

namespace UnityEngine.UI {
public class Graphic : Behaviour { public bool raycastTarget = true; }
public class Text : Graphic { public string text = ""; }
/// <summary>
/// Unity's LayoutElement starts minWidth and minHeight at -1, meaning unset, but here they start at
/// 0.
/// </summary>
public class LayoutElement : Behaviour { public float minWidth, minHeight; }

public class Button : Behaviour {
    public bool interactable = true;
    public ButtonClickedEvent onClick = new ButtonClickedEvent();
    [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
}

public class Dropdown : Behaviour {
    public List<OptionData> options = new List<OptionData>();
    public Text captionText;
    [SerializeField] int m_Value;

    public int value {
        get => m_Value;
        // Unity's Dropdown clamps the value into the options' range and invokes onValueChanged.
        // This setter stores any number and raises no event.
        set {
            m_Value = value;
            if (captionText != null && value >= 0 && value < options.Count) captionText.text = options[value].text;
        }
    }

    [Serializable]
    public class OptionData {
        public string text;
        public OptionData() { }
        public OptionData(string text) { this.text = text; }
    }
}
}

namespace UnityEngine.EventSystems {
public class PointerEventData {
    public Vector2 position;
    public GameObject pointerDrag;
}

public interface IEventSystemHandler { }
public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
}
