namespace PolevaultEvent
{
	/// <summary>
	/// The pole vault camera manager, looked up on the object tagged MainCamera.
	/// </summary>
	public interface IPolevaultCameraManager
	{
	}
}
