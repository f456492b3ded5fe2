/*
 * Abstract input source: movement amount, turn direction, fire state and whether any input exists.
 */
using UnityEngine;

public abstract class InputDevice : MonoBehaviour
{
    public abstract float getForwardPercentage();
    public abstract Vector2 getRotateDirection();
    public abstract bool getPrimaryWeaponFired();
    public abstract bool hasInput();
}
