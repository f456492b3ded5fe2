/*
 * Turns saved instruction states into runnable blocks and runs them against a time budget shared
 * across the whole run. `from` picks the concrete block by the runtime type of the state, and
 * gadget states go to a factory along with the gadget. The public test and execute methods check
 * the shared stopwatch before delegating to the abstract internal methods, so every block returns
 * false once the budget is spent. evaluateCondition gives subclasses one way to compare two
 * operands, each read from Context when its name is known there.
 */
using System.Diagnostics;

public abstract class CodeBlock
{
    /// <summary>
    /// Budget in milliseconds, measured on the stopwatch shared by the whole run; for example, at
    /// 5000 ms elapsed hasTimeLeft turns false.
    /// </summary>
    protected const long MAX_EXECUTION_TIME = 5000;

    public abstract bool internalTest(Stopwatch stopwatch);

    public abstract bool internalExecute(Stopwatch stopwatch, Gadget gadget);

    public static CodeBlock from(InstructionState instructionState, Gadget gadget)
    {
        if(instructionState is ValueInstructionState)
        {
            return new ValueCodeBlock((ValueInstructionState)instructionState);
        }
        else if(instructionState is WhenInstructionState)
        {
            return new WhenCodeBlock((WhenInstructionState) instructionState);
        }
        else if (instructionState is RepeatInstructionState)
        {
            return new RepeatCodeBlock((RepeatInstructionState) instructionState);
        }
        else if(instructionState is GadgetInstructionState)
        {
            return GadgetCodeBlockFactory.fromGadgetInstructionState((GadgetInstructionState) instructionState, gadget);
        }

        // A null state also ends up here, because every `is` test fails on null.
        throw new System.InvalidOperationException("No CodeBlock corresponds to the supplied InstructionState");
    }

    public bool test(Stopwatch stopwatch)
    {
        if (hasTimeLeft(stopwatch))
        {
            return internalTest(stopwatch);
        }
        // Callers read false as "ran out of time" and stop running further blocks.
        return false;
    }

    public bool execute(Stopwatch stopwatch, Gadget gadget)
    {
        if (hasTimeLeft(stopwatch))
        {
            return internalExecute(stopwatch, gadget);
        }
        return false;
    }

    protected bool hasTimeLeft(Stopwatch stopwatch)
    {
        return stopwatch.ElapsedMilliseconds < MAX_EXECUTION_TIME;
    }

    protected bool evaluateCondition(ConditionState conditionState)
    {
        // A name known to Context wins over the stored literal, so an operand named "dist" always
        // reads the live nearest-enemy distance.
        int value1 = conditionState.conditionValue1.value;
        if (Context.get().hasValue(conditionState.conditionValue1.name))
        {
            value1 = Context.get().getValue(conditionState.conditionValue1.name);
        }
        int value2 = conditionState.conditionValue2.value;
        if (Context.get().hasValue(conditionState.conditionValue2.name))
        {
            value2 = Context.get().getValue(conditionState.conditionValue2.name);
        }

        switch (conditionState.conditional)
        {
            case "<":
                return lessThan(value1, value2);
            case ">":
                return greaterThan(value1, value2);
            case "=":
                return equal(value1, value2);
            case "<=":
                return lessThanOrEqual(value1, value2);
            case ">=":
                return greaterThanOrEqual(value1, value2);
            case "!=":
                return notEqual(value1, value2);
            // An unrecognised operator makes the condition false, so a repeat-while loop ends at
            // once and a when block does not take its "when" branch.
            default:
                return false;
        }
    }

    protected bool lessThan(int value1, int value2)
    {
        return value1 < value2;
    }

    protected bool greaterThan(int value1, int value2)
    {
        return value1 > value2;
    }

    protected bool equal(int value1, int value2)
    {
        return value1 == value2;
    }

    protected bool lessThanOrEqual(int value1, int value2)
    {
        return value1 <= value2;
    }

    protected bool greaterThanOrEqual(int value1, int value2)
    {
        return value1 >= value2;
    }

    protected bool notEqual(int value1, int value2)
    {
        return value1 != value2;
    }
}
