/*
 * The start: builds the scene and the prefabs that a Unity scene and its Resources folder would
 * hold, wires the controllers' public fields and the buttons' clicks, and hands over to the
 * stand-in's console host, which reads commands from standard input.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Every condition's dropdown gets these six symbols in this order, so a dropdown value is an
    /// index into this array: 0 is "&lt;" and 5 is "!=".
    /// </summary>
    private static readonly string[] COMPARISONS = { "<", ">", "=", "<=", ">=", "!=" };

    static void Main()
    {
        // The scene and every prefab are complete before ConsoleHost.Run starts reading commands
        // from standard input.
        buildScene();
        ConsoleHost.Run(Console.In);
    }

    public static void buildScene()
    {
        // Prefabs are built and registered first, so that later Resources.Load calls for tags such
        // as "tile", "enemy" or "character 1" find them once the world is generated or loaded.
        buildPrefabs();

        // Every controller sits on this one object because TerrainGenerator's Start finds
        // GameStateController, TimeOfDayController and MainMenuController with GetComponent on its
        // own object, so moving one of them to another object would leave its field null.
        GameObject game = new GameObject("game");
        MainMenuController mainMenu = game.AddComponent<MainMenuController>();
        game.AddComponent<TerrainGenerator>();
        game.AddComponent<GameStateController>();
        GameOverlayController overlay = game.AddComponent<GameOverlayController>();
        game.AddComponent<GameController>();
        DeathMenuController deathMenu = game.AddComponent<DeathMenuController>();
        GameMenuController gameMenu = game.AddComponent<GameMenuController>();
        EditorMenuController editorMenu = game.AddComponent<EditorMenuController>();
        TimeOfDayController timeOfDay = game.AddComponent<TimeOfDayController>();
        ApplicationManager applicationManager = game.AddComponent<ApplicationManager>();
        game.AddComponent<ScreenShot>();

        timeOfDay.minutesForFullDay = 10;
        // The sun is a separate root object, not a child of the game object.
        timeOfDay.directionalLight = new GameObject("sun").AddComponent<Light>();

        // Every UI element below hangs under this canvas, either directly or through a panel or
        // image.
        Transform canvas = create("canvas", null, "canvas").transform;

        // The main menu's text and buttons are children of the title image rather than of the
        // canvas.
        mainMenu.titleImage = create("title image", canvas);
        Transform title = mainMenu.titleImage.transform;
        mainMenu.titleText = addText(create("title text", title), "title").gameObject;
        mainMenu.startButton = button("start button", title, "start", mainMenu.startButtonClicked).gameObject;
        mainMenu.loadButton = button("load button", title, "load", mainMenu.loadButtonClicked).gameObject;
        // The quit button is kept in no field; its click goes straight to ApplicationManager.Quit.
        button("quit button", title, "quit", applicationManager.Quit);
        mainMenu.generatingText = addText(create("generating text", title), "generating...").gameObject;
        mainMenu.loadingText = addText(create("loading text", title), "loading...").gameObject;

        overlay.gameOverlayPanel = create("game overlay panel", canvas);
        Transform overlayPanel = overlay.gameOverlayPanel.transform;
        // The overlay's three texts start empty.
        overlay.blueBytesText = addText(create("blue bytes text", overlayPanel), "");
        overlay.healthText = addText(create("health text", overlayPanel), "");
        overlay.timeOfDayText = addText(create("time of day text", overlayPanel), "");
        overlay.unlockButton = button("unlock button", overlayPanel, "unlock", overlay.unlockButtonClicked);
        overlay.hackButton = button("hack button", overlayPanel, "hack", overlay.hackButtonClicked);
        overlay.pickUpButton = button("pick up button", overlayPanel, "pick up", overlay.pickUpButtonClicked);
        // All three overlay action buttons start non-interactable.
        overlay.unlockButton.interactable = false;
        overlay.hackButton.interactable = false;
        overlay.pickUpButton.interactable = false;

        gameMenu.gameMenuImage = create("game menu image", canvas);
        // Unlike the other menus, the game menu's buttons and saving text are siblings of its
        // image directly under the canvas, so each of the four is hidden separately below.
        gameMenu.resumeButton = button("resume button", canvas, "resume", gameMenu.resumeButtonClicked).gameObject;
        gameMenu.saveAndExitButton = button("save and exit button", canvas, "save and exit", gameMenu.saveAndExitButtonClicked).gameObject;
        gameMenu.savingText = addText(create("saving text", canvas), "saving...").gameObject;
        setActive(false, gameMenu.gameMenuImage, gameMenu.resumeButton, gameMenu.saveAndExitButton, gameMenu.savingText);

        deathMenu.deathMenuImage = create("death menu image", canvas);
        // The exit button is a child of the death menu image, so deactivating the image in the
        // next step hides the button with it.
        deathMenu.exitButton = button("exit button", deathMenu.deathMenuImage.transform, "exit", deathMenu.exitButtonClicked).gameObject;
        deathMenu.deathMenuImage.SetActive(false);

        // The editor menu comes last and leaves itself hidden.
        buildEditorMenu(editorMenu, canvas);
    }

    private static void buildEditorMenu(EditorMenuController editorMenu, Transform canvas)
    {
        editorMenu.editorMenuPanel = create("editor menu panel", canvas);
        Transform panel = editorMenu.editorMenuPanel.transform;
        editorMenu.gadgetOperationsPanel = create("gadget operations panel", panel);

        // These three palette entries are scene copies of operation images that buildPrefabs also
        // registers under the same names.
        operationImage("value image", panel, "value");
        operationImage("when image", panel, "when");
        operationImage("repeat image", panel, "repeat");

        // Each name becomes a draggable value entry, for example "18" parses to value 18 and keeps
        // "18" as its valueName, while "value 1" fails int.TryParse and gets 0.
        foreach (string valueName in new[] { "0", "1", "5", "10", "18", "time", "dist", "value 1", "value 2" })
        {
            GameObject valueTypeObject = create(valueName, panel);
            addText(valueTypeObject, valueName);
            ValueType valueType = valueTypeObject.AddComponent<ValueType>();
            int value;
            // Named values such as time and dist are read from the Context when the program runs.
            valueType.value = int.TryParse(valueName, out value) ? value : 0;
            valueType.valueName = valueName;
            // A LayoutElement gives each value entry a minimum of 60 by 30.
            setMinimumSize(valueTypeObject, 60, 30);
        }

        // The code instructions panel is tagged with CodeEditorController's own tag constant and
        // carries both the controller and OperationDropSupport; the controller's dropTarget is the
        // very object it sits on.
        GameObject codeInstructionsPanel = create("code instructions panel", panel, CodeEditorController.CODE_INSTRUCTIONS_PANEL_TAG);
        codeInstructionsPanel.AddComponent<CodeEditorController>().dropTarget = codeInstructionsPanel;
        codeInstructionsPanel.AddComponent<OperationDropSupport>();

        // Separate drop areas remove dragged instructions and dragged values.
        create("instruction deleter", panel).AddComponent<InstructionDeleter>();
        create("value deleter", panel).AddComponent<ValueDeleter>();
        editorMenu.testButton = button("test button", panel, "test", editorMenu.testButtonClicked);
        button("close button", panel, "close", editorMenu.closeButtonClicked);

        // The testing image holds the status text and its close button; the button starts
        // non-interactable, and the image is hidden until a test runs.
        editorMenu.testingImage = create("testing image", panel);
        editorMenu.statusText = addText(create("status text", editorMenu.testingImage.transform), "testing...");
        editorMenu.statusCloseButton = button("status close button", editorMenu.testingImage.transform, "close", editorMenu.statusPanelCloseButtonClicked);
        editorMenu.statusCloseButton.interactable = false;

        editorMenu.testingImage.SetActive(false);
        // The whole editor panel is hidden only after all its children exist.
        editorMenu.editorMenuPanel.SetActive(false);
    }

    /// <summary>
    /// Builds each prefab and registers it under its tag, the path that Resources.Load asks for.
    /// </summary>
    private static void buildPrefabs()
    {
        // The add instruction panel prefab is a bare tagged object with no components.
        register(prefab("add instruction panel"));
        // With a null parent these images are roots; register also detaches a prefab from the
        // scene and marks it an asset. The gadget operation image has no palette copy in the
        // editor menu.
        register(operationImage("value image", null, "value"));
        register(operationImage("when image", null, "when"));
        register(operationImage("repeat image", null, "repeat"));
        register(operationImage("gadget operation image", null, "operation"));

        GameObject valuePanel = instructionPanel<ValueInstruction>("value panel", "value =");
        // The value slot's owner is the value panel itself.
        valuePanel.GetComponent<ValueInstruction>().value = valueSlot("value slot", valuePanel.transform, valuePanel);
        register(valuePanel);

        // A when panel holds an InnerCodeController, a condition and two inner slots, one for the
        // do branch and one for the otherwise branch.
        GameObject whenPanel = instructionPanel<WhenInstruction>("when panel", "when");
        WhenInstruction whenInstruction = whenPanel.GetComponent<WhenInstruction>();
        whenPanel.AddComponent<InnerCodeController>();
        whenInstruction.condition = condition(whenPanel.transform);
        whenInstruction.whenDo = innerSlot("do slot", whenPanel.transform);
        whenInstruction.otherwiseDo = innerSlot("otherwise slot", whenPanel.transform);
        register(whenPanel);

        // A repeat panel has both a count slot and a condition, plus one inner slot for its body.
        GameObject repeatPanel = instructionPanel<RepeatInstruction>("repeat panel", "repeat");
        RepeatInstruction repeatInstruction = repeatPanel.GetComponent<RepeatInstruction>();
        repeatPanel.AddComponent<InnerCodeController>();
        repeatInstruction.count = valueSlot("count slot", repeatPanel.transform, repeatPanel);
        repeatInstruction.condition = condition(repeatPanel.transform);
        repeatInstruction.repeatDo = innerSlot("do slot", repeatPanel.transform);
        register(repeatPanel);

        // Although named an image, this prefab is built as an instruction panel, so it carries a
        // GadgetInstruction and a fixed 200 by 40 size instead of an Operation.
        register(instructionPanel<GadgetInstruction>("gadget instruction image", "operation"));

        GameObject valueInstance = prefab("value instance image");
        // A value instance starts with empty text.
        valueInstance.AddComponent<ValueInstance>().text = addText(valueInstance, "");
        register(valueInstance);

        buildWorldPrefabs();
    }

    private static void buildWorldPrefabs()
    {
        // The player prefab's tag equals PlayerController.PLAYER_TAG, so FindWithTag finds its
        // instance and the player state that generateWorld adds under that tag loads this prefab.
        GameObject player = prefab("character 1");
        PlayerController playerController = player.AddComponent<PlayerController>();
        // Worked example: a player at 50 health, once 5 seconds pass without damage, heals 2 per
        // second and reaches the 100 cap after 25 more seconds.
        playerController.characterState = new CharacterState { health = 100, maxHealth = 100, attackDamage = 25, speed = 5, attackDelay = 0.5f, healRate = 2, healDelay = 5 };
        // Character.Update calls characterAnimator.attack() whenever the player fires, so the
        // player needs a CharacterAnimatorBase next to its input device.
        player.AddComponent<KeyboardInputDevice>();
        player.AddComponent<CharacterAnimatorBase>();
        player.AddComponent<SphereCollider>();
        GameObject weapon = create("weapon", player.transform);
        // The weapon sits one unit along the player's local z axis, the direction
        // transform.forward points and the player walks.
        weapon.transform.localPosition = new Vector3(0, 0, 1);
        // The weapon's damage and the player state's attackDamage are both set to 25 here.
        weapon.AddComponent<DoesEnemyMeleeDamage>().attackDamage = 25;
        weapon.AddComponent<SphereCollider>();
        register(player);

        GameObject enemy = prefab("enemy");
        // EnemyState is assigned to the CharacterState field, so it is a CharacterState; enemies
        // are slower than the player, speed 3 against 5, and attack once a second.
        enemy.AddComponent<Enemy>().characterState = new EnemyState { health = 100, maxHealth = 100, attackDamage = 10, speed = 3, attackDelay = 1, healRate = 2, healDelay = 5 };
        enemy.AddComponent<SphereCollider>();
        register(enemy);

        GameObject blueBytes = prefab("blue bytes");
        blueBytes.AddComponent<Collectible>();
        // The sphere collider lets the player's trigger callbacks notice the collectible when it
        // is touched.
        blueBytes.AddComponent<SphereCollider>();
        register(blueBytes);

        GameObject handLight = prefab("hand light");
        Gadget gadget = handLight.AddComponent<Gadget>();
        // The hand light costs 100 and can be carried; each operation pairs the text shown with
        // the operation type string.
        gadget.cost = 100;
        gadget.canPickUp = true;
        gadget.gadgetOperations.Add(new GadgetOperation { operationText = "light on", operationType = "HAND_LIGHT_TURN_ON" });
        gadget.gadgetOperations.Add(new GadgetOperation { operationText = "light off", operationType = "HAND_LIGHT_TURN_OFF" });
        // The light child starts disabled, so a hand light is dark until it is turned on.
        create("light", handLight.transform).AddComponent<Light>().enabled = false;
        handLight.AddComponent<SphereCollider>();
        register(handLight);

        // The terrain's art is not part of the scripts, so a tile is a blank placeholder.
        register(prefab("tile"));
    }

    /// <summary>
    /// By default an object gets the tag "Untagged"; a null parent leaves it at the scene root.
    /// </summary>
    private static GameObject create(string name, Transform parent, string tag = "Untagged")
    {
        GameObject gameObject = new GameObject(name);
        gameObject.tag = tag;
        if (parent)
        {
            gameObject.transform.SetParent(parent);
        }
        return gameObject;
    }

    /// <summary>
    /// A prefab's root, tagged with its name, which is also its Resources path.
    /// </summary>
    private static GameObject prefab(string name)
    {
        return create(name, null, name);
    }

    private static void register(GameObject prefab)
    {
        // Prefabs are keyed by tag, which for objects from prefab or operationImage is also their
        // name.
        Resources.Register(prefab.tag, prefab);
    }

    private static Text addText(GameObject gameObject, string text)
    {
        Text textComponent = gameObject.AddComponent<Text>();
        textComponent.text = text;
        return textComponent;
    }

    /// <summary>
    /// The label is a child object named "text", so the Button and its Text sit on different
    /// objects.
    /// </summary>
    private static Button button(string name, Transform parent, string text, UnityAction onClick)
    {
        GameObject buttonObject = create(name, parent);
        Button button = buttonObject.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        addText(create("text", buttonObject.transform), text);
        return button;
    }

    private static void setActive(bool active, params GameObject[] gameObjects)
    {
        foreach (GameObject gameObject in gameObjects)
        {
            gameObject.SetActive(active);
        }
    }

    private static void setMinimumSize(GameObject gameObject, float width, float height)
    {
        LayoutElement layoutElement = gameObject.AddComponent<LayoutElement>();
        layoutElement.minWidth = width;
        layoutElement.minHeight = height;
    }

    /// <summary>
    /// A palette entry, tagged with its own name so that its drag copy and its drop find its prefabs.
    /// </summary>
    private static GameObject operationImage(string name, Transform parent, string text)
    {
        GameObject gameObject = create(name, parent, name);
        gameObject.AddComponent<Operation>().text = addText(gameObject, text);
        gameObject.AddComponent<CanvasGroup>();
        // Operation images get a 200 by 40 minimum through a LayoutElement, whereas instruction
        // panels get a fixed sizeDelta.
        setMinimumSize(gameObject, 200, 40);
        return gameObject;
    }

    /// <summary>
    /// Every instruction panel is a registered root tagged with its name, with its label Text on
    /// the panel itself.
    /// </summary>
    private static GameObject instructionPanel<T>(string name, string text) where T : Instruction, new()
    {
        GameObject gameObject = prefab(name);
        ((RectTransform)gameObject.transform).sizeDelta = new Vector2(200, 40);
        gameObject.AddComponent<T>().text = addText(gameObject, text);
        return gameObject;
    }

    private static ValueDropSupport valueSlot(string name, Transform parent, GameObject owner)
    {
        ValueDropSupport valueDropSupport = create(name, parent).AddComponent<ValueDropSupport>();
        // The owner is the object the slot belongs to: the value panel or repeat panel, or for
        // condition slots the condition object rather than the instruction panel.
        valueDropSupport.owner = owner;
        return valueDropSupport;
    }

    private static InnerOperationDropSupport innerSlot(string name, Transform parent)
    {
        return create(name, parent).AddComponent<InnerOperationDropSupport>();
    }

    private static Condition condition(Transform parent)
    {
        GameObject conditionObject = create("condition", parent);
        Condition condition = conditionObject.AddComponent<Condition>();
        condition.value1 = valueSlot("value slot 1", conditionObject.transform, conditionObject);
        condition.value2 = valueSlot("value slot 2", conditionObject.transform, conditionObject);

        GameObject comparison = create("comparison", conditionObject.transform);
        condition.conditionDropdown = comparison.AddComponent<Dropdown>();
        // The caption Text sits on the same object as the Dropdown.
        condition.conditionDropdown.captionText = addText(comparison, "");
        foreach (string comparisonText in COMPARISONS)
        {
            condition.conditionDropdown.options.Add(new Dropdown.OptionData(comparisonText));
        }
        // Value 0 starts every condition on "<".
        condition.conditionDropdown.value = 0;
        return condition;
    }
}
