/*
 * Holds game-wide constants; idGame and baseURL go into every RankingFacade request URL, and
 * baseURL always returns the production address.
 */
using UnityEngine;

public class GameConfig {
	public const int idGame = 1;
	public const bool debug = false;
	public const int androidStoreFlavour = 1;
	public const string version = "1.5";
	public const bool useRankingSystem = true;
	
    private const string
       _baseURL_production = "http://api.game-server.example",
       _baseURL_development = "http://apitest.game-server.example";
    public static string baseURL {
       get {
          return _baseURL_production;
       }    
    }
}
