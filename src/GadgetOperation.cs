using System;

/// <summary>
/// Serializable, so Unity can save it in scenes and the inspector.
/// </summary>
[Serializable]
public class GadgetOperation {
	
	/// <summary>
	/// The gadget's text.  Allows a user to customize the type of gadget created.
	/// </summary>
	public String operationText;
	
	/// <summary>
	/// The gadget's type, to be used by the game to customize the gadget's behavior.
	/// </summary>
	public String operationType;
}
