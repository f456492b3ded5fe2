/*
 * An item that the player picks up by touching it, holding a WorldObjectState that setState
 * replaces only with another WorldObjectState.
 */
using UnityEngine;

public class Collectible : Item
{
    // data members
    private WorldObjectState _worldObjectState = new WorldObjectState();

    public override void setState(WorldObjectState state)
    {
        if (canAccept(state))
        {
            _worldObjectState = state;
        }
    }

    public override WorldObjectState getState()
    {
        return _worldObjectState;
    }

    public override bool canAccept(WorldObjectState state)
    {
        return state is WorldObjectState;
    }
}
