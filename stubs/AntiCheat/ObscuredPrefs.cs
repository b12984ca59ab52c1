// Stand-in for the Anti-Cheat Toolkit's CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs (the asset is not available here):
// values kept obscured in UnityEngine.PlayerPrefs together with the device id that saved them.
// Format: PlayerPrefs key = "OP" + 16 hex digits of SHA-256(CryptoKey + name);
// value = Base64(UTF-8("type|value|deviceId") xor CryptoKey), type 'I' (int) or 'B' (bool, "1"/"0").
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		public enum DeviceLockLevel
		{
			None,
			Soft,
			Strict
		}

		public const string CryptoKey = "obscured-prefs";

		public static DeviceLockLevel lockToDevice = DeviceLockLevel.None;

		private static Action _onForeign;
		private static bool _foreignReported;

		/// <summary>Called once (per assignment) when a value saved on another device is read.</summary>
		public static Action onPossibleForeignSavesDetected
		{
			get { return _onForeign; }
			set { _onForeign = value; _foreignReported = false; }
		}

		/// <summary>The device id is read on demand from SystemInfo, so there is nothing to prepare.</summary>
		public static void ForceLockToDeviceInit()
		{
		}

		public static void SetInt(string key, int value)
		{
			Write(key, 'I', value.ToString());
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			string s = Read(key, 'I');
			return s != null && int.TryParse(s, out v) ? v : defaultValue;
		}

		public static void SetBool(string key, bool value)
		{
			Write(key, 'B', value ? "1" : "0");
		}

		public static bool GetBool(string key, bool defaultValue = false)
		{
			string s = Read(key, 'B');
			return s == null ? defaultValue : s == "1";
		}

		public static bool HasKey(string key)
		{
			return PlayerPrefs.HasKey(HashKey(key));
		}

		public static void DeleteKey(string key)
		{
			PlayerPrefs.DeleteKey(HashKey(key));
		}

		public static void Save()
		{
			PlayerPrefs.Save();
		}

		public static string HashKey(string key)
		{
			byte[] h = SHA256.HashData(Encoding.UTF8.GetBytes(CryptoKey + key));
			return "OP" + Convert.ToHexString(h, 0, 8);
		}

		public static string Encode(char type, string value, string deviceId)
		{
			return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(type + "|" + value + "|" + deviceId)));
		}

		/// <summary>Splits a stored string into {type, value, deviceId}; null when it is not in the format.</summary>
		public static string[] Decode(string stored)
		{
			try
			{
				string[] parts = Encoding.UTF8.GetString(Xor(Convert.FromBase64String(stored))).Split('|', 3);
				return parts.Length == 3 && parts[0].Length == 1 ? parts : null;
			}
			catch (FormatException)
			{
				return null;
			}
		}

		private static void Write(string key, char type, string value)
		{
			PlayerPrefs.SetString(HashKey(key), Encode(type, value, SystemInfo.deviceUniqueIdentifier));
		}

		// The stored value as text, or null for a missing, malformed, mistyped or (Strict) foreign value.
		private static string Read(string key, char type)
		{
			string hashed = HashKey(key);
			if (!PlayerPrefs.HasKey(hashed))
				return null;
			string[] parts = Decode(PlayerPrefs.GetString(hashed, string.Empty));
			if (parts == null || parts[0][0] != type)
				return null;
			if (lockToDevice != DeviceLockLevel.None && parts[2] != SystemInfo.deviceUniqueIdentifier)
			{
				Debug.Log("ObscuredPrefs: possible foreign save for key " + key);
				if (_onForeign != null && !_foreignReported)
				{
					_foreignReported = true;
					_onForeign();
				}
				if (lockToDevice == DeviceLockLevel.Strict)
					return null;
			}
			return parts[1];
		}

		private static byte[] Xor(byte[] data)
		{
			byte[] k = Encoding.UTF8.GetBytes(CryptoKey);
			for (int i = 0; i < data.Length; i++)
				data[i] ^= k[i % k.Length];
			return data;
		}
	}
}
