/*
 * Shows a slider's value as a whole percentage on the Text component of this object, which
 * RequireComponent adds automatically.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class is used for some simple UI feedback for how the slider is setup in the demo.
/// It updates the text on the slider based on its value. You can have this run in a Coroutine
/// and check for the value to change in an Update or LateUpdate in order to provide feedback
/// when using this script and dragging a slider control's handle. For detailed explanations of
/// implementation please see the documentation.
/// </summary>
[RequireComponent(typeof(Text))]
public class ShowSliderValue : MonoBehaviour
{
    /// <summary>
    /// Updates the text of the text component associated with the slider. This method is for
    /// the OnValueChanged event of the slider.
    /// </summary>
    /// <param name="value">The value passed from the Slider control.</param>
    public void UpdateLabel(float value)
    {
        Text valueText = GetComponent<Text>();

        if (valueText != null)
        {
            // Assumes a 0 to 1 slider: 0.456 becomes 45.6 and shows "46%"; an exact half rounds to
            // even, so 0.125 gives 12.5 and shows "12%".
            valueText.text = Mathf.RoundToInt(value*100) + "%";
        }
    }
}
