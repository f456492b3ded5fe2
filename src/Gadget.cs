/*
 * An item with an unlock cost, a pick-up flag and the operations listed in the editor, holding a
 * GadgetState that setState replaces only with another GadgetState.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gadget : Item {
    public int cost;
    public bool canPickUp;
    public List<GadgetOperation> gadgetOperations = new List<GadgetOperation>();

    // data members
    private GadgetState _gadgetState = new GadgetState();
    public Gadget() {}

    public override void setState(WorldObjectState state)
    {
        // States of any other type are silently ignored, and the current state is kept.
        if (canAccept(state))
        {
            _gadgetState = (GadgetState)state;
        }
    }

    public override WorldObjectState getState()
    {
        return _gadgetState;
    }

    public override bool canAccept(WorldObjectState state)
    {
        return state is GadgetState;
    }
}
