// Stand-in for Unity's Social API (Game Center): a local player signs in with the name from the
// environment; reported scores are kept, best per leaderboard, for this process.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Social
	{
		public static readonly LocalUser localUser = new LocalUser();
		static readonly Dictionary<string, long> best = new Dictionary<string, long>();

		public static object Active { get { return localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			long old;
			if (!best.TryGetValue(board, out old) || score > old) best[board] = score;
			callback(true);
		}

		public static void ShowLeaderboardUI()
		{
			foreach (var entry in best)
				Debug.Log(string.Format("Leaderboard {0}: {1} {2}", entry.Key, localUser.userName, entry.Value));
		}
	}

	public sealed class LocalUser
	{
		public bool authenticated { get; internal set; }

		public string userName
		{
			get { return Environment.GetEnvironmentVariable("PLAYER_NAME") ?? Environment.UserName; }
		}

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}
	}
}
