/*
 * Runs hand-built instruction states through ScriptEngine without the editor. test runs a program
 * against Context and returns its message. The values it sets stay readable in Context until the
 * next run, which is how branches and loops are observed. execute runs a gadget's saved program on
 * the gadget itself.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Xunit;

public class ScriptEngineTests
{
    static ValueState v(string name, int value)
    {
        return new ValueState { name = name, value = value };
    }

    static ValueInstructionState set(string name, int value)
    {
        // set stores a literal under a name; a value state with an empty name stands for its own
        // number.
        return new ValueInstructionState { name = name, valueState = v("", value) };
    }

    static ConditionState cond(ValueState a, string op, ValueState b)
    {
        return new ConditionState { conditionValue1 = a, conditional = op, conditionValue2 = b };
    }

    static WhenInstructionState when(ConditionState c, InstructionState then, InstructionState otherwise)
    {
        return new WhenInstructionState { conditionState = c, whenDoInstructionState = then, otherwiseDoInstructionState = otherwise };
    }

    static string test(params InstructionState[] program)
    {
        return new ScriptEngine().test(new List<InstructionState>(program));
    }

    static bool has(string name)
    {
        return Context.get().hasValue(name);
    }

    [Theory]
    [InlineData("<", 3, 5, 1)]
    [InlineData("<", 5, 5, 2)]
    [InlineData(">", 5, 3, 1)]
    [InlineData(">", 5, 5, 2)]
    [InlineData("=", 5, 5, 1)]
    [InlineData("=", 3, 5, 2)]
    [InlineData("<=", 5, 5, 1)]
    [InlineData("<=", 5, 3, 2)]
    [InlineData(">=", 5, 5, 1)]
    [InlineData(">=", 3, 5, 2)]
    [InlineData("!=", 3, 5, 1)]
    [InlineData("!=", 5, 5, 2)]
    [InlineData("<>", 3, 5, 2)]
    [InlineData("<>", 5, 5, 2)]
    public void whenPicksBranchByOperator(string op, int a, int b, int branch)
    {
        TestScene.reset();
        // Branch 1 is the when branch and 2 the otherwise branch. "<>" is false for both 3,5 and
        // 5,5, so both of its rows take the otherwise branch.
        Assert.Equal("Your program works!", test(when(cond(v("", a), op, v("", b)), set("r", 1), set("r", 2))));
        Assert.Equal(branch, Context.get().getValue("r"));
    }

    [Fact]
    public void whenWithoutOtherwiseDoesNothingOnFalse()
    {
        TestScene.reset();
        Assert.Equal("Your program works!", test(when(cond(v("", 1), ">", v("", 2)), set("r", 1), null)));
        // With no otherwise block, a false condition runs nothing, so r is never set.
        Assert.False(has("r"));
    }

    [Fact]
    public void contextNameOverridesLiteralAndRunsStartClean()
    {
        TestScene.reset();
        // A named value reads the context: "a" is 7 here, so its literal 0 is ignored and the
        // first branch runs.
        test(set("a", 7), when(cond(v("a", 0), "=", v("", 7)), set("r", 1), set("r", 2)));
        Assert.Equal(1, Context.get().getValue("r"));
        test(when(cond(v("a", 0), "=", v("", 7)), set("r", 1), set("r", 2)));
        // The next run starts with an empty context, so "a" is gone and the condition fails.
        Assert.False(has("a"));
        Assert.Equal(2, Context.get().getValue("r"));
    }

    // The body sets x on the first pass and y on the second, so x and y tell 0, 1 and 2+ passes apart.
    [Theory]
    [InlineData(0, false, false)]
    [InlineData(1, true, false)]
    [InlineData(2, true, true)]
    public void repeatByCount(int count, bool x, bool y)
    {
        TestScene.reset();
        InstructionState body = when(cond(v("x", 0), "=", v("", 1)), set("y", 1), set("x", 1));
        // The count comes from the context's n, not the literal 9: with n at 2 the body runs
        // twice, setting x and then y.
        test(set("n", count), new RepeatInstructionState { countState = v("n", 9), doInstructionState = body });
        Assert.Equal(x, has("x"));
        Assert.Equal(y, has("y"));
    }

    [Fact]
    public void repeatByConditionStopsWhenItFails()
    {
        TestScene.reset();
        var loop = new RepeatInstructionState { conditionState = cond(v("x", 0), "!=", v("", 1)), doInstructionState = set("x", 1) };
        // x is 1 after the first pass, so the loop ends and the instruction after it still runs.
        Assert.Equal("Your program works!", test(loop, set("after", 1)));
        Assert.Equal(1, Context.get().getValue("after"));
    }

    [Fact]
    public void endlessLoopStopsAtBudget()
    {
        TestScene.reset();
        // 1 = 1 never fails, so the run is cut off after about five seconds of wall time, allowed
        // here between 4.9 and 9 s. The instruction after the loop never runs.
        var loop = new RepeatInstructionState { conditionState = cond(v("", 1), "=", v("", 1)), doInstructionState = set("x", 1) };
        Stopwatch watch = Stopwatch.StartNew();
        Assert.Equal("Your program took too long!", test(loop, set("after", 1)));
        Assert.InRange(watch.ElapsedMilliseconds, 4900, 9000);
        Assert.False(has("after"));
    }

    [Fact]
    public void emptyProgramWorks()
    {
        TestScene.reset();
        Assert.Equal("Your program works!", test());
    }

    [Fact]
    public void unknownStatesThrow()
    {
        TestScene.reset();
        // Neither a plain InstructionState nor a gadget type the engine doesn't handle can run;
        // both throw.
        Assert.Throws<InvalidOperationException>(() => test(new InstructionState()));
        Assert.Throws<InvalidOperationException>(() => test(new GadgetInstructionState { type = "FLY" }));
    }

    [Fact]
    public void executeTurnsHandLightOnAndOffOnlyWithValidProgram()
    {
        TestScene.reset();
        GameObject hand = new GameObject("hand light");
        Gadget gadget = hand.AddComponent<Gadget>();
        GameObject bulb = new GameObject("bulb");
        bulb.transform.SetParent(hand.transform);
        Light light = bulb.AddComponent<Light>();
        light.enabled = false;
        GadgetState state = (GadgetState)gadget.getState();
        state.insructionStates.Add(new GadgetInstructionState { type = "HAND_LIGHT_TURN_ON" });
        new ScriptEngine().execute(gadget);
        // Without hasValidProgram, execute leaves the light off.
        Assert.False(light.enabled);
        state.hasValidProgram = true;
        new ScriptEngine().execute(gadget);
        Assert.True(light.enabled);
        // test takes no gadget, so its light-off leaves the real light on.
        Assert.Equal("Your program works!", test(new GadgetInstructionState { type = "HAND_LIGHT_TURN_OFF" }));
        Assert.True(light.enabled);
        state.insructionStates[0] = new GadgetInstructionState { type = "HAND_LIGHT_TURN_OFF" };
        new ScriptEngine().execute(gadget);
        Assert.False(light.enabled);
    }
}
