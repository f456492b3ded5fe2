/*
 * Sets colour channels on this object's renderer material or, failing that, its light, either from
 * slider events or as a random colour on click. The per-channel setters all go through
 * OnValueChanged, which reads the current colour, replaces one channel and writes it back, so the
 * other channels survive. A renderer always takes precedence over a light when both are present.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// This class is used to change the renderer color on the object its attached to.
/// The class can be used in to fashions: the first is to have the public
/// OnValueChanged method called from a UI slider component's OnValueChanged() event.
/// The second is to use the IPointerClickHandler interface for randomizing the color when
/// the object is clicked.
/// </summary>
public class ChangeColor : MonoBehaviour, IPointerClickHandler
{
    void OnEnable()
    {
    }

    /// <summary>
    /// Red slider value changed, assuming int range of 0 - 255 in the UI slider.
    /// </summary>
    /// <param name="value">value.</param>
    public void SetRed(float value)
    {
        // Index 0 selects red in Unity's Color indexer; green and blue below use 1 and 2.
        OnValueChanged(value, 0);
    }
    /// <summary>
    /// Green slider value changed, assuming int range of 0 - 255 in the UI slider.
    /// </summary>
    /// <param name="value">value.</param>
    public void SetGreen(float value)
    {
        OnValueChanged(value, 1);
    }
    /// <summary>
    /// Blue slider value changed, assuming int range of 0 - 255 in the UI slider.
    /// </summary>
    /// <param name="value">value.</param>
    public void SetBlue(float value)
    {
        OnValueChanged(value, 2);
    }

    /// <summary>
    /// Our generic public method for setting the color channel. The current color of the
    /// renderer or light is read first, so the other channels are kept.
    /// </summary>
    /// <param name="value">value.</param>
    /// <param name="channel">Channel.</param>
    public void OnValueChanged(float value, int channel)
    {
        // White is only a fallback; with neither a renderer nor a light, the changed colour is
        // computed and then thrown away.
        Color color = Color.white;
        if (GetComponent<Renderer>() != null)
        {
            // Reading Renderer.material gives this object its own material instance, so
            // recolouring leaves other objects that share the material unchanged.
            color = GetComponent<Renderer>().material.color;
        }
        else if (GetComponent<Light>() != null)
        {
            color = GetComponent<Light>().color;
        }

        // Indices 0 to 3 map to r, g, b and a, and any other index throws; the value is stored as
        // given, so SetGreen(0.5f) on white yields (1, 0.5, 1, 1).
        color[channel] = value;

        if (GetComponent<Renderer>() != null)
        {
            GetComponent<Renderer>().material.color = color;
        }
        else if (GetComponent<Light>() != null)
        {
            GetComponent<Light>().color = color;
        }
    }

    /// <summary>
    /// Randomize the color when the object is clicked.
    /// </summary>
    /// <param name="data">Data.</param>
    public void OnPointerClick(PointerEventData data)
    {
        if (GetComponent<Renderer>() != null)
        {
            // Alpha is fixed at 1 so the random colour is always opaque; clicks only arrive when
            // the scene has an EventSystem and a raycaster that can hit this object.
            GetComponent<Renderer>().material.color = new Color(Random.value, Random.value, Random.value, 1f);
        }
        else if (GetComponent<Light>() != null)
        {
            GetComponent<Light>().color = new Color(Random.value, Random.value, Random.value, 1f);
        }
    }
}
