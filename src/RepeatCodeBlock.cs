/*
 * Runs a repeat instruction's body in test or execute mode, either a fixed number of times or
 * while a condition holds. The body block is built once per run and reused on every pass. Each
 * pass checks the shared stopwatch first. A false result from the body, meaning time ran out,
 * stops the loop and is passed up.
 */
using System.Diagnostics;

public class RepeatCodeBlock : CodeBlock
{
    RepeatInstructionState repeatInstructionState;

    public RepeatCodeBlock(RepeatInstructionState repeatInstructionState)
    {
        this.repeatInstructionState = repeatInstructionState;
    }
    
    public override bool internalExecute(Stopwatch stopwatch, Gadget gadget)
    {
        return run(stopwatch, gadget, false);
    }

    public override bool internalTest(Stopwatch stopwatch)
    {
        return run(stopwatch, null, true);
    }

    private bool run(Stopwatch stopwatch, Gadget gadget, bool test)
    {
        // A null body state makes CodeBlock.from throw; RepeatInstruction.isSatisfied requires a
        // body.
        CodeBlock doCodeBlock = CodeBlock.from(repeatInstructionState.doInstructionState, gadget);

        // A saved count takes priority, even when a condition is also present.
        if (repeatInstructionState.countState != null)
        {
            return doForLoop(stopwatch, repeatInstructionState.countState, repeatInstructionState.doInstructionState, doCodeBlock, gadget, test);
        }

        return doWhileLoop(stopwatch, repeatInstructionState.conditionState, doCodeBlock, gadget, test);
    }

    private bool doForLoop(Stopwatch stopwatch, ValueState countState, InstructionState doInstructionState, CodeBlock doCodeBlock, Gadget gadget, bool test)
    {
        int value = countState.value;
        // The count is read once before looping; for example, a count named "dist" with the
        // nearest enemy 3 units away gives 3 passes. Zero or a negative count runs nothing and
        // returns true.
        if (Context.get().hasValue(countState.name))
        {
            value = Context.get().getValue(countState.name);
        }

        for (int i = 0; i < value; i++)
        {
            if(hasTimeLeft(stopwatch))
            {
                bool complete = test ? doCodeBlock.test(stopwatch) : doCodeBlock.execute(stopwatch, gadget);
                if (!complete)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    private bool doWhileLoop(Stopwatch stopwatch, ConditionState conditionState, CodeBlock doCodeBlock, Gadget gadget, bool test)
    {
        // The condition is rechecked before every pass, so values the body sets in Context can end
        // the loop. A condition that stays true ends only through the time check, which returns
        // false.
        while (evaluateCondition(conditionState))
        {
            if(hasTimeLeft(stopwatch))
            {
                bool complete = test ? doCodeBlock.test(stopwatch) : doCodeBlock.execute(stopwatch, gadget);
                if (!complete)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        return true;
    }
}
