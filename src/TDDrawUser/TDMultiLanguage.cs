/*
 * Writes the string tables of the language classes into Language.xml and reads them back in a
 * chosen language, using reflection. A class takes part through a public static
 * TwoLetterISOLanguageName property and its public static string[] properties. Saving runs
 * SaveBeginXml, then SaveModule for each class, then SaveEndXml. Loading runs LoadBeginXml, which
 * returns false when there is no file, then LoadModule, then LoadEndXml. MyRoot carries the XML
 * between these calls.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace TDDrawUser
{
	// <summary>言語クラスの文字列の表を 1 つの XML ファイルに書き出し、選んだ言語で読み込みます</summary>
	public static class TDMultiLanguage
	{
		// <summary>書き出しと読み込みの途中の XML です</summary>
		private static XElement MyRoot;

		// <summary>言語ファイルのパスを取得します</summary>
		public static string FilePath
		{
			get { return Path.Combine(TDGlobalSetting.FolderPath, "Language.xml"); }
		}

		// <summary>言語クラスの言語を設定します</summary>
		private static void SetLanguage(Type Module, string Language)
		{
			// In the language classes here, setting this property also clears their cached table,
			// so the next read builds the table for the new language.
			Module.GetProperty("TwoLetterISOLanguageName", BindingFlags.Public | BindingFlags.Static).SetValue(null, Language, null);
		}

		// <summary>言語クラスの文字列の表を返します</summary>
		private static PropertyInfo[] GetTableList(Type Module)
		{
			return Module.GetProperties(BindingFlags.Public | BindingFlags.Static).Where(Item => Item.PropertyType == typeof(string[])).ToArray();
		}

		// <summary>書き出す言語と既定の言語を指定して書き出しを始めます</summary>
		public static void SaveBeginXml(string LanguageList, string DefaultLanguage)
		{
			MyRoot = new XElement("MultiLanguage", new XAttribute("Languages", LanguageList), new XAttribute("Default", DefaultLanguage));
		}

		// <summary>言語クラスの全ての言語の文字列を書き出します</summary>
		public static void SaveModule(Type Module)
		{
			XElement ModuleElement = new XElement("Module", new XAttribute("Name", Module.FullName));
			// Comma-separated with no trimming, so "de,en" gives two languages but "de, en" gives
			// " en". Each module is left set to the last language in the list.
			foreach (string Language in MyRoot.Attribute("Languages").Value.Split(','))
			{
				SetLanguage(Module, Language);
				foreach (PropertyInfo Table in GetTableList(Module))
				{
					string[] TextArray = (string[])Table.GetValue(null, null);
					XElement TableElement = new XElement("Table", new XAttribute("Name", Table.Name), new XAttribute("Language", Language));
					for (int Index = 0; Index < TextArray.Length; Index++)
					{
						// Null entries are left out. On load, those indices keep the text from the
						// built-in table.
						if (TextArray[Index] != null)
							TableElement.Add(new XElement("Text", new XAttribute("Index", Index), TextArray[Index]));
					}
					ModuleElement.Add(TableElement);
				}
			}
			MyRoot.Add(ModuleElement);
		}

		// <summary>書き出しを終えてファイルに保存します</summary>
		public static void SaveEndXml()
		{
			// No error if the folder already exists.
			Directory.CreateDirectory(TDGlobalSetting.FolderPath);
			MyRoot.Save(FilePath);
			MyRoot = null;
		}

		// <summary>言語ファイルがあれば読み込みを始めます</summary>
		public static bool LoadBeginXml()
		{
			if (File.Exists(FilePath) == false)
				return false;
			MyRoot = XElement.Load(FilePath);
			return true;
		}

		// <summary>言語クラスの文字列を言語ファイルから読み込みます、無い言語は既定の言語です</summary>
		public static void LoadModule(Type Module, string Language)
		{
			// Matched by full type name. A class not found in the file keeps its built-in strings
			// in the requested language.
			XElement ModuleElement = MyRoot.Elements("Module").FirstOrDefault(Item => (string)Item.Attribute("Name") == Module.FullName);
			if (ModuleElement == null)
			{
				SetLanguage(Module, Language);
				return;
			}
			// If no table of this class is in the requested language, the file's Default is used.
			// For example, "fr" with Languages "de,en" and Default "en" loads English.
			if (ModuleElement.Elements("Table").Any(Item => (string)Item.Attribute("Language") == Language) == false)
				Language = (string)MyRoot.Attribute("Default");

			// Setting the language first drops the cached table, so GetValue below builds a fresh
			// one that is then overwritten.
			SetLanguage(Module, Language);
			foreach (PropertyInfo Table in GetTableList(Module))
			{
				string[] TextArray = (string[])Table.GetValue(null, null);
				XElement TableElement = ModuleElement.Elements("Table").FirstOrDefault(Item => (string)Item.Attribute("Name") == Table.Name && (string)Item.Attribute("Language") == Language);
				if (TableElement == null)
					continue;
				foreach (XElement Text in TableElement.Elements("Text"))
				{
					// The explicit int cast throws if Index is missing or not a number. An Index
					// at or beyond the table length is skipped.
					int Index = (int)Text.Attribute("Index");
					if (Index < TextArray.Length)
						TextArray[Index] = Text.Value;
				}
			}
		}

		// <summary>読み込みを終えます</summary>
		public static void LoadEndXml()
		{
			MyRoot = null;
		}
	}
}
