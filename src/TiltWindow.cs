/*
 * Rotates this object a few degrees toward the mouse, easing each frame away from its starting
 * local rotation.
 */
using UnityEngine;

/// <summary>
/// This class is used to tilt the object its attached to depending on where the mouse is on the screen.
/// The mouse should be at the center of the screen in order to maintain straight local rotations on the object.
/// </summary>
public class TiltWindow : MonoBehaviour
{
    public Vector2 range = new Vector2(5f, 3f);
    Transform mTrans;
    Quaternion mStart;
    Vector2 mRot = Vector2.zero;
    
    void Start ()
    {
        mTrans = transform;
        mStart = mTrans.localRotation;
    }
    
    void Update ()
    {
        Vector3 mPos = Input.mousePosition;

        float halfWidth  = Screen.width  * 0.5f;
        float halfHeight = Screen.height * 0.5f;
        // Maps the pointer to -1..1 from the screen centre: on a 1000-pixel-wide screen, x = 750
        // gives (750 - 500) / 500 = 0.5, and positions off screen clamp.
        float x = Mathf.Clamp((mPos.x - halfWidth) / halfWidth, -1f, 1f);
        float y = Mathf.Clamp((mPos.y - halfHeight) / halfHeight, -1f, 1f);
        mRot = Vector2.Lerp(mRot, new Vector2(x, y), Time.deltaTime * 5f);

        // With range.x at 5, x = 0.5 yaws 2.5 degrees; vertical movement pitches with its sign
        // flipped.
        mTrans.localRotation = mStart * Quaternion.Euler(-mRot.y * range.y, mRot.x * range.x, 0f);
    }
}
