/*
 * Supplies the window and dialog strings in German or English as one cached array, indexed by the
 * integer constants below. Reading DrawControlText builds the array on first use. "de" gives
 * German, and any other language name gives English. Setting TwoLetterISOLanguageName drops the
 * cached array, so the next read rebuilds it. Reads return the cached instance itself, so text
 * written into it is seen by every later reader until the language is set again.
 */
using System;
using System.Globalization;

namespace TDDrawUser
{
	// <summary>TDDrawUser のウィンドウとダイアログの文字列です</summary>
	public class TDDrawControlLanguage
	{
		/// <summary>
		/// Each constant is an index into DrawControlText. The values run 0 to 22 and must follow
		/// the order of the strings, since each table holds exactly 23 entries.
		/// </summary>
		public const int WindowClose = 0;
		public const int WindowMinimize = 1;
		public const int WindowHelp = 2;
		public const int WindowInfo = 3;
		public const int MessageError = 4;
		public const int MessageInformation = 5;
		public const int ButtonOK = 6;
		public const int ButtonCancel = 7;
		public const int InfoProgram = 8;
		public const int InfoID = 9;
		public const int InfoFileExtension = 10;
		public const int HelpCommandLine = 11;
		public const int HelpStartFile = 12;
		public const int HelpOptionLanguage = 13;
		public const int HelpOptionSave = 14;
		public const int HelpOptionHelp = 15;
		public const int HelpTopicMissing = 16;
		public const int FontTitle = 17;
		public const int FontSize = 18;
		public const int FontBold = 19;
		public const int FontItalic = 20;
		public const int FontOffered = 21;
		public const int HelpFileMissing = 22;

		// <summary>言語です、"de" だけがドイツ語、他は英語です</summary>
		static string MyTwoLetterISOLanguageName = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

		// <summary>言語ごとに作った表です</summary>
		static string[] MyDrawControlText;

		// <summary>言語を取得、設定します、設定すると表を作り直します</summary>
		public static string TwoLetterISOLanguageName
		{
			get { return MyTwoLetterISOLanguageName; }
			set
			{
				MyTwoLetterISOLanguageName = value;
				// Only the cache is cleared here, and the table is built on the next read. Any
				// strings that were written into the old array are lost.
				MyDrawControlText = null;
			}
		}

		// <summary>文字列の表を取得します</summary>
		public static string[] DrawControlText
		{
			get
			{
				// Both tables are built in the same order. For example, after setting "de",
				// reading [WindowHelp] (index 2) gives "Hilfe". A second read returns the same
				// array, not a new one.
				if (MyDrawControlText == null)
					MyDrawControlText = MyTwoLetterISOLanguageName == "de" ? new string[]
					{
						"Schließen", "Minimieren", "Hilfe", "Programminformation", "Fehler", "Information", "OK", "Abbrechen",
						"Programm", "Kennung", "Dateiformate", "Befehlszeile", "Programm mit einer Datei dieser Formate starten:",
						"-MultiLanguage de|en  Sprache der Anzeige", "-MultiLanguage Save  Sprachdatei schreiben", "-Help  Diese Hilfe anzeigen",
						"Das Thema ist in der Hilfedatei nicht vorhanden:", "Schriftart", "Größe in Pixel", "Fett", "Kursiv", "Schriftarten des Textes", "Die Hilfedatei fehlt:",
					} : new string[]
					{
						"Close", "Minimize", "Help", "Program information", "Error", "Information", "OK", "Cancel",
						"Program", "ID", "File formats", "Command line", "Start the program with a file of these formats:",
						"-MultiLanguage de|en  Language of the display", "-MultiLanguage Save  Write the language file", "-Help  Show this help",
						"The topic is not in the help file:", "Font", "Size in pixels", "Bold", "Italic", "Fonts of the text", "The help file is missing:",
					};
				return MyDrawControlText;
			}
		}
	}
}
