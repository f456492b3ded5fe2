/*
 * Inverts this object's own active flag on every call, so one button event both shows and hides
 * it; activeSelf ignores the parent's state.
 */
using UnityEngine;

/// <summary>
/// This class is used to toggle the active state of a game object. Use this in tandem with the UI button's OnClick() event to toggle
/// another object active.
/// </summary>
public class ActiveStateToggler : MonoBehaviour
{
    /// <summary>
    /// Toggle the object this script is attached to.
    /// </summary>
    public void ToggleActive()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
