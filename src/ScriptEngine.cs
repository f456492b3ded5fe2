/*
 * Runs a saved program of instruction states from top to bottom on one shared stopwatch. test runs
 * it with no gadget and turns the result into a message for the player. execute runs a gadget's
 * stored program only when the gadget's state marks that program valid. Context is reset and bound
 * to the gadget before each run.
 */
using System.Collections.Generic;
using System.Diagnostics;

public class ScriptEngine
{
    public string test(List<InstructionState> programInstructionStates)
    {
        bool executeTimeLeft = run(programInstructionStates, null, true);
        return executeTimeLeft ? "Your program works!" : "Your program took too long!"; 
    }

    public void execute(Gadget gadget)
    {
        if (((GadgetState) gadget.getState()).hasValidProgram)
        {
            List<InstructionState> programInstructionStates = ((GadgetState) gadget.getState()).insructionStates;
            run(programInstructionStates, gadget, false);
        }
    }

    // returns if end of instructions was reached without exceeding time
    private bool run(List<InstructionState> programInstructionStates, Gadget gadget, bool test)
    {
        // Clearing first stops values from a previous run from leaking into this one.
        Context.get().clear();
        Context.get().setGadget(gadget);
        // An empty program reaches its end at once, so it returns true.
        bool executeTimeLeft = true;
        Stopwatch stopwatch = new Stopwatch();
        stopwatch.Start();

        for (int i = 0; i < programInstructionStates.Count; i++)
        {
            CodeBlock codeBlock = CodeBlock.from(programInstructionStates[i], gadget);
            // False means the time budget is spent, so no further top-level blocks run.
            executeTimeLeft = test ? codeBlock.test(stopwatch) : codeBlock.execute(stopwatch, gadget);
            if (!executeTimeLeft)
            {
                break;
            }
        }

        return executeTimeLeft;
    }
}
