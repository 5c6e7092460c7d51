namespace JavelinEvent
{
	/// <summary>
	/// Javelin input contract; the managers look the input manager up by it.
	/// </summary>
	public interface IJavelinInputManager
	{
	}
}
