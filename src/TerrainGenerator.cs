/*
 * Generates a new world or loads the saved one. generateWorld records the new world's states in
 * GameStateController, loadWorld takes the saved ones; both then build the world: the tiles, each
 * state's prefab at its position holding that state, the clock and the playing flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class TerrainGenerator : MonoBehaviour
{
    private const string TILE_TAG = "tile";
    private const string BLUE_BYTES_TAG = "blue bytes";
    private const string HAND_LIGHT_TAG = "hand light";
    private const string ENEMY_TAG = "enemy";

    /// <summary>
    /// Tiles along each side of the square map.
    /// </summary>
    public int tileCount = 4;
    public int tileSize = 10;
    public int blueBytesCount = 5;
    public int handLightCount = 2;
    public int enemyCount = 2;

    /// <summary>
    /// Every world object that a save holds; the tiles are rebuilt from the tile count instead.
    /// </summary>
    public List<GameObject> allGeneratedGameObjects = new List<GameObject>();
    public List<Gadget> allGadgets = new List<Gadget>();
    public List<Enemy> allEnemies = new List<Enemy>();

    private List<GameObject> tiles = new List<GameObject>();

    private GameStateController gameStateController;
    private TimeOfDayController timeOfDayController;
    private MainMenuController mainMenuController;

    void Start()
    {
        gameStateController = GetComponent<GameStateController>();
        timeOfDayController = GetComponent<TimeOfDayController>();
        mainMenuController = GetComponent<MainMenuController>();
    }

    public void generateWorld()
    {
        gameStateController.setTileCount(tileCount);
        setMapBounds(tileCount);

        Settings settings = Settings.getInstance();
        // The player starts in the middle of the first tile; the other objects are placed beyond
        // that tile, so none is touched at the start.
        float playerPosition = settings.mapMinX + tileSize * 0.5f;
        gameStateController.addPlayerState(PlayerController.PLAYER_TAG, playerPosition, 0, playerPosition);

        addRandomWorldObjectStates(BLUE_BYTES_TAG, blueBytesCount);
        addRandomWorldObjectStates(HAND_LIGHT_TAG, handLightCount);
        addRandomWorldObjectStates(ENEMY_TAG, enemyCount);

        buildWorld(gameStateController.getCurrentGameState());
    }

    public void loadWorld()
    {
        gameStateController.setCurrentGameState(gameStateController.loadWorld());
        buildWorld(gameStateController.getCurrentGameState());
    }

    public void removeWorldObject(GameObject worldObject)
    {
        allGeneratedGameObjects.Remove(worldObject);
        allGadgets.Remove(worldObject.GetComponent<Gadget>());
        allEnemies.Remove(worldObject.GetComponent<Enemy>());
        Destroy(worldObject);
    }

    public void destroyWorld()
    {
        foreach (GameObject worldObject in allGeneratedGameObjects)
        {
            Destroy(worldObject);
        }
        foreach (GameObject tile in tiles)
        {
            Destroy(tile);
        }

        allGeneratedGameObjects.Clear();
        allGadgets.Clear();
        allEnemies.Clear();
        tiles.Clear();
    }

    private void setMapBounds(int tileCount)
    {
        Settings settings = Settings.getInstance();
        settings.mapMinX = 0;
        settings.mapMinZ = 0;
        settings.mapMaxX = tileCount * tileSize;
        settings.mapMaxZ = tileCount * tileSize;
    }

    private void addRandomWorldObjectStates(string tag, int count)
    {
        Settings settings = Settings.getInstance();

        for (int i = 0; i < count; i++)
        {
            float x = Random.Range(settings.mapMinX + tileSize, settings.mapMaxX);
            float z = Random.Range(settings.mapMinZ + tileSize, settings.mapMaxZ);
            gameStateController.addWorldObjectState(tag, x, 0, z);
        }
    }

    private void buildWorld(GameState gameState)
    {
        setMapBounds(gameState.tileCount);

        GameObject tilePrefab = (GameObject)Resources.Load(TILE_TAG);
        for (int x = 0; x < gameState.tileCount; x++)
        {
            for (int z = 0; z < gameState.tileCount; z++)
            {
                Vector3 position = new Vector3((x + 0.5f) * tileSize, 0, (z + 0.5f) * tileSize);
                tiles.Add(Instantiate(tilePrefab, position, Quaternion.identity));
            }
        }

        buildWorldObject(gameState.playerState);
        foreach (WorldObjectState worldObjectState in gameState.worldObjectStates)
        {
            buildWorldObject(worldObjectState);
        }

        // Carried gadgets are saved at the player's side, so they are picked up again where they lie.
        foreach (Gadget gadget in allGadgets)
        {
            if (((GadgetState)gadget.getState()).pickedUp)
            {
                PlayerController.get().pickUpGadget(gadget);
            }
        }

        timeOfDayController.startSpinning(gameState);
        mainMenuController.hideMainMenu();
        Settings.getInstance().playing = true;
    }

    private void buildWorldObject(WorldObjectState worldObjectState)
    {
        GameObject prefab = (GameObject)Resources.Load(worldObjectState.tag);
        Vector3 position = new Vector3(worldObjectState.positionX, worldObjectState.positionY, worldObjectState.positionZ);
        GameObject worldObject = Instantiate(prefab, position, Quaternion.identity);

        // A new world's plain states carry only a position, which the gadgets and characters
        // don't accept, so they keep their prefab's state.
        IStateful<WorldObjectState> stateful = worldObject.GetComponent<IStateful<WorldObjectState>>();
        if (stateful != null && stateful.canAccept(worldObjectState))
        {
            stateful.setState(worldObjectState);
        }

        allGeneratedGameObjects.Add(worldObject);

        Gadget gadget = worldObject.GetComponent<Gadget>();
        if (gadget)
        {
            allGadgets.Add(gadget);
        }

        Enemy enemy = worldObject.GetComponent<Enemy>();
        if (enemy)
        {
            allEnemies.Add(enemy);
        }
    }
}
