/*
 * Base for gadget actions whose test pass always succeeds without running anything.
 */
using System.Diagnostics;
using UnityEngine;
public abstract class GadgetCodeBlock : CodeBlock {
	public override bool internalTest(Stopwatch stopwatch) {
		return true;
	}
}
