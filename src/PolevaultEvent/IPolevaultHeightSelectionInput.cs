namespace PolevaultEvent
{
	/// <summary>
	/// The bar height selection input, looked up on the object tagged Managers; it passes drags and
	/// keys to the height selection manager.
	/// </summary>
	public interface IPolevaultHeightSelectionInput
	{
	}
}
