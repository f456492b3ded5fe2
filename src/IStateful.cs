/// <summary>
/// Contract for objects that set, get and check whether they accept a world-object state of type T.
/// </summary>
public interface IStateful <T> where T : WorldObjectState {
	void setState (T state);

	T getState ();
	
	bool canAccept (T state);
}
