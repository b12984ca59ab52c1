// Stand-in for the maker's XQPlugins.AndroidHandle (the Android Java bridge is not available here):
// it logs and remembers each call; "Pay_..." never pays (no callback), "GameQuit" quits.
using System.Collections.Generic;
using UnityEngine;

namespace XQPlugins
{
	public static class AndroidHandle
	{
		/// <summary>Every call made, as "method" or "method:arg,arg".</summary>
		public static readonly List<string> Calls = new List<string>();

		public static void Call(string method, params object[] args)
		{
			string call = args.Length == 0 ? method : method + ":" + string.Join(",", args);
			Calls.Add(call);
			Debug.Log("AndroidHandle.Call " + call);
			if (method == "GameQuit")
				Application.Quit();
		}
	}

	/// <summary>What each PayManager.PayType costs, for the analytics; store prices are not known here.</summary>
	public static class GoldPrice
	{
		public static readonly double[] m_GoldPrice = new double[(int)PayManager.PayType.PayNUM];
	}

	public static class XQPluginsConfig
	{
		public enum ConfigLanguage
		{
			CN,
			EN
		}

		public static ConfigLanguage nLanguage = ConfigLanguage.EN;
	}
}
