/// <summary>
/// The 400m camera manager's own type; callers reach the manager through
/// FourHundredEvent.SingletonManager.GetFourHundredCameraManager, so it names no members.
/// </summary>
public interface IFourHundredCameraManager
{
}
