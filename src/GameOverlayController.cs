/*
 * Drives the in-game heads-up panel. Each frame it shows the panel only while Settings reports
 * playing, and refreshes the health, byte count and time text from the player's state.
 * setCurrentGadget records a gadget, and the enable and disable methods switch the unlock, hack
 * and pick-up buttons. The click handlers then act on that recorded gadget: they spend bytes to
 * unlock it, open the editor to hack it, or ask the player controller to pick it up or drop it.
 * EditorMenuController and TimeOfDayController must sit on the same GameObject, since Start
 * fetches them there.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverlayController : MonoBehaviour
{
    public GameObject gameOverlayPanel;
    public Text blueBytesText;
    public Text healthText;
    public Text timeOfDayText;
    public Button unlockButton;
    public Button hackButton;
    public Button pickUpButton;

    private EditorMenuController editorMenuController;
    private TimeOfDayController timeOfDayController;
    
    private bool initializeRequested = false;
    private Gadget currentGadget;

    private void Start()
    {
        editorMenuController = GetComponent<EditorMenuController>();
        timeOfDayController = GetComponent<TimeOfDayController>();
    }
    
    private void Update()
    {
        // Panel visibility follows Settings.playing every frame, so showing or hiding the panel
        // anywhere else is overridden on the next Update.
        gameOverlayPanel.SetActive(Settings.getInstance().playing);

        // Skips the text refresh while hidden; activeInHierarchy is also false when a parent
        // object is inactive.
        if(!gameOverlayPanel.activeInHierarchy) return;
        
        PlayerController player = PlayerController.get();

        if (!player) return;

        // A null state casts to null and is handled below, but a state of another WorldObjectState
        // type throws InvalidCastException here.
        PlayerState playerState = (PlayerState)player.getState();

        if (playerState == null) return;

        renderHealthText(playerState);
        renderBlueBytesText(playerState);
        renderTimeOfDayText();
            
        this.initializeRequested = false;
    }

    public void initialize()
    {
        this.initializeRequested = true;
    }

    public void addBlueBytes()
    {
        // Adds 50 to the player's stored count and redraws, so it changes the PlayerState itself,
        // not just the label.
        updateBlueBytesText(50);
    }

    public void setCurrentGadget(Gadget gadget)
    {
        currentGadget = gadget;
    }

    public Gadget getCurrentGadget()
    {
        return currentGadget;
    }

    public void enableHackButton(Gadget gadget)
    {
        hackButton.interactable = true;
    }

    public void disableHackButton()
    {
        hackButton.interactable = false;
    }

    public void enableUnlockButton(Gadget gadget)
    {
        // The label shows the cost before the button is enabled, e.g. a cost of 30 gives "unlock
        // 30b".
        updateUnlockText(gadget.cost);
        unlockButton.interactable = true;
    }

    public void disableUnlockButton()
    {
        unlockButton.interactable = false;
        // -1 drops the cost suffix, leaving the plain "unlock" label.
        updateUnlockText(-1);
    }

    private void updateUnlockText(int cost)
    {
        // The button's label Text must be on its first child.
        Transform buttonText = unlockButton.transform.GetChild(0);
        Text unlockText = buttonText.gameObject.GetComponent<Text>();

        string text = "unlock";

        // Any cost of zero or more is shown, so a free gadget reads "unlock 0b".
        if (cost > -1)
        {
            text += " " + cost + "b";
        }

        unlockText.text = text;
    }

    public void enablePickUpButton()
    {
        pickUpButton.interactable = true;
    }

    public void disablePickUpButton()
    {
        pickUpButton.interactable = false;
    }

    private void updateBlueBytesText(int value)
    {
        // Changes the shared PlayerState in place, so the next Update and a later save both see
        // the new count; a negative value subtracts.
        PlayerState playerState = (PlayerState)PlayerController.get().getState();
        playerState.blueBytesCount += value;
        renderBlueBytesText(playerState);
    }

    //renders text on the screen for the count of blue bytes the player has
    private void renderBlueBytesText(PlayerState playerState)
    {
        blueBytesText.text = "bytes: " + playerState.blueBytesCount;
    }

    private void renderHealthText(PlayerState playerState)
    {
        // The int cast truncates toward zero, e.g. health 47.9 shows as "health: 47".
        healthText.text = "health: " + (int)playerState.characterState.health;
    }

    private void renderTimeOfDayText()
    {
        timeOfDayText.text = "time: " + timeOfDayController.getCurrentTimeString();
    }

	public void unlockButtonClicked()
	{
        // Unity's bool conversion is false both for null and for a destroyed gadget, so clicks
        // with no live gadget do nothing.
        if (currentGadget)
        {
            // Spends the gadget's cost from the player's bytes and marks its state unlocked, then
            // turns the unlock button off and the hack button on.
            updateBlueBytesText(-currentGadget.cost);
            ((GadgetState)currentGadget.getState()).unlocked = true;

            disableUnlockButton();
            enableHackButton(currentGadget);
        }
	}

	public void hackButtonClicked()
	{
        if(currentGadget)
        {
            editorMenuController.showEditor(currentGadget);
        }
	}

    public void pickUpButtonClicked()
    {
        if(currentGadget)
        {
            // The gadget's pickedUp flag picks between drop and pick up, so each click toggles.
            if (((GadgetState)currentGadget.getState()).pickedUp)
            {
                PlayerController.get().dropGadget(currentGadget);
            }
            else
            {
                PlayerController.get().pickUpGadget(currentGadget);
            }
            // pickedUp is read again after the player controller call, so the label matches the
            // state that call left: "drop" while held, "pick up" otherwise.
            updatePickUpText(((GadgetState)currentGadget.getState()).pickedUp);
        }
    }

    private void updatePickUpText(bool pickedUp)
    {
        Transform buttonText = pickUpButton.transform.GetChild(0);
        Text pickUpText = buttonText.gameObject.GetComponent<Text>();

        string text = "pick up";

        if(pickedUp)
        {
            text = "drop";
        }

        pickUpText.text = text;
    }
}
