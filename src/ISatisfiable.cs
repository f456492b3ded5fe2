/// <summary>
/// Contract for anything that can answer whether it is currently satisfied.
/// </summary>
public interface ISatisfiable {
	bool isSatisfied ();
}
