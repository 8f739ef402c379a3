// Stand-in of the Unity engine's Social API: a local leaderboard service that signs the local user in at once.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate (Action<bool> callback);
	}

	public interface IScore {
		string userID { get; }
		string leaderboardID { get; }
		long value { get; }
		string formattedValue { get; }
		DateTime date { get; }
	}
}

namespace UnityEngine {
	public static class Social {
		class LocalUser : ILocalUser {
			public bool authenticated { get; private set; }
			public void Authenticate (Action<bool> callback) { authenticated = true; callback (true); }
		}

		class Score : IScore {
			public string userID { get; set; }
			public string leaderboardID { get; set; }
			public long value { get; set; }
			public string formattedValue { get { return value.ToString (); } }
			public DateTime date { get; set; }
		}

		static Dictionary<string, List<IScore>> _boards;

		static Social () { reset (); }

		internal static void reset () {
			localUser = new LocalUser ();
			_boards = new Dictionary<string, List<IScore>> ();
		}

		public static ILocalUser localUser { get; private set; }

		public static void ReportScore (long score, string board, Action<bool> callback) {
			if (!_boards.ContainsKey (board)) _boards[board] = new List<IScore> ();
			_boards[board].Add (new Score { userID = "local", leaderboardID = board, value = score, date = DateTime.Now });
			callback (true);
		}

		public static void LoadScores (string board, Action<IScore[]> callback) {
			callback (_boards.ContainsKey (board) ? _boards[board].ToArray () : new IScore[0]);
		}

		// The platform's leaderboard screen: it prints that it would be shown.
		public static void ShowLeaderboardUI () {
			Console.WriteLine ("Social ShowLeaderboardUI");
		}
	}
}
