/*
 * Shared result slot: RankingFacade threads set State and fill ranking.
 */
using System.Collections.Generic;
public class RankingObserver {
	public const int ERROR = 0;
	public const int REQUEST = 1;
	public const int DONE = 2;
	
	public List<RankingEntry> ranking;
	public int State;
}
