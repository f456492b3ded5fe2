/// <summary>
/// Contract for holders that are notified of a value drop through a ValueDropSupport.
/// </summary>
public interface IValueContainer
{
	void notifyValueDrop (ValueDropSupport valueDropSupport);
}
