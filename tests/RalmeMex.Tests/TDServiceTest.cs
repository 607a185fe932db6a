/*
 * Checks the setting store, the command-line reader and the language file. Settings are saved to
 * and loaded from a temporary file, and the getters clamp to a range or return the given default.
 * The language test points the config folder at a temporary path, writes the XML, edits one German
 * entry and loads it back.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Linq;
using TDDrawUser;
using Xunit;

namespace RalmeMex.Tests
{
	// <summary>設定、コマンドラインと言語ファイルを確かめます</summary>
	public class TDServiceTest
	{
		// <summary>保存した設定は読み戻すと範囲の中に収まり、無い値は既定の値です</summary>
		[Fact]
		public void SettingStoredAndReadWithinRange()
		{
			string FilePath = Path.Combine(Path.GetTempPath(), "RalmeMexTest_Setting.txt");
			TDSetting Setting = TDSetting.GetModuleAlways("SettingTest");
			// 50000 lies above the range read later, and the path holds '=' and a newline so the
			// file format must carry them.
			Setting.SetInt32("Width", 50000);
			Setting.SetString("Path", "a=b\nc");
			TDSetting.Save(FilePath);
			// Overwriting before Load makes the assertions prove the values come from the file.
			Setting.SetInt32("Width", 1);
			Setting.SetString("Path", null);
			TDSetting.Load(FilePath);
			// The stored 50000 is clamped to the maximum 16000.
			Assert.Equal(16000, Setting.GetInt32("Width", 1, 16000, 7));
			Assert.Equal("a=b\nc", Setting.GetString("Path", null));
			Assert.Equal(0.3, Setting.GetDouble("Missing", 0, 1, 0.3));
		}

		// <summary>コマンドラインのファイルと指定を読みます</summary>
		[Fact]
		public void CommandLineFileAndOptions()
		{
			// With start index 1, the executable name is not taken as the file; "de" is taken as
			// the value of -MultiLanguage, so "text.tdft" becomes the file.
			TDCommandLine Command = new TDCommandLine(new string[] { "RalmeMex.exe", "-MultiLanguage", "de", "text.tdft", "-Help" }, 1);
			Assert.Equal("text.tdft", Command.FilePath);
			Assert.Equal("de", Command.GetValueString("MultiLanguage", null));
			Assert.True(Command.ContainsValue("Help"));
			// -Help is the last argument and has no value, so the default "x" comes back although
			// ContainsValue is true.
			Assert.Equal("x", Command.GetValueString("Help", "x"));
			Assert.False(Command.ContainsValue("Other"));
		}

		// <summary>書き出した言語ファイルから言語の文字列を読み込み、無い言語は既定の言語です</summary>
		[Fact]
		public void LanguageFileWrittenAndLoaded()
		{
			string Folder = Path.Combine(Path.GetTempPath(), "RalmeMexTest_Config");
			// The language file path must land under this folder, which is asserted below.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
			try
			{
				TDMultiLanguage.SaveBeginXml("de,en", "en");
				TDMultiLanguage.SaveModule(typeof(RalmeMexLanguage));
				TDMultiLanguage.SaveEndXml();
				Assert.StartsWith(Folder, TDMultiLanguage.FilePath);
				XElement Root = XElement.Load(TDMultiLanguage.FilePath);
				// The first Text element of the German table is replaced; the test expects it to
				// be the window title.
				XElement Title = Root.Descendants("Table").First(Table => (string)Table.Attribute("Language") == "de").Elements("Text").First();
				Title.Value = "Aus der Datei";
				Root.Save(TDMultiLanguage.FilePath);

				Assert.True(TDMultiLanguage.LoadBeginXml());
				TDMultiLanguage.LoadModule(typeof(RalmeMexLanguage), "de");
				Assert.Equal("Aus der Datei", RalmeMexLanguage.TextWriterWindowText[RalmeMexLanguage.TextWriterWindowTitel]);
				// "fr" is not in the file, so loading falls back to the default "en".
				TDMultiLanguage.LoadModule(typeof(RalmeMexLanguage), "fr");
				Assert.Equal("en", RalmeMexLanguage.TwoLetterISOLanguageName);
				TDMultiLanguage.LoadEndXml();
			}
			finally
			{
				// Resetting keeps later tests on the normal config folder and English.
				Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
				RalmeMexLanguage.TwoLetterISOLanguageName = "en";
			}
		}
	}
}
