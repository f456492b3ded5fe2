/*
 * Carries out a when instruction by evaluating its condition and then running either the when
 * branch or the optional otherwise branch. Execute and test both go through run. The only
 * difference is whether the chosen block is executed with the gadget or tested without one.
 */
using System.Diagnostics;
using UnityEngine;
public class WhenCodeBlock : CodeBlock
{
	private WhenInstructionState whenInstructionState;
	public WhenCodeBlock (WhenInstructionState whenInstructionState)
	{
		this.whenInstructionState = whenInstructionState;
	}
	public override bool internalExecute(Stopwatch stopwatch, Gadget gadget) {
		return run(stopwatch, gadget, false);
	}
	public override bool internalTest(Stopwatch stopwatch) {
		return run(stopwatch, null, true);
	}
	private bool run(Stopwatch stopwatch, Gadget gadget, bool test)
	{
		if (evaluateCondition (whenInstructionState.conditionState)) {
			CodeBlock block = CodeBlock.from(whenInstructionState.whenDoInstructionState, gadget);
			if (test)
				return block.test(stopwatch);
			else
				return block.execute(stopwatch, gadget);
		} else {
			if (whenInstructionState.otherwiseDoInstructionState != null) {
				CodeBlock block = CodeBlock.from(whenInstructionState.otherwiseDoInstructionState, gadget);	
				if (test)
					return block.test(stopwatch);
				else
					return block.execute(stopwatch, gadget);
			} else {
				// A false condition with no otherwise branch counts as success.
				return true;
			}
		}
	}
}
