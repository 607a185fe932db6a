using System;
using System.Collections.Generic;
using TDDraw;

namespace TDDrawUser
{
	// <summary>ファイルのダイアログの動作です</summary>
	public enum TDFileThumbnailAction
	{
		OpenFile,
	}

	// <summary>保存のダイアログの既定の名前の付け方です</summary>
	public enum TDThumbnailSaveDefault
	{
		None,
	}

	// <summary>保存のダイアログが形式のファイルサイズを尋ねます</summary>
	public class TDThumbnailSaveUpdate
	{
		// <summary>形式の番号です</summary>
		public int FormatIndex;

		// <summary>ファイルサイズを表示するかです</summary>
		public bool UseFileSize;

		// <summary>ファイルサイズです、0 はまだ求めていません</summary>
		public long FileSize;
	}

	// <summary>保存のダイアログの引数です</summary>
	public class TDThumbnailSaveArgs
	{
		// <summary>ファイルサイズを尋ねるハンドルです</summary>
		public delegate void UpdateHandle(TDThumbnailSaveUpdate Args);

		// <summary>ファイルサイズを尋ねます</summary>
		public event UpdateHandle UpdateEvent;

		// <summary>ファイルのパスです</summary>
		public string FilePath;

		// <summary>選んだ形式の番号です</summary>
		public int FormatIndex;

		// <summary>上書きの前にバックアップを残すかです</summary>
		public bool UseBackup;

		// <summary>バックアップの名前に付ける文字列です</summary>
		public string BackupText;

		// <summary>形式の名前、拡張子と説明です</summary>
		public List<string[]> FormatList = new List<string[]>();

		// <summary>形式を追加します</summary>
		public void AddFormat(string Name, string Extension, string Text)
		{
			FormatList.Add(new string[] { Name, Extension, Text });
		}

		// <summary>ダイアログの初期値を設定します</summary>
		public void Install(bool UseThumbnail, bool UseBackupShow, bool UseBackup, string BackupText, TDThumbnailSaveDefault Default, string DefaultName, int FormatIndex, string FilePath)
		{
			this.UseBackup = UseBackup;
			this.BackupText = BackupText;
			this.FormatIndex = FormatIndex;
			this.FilePath = FilePath;
		}
	}

	// <summary>フォントのダイアログの引数です</summary>
	public class TDFontArgs
	{
		// <summary>選ぶフォントです</summary>
		public TDDrawFont Font;

		// <summary>初期フォントです</summary>
		public TDDrawFont DefaultFont;

		// <summary>サイズの表示倍率です</summary>
		public double ZoomFactor = 1;

		// <summary>候補のフォントです</summary>
		public Dictionary<string, TDDrawFont> FontDictionary = new Dictionary<string, TDDrawFont>();

		// <summary>候補のフォントを追加します</summary>
		public void AddFont(TDDrawFont Font)
		{
			FontDictionary[Font.InfoString] = Font;
		}

		// <summary>候補のフォントをまとめて追加します</summary>
		public void AddFontRange(Dictionary<string, TDDrawFont> FontDictionary)
		{
			foreach (TDDrawFont Font in FontDictionary.Values)
				AddFont(Font);
		}
	}

	// <summary>色のダイアログの引数です</summary>
	public class TDColorArgs
	{
		// <summary>選ぶ色です</summary>
		public uint Color;

		// <summary>初期の色です</summary>
		public uint DefaultColor;

		// <summary>候補の色です</summary>
		public Dictionary<uint, uint> ColorDictionary = new Dictionary<uint, uint>();

		// <summary>候補の色を追加します</summary>
		public void AddColor(uint Color)
		{
			ColorDictionary[Color] = Color;
		}

		// <summary>候補の色をまとめて追加します</summary>
		public void AddColorRange(Dictionary<uint, uint> ColorDictionary)
		{
			foreach (uint Color in ColorDictionary.Keys)
				AddColor(Color);
		}
	}

	// <summary>邪魔をしない一行のメッセージです</summary>
	public static class TDMessageLineWindow
	{
		// <summary>エラーを表示します</summary>
		public static void ShowError(string Text, string Detail) { throw new NotImplementedException(); }

		// <summary>情報を表示します</summary>
		public static void ShowInformation(string Text, string Detail) { throw new NotImplementedException(); }
	}

	// <summary>フォントを選ぶダイアログです</summary>
	public static class TDFontWindow
	{
		// <summary>ダイアログを表示します、OK なら true です</summary>
		public static bool ShowDialog(TDFontArgs Args) { throw new NotImplementedException(); }
	}

	// <summary>色を選ぶダイアログです</summary>
	public static class TDColorWindow
	{
		// <summary>ダイアログを表示します、OK なら true です</summary>
		public static bool ShowDialog(TDColorArgs Args) { throw new NotImplementedException(); }
	}

	// <summary>ファイルを開くダイアログです</summary>
	public static class TDFileThumbnailWindow
	{
		// <summary>ダイアログを表示して選んだファイルを返します、取り消しは null です</summary>
		public static string[] ShowDialog(TDFileThumbnailAction Action, string FilePath) { throw new NotImplementedException(); }
	}

	// <summary>形式とファイルサイズを表示する保存のダイアログです</summary>
	public static class TDThumbnailSaveWindow
	{
		// <summary>ダイアログを表示します、保存するなら true です</summary>
		public static bool ShowDialog(TDThumbnailSaveArgs Args) { throw new NotImplementedException(); }
	}

	// <summary>ヘルプファイルを表示するダイアログです</summary>
	public static class TDHelpReaderWindow
	{
		// <summary>ヘルプファイルの話題を表示します、話題が null なら最初のページです</summary>
		public static void ShowDialog(string Name, string FileName, string Topic) { throw new NotImplementedException(); }
	}

	// <summary>プログラムの情報のダイアログです</summary>
	public static class TDMainInfoWindow
	{
		// <summary>ダイアログを表示します</summary>
		public static void ShowDialog(TDMainInfoArgs Args) { throw new NotImplementedException(); }
	}

	// <summary>コマンドラインのヘルプです</summary>
	public class TDHelpMessageWindow
	{
		// <summary>ファイルを指定して開始できるかです</summary>
		public bool UseFilePath;

		// <summary>開けるファイルの拡張子です</summary>
		public string FileExtension;

		// <summary>例のファイル名です</summary>
		public string FileName;

		// <summary>表示の内容を作ります</summary>
		public void Install() { throw new NotImplementedException(); }

		// <summary>表示して閉じるまで待ちます</summary>
		public void Show() { throw new NotImplementedException(); }
	}
}
