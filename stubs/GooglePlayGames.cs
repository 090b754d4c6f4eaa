// Stand-in for the Google Play Games plug-in, a sign-in and games service that can't be had here:
// no network; it signs the player in when asked, keeps achievements' progress and leaderboards'
// best scores, and prints them.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder RequireGooglePlus () { return this; }

			public PlayGamesClientConfiguration Build () { return new PlayGamesClientConfiguration (); }
		}
	}
}

namespace GooglePlayGames.BasicApi.SavedGame {}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		static PlayGamesPlatform instance;
		public static bool DebugLogEnabled;
		bool signedIn;
		Dictionary<string, double> achievements = new Dictionary<string, double> ();
		Dictionary<string, long> scores = new Dictionary<string, long> ();

		public static void InitializeInstance (PlayGamesClientConfiguration configuration) { instance = new PlayGamesPlatform (); }

		public static void Activate () { Social.Active = instance; }

		public ILocalUser localUser { get { return this; } }

		public bool authenticated { get { return signedIn; } }

		/// <summary>
		/// Signs in at once and always reports success, with no sign-in screen or network. The real
		/// plug-in contacts the Play Games service and can fail.
		/// </summary>
		public void Authenticate (Action<bool> callback)
		{
			signedIn = true;
			Console.WriteLine ("Play Games: player signed in");
			callback (true);
		}

		public void ReportProgress (string achievementId, double progress, Action<bool> callback)
		{
			achievements[achievementId] = progress;
			Console.WriteLine ("Play Games: achievement " + achievementId + " at " + progress);
			callback (true);
		}

		public void ReportScore (long score, string board, Action<bool> callback)
		{
			scores[board] = Math.Max (score, scores.GetValueOrDefault (board, long.MinValue));
			Console.WriteLine ("Play Games: score " + score + " to " + board);
			callback (true);
		}

		public void ShowAchievementsUI () { Console.WriteLine ("Play Games achievements UI: " + string.Join (", ", achievements.Select (a => a.Key + " " + a.Value))); }

		public void ShowLeaderboardUI () { Console.WriteLine ("Play Games leaderboard UI: " + string.Join (", ", scores.Select (s => s.Key + " " + s.Value))); }
	}
}
