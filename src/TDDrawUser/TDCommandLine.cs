/*
 * Splits program arguments into one file path and named options. An argument beginning with "-"
 * names an option, and its value is the next argument unless that one also begins with "-". Any
 * other argument becomes the file path, and a later one replaces an earlier one. Option names are
 * looked up without regard to case.
 */
using System;
using System.Collections.Generic;

namespace TDDrawUser
{
	// <summary>コマンドラインのファイルと -名前 値 の指定です</summary>
	public class TDCommandLine
	{
		// <summary>名前ごとの値です、値の無い指定は空文字列です</summary>
		private Dictionary<string, string> MyValueList = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		// <summary>指定されたファイルのパスです</summary>
		public string FilePath;

		// <summary>プログラムのコマンドラインから作成します</summary>
		public TDCommandLine() : this(Environment.GetCommandLineArgs(), 1)
		{
		}

		// <summary>Start 番目からの引数から作成します</summary>
		public TDCommandLine(string[] Args, int Start)
		{
			for (int Loop = Start; Loop < Args.Length; Loop++)
			{
				if (Args[Loop].StartsWith("-") == false)
				{
					FilePath = Args[Loop];
					continue;
				}
				string Name = Args[Loop].Substring(1);
				string Value = String.Empty;
				// For example, "-lang ja a.txt" gives lang = "ja" and FilePath "a.txt", while
				// "-save -help" stores both names with empty values.
				if (Loop + 1 < Args.Length && Args[Loop + 1].StartsWith("-") == false)
					Value = Args[++Loop];
				MyValueList[Name] = Value;
			}
		}

		// <summary>名前の値を返します、無ければ既定の値です</summary>
		public string GetValueString(string Name, string Default)
		{
			string Value;
			// An empty value counts as missing and gives Default, so flag options without a value
			// have to be tested with ContainsValue.
			return MyValueList.TryGetValue(Name, out Value) && Value.Length != 0 ? Value : Default;
		}

		// <summary>名前が指定されているかを返します</summary>
		public bool ContainsValue(string Name)
		{
			return MyValueList.ContainsKey(Name);
		}
	}
}
