namespace HighjumpEvent
{
	/// <summary>
	/// The height selection input on the object tagged "Managers", looked up by this type.
	/// </summary>
	public interface IHeightSelectionInput
	{
	}
}
