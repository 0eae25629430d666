/// <summary>
/// One row of a downloaded ranking; me marks the player's own row.
/// </summary>
public class RankingEntry
{
	public string name;
	public string platform;
	public int position;
	public int score;
	public bool me;
}
