/*
 * Runs the in-game pause menu: Escape toggles it during play and copies its state into the paused
 * flag. Save and exit hides the buttons behind a saving message and starts a world save.
 * onGameSaved then closes the menu, returns to the main menu, destroys the world and ends play.
 */
using UnityEngine;

public class GameMenuController : MonoBehaviour
{
    public GameObject gameMenuImage;
    public GameObject resumeButton;
    public GameObject saveAndExitButton;
    public GameObject savingText;
    
    private bool menuActive;

    private MainMenuController mainMenuController;
    private TerrainGenerator terrainGenerator;
    private GameStateController gameStateController;
    private TimeOfDayController timeOfDayController;

    void Start()
    {
        mainMenuController = GetComponent<MainMenuController>();
        terrainGenerator = GetComponent<TerrainGenerator>();
        gameStateController = GetComponent<GameStateController>();
        timeOfDayController = GetComponent<TimeOfDayController>();
    }

	// Update is called once per frame
	void Update () {
        // GetKeyUp fires once on release, so one press toggles the menu exactly once.
        if (Settings.getInstance().playing && Input.GetKeyUp(KeyCode.Escape))
        {
            setMenuActive(!menuActive);
        }
    }

    public void resumeButtonClicked()
    {
        setMenuActive(false);
    }

    public void saveAndExitButtonClicked()
    {
        setSaving(true);

        // The game stays paused with the saving message shown until onGameSaved is called.
        gameStateController.saveWorld();
        timeOfDayController.reset();
    }

    public void setMenuActive(bool active)
    {
        gameMenuImage.SetActive(active);
        resumeButton.SetActive(active);
        saveAndExitButton.SetActive(active);
        // Opening or closing always hides the saving message.
        savingText.SetActive(false);
        
        Settings.getInstance().paused = active;
        menuActive = active;
    }

    private void setSaving(bool saving)
    {
        resumeButton.SetActive(!saving);
        saveAndExitButton.SetActive(!saving);
        savingText.SetActive(saving);
    }

    public void onGameSaved()
    {
        setSaving(false);
        setMenuActive(false);
        mainMenuController.showMainMenu();
        terrainGenerator.destroyWorld();

        Settings.getInstance().playing = false;
    }
}
