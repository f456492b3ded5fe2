/*
 * Saves a PNG screenshot into the application's data folder each time Space is pressed, named by
 * the local time to the second.
 */
using UnityEngine;

public class ScreenShot : MonoBehaviour {

    string format;

    void Start () {
        format = "yyyy-MM-dd-HH-mm-ss";
    }

    void Update () {

        if (Input.GetKeyDown (KeyCode.Space)) {
            Application.CaptureScreenshot (Application.dataPath + "/" + System.DateTime.Now.ToString (format) + ".png");
        }
    }
}
