/// <summary>
/// What InGameStatus pauses and resumes.
/// </summary>
public interface Pausable
{
	void pause();
	void resume();
}
