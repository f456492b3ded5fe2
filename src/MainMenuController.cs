/*
 * Runs the title screen, which Start shows first. The start and load buttons hide the menu
 * controls, reset the game state, have the TerrainGenerator build a new world or load the saved
 * one, and flag the overlay for initialization.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour
{
    public GameObject titleImage;
    public GameObject startButton;
    public GameObject loadButton;
    public GameObject titleText;
    public GameObject generatingText;
    public GameObject loadingText;

    private TerrainGenerator terrainGenerator;
    private GameStateController gameStateController;
    private GameOverlayController gameOverlayController;
    
	private void Start()
	{
        terrainGenerator = GetComponent<TerrainGenerator>();
        gameStateController = GetComponent<GameStateController>();
        gameOverlayController = GetComponent<GameOverlayController>();

        showMainMenu();
	}

    private void Update()
    {
    }

    public void startButtonClicked()
	{
		titleText.SetActive(false);
		startButton.SetActive(false);
        loadButton.SetActive(false);
		generatingText.SetActive(true);
        
		gameStateController.reset();
		terrainGenerator.generateWorld();
        
		gameOverlayController.initialize();
	}

    public void loadButtonClicked()
    {
        titleText.SetActive(false);
        startButton.SetActive(false);
        loadButton.SetActive(false);
        loadingText.SetActive(true);

        gameStateController.reset();
        terrainGenerator.loadWorld();

        gameOverlayController.initialize();
	}

    public void showMainMenu()
    {
        titleImage.SetActive(true);
        titleText.SetActive(true);
        startButton.SetActive(true);
        // Load is offered only when a save exists and its version matches
        // GameState.CURRENT_VERSION, and checking reads the whole save file.
        loadButton.SetActive(gameStateController.hasValidSavedGame());
        generatingText.SetActive(false);
        loadingText.SetActive(false);
        // Clearing playing makes GameOverlayController hide its panel on its next Update.
        Settings.getInstance().playing = false;
    }

    public void hideMainMenu()
    {
        // Only the title image is hidden here, because the button handlers already hide the other
        // controls.
        titleImage.SetActive(false);
    }
}
