/*
 * Drives a gadget's block editor with the started scene's clicks, drags and selects, and reads
 * back what it shows. Each test opens the editor on an unlocked hand light and builds a program
 * from palette blocks, value chips and slots. It then checks the top-level block list, which slots
 * are free, the test button and its status, or the state saved on close and rebuilt on reopen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Programming a gadget in the block editor, through the real start's scene and the host's
/// drag, click and select.
/// </summary>
public class EditorTests
{
    /// <summary>
    /// The first hand light is put on the player along with the 100 bytes its unlock costs, and a
    /// short wait lets the touch register before unlock and hack are clicked.
    /// </summary>
    private static Gadget openEditor()
    {
        TestScene.start();
        TestScene.run("click \"start button\"");
        GameObject handLight = TestScene.find("hand light(Clone)");
        handLight.transform.position = TestScene.find("character 1(Clone)").transform.position;
        ((PlayerState)PlayerController.get().getState()).blueBytesCount = 100;
        TestScene.run("wait 0.02", "click \"unlock button\"", "click \"hack button\"");
        return handLight.GetComponent<Gadget>();
    }

    private static List<string> program()
    {
        // Only the panel's direct, active children that have a Text are read, in order, so blocks
        // nested in a when or repeat slot don't appear.
        List<string> texts = new List<string>();
        Transform panel = TestScene.find("code instructions panel").transform;
        for (int i = 0; i < panel.childCount; i++)
        {
            Text text = panel.GetChild(i).GetComponent<Text>();
            if (text && panel.GetChild(i).gameObject.activeSelf)
            {
                texts.Add(text.text);
            }
        }
        return texts;
    }

    private static bool testable()
    {
        return TestScene.find("test button").GetComponent<Button>().interactable;
    }

    [Fact]
    public void hackOpensTheEditorWithTheGadgetsOperations()
    {
        openEditor();
        Assert.True(Settings.getInstance().paused);
        Assert.Equal("light on", TestScene.text("gadget operation image(Clone)"));
        Assert.Equal("light off", TestScene.text("gadget operation image(Clone)#2"));
    }

    [Fact]
    public void droppedBlocksAreAddedAndInsertedBeforeOrAfter()
    {
        openEditor();
        TestScene.run("drag \"value image\" \"code instructions panel\"", "drag \"value image\" \"code instructions panel\"");
        // Blocks dropped on the panel itself are appended, and value blocks are numbered in the
        // order they arrive.
        Assert.Equal(new[] { "value 1 =", "value 2 =" }, program());

        // A y offset of +10 inserts before the target block and -10 after it: "when" lands before
        // value 2 and "light on" after value 1.
        TestScene.run("drag \"when image\" \"value panel(Clone)#2\" 0 10", "drag \"gadget operation image(Clone)\" \"value panel(Clone)\" 0 -10");
        Assert.Equal(new[] { "value 1 =", "light on", "when", "value 2 =" }, program());

        TestScene.run("drag \"value panel(Clone)#2\" \"value panel(Clone)\" 0 10");
        Assert.Equal(new[] { "value 2 =", "value 1 =", "light on", "when" }, program());
    }

    [Fact]
    public void blocksNestInSlotsAndComeBackOut()
    {
        openEditor();
        TestScene.run("drag \"when image\" \"code instructions panel\"", "drag \"repeat image\" \"code instructions panel\"");
        for (int i = 0; i < 2; i++)
        {
            TestScene.run("drag \"gadget operation image(Clone)\" \"do slot\"");
            Assert.Equal("when panel(Clone)", TestScene.find("gadget instruction image(Clone)").transform.parent.name);
            // Filling a slot removes it: the when's do slot is taken, so only the repeat's can be
            // found.
            Assert.Null(TestScene.find("do slot#2"));

            TestScene.run("drag \"gadget instruction image(Clone)\" \"do slot\"");
            Assert.Equal("repeat panel(Clone)", TestScene.find("gadget instruction image(Clone)").transform.parent.name);
            // Moving the block on to the repeat frees the when's do slot and takes the repeat's.
            Assert.NotNull(TestScene.find("do slot"));
            Assert.Null(TestScene.find("do slot#2"));

            TestScene.run("drag \"gadget instruction image(Clone)\" \"code instructions panel\"");
            // Back at the top level the block frees both do slots, and the next pass drags a new
            // block from the palette.
            Assert.NotNull(TestScene.find("do slot#2"));
        }
        Assert.Equal(new[] { "when", "repeat", "light on", "light on" }, program());

        // Deleting one light block and then the when panel leaves the repeat and the other light
        // block.
        TestScene.run("drag \"gadget instruction image(Clone)\" \"instruction deleter\"", "drag \"when panel(Clone)\" \"instruction deleter\"");
        Assert.Equal(new[] { "repeat", "light on" }, program());
    }

    [Fact]
    public void valueChipsFillSlotsMoveAndAreDeleted()
    {
        openEditor();
        TestScene.run("drag \"value image\" \"code instructions panel\"", "drag \"when image\" \"code instructions panel\"");
        // Chips for time and 18 fill the when's two condition slots, and the comparison is set to
        // >.
        TestScene.run("drag time \"value slot 1\"", "drag 18 \"value slot 2\"", "select comparison >");
        Assert.Equal("time", TestScene.text("value instance image(Clone)"));
        Assert.Null(TestScene.find("value slot 1"));
        Assert.Equal(">", TestScene.text("comparison"));

        TestScene.run("drag \"value instance image(Clone)#2\" \"value slot\"");
        Assert.Equal("value panel(Clone)", TestScene.find("value instance image(Clone)#1").transform.parent.name);
        // Moving the second chip into the value block's own slot frees the when's value slot 2.
        Assert.NotNull(TestScene.find("value slot 2"));

        TestScene.run("drag \"value instance image(Clone)\" \"value deleter\"");
        Assert.Null(TestScene.find("value instance image(Clone)#2"));
        Assert.NotNull(TestScene.find("value slot"));
    }

    [Fact]
    public void testButtonFollowsValidityAndReportsTheResult()
    {
        openEditor();
        Assert.False(testable());
        TestScene.run("drag \"value image\" \"code instructions panel\"");
        // A value block with an empty slot is still invalid, and a 5 in its slot enables the test
        // button.
        Assert.False(testable());
        TestScene.run("drag 5 \"value slot\"");
        Assert.True(testable());

        TestScene.run("click \"test button\"");
        Text status = TestScene.find("status text").GetComponent<Text>();
        Assert.Equal("testing...", status.text);
        TestScene.run("wait 0.2");
        Assert.Equal("Your program works!", status.text);
        TestScene.run("click \"status close button\"");
        Assert.Null(TestScene.find("testing image"));
        // Closing hides the testing image and resets the status to "testing..." for the next test.
        Assert.Equal("testing...", status.text);
    }

    [Fact]
    public void endlessRepeatTakesTooLong()
    {
        openEditor();
        TestScene.run("drag \"repeat image\" \"code instructions panel\"", "drag \"value image\" \"do slot\"", "drag 1 \"value slot\"");
        TestScene.run("drag 1 \"value slot 1\"", "drag 1 \"value slot 2\"", "select comparison =");
        // The repeat has no count, only the condition 1 = 1, which never fails, and it is still
        // testable.
        Assert.True(testable());
        TestScene.run("click \"test button\"", "wait 0.2");
        Assert.Equal("Your program took too long!", TestScene.text("status text"));
    }

    [Fact]
    public void closeSavesTheProgramWhichRunsEachStepAndReopens()
    {
        Gadget gadget = openEditor();
        TestScene.run("drag \"when image\" \"code instructions panel\"", "drag time \"value slot 1\"", "drag 18 \"value slot 2\"", "select comparison >");
        TestScene.run("drag \"gadget operation image(Clone)\" \"do slot\"", "drag \"gadget operation image(Clone)#2\" \"otherwise slot\"");
        TestScene.run("click \"close button\"");
        GadgetState gadgetState = (GadgetState)gadget.getState();
        Assert.True(gadgetState.hasValidProgram);
        // Only the when is a top-level state, and its two branches come back within it on reopen.
        Assert.IsType<WhenInstructionState>(Assert.Single(gadgetState.insructionStates));
        Assert.False(Settings.getInstance().paused);
        Assert.Null(TestScene.find("editor menu panel"));

        Light light = gadget.transform.GetChild(0).GetComponent<Light>();
        // The clock starts at noon and runs 25 s an hour. After about 140 s it is 17:36, and hour
        // 17 is not above 18, so the otherwise branch turns the light off. 40 s later it is 19:12,
        // and the do branch turns it on.
        TestScene.run("wait 140");
        Assert.False(light.enabled);
        TestScene.run("wait 40");
        Assert.True(light.enabled);

        TestScene.run("click \"hack button\"");
        Assert.Equal(new[] { "when" }, program());
        Assert.Equal("light on", TestScene.text("gadget instruction image(Clone)"));
        Assert.Equal("light off", TestScene.text("gadget instruction image(Clone)#2"));
        Assert.Equal(">", TestScene.text("comparison"));
        Assert.True(testable());
    }

    [Fact]
    public void repeatBlockKeepsCountConditionAndBodyAcrossCloseAndReopen()
    {
        Gadget gadget = openEditor();
        // Count 5 goes to the count slot and dist to the first condition slot, leaving the second
        // condition value empty.
        TestScene.run("drag \"repeat image\" \"code instructions panel\"", "drag 5 \"count slot\"", "drag dist \"value slot 1\"");
        TestScene.run("drag \"gadget operation image(Clone)\" \"do slot\"", "click \"close button\"", "click \"hack button\"");
        RepeatInstructionState state = (RepeatInstructionState)Assert.Single(((GadgetState)gadget.getState()).insructionStates);
        Assert.Equal(5, state.countState.value);
        Assert.Equal("dist", state.conditionState.conditionValue1.name);
        Assert.Equal("HAND_LIGHT_TURN_ON", ((GadgetInstructionState)state.doInstructionState).type);

        RepeatInstruction reopened = TestScene.find("repeat panel(Clone)").GetComponent<RepeatInstruction>();
        Assert.True(reopened.isSatisfied());
        RepeatInstructionState again = (RepeatInstructionState)reopened.getInstructionState();
        // The rebuilt count chip has "5" as its name, and the empty second condition slot gives
        // null. The block still counts as satisfied.
        Assert.Equal("5", again.countState.name);
        Assert.Equal("dist", again.conditionState.conditionValue1.name);
        Assert.Null(again.conditionState.conditionValue2);
        Assert.Equal("light on", ((GadgetInstructionState)again.doInstructionState).text);
    }
}
