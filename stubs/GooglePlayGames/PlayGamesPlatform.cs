// Stand-in for Google Play Games' platform (GooglePlayGames.PlayGamesPlatform): the local platform under that name
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		internal static PlayGamesPlatform instance;
		public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();
		public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }
		public void ShowLeaderboardUI(string board) => Debug.Log($"Play Games: leaderboard {board}: " + (board != null && boards.TryGetValue(board, out long best) ? "best score " + best : "no scores"));
	}
}
