/*
 * Keyboard InputDevice that samples the Vertical and Horizontal axes and Fire1 each frame; its
 * getters return the values from the latest Update.
 */
using UnityEngine;

public class KeyboardInputDevice : InputDevice
{
    private float verticalPercentage;
    private float horizontalPercentage;
    private bool primaryWeaponFired;

    void Start()
    {

    }

    void Update()
    {
        verticalPercentage = Input.GetAxis("Vertical");
        horizontalPercentage = Input.GetAxis("Horizontal");
        primaryWeaponFired = Input.GetButton("Fire1");
    }

    public override float getForwardPercentage()
    {
        // Movement is all or nothing: any nonzero axis gives 1, so Vertical 0.2 still means full
        // forward.
        return (verticalPercentage != 0 || horizontalPercentage != 0) ? 1 : 0;
    }

    public override bool getPrimaryWeaponFired()
    {
        return primaryWeaponFired;
    }

    public override bool hasInput()
    {
        return getForwardPercentage() != 0 || primaryWeaponFired;
    }

    public override Vector2 getRotateDirection()
    {
        float x = 0;
        float y = 0;

        // Each axis is reduced to its sign, so Horizontal -0.3 with Vertical 0.8 returns (-1, 1).
        if (horizontalPercentage > 0)
        {
            x = 1;
        }
        else if (horizontalPercentage < 0)
        {
            x = -1;
        }

        if (verticalPercentage > 0)
        {
            y = 1;
        }
        else if (verticalPercentage < 0)
        {
            y = -1;
        }

        return new Vector2(x, y);
    }
}
