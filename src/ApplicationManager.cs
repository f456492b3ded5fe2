/*
 * Ends the running player when a UI button calls Quit; Application.Quit is ignored while playing
 * inside the Unity editor.
 */
using UnityEngine;

/// <summary>
/// This class contains method(s) that are used to control the application. It can be used to attach methods
/// to UI button OnClick() events.
/// </summary>
public class ApplicationManager : MonoBehaviour
{
    /// <summary>
    /// Quit the game.
    /// </summary>
    public void Quit()
    {
        Application.Quit();
    }
}
