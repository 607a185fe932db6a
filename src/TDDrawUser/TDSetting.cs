/*
 * Keeps one shared, sorted list of named modules, each holding sorted name-to-string values, and
 * stores them all in one text file. GetModuleAlways returns the same instance for a name every
 * time, so code that holds a module sees values that Load puts in later. Load merges a file's
 * "[module]" and "name=value" lines into the list without clearing what is already there, and Save
 * writes every module back in sorted order. The typed getters parse the stored strings, using
 * invariant culture for numbers and clamping them to a range, and fall back to the caller's
 * default; the setters format values so those getters can read them back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace TDDrawUser
{
	// <summary>モジュールごとの設定です、TDGlobalSetting が 1 つのファイルに読み書きします</summary>
	public class TDSetting
	{
		// <summary>モジュールの一覧です</summary>
		private static SortedDictionary<string, TDSetting> MyModuleList = new SortedDictionary<string, TDSetting>();

		// <summary>名前ごとの値です</summary>
		private SortedDictionary<string, string> MyValueList = new SortedDictionary<string, string>();

		// <summary>モジュールの設定を返します、無ければ作成します</summary>
		public static TDSetting GetModuleAlways(string Name)
		{
			TDSetting Setting;
			// A missing name gets a new empty module that is added at once, so a later Save writes
			// it even if it never gets values.
			if (MyModuleList.TryGetValue(Name, out Setting) == false)
			{
				Setting = new TDSetting();
				MyModuleList.Add(Name, Setting);
			}
			return Setting;
		}

		// <summary>全てのモジュールの設定をファイルから読み込みます</summary>
		internal static void Load(string FilePath)
		{
			// With no file, every module keeps its current values and the callers' defaults apply.
			if (File.Exists(FilePath) == false)
				return;

			// Stays null until the first "[...]" line, so value lines above any header are
			// skipped.
			TDSetting Setting = null;
			foreach (string Line in File.ReadAllLines(FilePath))
			{
				// A value line needs '=' at index 1 or later, so lines with no name are ignored.
				// The split is at the first '=', so "Name=a%3Db" stores "a=b" under Name. A
				// repeated name keeps the last value.
				if (Line.StartsWith("[") && Line.EndsWith("]"))
					Setting = GetModuleAlways(Line.Substring(1, Line.Length - 2));
				else if (Setting != null && Line.IndexOf('=') > 0)
					Setting.MyValueList[Line.Substring(0, Line.IndexOf('='))] = Uri.UnescapeDataString(Line.Substring(Line.IndexOf('=') + 1));
			}
		}

		// <summary>全てのモジュールの設定をファイルに書き込みます</summary>
		internal static void Save(string FilePath)
		{
			List<string> LineList = new List<string>();
			foreach (KeyValuePair<string, TDSetting> Module in MyModuleList)
			{
				LineList.Add(String.Concat("[", Module.Key, "]"));
				// Values are escaped, so a value that contains a newline or '=' still fits on one
				// line; names are written as they are.
				foreach (KeyValuePair<string, string> Value in Module.Value.MyValueList)
					LineList.Add(String.Concat(Value.Key, "=", Uri.EscapeDataString(Value.Value)));
			}
			// Creates the target folder first, because WriteAllLines does not create folders.
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllLines(FilePath, LineList);
		}

		// <summary>保存された値を数値として返します、無ければ null です</summary>
		private double? GetNumber(string Name)
		{
			string Value;
			double Number;
			// Invariant culture means "1.5" written by SetDouble parses the same under any locale;
			// NumberStyles.Float also accepts exponents such as "1E-05".
			if (MyValueList.TryGetValue(Name, out Value) && Double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out Number))
				return Number;
			return null;
		}

		// <summary>保存された数値を範囲内にして返します、無ければ既定の値です</summary>
		private double GetRange(string Name, double Min, double Max, double Default)
		{
			double? Number = GetNumber(Name);
			if (Number == null)
				return Default;
			// Clamps instead of rejecting: with Min 0 and Max 100, a stored "250" returns 100 and
			// "-3" returns 0.
			return Math.Min(Math.Max(Number.Value, Min), Max);
		}

		// <summary>文字列を返します</summary>
		public string GetString(string Name, string Default)
		{
			string Value;
			return MyValueList.TryGetValue(Name, out Value) ? Value : Default;
		}

		// <summary>真偽値を返します</summary>
		public bool GetBoolean(string Name, bool Default)
		{
			bool Value;
			// A missing value gives null, which TryParse rejects, so Default is returned; "True"
			// and "False" as written by SetBoolean parse in any letter case.
			return Boolean.TryParse(GetString(Name, null), out Value) ? Value : Default;
		}

		// <summary>1 文字を返します</summary>
		public char GetChar(string Name, char Default)
		{
			string Value = GetString(Name, null);
			return Value != null && Value.Length == 1 ? Value[0] : Default;
		}

		// <summary>範囲内の整数を返します</summary>
		public int GetInt32(string Name, int Min, int Max, int Default)
		{
			// The clamped double is truncated toward zero, so a stored "2.9" returns 2.
			return (int)GetRange(Name, Min, Max, Default);
		}

		// <summary>範囲内のバイトを返します</summary>
		public byte GetByte(string Name, byte Min, byte Max, byte Default)
		{
			return (byte)GetRange(Name, Min, Max, Default);
		}

		// <summary>範囲内の小数を返します</summary>
		public double GetDouble(string Name, double Min, double Max, double Default)
		{
			return GetRange(Name, Min, Max, Default);
		}

		// <summary>文字列を設定します、null は値を消します</summary>
		public void SetString(string Name, string Value)
		{
			// Removing the name rather than storing null keeps it out of the next Save.
			if (Value == null)
				MyValueList.Remove(Name);
			else
				MyValueList[Name] = Value;
		}

		// <summary>真偽値を設定します</summary>
		public void SetBoolean(string Name, bool Value)
		{
			SetString(Name, Value.ToString());
		}

		// <summary>1 文字を設定します</summary>
		public void SetChar(string Name, char Value)
		{
			SetString(Name, Value.ToString());
		}

		// <summary>整数を設定します</summary>
		public void SetInt32(string Name, int Value)
		{
			SetString(Name, Value.ToString(CultureInfo.InvariantCulture));
		}

		// <summary>バイトを設定します</summary>
		public void SetByte(string Name, byte Value)
		{
			SetString(Name, Value.ToString(CultureInfo.InvariantCulture));
		}

		// <summary>小数を設定します</summary>
		public void SetDouble(string Name, double Value)
		{
			// "R" writes enough digits for the parsed double to equal the saved one.
			SetString(Name, Value.ToString("R", CultureInfo.InvariantCulture));
		}
	}
}
