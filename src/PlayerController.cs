/*
 * The player's character, the active object tagged "character 1". Its state is a PlayerState
 * whose characterState is the Character's; gadgets it picks up travel with it as children, and
 * the items it touches go to GameController.
 */
using UnityEngine;

public class PlayerController : Character
{
    public const string PLAYER_TAG = "character 1";

    private PlayerState playerState = new PlayerState();

    /// <summary>
    /// Returns null while no active player exists.
    /// </summary>
    public static PlayerController get()
    {
        GameObject player = GameObject.FindWithTag(PLAYER_TAG);
        return player ? player.GetComponent<PlayerController>() : null;
    }

    public override void setState(WorldObjectState state)
    {
        if (canAccept(state))
        {
            playerState = (PlayerState)state;
            characterState = playerState.characterState;
        }
    }

    public override WorldObjectState getState()
    {
        playerState.characterState = characterState;
        return playerState;
    }

    public override bool canAccept(WorldObjectState state)
    {
        return state is PlayerState;
    }

    public void pickUpGadget(Gadget gadget)
    {
        gadget.transform.SetParent(transform);
        ((GadgetState)gadget.getState()).pickedUp = true;
    }

    public void dropGadget(Gadget gadget)
    {
        gadget.transform.SetParent(null);
        ((GadgetState)gadget.getState()).pickedUp = false;
    }

    void OnTriggerEnter(Collider other)
    {
        FindObjectOfType<GameController>().playerCollidedWithItem(other);
    }

    void OnTriggerExit(Collider other)
    {
        FindObjectOfType<GameController>().playerUncollidedWithItem(other);
    }
}
