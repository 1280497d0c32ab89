// Stand-in for Unity's engine (UnityEngine.Social): a Game Center sign-in that keeps the scores it is sent and prints the board.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class User : ILocalUser
		{
			public bool authenticated { get; set; }
			/// <summary>
			/// Sign-in always succeeds here; a real platform sign-in can fail and pass false to the
			/// callback.
			/// </summary>
			public void Authenticate(Action<bool> callback) { authenticated = true; Host.Log("Game Center: signed in as Player"); callback?.Invoke(true); }
		}
		public static ILocalUser localUser { get; private set; } = new User();
		public static readonly List<(string board, long score)> scores = new();
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (localUser.authenticated) scores.Add((board, score));
			callback?.Invoke(localUser.authenticated);
		}
		public static void ShowLeaderboardUI()
		{
			Host.Log(scores.Count == 0 ? "Leaderboard: no scores yet" : string.Join("\n", scores.GroupBy(s => s.board).Select(g => "Leaderboard " + g.Key + ": 1. Player " + g.Max(s => s.score))));
		}
		internal static void Reset() { localUser = new User(); scores.Clear(); }
	}
}
