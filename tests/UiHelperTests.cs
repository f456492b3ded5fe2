/*
 * Exercises small UI components one at a time, each test first calling TestScene.reset to clear
 * shared statics and point the data paths at a new temp folder. Each test builds bare GameObjects
 * by hand. Components are driven by direct calls or through ConsoleHost commands such as click,
 * mouse and wait, and results are read back from Text, transforms, materials and lights.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiHelperTests
{
    [Fact]
    public void getNextValueNameSkipsTakenNames()
    {
        TestScene.reset();
        CodeEditorController editor = new GameObject("editor").AddComponent<CodeEditorController>();
        foreach (string label in new[] { "value 1 =", "value 3 =", "value 4" })
        {
            GameObject panel = new GameObject("value panel");
            ValueInstruction instruction = panel.AddComponent<ValueInstruction>();
            instruction.text = panel.AddComponent<Text>();
            instruction.text.text = label;
            editor.addInstructionToList(instruction);
        }
        // Numbers 1 and 3 are taken, so 2 comes first; the second call must skip 2 and 3, and the
        // bare "value 4" label, lacking " =", is expected not to block 4.
        Assert.Equal("value 2", editor.getNextValueName());
        Assert.Equal("value 4", editor.getNextValueName());
    }

    [Fact]
    public void activeStateTogglerFlipsOwnFlag()
    {
        TestScene.reset();
        GameObject parent = new GameObject("parent");
        GameObject child = new GameObject("child");
        child.transform.SetParent(parent.transform);
        ActiveStateToggler toggler = child.AddComponent<ActiveStateToggler>();
        // With the parent inactive, activeInHierarchy stays false, so only the child's own
        // activeSelf flag shows the toggle.
        parent.SetActive(false);
        toggler.ToggleActive();
        Assert.False(child.activeSelf);
        toggler.ToggleActive();
        Assert.True(child.activeSelf);
    }

    [Fact]
    public void changeColorSetsOneChannelAndPrefersRenderer()
    {
        TestScene.reset();
        GameObject both = new GameObject("both");
        Renderer renderer = both.AddComponent<Renderer>();
        Light bothLight = both.AddComponent<Light>();
        ChangeColor change = both.AddComponent<ChangeColor>();
        change.SetRed(0.2f);
        change.SetGreen(0.4f);
        change.SetBlue(0.6f);
        // When both are present the Renderer takes the colour and the Light is left white.
        Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 1f), renderer.material.color);
        Assert.Equal(Color.white, bothLight.color);
        GameObject lamp = new GameObject("lamp");
        Light light = lamp.AddComponent<Light>();
        // With no Renderer the Light is coloured, and the channels that were not set stay at 1.
        lamp.AddComponent<ChangeColor>().SetGreen(0.5f);
        Assert.Equal(new Color(1f, 0.5f, 1f, 1f), light.color);
    }

    [Fact]
    public void changeColorClickGivesOpaqueColour()
    {
        TestScene.reset();
        GameObject swatch = new GameObject("swatch");
        Renderer renderer = swatch.AddComponent<Renderer>();
        swatch.AddComponent<ChangeColor>().OnValueChanged(0.5f, 3);
        Color before = renderer.material.color;
        // The click must change the colour while keeping alpha at 1.
        ConsoleHost.Execute("click swatch");
        Assert.Equal(1f, renderer.material.color.a);
        Assert.NotEqual(before, renderer.material.color);
    }

    [Fact]
    public void showSliderValueShowsRoundedPercent()
    {
        TestScene.reset();
        ShowSliderValue label = new GameObject("label").AddComponent<ShowSliderValue>();
        label.UpdateLabel(0.456f);
        // 0.456 is 45.6 percent, which rounds to 46.
        Assert.Equal("46%", label.GetComponent<Text>().text);
    }

    [Fact]
    public void tiltWindowEasesTowardPointerFromStart()
    {
        TestScene.reset();
        GameObject window = new GameObject("window");
        Quaternion start = Quaternion.Euler(0, 90, 0);
        window.transform.localRotation = start;
        window.AddComponent<TiltWindow>();
        ConsoleHost.Execute("mouse 768 768");
        Quaternion first = window.transform.localRotation;
        ConsoleHost.Execute("wait 10");
        // One frame gives a tenth of the ten-frame tilt, applied on top of the starting rotation
        // rather than replacing it.
        assertClose(start * Quaternion.Euler(-0.3f, 0.25f, 0), first);
        assertClose(start * Quaternion.Euler(-3f, 2.5f, 0), window.transform.localRotation);
    }

    /// <summary>
    /// Compares quaternion components to three decimal places to absorb float error from the eased
    /// rotations.
    /// </summary>
    static void assertClose(Quaternion expected, Quaternion actual)
    {
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
        Assert.Equal(expected.z, actual.z, 3);
        Assert.Equal(expected.w, actual.w, 3);
    }
}
