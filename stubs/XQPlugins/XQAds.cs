// Stand-in for the maker's ad plug-ins XQPlugins.XQADSave, XQVedio and XQInsert (no ad network here):
// no ad is ever available or shown, so no reward callback ever comes; only the "ads removed" flag is kept.
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace XQPlugins
{
	public class XQADSave
	{
		public static readonly XQADSave instance = new XQADSave();

		private const string Key = "XQADSave.enableAD";

		/// <summary>True while ads are shown (not removed); kept in ObscuredPrefs.</summary>
		public bool enableAD
		{
			get { return ObscuredPrefs.GetBool(Key, true); }
			set
			{
				ObscuredPrefs.SetBool(Key, value);
				ObscuredPrefs.Save();
			}
		}
	}

	public class XQVedio
	{
		public static readonly XQVedio instance = new XQVedio();

		public bool haveADOfRelive()
		{
			return false;
		}

		public void playADOfRelive()
		{
			Debug.Log("XQVedio.playADOfRelive: no video ad available");
		}

		public void playADOfUnLock(int index)
		{
			Debug.Log("XQVedio.playADOfUnLock " + index + ": no video ad available");
		}
	}

	public class XQInsert
	{
		public static readonly XQInsert instance = new XQInsert();

		public void showAD()
		{
			Debug.Log("XQInsert.showAD: no interstitial ad available");
		}
	}
}
