/// <summary>
/// Updated once a frame, on the main thread, by UnityThreadEventManager.
/// </summary>
public interface IUpdatable
{
	void update();
}
