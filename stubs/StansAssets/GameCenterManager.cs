// Stand-in for Stan's Assets' GameCenterManager and SA.Common.Models.Result (iOS Game Center is not available here):
// nothing is sent; it logs and remembers what was reported so tests can read it.
using System;
using System.Collections.Generic;
using SA.Common.Models;
using UnityEngine;

namespace SA.Common.Models
{
	public class Result
	{
		public readonly bool IsSucceeded;

		public Result(bool succeeded)
		{
			IsSucceeded = succeeded;
		}

		public bool IsFailed
		{
			get { return !IsSucceeded; }
		}
	}
}

public static class GameCenterManager
{
	/// <summary>Last score reported per leaderboard id.</summary>
	public static readonly Dictionary<string, long> ReportedScores = new Dictionary<string, long>();

	/// <summary>Last percent submitted per achievement id.</summary>
	public static readonly Dictionary<string, float> SubmittedAchievements = new Dictionary<string, float>();

	public static int InitCount;
	public static int LeaderboardsShown;
	public static int AchievementsShown;

	/// <summary>Raised by Init; the player is never signed in here, so the result is failed.</summary>
	public static event Action<Result> OnAuthFinished;

	public static void Init()
	{
		InitCount++;
		Debug.Log("GameCenterManager.Init: Game Center is not available");
		if (OnAuthFinished != null)
			OnAuthFinished(new Result(false));
	}

	public static void ReportScore(long score, string leaderboardId, long context)
	{
		Debug.Log("GameCenterManager.ReportScore " + leaderboardId + " = " + score);
		ReportedScores[leaderboardId] = score;
	}

	public static void SubmitAchievement(float percent, string achievementId, bool isCompleteNotification)
	{
		Debug.Log("GameCenterManager.SubmitAchievement " + achievementId + " = " + percent + "%");
		SubmittedAchievements[achievementId] = percent;
	}

	public static void ResetAchievements()
	{
		Debug.Log("GameCenterManager.ResetAchievements");
		SubmittedAchievements.Clear();
	}

	public static void ShowLeaderboards()
	{
		LeaderboardsShown++;
		Debug.Log("GameCenterManager.ShowLeaderboards");
	}

	public static void ShowAchievements()
	{
		AchievementsShown++;
		Debug.Log("GameCenterManager.ShowAchievements");
	}
}
