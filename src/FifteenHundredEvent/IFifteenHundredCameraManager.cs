/// <summary>
/// The 1500m camera manager, looked up on the object tagged MainCamera.
/// </summary>
public interface IFifteenHundredCameraManager
{
}
