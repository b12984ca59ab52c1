// Stand-in for the maker's analytics, sharing and rating plug-ins (XQPlugins.XQUmengStatistics, XQUMengSocial,
// XQPopUpRate, XQMoreGame and the global XQWarnning; Umeng and the stores are not available here): they log.
using System.Collections.Generic;
using UnityEngine;

namespace XQPlugins
{
	public class XQUmengStatistics
	{
		public static readonly XQUmengStatistics instance = new XQUmengStatistics();

		/// <summary>Every analytics event, e.g. "StartLevel Normal SmallCar 3".</summary>
		public readonly List<string> Events = new List<string>();

		private void Log(string e)
		{
			Events.Add(e);
			Debug.Log("Analytics: " + e);
		}

		public void GameAnalytics_StartLevel(GameMode mode, CarMode car, int level)
		{
			Log("StartLevel " + mode + " " + car + " " + level);
		}

		public void GameAnalytics_FinishLevel(GameMode mode, CarMode car, int level)
		{
			Log("FinishLevel " + mode + " " + car + " " + level);
		}

		public void GameAnalytics_FailLevel(GameMode mode, CarMode car, int level)
		{
			Log("FailLevel " + mode + " " + car + " " + level);
		}

		public void GameAnalytics_Pay(double cash, int source)
		{
			Log("Pay " + cash + " " + source);
		}

		public void GameAnalytics_Buy(string item, int amount, int price)
		{
			Log("Buy " + item + " " + amount + " " + price);
		}
	}

	public class XQUMengSocial
	{
		public static readonly XQUMengSocial instance = new XQUMengSocial();

		public void openShare(string text)
		{
			Debug.Log("XQUMengSocial.openShare " + text + ": sharing is not available");
		}
	}

	public class XQPopUpRate
	{
		public static readonly XQPopUpRate instance = new XQPopUpRate();

		public void openRateLink()
		{
			Debug.Log("XQPopUpRate.openRateLink: no store page here");
		}

		public void openMoreGame(string url)
		{
			Debug.Log("XQPopUpRate.openMoreGame " + url);
			if (!string.IsNullOrEmpty(url))
				Application.OpenURL(url);
		}
	}

	public class XQMoreGame
	{
		public static readonly XQMoreGame instance = new XQMoreGame();

		/// <summary>The more-games page; empty unless something sets it.</summary>
		public string url = string.Empty;
	}
}

public class XQWarnning
{
	public static readonly XQWarnning instance = new XQWarnning();

	public void Warn(string text)
	{
		Debug.Log("XQWarnning: " + text);
	}
}
