/*
 * Runs a value instruction by storing its literal under its name in the shared Context, where
 * later blocks and conditions read it. Test and execute do the same and always succeed.
 */
using System.Diagnostics;

public class ValueCodeBlock : CodeBlock
{
    ValueInstructionState valueInstructionState;

    public ValueCodeBlock(ValueInstructionState valueInstructionState)
    {
        this.valueInstructionState = valueInstructionState;
    }

    public override bool internalExecute(Stopwatch stopwatch, Gadget gadget)
    {
        ValueState valueState = valueInstructionState.valueState;

        Context.get().setValue(valueInstructionState.name, valueState.value);

        return true;
    }

    public override bool internalTest(Stopwatch stopwatch)
    {
        // Test mode writes the value too, so conditions checked during a test see it.
        return internalExecute(stopwatch, null);
    }
}
