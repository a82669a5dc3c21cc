// Stand-in for UnityEngine.PlayerPrefs: typed key/values kept in a text file in Application.persistentDataPath, written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";

		static Dictionary<string, object> s_Values;
		static string s_LoadedFrom;

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string kind = kv.Value is int ? "i" : (kv.Value is float ? "f" : "s");
				string text = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture)
					: Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			File.WriteAllText(Path.Combine(s_LoadedFrom, FileName), sb.ToString());
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			// Every Set rewrites the whole file here. Unity keeps changes in memory and writes
			// them to disk only on Save or when the application quits.
			Save();
		}

		// Loaded lazily, and again whenever persistentDataPath points at another folder.
		static Dictionary<string, object> Values
		{
			get
			{
				string dir = Application.persistentDataPath;
				if (s_Values != null && s_LoadedFrom == dir) return s_Values;
				s_Values = new Dictionary<string, object>();
				s_LoadedFrom = dir;
				string file = Path.Combine(dir, FileName);
				if (!File.Exists(file)) return s_Values;
				foreach (string line in File.ReadAllLines(file))
				{
					string[] parts = line.Split('\t');
					if (parts.Length != 3) continue;
					string key = Unescape(parts[1]), text = Unescape(parts[2]);
					if (parts[0] == "i") s_Values[key] = int.Parse(text, CultureInfo.InvariantCulture);
					else if (parts[0] == "f") s_Values[key] = float.Parse(text, CultureInfo.InvariantCulture);
					else s_Values[key] = text;
				}
				return s_Values;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}

		/// <summary>Forgets the values in memory; the file stays and is read again on next use.</summary>
		internal static void ResetStandIn()
		{
			s_Values = null;
			s_LoadedFrom = null;
		}
	}
}
