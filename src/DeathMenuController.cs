/*
 * Shows or hides the death screen image on request and, on exit, returns to the main menu,
 * destroys the generated world and clears the playing flag.
 */
using UnityEngine;

public class DeathMenuController : MonoBehaviour {
    public GameObject deathMenuImage;
    public GameObject exitButton;

    private bool menuActive;

    private MainMenuController mainMenuController;
    private TerrainGenerator terrainGenerator;
    private GameStateController gameStateController;
    private TimeOfDayController timeOfDayController;

    void Start()
    {
        // All collaborators are looked up on this same GameObject, and exitButtonClicked needs the
        // main menu and terrain components to be there.
        mainMenuController = GetComponent<MainMenuController>();
        terrainGenerator = GetComponent<TerrainGenerator>();
        gameStateController = GetComponent<GameStateController>();
        timeOfDayController = GetComponent<TimeOfDayController>();
    }

    // Update is called once per frame
    void Update () {
   
    }

    public void showDeathMenu()
    {
        deathMenuImage.SetActive(true);
    }

    public void hideDeathMenu()
    {
        deathMenuImage.SetActive(false);
    }

    public void exitButtonClicked()
    {
        mainMenuController.showMainMenu();
        terrainGenerator.destroyWorld();

        // Clearing playing also stops Escape from opening the pause menu in GameMenuController.
        Settings.getInstance().playing = false;
    }

   
}
