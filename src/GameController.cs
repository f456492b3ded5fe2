/*
 * Drives the running game. Each frame it finds the player and shows or hides the death menu, and
 * each physics step it runs every gadget's program through its ScriptEngine. Collision callbacks
 * route touched items: blue-byte collectibles are removed and counted, while gadgets become the
 * overlay's current gadget and enable its action buttons until that gadget is left.
 */
using UnityEngine;

public class GameController : MonoBehaviour {
    private GameOverlayController gameOverlayController;
    private TerrainGenerator terrainGenerator;
    private GameStateController gameStateController;
    private DeathMenuController deathMenuController;

    // runner class - scripts/instructions
    private ScriptEngine scriptEngine = new ScriptEngine();

    // player-specific
    private PlayerController playerCharacter;

    void Start() {
        gameOverlayController = GetComponent<GameOverlayController>();
        terrainGenerator = GetComponent<TerrainGenerator>();
        gameStateController = GetComponent<GameStateController>();
        deathMenuController = GetComponent<DeathMenuController>();
    }

    void Update() {
       // setup character variables
        if (!playerCharacter)
        {
            // Searched every frame until an object tagged "character 1" exists, then cached.
            GameObject characterFound = GameObject.FindWithTag("character 1");

            if (characterFound)
            {
                playerCharacter = characterFound.GetComponent<PlayerController>();
            }
        }

       // when dead, display death overlay
        if (playerCharacter && !playerCharacter.isAlive())
        {
            // Called every frame, so the menu stays up exactly as long as the player is dead and
            // hides while the player is alive or absent.
            deathMenuController.showDeathMenu();
        }
        else
        {
            deathMenuController.hideDeathMenu();
        }
    }

    void FixedUpdate()
    {
        // run all instruction sets
        foreach(Gadget gadget in terrainGenerator.allGadgets)
        {
            scriptEngine.execute(gadget);
        }
    }

    public void playerCollidedWithItem(Collider other)
    {
        Item item = other.GetComponent<Item>();
        // An object without an Item component yields null, which fails both type tests, so nothing
        // happens.
        if (item is Collectible)
        {
            playerCollectedItem((Collectible)item);
        }
        else if (item is Gadget)
        {
            playerTriggeredGadget((Gadget)item);
        }
    }

    public void playerUncollidedWithItem(Collider other)
    {
        Item item = other.GetComponent<Item>();
        if (item is Gadget)
        {
            playerUntriggeredGadget((Gadget)item);
        }
    }

   public void playerCollectedItem(Collectible collectible)
    {
        if (collectible.gameObject.tag == "blue bytes")
        {
            // Only collectibles tagged "blue bytes" are removed and counted; other collectibles
            // stay in the world.
            terrainGenerator.removeWorldObject(collectible.gameObject);

            gameOverlayController.addBlueBytes();
        }
    }

   public void playerTriggeredGadget(Gadget gadget)
    {
        // Only one gadget is handled at a time; touching a second gadget while one is current
        // changes nothing until the first is left.
        if (!gameOverlayController.getCurrentGadget())
        {
            gameOverlayController.setCurrentGadget(gadget);

            PlayerState playerState = (PlayerState)PlayerController.get().getState();

            if (((GadgetState)gadget.getState()).unlocked)
            {
                gameOverlayController.enableHackButton(gadget);
            }
            else
            {
                // Unlock is offered when the count meets or exceeds the cost, so 5 bytes against a
                // cost of 5 qualifies; pick-up is offered regardless.
                if (playerState.blueBytesCount >= gadget.cost)
                {
                    gameOverlayController.enableUnlockButton(gadget);
                }
            }

            if (gadget.canPickUp)
            {
                gameOverlayController.enablePickUpButton();
            }
        }
    }

    public void playerUntriggeredGadget(Gadget gadget)
    {
        // Leaving a gadget other than the current one leaves the overlay untouched.
        if (gameOverlayController.getCurrentGadget() == gadget)
        {
            gameOverlayController.setCurrentGadget(null);
            gameOverlayController.disableHackButton();
            gameOverlayController.disableUnlockButton();
            gameOverlayController.disablePickUpButton();
        }
    }
}
