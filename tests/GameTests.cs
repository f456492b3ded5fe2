/*
 * Plays the game through the started scene and the host's text commands: clicks, held axes, keys
 * and waits. The tests go from a new game's overlay through walking, collecting, the gadget
 * buttons, carrying, the clock, the pause menu, saving, loading and death, to screenshots and
 * quitting. Some tests write save_game.sav themselves and rebuild the scene by calling Program's
 * buildScene through reflection, so they begin from a chosen save.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game's jobs, played through the real start's scene and the host's commands.
/// </summary>
public class GameTests
{
    private static GameObject player()
    {
        return TestScene.find("character 1(Clone)");
    }

    private static PlayerState playerState()
    {
        return (PlayerState)PlayerController.get().getState();
    }

    /// <summary>
    /// Puts a generated object where the player stands, so that they touch on the next frame.
    /// </summary>
    private static void touch(string name)
    {
        TestScene.find(name).transform.position = player().transform.position;
        TestScene.run("wait 0.02");
    }

    private static Button button(string name)
    {
        return TestScene.find(name).GetComponent<Button>();
    }

    private static void newGame()
    {
        TestScene.start();
        TestScene.run("click \"start button\"");
    }

    [Fact]
    public void newGameShowsOverlayAndHidesMenu()
    {
        newGame();
        Assert.Null(TestScene.find("title image"));
        Assert.Equal("health: 100", TestScene.text("health text"));
        Assert.Equal("bytes: 0", TestScene.text("blue bytes text"));
        Assert.Equal("time: 12:00", TestScene.text("time of day text"));
        // A #5 match shows that at least five blue bytes were generated, and each #2 match shows
        // at least two hand lights and two enemies.
        Assert.NotNull(TestScene.find("blue bytes(Clone)#5"));
        Assert.NotNull(TestScene.find("hand light(Clone)#2"));
        Assert.NotNull(TestScene.find("enemy(Clone)#2"));
    }

    [Fact]
    public void heldAxesWalkThePlayer()
    {
        newGame();
        Vector3 start = player().transform.position;
        TestScene.run("hold Horizontal 1", "wait 1", "hold Horizontal 0", "hold Vertical -1", "wait 0.4");
        Vector3 end = player().transform.position;
        // Walking speed is 5 units a second: 1 s of Horizontal 1 moves x by +5, and 0.4 s of
        // Vertical -1 moves z by -2, within 0.15.
        Assert.Equal(start.x + 5, end.x, 0.15);
        Assert.Equal(start.z - 2, end.z, 0.15);
    }

    [Fact]
    public void touchingBlueBytesCollectsThem()
    {
        newGame();
        touch("blue bytes(Clone)");
        // Each pickup adds 50 bytes and removes the collected object, so there is no longer a
        // fifth match.
        Assert.Null(TestScene.find("blue bytes(Clone)#5"));
        Assert.Equal("bytes: 50", TestScene.text("blue bytes text"));
    }

    private static string buttonText(string name)
    {
        return button(name).transform.GetChild(0).GetComponent<Text>().text;
    }

    [Fact]
    public void gadgetButtonsFollowTheTouchedGadget()
    {
        newGame();
        touch("hand light(Clone)");
        // With 0 bytes the locked light can't be unlocked, but picking it up needs no bytes.
        Assert.False(button("unlock button").interactable);
        Assert.True(button("pick up button").interactable);

        // The light is taken away first, so the next touch is a new one made with 100 bytes in
        // hand.
        TestScene.find("hand light(Clone)").transform.position = new Vector3(-50, 0, -50);
        TestScene.run("wait 0.02");
        playerState().blueBytesCount = 100;
        touch("hand light(Clone)");
        Assert.True(button("unlock button").interactable);
        // While a locked gadget is touched, the label shows its cost, and hack stays off until the
        // gadget is unlocked.
        Assert.Equal("unlock 100b", buttonText("unlock button"));
        Assert.False(button("hack button").interactable);

        TestScene.find("hand light(Clone)").transform.position = new Vector3(-50, 0, -50);
        TestScene.run("wait 0.02");
        Assert.False(button("unlock button").interactable);
        Assert.False(button("pick up button").interactable);
        Assert.Equal("unlock", buttonText("unlock button"));
    }

    [Fact]
    public void unlockSpendsTheCostAndEnablesHack()
    {
        newGame();
        playerState().blueBytesCount = 150;
        touch("hand light(Clone)");
        TestScene.run("click \"unlock button\"");
        // Unlocking spends its cost of 100, so 150 bytes become 50.
        Assert.Equal("bytes: 50", TestScene.text("blue bytes text"));
        Assert.True(((GadgetState)TestScene.find("hand light(Clone)").GetComponent<Gadget>().getState()).unlocked);
        Assert.False(button("unlock button").interactable);
        Assert.True(button("hack button").interactable);
    }

    [Fact]
    public void pickedUpGadgetTravelsWithThePlayerUntilDropped()
    {
        newGame();
        touch("hand light(Clone)");
        GameObject handLight = TestScene.find("hand light(Clone)");
        TestScene.run("click \"pick up button\"", "hold Horizontal 1", "wait 1");
        Assert.Equal("drop", buttonText("pick up button"));
        Assert.Equal(player().transform.position.x, handLight.transform.position.x, 0.01);

        TestScene.run("click \"pick up button\"", "wait 1", "hold Horizontal 0");
        Assert.Equal("pick up", buttonText("pick up button"));
        // Dropped, the light stays put while the player walks one more second at 5 units a second,
        // so it ends 5 behind, within 0.3.
        Assert.Equal(player().transform.position.x - 5, handLight.transform.position.x, 0.3);
    }

    [Fact]
    public void clockAdvancesTurnsTheSunAndDimsTheLight()
    {
        newGame();
        Color noon = RenderSettings.ambientLight;
        TestScene.run("wait 25");
        // The clock runs 25 s an hour, so 25 s after noon it reads 13:00.
        Assert.Equal("time: 13:00", TestScene.text("time of day text"));
        Assert.NotEqual(Quaternion.identity, TestScene.find("sun").transform.rotation);
        Assert.True(RenderSettings.ambientLight.b < noon.b);
    }

    [Fact]
    public void escapePausesWithTheGameMenuAndResumeCloses()
    {
        newGame();
        TestScene.run("key Escape");
        Assert.NotNull(TestScene.find("game menu image"));
        Assert.True(Settings.getInstance().paused);
        TestScene.run("click \"resume button\"");
        Assert.Null(TestScene.find("game menu image"));
        Assert.False(Settings.getInstance().paused);
    }

    [Fact]
    public void saveAndExitWritesTheSaveAndReturnsToTheMenu()
    {
        newGame();
        TestScene.run("key Escape", "click \"save and exit button\"");
        // The saving text shows at once; the file and the menu exist only after the 0.5 s wait.
        Assert.NotNull(TestScene.find("saving text"));
        TestScene.run("wait 0.5");
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "save_game.sav")));
        Assert.NotNull(TestScene.find("load button"));
        Assert.Null(TestScene.find("character 1(Clone)"));
        Assert.Null(TestScene.find("tile(Clone)"));
        Assert.False(Settings.getInstance().playing);
    }

    [Fact]
    public void loadBringsTheSavedWorldBack()
    {
        newGame();
        touch("hand light(Clone)");
        GadgetState gadgetState = (GadgetState)TestScene.find("hand light(Clone)").GetComponent<Gadget>().getState();
        // The gadget's state is edited directly into an unlocked light holding a light-on program,
        // so saving and loading a program are checked without the editor.
        gadgetState.unlocked = true;
        gadgetState.hasValidProgram = true;
        gadgetState.insructionStates.Add(new GadgetInstructionState { tag = "gadget instruction image", type = "HAND_LIGHT_TURN_ON", text = "light on" });
        playerState().blueBytesCount = 250;
        // The light is carried through 1 s of walking and 10 s of standing. With the earlier short
        // wait that is about 11 s, or 26 minutes at 25 s an hour, hence 12:26 after loading.
        TestScene.run("click \"pick up button\"", "hold Horizontal 1", "wait 1", "hold Horizontal 0", "wait 10");
        Vector3 position = player().transform.position;
        playerState().characterState.health = 40;
        TestScene.find("enemy(Clone)").GetComponent<Enemy>().characterState.health = 60;

        TestScene.run("key Escape", "click \"save and exit button\"", "wait 0.5", "click \"load button\"", "wait 0.02");
        Assert.Equal(position, player().transform.position);
        Assert.Equal("bytes: 250", TestScene.text("blue bytes text"));
        Assert.Equal("health: 40", TestScene.text("health text"));
        Assert.Equal(60, TestScene.find("enemy(Clone)").GetComponent<Enemy>().characterState.health, 0.1);
        Assert.Equal("time: 12:26", TestScene.text("time of day text"));
        Gadget gadget = TestScene.find("hand light(Clone)").GetComponent<Gadget>();
        GadgetState loaded = (GadgetState)gadget.getState();
        Assert.True(loaded.unlocked && loaded.pickedUp && loaded.hasValidProgram);
        // A gadget saved while picked up comes back parented to the player, and its valid program
        // has turned its light on.
        Assert.Equal(player().transform, gadget.transform.parent);
        Assert.True(TestScene.find("light").GetComponent<Light>().enabled);
    }

    private static void writeSave(GameState gameState)
    {
        // Writes a GameState to the file the game saves to, in the format the game reads back, as
        // the load tests show, so a test can start from a chosen save.
        using (FileStream file = File.Create(Path.Combine(Application.persistentDataPath, "save_game.sav")))
        {
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(file, gameState);
        }
    }

    [Theory]
    [InlineData(5, true)]
    [InlineData(4, false)]
    public void loadIsOfferedOnlyForAVersionFiveSave(int versionNumber, bool offered)
    {
        TestScene.reset();
        writeSave(new GameState { versionNumber = versionNumber });
        // buildScene is found by name among Program's public methods and called as a static method
        // with no arguments. This rebuilds the scene, which then reads this save.
        typeof(Program).GetMethod("buildScene").Invoke(null, null);
        TestScene.run("wait 0.02");
        // Only a save whose versionNumber is 5 brings up the load button; version 4 gets none.
        Assert.Equal(offered, TestScene.find("load button") != null);
    }

    [Fact]
    public void aCorruptSaveIsReplacedByTheNextSave()
    {
        TestScene.reset();
        // Plain text can't be read as a save, but starting a new game and saving over it makes the
        // load button appear.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "save_game.sav"), "not a save");
        typeof(Program).GetMethod("buildScene").Invoke(null, null);
        TestScene.run("wait 0.02", "click \"start button\"", "key Escape", "click \"save and exit button\"", "wait 0.5");
        Assert.NotNull(TestScene.find("load button"));
    }

    [Fact]
    public void deadPlayerSeesTheDeathMenuWhoseExitLeavesTheWorld()
    {
        TestScene.reset();
        // A save with two tiles and a player at health 0 of 100 loads a player who is already
        // dead.
        GameState gameState = new GameState { tileCount = 2 };
        gameState.playerState = new PlayerState { tag = "character 1", characterState = new CharacterState { health = 0, maxHealth = 100, healRate = 2 } };
        writeSave(gameState);
        typeof(Program).GetMethod("buildScene").Invoke(null, null);
        TestScene.run("wait 0.02", "click \"load button\"", "wait 1");
        Assert.Equal("health: 0", TestScene.text("health text"));
        Assert.NotNull(TestScene.find("death menu image"));

        TestScene.run("click \"exit button\"");
        Assert.Null(TestScene.find("death menu image"));
        Assert.Null(TestScene.find("character 1(Clone)"));
        Assert.NotNull(TestScene.find("start button"));
    }

    [Fact]
    public void spaceWritesAScreenshotNamedByTheTime()
    {
        TestScene.start();
        TestScene.run("key Space");
        // Exactly one PNG is expected in the data path, named by date and time down to the second.
        string[] files = Directory.GetFiles(Application.dataPath, "*.png");
        Assert.Single(files);
        Assert.Matches(@"\d{4}-\d\d-\d\d-\d\d-\d\d-\d\d\.png$", files[0]);
    }

    [Fact]
    public void quitButtonEndsTheProgram()
    {
        TestScene.start();
        // The commands are fed as text lines, and after the quit click the output holds no
        // "canvas", so no UI is shown afterwards.
        ConsoleHost.Run(new StringReader("click \"quit button\"\nshow\n"));
        Assert.DoesNotContain("canvas", TestScene.output.ToString());
    }

    [Fact]
    public void onlyBlueBytesCollectiblesCount()
    {
        newGame();
        GameObject other = TestScene.find("blue bytes(Clone)");
        // Collecting goes by tag: retagged as "red bytes", the touched object stays and the count
        // stays at 0.
        other.tag = "red bytes";
        touch("blue bytes(Clone)");
        Assert.NotNull(TestScene.find("blue bytes(Clone)#5"));
        Assert.Equal("bytes: 0", TestScene.text("blue bytes text"));
    }

    [Fact]
    public void secondGadgetChangesNothingWhileOneIsCurrent()
    {
        newGame();
        touch("hand light(Clone)");
        GameOverlayController overlay = TestScene.find("game").GetComponent<GameOverlayController>();
        Gadget first = overlay.getCurrentGadget();
        // The second light is touched and then left; the first light stays current, and its pick
        // up button stays enabled.
        TestScene.find("hand light(Clone)#2").transform.position = player().transform.position;
        TestScene.run("wait 0.02");
        TestScene.find("hand light(Clone)#2").transform.position = new Vector3(-50, 0, -50);
        TestScene.run("wait 0.02");
        Assert.Same(first, overlay.getCurrentGadget());
        Assert.True(button("pick up button").interactable);
    }
}
