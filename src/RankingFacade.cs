/*
 * Talks to a ranking web service from background threads: it sends the player's name and score,
 * downloads global, daily or weekly ranking lists into a RankingObserver, and tracks whether name
 * and score reached the server. Public calls copy their arguments into static fields and start a
 * Thread, which builds a query string, fetches the URL through retrieveHTTPResponse, parses it
 * with SimpleJSON and records the outcome. Sync results wait in static flags until update(),
 * called each frame by UnityThreadEventManager, copies them to PlayerPrefs on the main thread. The
 * thread methods log failures instead of rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Net;
using UnityEngine;
using SimpleJSON;


public class RankingFacade {
	#region URL & Params
	public const string globalURLsuffix = "/game/ranking/global/";
	public const string dailyURLsuffix = "/game/ranking/day/";
	public const string weeklyURLsuffix = "/game/ranking/week/";
	public const string setScoreURLsuffix = "/game/score/";
	public const string setNameURLsuffix = "/user/name/";
	#endregion
	
	#region Vars & Setters

	private delegate void RankingDelegate();
	
	/// <summary>
	/// Arguments for the next background send; the thread methods read these statics instead of
	/// taking parameters, so each public call sets them before starting its thread.
	/// </summary>
	private static string name;
	private static int score;
	private static string mode = String.Empty;
	private static bool death = true;
	private static string stage = String.Empty;
	
	/// <summary>
	/// Outcome of the last name and score sends as 1 (accepted) or 0 (failed or rejected), the
	/// integer form PlayerPrefs stores; writeToPlayerPrefOnUpdate marks them as waiting for
	/// update().
	/// </summary>
	private	static int	isNameSynchronized = 1;
	private static int	isScoreSynchronized = 1;
	private static bool	writeToPlayerPrefOnUpdate = false;
	
	private RankingObserver Obs;
	/// <summary>
	/// Per-instance download thread, replaced on each request; nameThread is static so getRanking
	/// can wait for a pending name send.
	/// </summary>
	private Thread RankingRequestThread;
	private static Thread nameThread;

	#endregion
	
	#region Constructors
	public RankingFacade(RankingObserver obs) {
		Obs = obs;
	}
	#endregion
	
	#region Methods
	/// <summary>
	/// The static nameThread reference lets getRanking wait until this send finishes.
	/// </summary>
	public static void setUserName(string name)	{
		RankingFacade.name = name;
		nameThread = new Thread(new ThreadStart(setUserNameSync));
		nameThread.Start();
	}
	
	/// <summary>
	/// mode defaults to null, which buildQueryString leaves out of the URL, while death is sent as
	/// its bool text, for example True.
	/// </summary>
	public static void sendScore(int score, string name, string mode=null, bool death=true, string stage="") {
		RankingFacade.score = score;
		RankingFacade.name = name;
		RankingFacade.mode = mode;
		RankingFacade.death = death;
		RankingFacade.stage = stage;
		
		Thread t = new Thread(new ThreadStart(sendScoreSync));
		t.Start();
	}
	
	/// <summary>
	/// True only when both flags saved by update() are nonzero; a key never written reads as 0, so
	/// a fresh install reports unsynchronized.
	/// </summary>
	public	static bool	isSynchronized()	{
		return PlayerPrefs.GetInt("scoreSynchronized", 0) != 0
			&& PlayerPrefs.GetInt("nickSynchronized", 0) != 0;
	}
	
	/// <summary>
	/// Resends only the parts whose saved flag is 0, so after a failed score send a later call
	/// retries the score but not an already accepted name.
	/// </summary>
	public	static void	sync(int score, string name){
		
		if(PlayerPrefs.GetInt("nickSynchronized", 0) == 0 ) {
			setUserName(name);
		}
		if(PlayerPrefs.GetInt("scoreSynchronized", 0) == 0 ) {
			sendScore(score, name);
		}
	}
	
	/// <summary>
	/// Each download method picks the delegate for one ranking period and hands it to
	/// StartDownloadRankingThread, which stops any earlier request first.
	/// </summary>
	public void DownloadGlobalRanking() {
		RankingDelegate rd = GlobalRankingDelegate;
		StartDownloadRankingThread(rd);
	}
	
	public void DownloadDailyRanking(){
		RankingDelegate rd = DailyRankingDelegate;
		StartDownloadRankingThread(rd);
	}
	
	public void DownloadWeeklyRanking(){
		RankingDelegate rd = WeeklyRankingDelegate;
		StartDownloadRankingThread(rd);
	}
	
	private static void setUserNameSync(){
		var queryParameters = new Dictionary<string,string>();
		queryParameters.Add ("name", name);
		
		
		try {
			// The device identifier goes in the path and the name in the query, for example
			// baseURL + /user/name/1/<id>?name=<escaped name>.
			var json = jsonRequest(GameConfig.baseURL + setNameURLsuffix + GameConfig.idGame + "/" + GameStatus.deviceUniqueIdentifier + "?" + buildQueryString(queryParameters));
			// A status of 0 or above counts as accepted; a negative status marks the name
			// unsynchronized so sync() sends it again.
			bool ok = json["status"].AsInt >= 0;
			if ( ok ) {
				isNameSynchronized = 1;
			} else {
				isNameSynchronized = 0;
			}
			writeToPlayerPrefOnUpdate = true;
			
		} catch (Exception ex) {
			 Debug.Log("Catched exception: " + ex.ToString());
			// A network or parse failure counts like a rejection: the flag becomes 0 and is still
			// queued for saving.
			isNameSynchronized = 0;
			writeToPlayerPrefOnUpdate = true;
		}
		
		
	}
	
	private static void sendScoreSync() {	
		var queryParameters = new Dictionary<string,string>();
				
		// The device identifier travels as the token, and os comes from getCurrentPlatformCode,
		// for example android.
		queryParameters.Add("token", GameStatus.deviceUniqueIdentifier);
		queryParameters.Add("name", name);
		queryParameters.Add("points", score.ToString());
		queryParameters.Add("os",getCurrentPlatformCode());
		queryParameters.Add("mode", mode);
		queryParameters.Add("dead", death.ToString());
		queryParameters.Add ("stage", stage);
		
		try {
			var json = jsonRequest(GameConfig.baseURL + setScoreURLsuffix + GameConfig.idGame + "?" + buildQueryString(queryParameters));
			bool ok = json["status"].AsInt >= 0;
			if ( ok ) {
				isScoreSynchronized = 1;
			} else {
				isScoreSynchronized = 0;
			}
			// Only the static flag is set here; PlayerPrefs is written later by update() on the
			// main thread.
			writeToPlayerPrefOnUpdate = true;
			
		} catch (Exception ex) {
			 Debug.Log("Catched exception: " + ex.ToString());
			isScoreSynchronized = 0;
			writeToPlayerPrefOnUpdate = true;
		}
	}
	
	private	void	StartDownloadRankingThread(RankingDelegate rankingDelegate) {
		// The old request is aborted and joined before the state becomes REQUEST: the aborted
		// thread's catch in getRanking writes ERROR, and doing this first keeps that write from
		// overwriting the new REQUEST.
		ResetRankingRequestThread();
		Obs.State = RankingObserver.REQUEST;
		RankingRequestThread = new Thread(new ThreadStart(rankingDelegate));
		RankingRequestThread.Start();
	}
	
	/// <summary>
	/// Sends the device token as the only query parameter and runs getRanking on the request
	/// thread; the weekly and daily delegates differ only in the path.
	/// </summary>
	public void GlobalRankingDelegate ()	{
		var queryParameters = new Dictionary<string,string>();
		queryParameters.Add("token", GameStatus.deviceUniqueIdentifier);

		getRanking(GameConfig.baseURL + globalURLsuffix + GameConfig.idGame + "?" + buildQueryString(queryParameters));
	}
	
	private void	WeeklyRankingDelegate() {
		var queryParameters = new Dictionary<string,string>();
		queryParameters.Add("token", GameStatus.deviceUniqueIdentifier);
		getRanking(GameConfig.baseURL + weeklyURLsuffix + GameConfig.idGame + "?" + buildQueryString(queryParameters));
	}
	private void    DailyRankingDelegate() {
		var queryParameters = new Dictionary<string,string>();
		queryParameters.Add("token", GameStatus.deviceUniqueIdentifier);

		getRanking(GameConfig.baseURL + dailyURLsuffix + GameConfig.idGame + "?" + buildQueryString(queryParameters));
	}
	

	
	/// <summary>
	/// Stores the list before setting DONE, so a reader seeing DONE finds ranking filled; any
	/// exception, an abort included, ends in ERROR.
	/// </summary>
	private void getRanking (string urlString) {
		try	{
			// A ranking asked for after a new nick waits until the nick is sent, so the list shows it.
			while(nameThread != null && nameThread.IsAlive) Thread.Sleep(100);
			var json = jsonRequest(urlString);
			Obs.ranking = parseRanking(json);
			Obs.State = RankingObserver.DONE;
		} catch (Exception ex) {
			Debug.Log("Catched exception:\n" + ex);
			Obs.State = RankingObserver.ERROR;
		}
	}
	
	private void    ResetRankingRequestThread() {
		if(RankingRequestThread != null)
		{
			// Abort raises an exception inside the old thread and Join waits for it to end, so the
			// old thread has stopped before a new one starts.
			RankingRequestThread.Abort();
			RankingRequestThread.Join();
		}
		RankingRequestThread = null;
	}

	
	/// <summary>
	/// A null parse result becomes BadJsonException, which callers catch like a network error.
	/// </summary>
	private static JSONNode jsonRequest(string request)	{
		string response = retrieveHTTPResponse(request);
		JSONNode json = JSON.Parse(response);
		
		if(json == null)
		{
			throw new BadJsonException("JSon parser returns null with: "+request);
		}

		return json;
	}

	/// <summary>
	/// An entry is flagged as me when its position equals my_position; for example my_position 7
	/// marks the entry at position 7.
	/// </summary>
	private static List<RankingEntry> parseRanking(JSONNode json)	{
		var rankings = json["ranking"].AsArray;
		var myPos = json["my_position"].AsInt;
		
		var result = new List<RankingEntry>();
		
		foreach(JSONNode jsonEntry in rankings)		{
			RankingEntry entry = new RankingEntry();
			entry.name = jsonEntry["name"].Value;
			entry.platform = jsonEntry["os"].Value;
			entry.position = jsonEntry["position"].AsInt;
			entry.score = jsonEntry["points"].AsInt;
            entry.me = (entry.position == myPos);
			result.Add(entry);
		}
		
		return result;
	}
	
	/// <summary>
	/// httpGuard runs requests one at a time, because httpReturn is a single shared slot that the
	/// completion handler fills.
	/// </summary>
	static object httpGuard = new object();
	static string httpReturn = String.Empty;
	
	public static string retrieveHTTPResponse (string webAddress)
	{
		string result = String.Empty;
		
		try {
			lock(httpGuard) {
				Debug.Log("Abrir lock");
				// The value loading marks a request in flight; the wait loop ends when the handler
				// replaces it with the body, or with an empty string on error.
				httpReturn = "loading";

				WebClient c = new WebClient ();
				// Appends the current tick count as a time parameter, so repeated requests for the
				// same list use different URLs.
				webAddress += "&time=\"" + System.DateTime.Now.Ticks;
				c.DownloadStringCompleted += delegate(object s, DownloadStringCompletedEventArgs e) {
					if (e.Error == null) {
						httpReturn = e.Result;
						Debug.Log("Evento bien: " + e.Result);
					} else {
						httpReturn = String.Empty;
						Debug.Log("Evento error: " + (e.Error));
					}
				};

				Debug.Log("Llamada a " + webAddress);
				// DownloadStringAsync returns at once, so this thread polls every 100 ms while
				// holding the lock, making the call blocking for its caller.
				c.DownloadStringAsync (new System.Uri (webAddress));
				while(httpReturn.Equals("loading"))	{
					Thread.Sleep(100);				
				}
				
				result = httpReturn;
				Debug.Log("Devuelto por el servidor " + result);
				Debug.Log("Cerrar lock");
			}
		} catch (Exception ex) {
			Debug.Log("ERROR getting HTTP response: " + ex.ToString());
			// Any failure is rethrown as WrongConnectionException for the thread methods to catch.
			throw new WrongConnectionException("ERROR getting HTTP response: " + ex.ToString());
		}
		
		return result;
	}

	/// <summary>
	/// Joins escaped key=value pairs with &amp;, skipping null values; n counts only written pairs,
	/// so no separator leads. Example: token=abc, mode=null, points=5 gives token=abc&amp;points=5.
	/// </summary>
	public static string buildQueryString( Dictionary<string, string> queryParameters)
	{
		string queryString = string.Empty;
		int n = 0;
		foreach (KeyValuePair<string, string> kvp in queryParameters)
		{
            if (kvp.Value != null) {
                if (n > 0)
                {
                    queryString += "&";
                }
                queryString += Uri.EscapeDataString(kvp.Key) + "=" + Uri.EscapeDataString(kvp.Value);
                n++;
            }
		}
		return queryString;
	}
	
	/// <summary>
	/// Maps a code from getCurrentPlatformCode to a display label; any unlisted code, undefined
	/// included, gives Undefined.
	/// </summary>
	public static string getPlatformReadableString(string platform) {
		string platformString = "Undefined";
		if (platform == "android") {
			platformString = "Android";
		} else if (platform == "bb10") {
			platformString = "Black Berry 10";
		} else if (platform == "flash") {
			platformString = "Flash";
		} else if (platform == "ios") {
			platformString = "iPhone";
		} else if (platform == "linux") {
			platformString = "Linux";
		} else if (platform == "windows8") {
			platformString = "Windows 8 Modern";
		} else if (platform == "windowsphone8") {
			platformString = "Windows Phone 8";
		} else if (platform == "webplayer") {
			platformString = "Web Player";
		} else if (platform == "macos") {
			platformString = "Mac OS";
		} else if (platform == "windows") {
			platformString = "Windows";
		}		
		return platformString;
	}
	
	/// <summary>
	/// Several runtime platforms share one code, such as the three Metro players as windows8;
	/// unlisted platforms give undefined.
	/// </summary>
	public static string getCurrentPlatformCode()
	{
		string platformString = "undefined";
		if (Application.platform== RuntimePlatform.Android) {
			platformString = "android";
		} else if (Application.platform== RuntimePlatform.BlackBerryPlayer) {
			platformString = "bb10";
		} else if (Application.platform== RuntimePlatform.FlashPlayer) {
			platformString = "flash";
		} else if (Application.platform== RuntimePlatform.IPhonePlayer) {
			platformString = "ios";
		} else if (Application.platform== RuntimePlatform.LinuxPlayer) {
			platformString = "linux";
		} else if ((Application.platform== RuntimePlatform.MetroPlayerARM)
			|| (Application.platform == RuntimePlatform.MetroPlayerX64)
			|| (Application.platform == RuntimePlatform.MetroPlayerX86)) {

			platformString = "windows8";
		} else if (Application.platform== RuntimePlatform.WP8Player) {
			platformString = "windowsphone8";
		} else if ((Application.platform== RuntimePlatform.OSXWebPlayer)
			|| (Application.platform == RuntimePlatform.WindowsWebPlayer)) {

			platformString = "webplayer";
		} else if ((Application.platform== RuntimePlatform.OSXDashboardPlayer)
			|| (Application.platform == RuntimePlatform.OSXPlayer)) {

			platformString = "macos";
		} else if (Application.platform== RuntimePlatform.WindowsPlayer) {
			platformString = "windows";
		}		
		return platformString;
		
	}
	
	/// <summary>
	/// Builds three placeholder entries at positions 1 to 3 with scores 999, 998 and 997.
	/// </summary>
	private static List<RankingEntry> mockupRankingList() {
		List<RankingEntry> l = new List<RankingEntry>();
		for(int i=1;i<=3;i++) {
			RankingEntry re = new RankingEntry();
			re.position = i;
			re.name = "Dumb";
			re.score = 1000 - i;
			re.platform = "Machine";

			l.Add(re);
		}
		return l;
	}

	/// <summary>
	/// Must run on the main thread; it writes both flags together and clears the pending mark, so
	/// one finished send saves both current values.
	/// </summary>
	public	static void	update()
	{
		if(writeToPlayerPrefOnUpdate) {
			Debug.Log("Actualizando la info de sincronia en PlayerPrefs; nameSync: " + isNameSynchronized + " scoreSync: " + isScoreSynchronized);
			PlayerPrefs.SetInt("nickSynchronized", isNameSynchronized);
			PlayerPrefs.SetInt("scoreSynchronized", isScoreSynchronized);
			writeToPlayerPrefOnUpdate = false;
		}
	}

    #endregion
}

/// <summary>
/// Signals a failed HTTP request; BadJsonException below signals a response SimpleJSON could not
/// parse.
/// </summary>
public class WrongConnectionException : Exception
{
	public WrongConnectionException() {}

	public WrongConnectionException(string message)
		: base(message)	{}

	public WrongConnectionException(string message, Exception inner)
		: base(message, inner) {}
}

public class BadJsonException : Exception
{
	public BadJsonException() {}
	
	public BadJsonException(string message)
		: base(message)	{}
	
	public BadJsonException(string message, Exception inner)
		: base(message, inner) {}
}
