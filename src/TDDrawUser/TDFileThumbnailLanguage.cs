/*
 * Supplies the file open and save dialog strings in German or English as one cached array, indexed
 * by the constants below. The array is built on first read and dropped when the language is set.
 * Callers get the cached instance, so strings written into it stay in effect until the language
 * changes.
 */
using System;
using System.Globalization;

namespace TDDrawUser
{
	// <summary>ファイルを開くと保存のダイアログの文字列です</summary>
	public class TDFileThumbnailLanguage
	{
		/// <summary>
		/// Indices 0 to 10 into FileThumbnailText. Both tables hold 11 entries in this order, so a
		/// new string needs a constant and an entry in each table at the same position.
		/// </summary>
		public const int FileOpen = 0;
		public const int FileSave = 1;
		public const int FileFormat = 2;
		public const int FileSize = 3;
		public const int FileBackup = 4;
		public const int FileBackupText = 5;
		public const int FileAllFiles = 6;
		public const int FilePath = 7;
		public const int FileBrowse = 8;
		public const int FileBytes = 9;
		public const int FileTexts = 10;

		// <summary>言語です、"de" だけがドイツ語、他は英語です</summary>
		static string MyTwoLetterISOLanguageName = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

		// <summary>言語ごとに作った表です</summary>
		static string[] MyFileThumbnailText;

		// <summary>言語を取得、設定します、設定すると表を作り直します</summary>
		public static string TwoLetterISOLanguageName
		{
			get { return MyTwoLetterISOLanguageName; }
			set
			{
				MyTwoLetterISOLanguageName = value;
				// Setting any value, even the current one, discards the table and with it any
				// strings loaded into it.
				MyFileThumbnailText = null;
			}
		}

		// <summary>文字列の表を取得します</summary>
		public static string[] FileThumbnailText
		{
			get
			{
				if (MyFileThumbnailText == null)
					MyFileThumbnailText = MyTwoLetterISOLanguageName == "de" ? new string[]
					{
						"Datei öffnen", "Datei speichern", "Format", "Dateigröße", "Sicherungskopie behalten", "Zusatz im Namen der Sicherungskopie", "Alle Dateien", "Datei", "Durchsuchen…", "Bytes", "Texte",
					} : new string[]
					{
						"Open file", "Save file", "Format", "File size", "Keep a backup", "Addition to the backup's name", "All files", "File", "Browse…", "bytes", "Texts",
					};
				return MyFileThumbnailText;
			}
		}
	}
}
