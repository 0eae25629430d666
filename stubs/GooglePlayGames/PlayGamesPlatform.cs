// Stand-in of the sign-in service (Google Play Games): a local player signs in at once, and the
// score and achievement reports are printed instead of sent.
using System;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public class LocalUser
		{
			public string userName = "Local player";
		}

		static PlayGamesPlatform instance;
		bool authenticated;

		public static PlayGamesPlatform Instance { get { return instance; } }

		public LocalUser localUser = new LocalUser();

		public static PlayGamesPlatform Activate()
		{
			if (instance == null) instance = new PlayGamesPlatform();
			return instance;
		}

		public void Authenticate(LocalUser user, Action<bool> callback)
		{
			authenticated = true;
			Debug.Log("PlayGames: signed in " + user.userName);
			callback(true);
		}

		public bool IsAuthenticated() { return authenticated; }

		public void SignOut()
		{
			authenticated = false;
			Debug.Log("PlayGames: signed out");
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("PlayGames: score " + score + " to " + board);
			callback(authenticated);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("PlayGames: achievement " + achievementID + " " + progress + "%");
			callback(authenticated);
		}
	}
}
