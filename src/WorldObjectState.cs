/*
 * Serializable base state for a placed object: a tag plus x, y and z position.
 */
using System;


[Serializable]
public class WorldObjectState  {
    public string tag;

    public float positionX;

    public float positionY;

    public float positionZ;
}
