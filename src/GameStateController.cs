/*
 * Holds the GameState for the current world and writes it to, or reads it from, one binary file
 * under Application.persistentDataPath. addPlayerState, addWorldObjectState and setTileCount fill
 * the current state. Saving does not use the object entries gathered that way. Instead it walks
 * every object the TerrainGenerator has generated and records each one's state, tag and position
 * into a fresh GameState, which takes only the tile count and time from the current one. loadWorld
 * returns the deserialized state without installing it, which is left to setCurrentGameState.
 * reset replaces the current state with an empty one and runs in Start.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class GameStateController : MonoBehaviour
{
    private const string SAVE_GAME_FILE = "save_game.sav";

    private TerrainGenerator terrainGenerator;
    private GameMenuController gameMenuController;

    private GameState currentGameState;

    private void Start()
    {
        terrainGenerator = GetComponent<TerrainGenerator>();
        gameMenuController = GetComponent<GameMenuController>();

        reset();
    }

    public void saveWorld()
    {
        // Invoke defers the save by 0.2 seconds and finds the method by its name string, which the
        // compiler does not check, so renaming asyncSaveWorld breaks it.
        Invoke("asyncSaveWorld", 0.2f);
    }

    private void asyncSaveWorld()
    {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create overwrites any existing save.
        FileStream file = File.Create(getSaveGameFilename());

        GameState gameState = new GameState();
        gameState.tileCount = currentGameState.tileCount;
        gameState.currentTime = currentGameState.currentTime;

        foreach (GameObject worldGameObject in terrainGenerator.allGeneratedGameObjects)
        {
            IStateful<WorldObjectState> stateful = worldGameObject.GetComponent<IStateful<WorldObjectState>>();

            if (stateful != null)
            {
                WorldObjectState worldObjectState;

                // The player is found by the "character 1" tag. Its state comes from
                // PlayerController.get(), not from the component found on the object, and it is
                // stored in playerState rather than in the object list.
                if (worldGameObject.tag == "character 1")
                {
                    worldObjectState = PlayerController.get().getState();
                    gameState.playerState = (PlayerState)worldObjectState;
                }
                else
                {
                    worldObjectState = stateful.getState();
                    gameState.addWorldObjectState(worldObjectState);
                }
                // Both branches then write the object's current tag and position onto the returned
                // state object itself.
                setWorldObjectStatePosition(worldObjectState, worldGameObject);
            }
            else
            {
                // Objects with no stateful component are saved as a bare WorldObjectState holding
                // only their tag and position.
                gameState.addWorldObjectState(createWorldObjectState(worldGameObject));
            }
        }

        // If Serialize throws, Close and onGameSaved are not reached.
        bf.Serialize(file, gameState);
        file.Close();

        gameMenuController.onGameSaved();
    }

    public GameState loadWorld()
    {
        if (hasSavedGame())
        {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = File.Open(getSaveGameFilename(), FileMode.Open);

            GameState gameState = (GameState)bf.Deserialize(file);

            return gameState;
        }

        // Callers must check hasSavedGame first or catch this exception.
        throw new InvalidOperationException("No save game file exists");
    }

    public bool hasSavedGame()
    {
        return File.Exists(getSaveGameFilename());
    }

    public bool hasValidSavedGame()
    {
        // Deserializes the whole save just to compare its version number. Short-circuiting returns
        // false for a missing file without throwing, but an unreadable file throws out of
        // Deserialize.
        return (hasSavedGame() && loadWorld().versionNumber == GameState.CURRENT_VERSION);
    }

    public void addPlayerState(string tag, float x, float y, float z)
    {
        currentGameState.playerState = createPlayerState(tag, x, y, z);
    }

    public void addWorldObjectState(string tag, float x, float y, float z)
    {
        currentGameState.addWorldObjectState(createWorldObjectState(tag, x, y, z));
    }

    public void setTileCount(int tileCount)
    {
        currentGameState.tileCount = tileCount;
    }

    public void reset()
    {
        currentGameState = new GameState();
    }

    public GameState getCurrentGameState()
    {
        return currentGameState;
    }

    public void setCurrentGameState(GameState gameState)
    {
        currentGameState = gameState;
    }

    private string getSaveGameFilename()
    {
        // The fixed file name gives a single save slot, and each save replaces the last.
        return Application.persistentDataPath + "/" + SAVE_GAME_FILE;
    }

    private PlayerState createPlayerState(GameObject player)
    {
        setWorldObjectStatePosition(currentGameState.playerState, player);

        return currentGameState.playerState;
    }

    private PlayerState createPlayerState(string tag, float x, float y, float z)
    {
        // Loads the prefab named by the tag from a Resources folder and instantiates it only to
        // read its default PlayerState.
        GameObject playerPrefab = (GameObject)Resources.Load(tag);
        GameObject playerObject = Instantiate(playerPrefab);

        PlayerController playerController = playerObject.GetComponent<PlayerController>();
        PlayerState playerState = (PlayerState)playerController.getState();

        setWorldObjectStatePosition(playerState, tag, x, y, z);

        // Deactivating first stops the temporary copy from running before Destroy takes effect at
        // the end of the frame; the returned state object is still referenced afterwards.
        playerObject.SetActive(false);
        Destroy(playerObject);

        return playerState;
    }

    private WorldObjectState createWorldObjectState(GameObject gameObject)
    {
        WorldObjectState worldObjectState = new WorldObjectState();
        setWorldObjectStatePosition(worldObjectState, gameObject);
        return worldObjectState;
    }

    private WorldObjectState createWorldObjectState(string tag, float x, float y, float z)
    {
        WorldObjectState worldObjectState = new WorldObjectState();
        setWorldObjectStatePosition(worldObjectState, tag, x, y, z);
        return worldObjectState;
    }

    private void setWorldObjectStatePosition(WorldObjectState worldObjectState, GameObject gameObject)
    {
        worldObjectState.tag = gameObject.tag;
        worldObjectState.positionX = gameObject.transform.position.x;
        worldObjectState.positionY = gameObject.transform.position.y;
        worldObjectState.positionZ = gameObject.transform.position.z;
    }

    private void setWorldObjectStatePosition(WorldObjectState worldObjectState, string tag, float x, float y, float z)
    {
        worldObjectState.tag = tag;
        worldObjectState.positionX = x;
        worldObjectState.positionY = y;
        worldObjectState.positionZ = z;
    }
}
