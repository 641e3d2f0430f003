// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): a local platform that keeps reports in memory
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();
		public static ILocalUser localUser => Active.localUser;
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
		/// <summary>
		/// Unity's Social has no Reset; here it swaps in a fresh signed-out Local platform and
		/// clears PlayGamesPlatform.instance.
		/// </summary>
		public static void Reset() { Active = new Local(); GooglePlayGames.PlayGamesPlatform.instance = null; }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser { bool authenticated { get; } void Authenticate(Action<bool> callback); }

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
	}

	// The device's own platform; the user is also the platform. Reports count only while signed in.
	public class Local : ISocialPlatform, ILocalUser
	{
		protected readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		protected readonly Dictionary<string, long> boards = new Dictionary<string, long>();
		public ILocalUser localUser => this;
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Debug.Log("Social: user signed in");
			callback?.Invoke(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (authenticated) achievements[achievementID] = Math.Max(progress, achievements.GetValueOrDefault(achievementID));
			Debug.Log($"Social: achievement {achievementID} progress {progress}{(authenticated ? "" : " refused (signed out)")}");
			callback?.Invoke(authenticated);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (authenticated) boards[board] = boards.TryGetValue(board, out long best) ? Math.Max(best, score) : score;
			Debug.Log($"Social: score {score} to board {board}{(authenticated ? "" : " refused (signed out)")}");
			callback?.Invoke(authenticated);
		}

		public void ShowAchievementsUI() => Debug.Log("Social: achievements: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements.Select(a => $"{a.Key} {a.Value}"))));
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	/// <summary>
	/// Unity's GameCenterPlatform talks to Game Center; here it is only the in-memory Local
	/// platform.
	/// </summary>
	public class GameCenterPlatform : Local { }
}
