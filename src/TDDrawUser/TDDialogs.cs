/*
 * Builds the program's WinForms dialogs in code. Argument classes carry starting values in and the
 * user's choices back out. Static window classes lay out modal forms through TDFormBuilder, whose
 * sizes and positions go through the TDGlobalSetting zoom helpers. Before it is shown, the save
 * dialog asks each format for its file size through UpdateEvent. On OK it writes the path, format
 * and backup choice into its arguments and then copies the existing file to the backup name. The
 * help reader splits a text file into topic pages, and the one-line message window is a modeless
 * popup that closes itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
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

		// <summary>形式のファイルサイズを尋ねます</summary>
		internal void SendUpdate(TDThumbnailSaveUpdate Update)
		{
			// With no subscriber the update object keeps UseFileSize false, so that format's list
			// line shows no size.
			if (UpdateEvent != null)
				UpdateEvent(Update);
		}

		// <summary>バックアップを使うなら今のファイルをバックアップの名前で残します、できなければ false です</summary>
		internal bool KeepBackup()
		{
			// Returns true when backups are off or there is no existing file yet, so saving can go
			// on. Any exception from the copy is reported as false.
			if (UseBackup == false || File.Exists(FilePath) == false)
				return true;
			try
			{
				// The last argument lets the copy overwrite a backup left by an earlier save.
				File.Copy(FilePath, TDThumbnailSaveWindow.GetBackupPath(FilePath, BackupText), true);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		// <summary>形式を追加します</summary>
		public void AddFormat(string Name, string Extension, string Text)
		{
			// Element 1 is the extension. The save dialog compares it with Path.GetExtension,
			// which includes the leading dot, so a typed extension only matches when the extension
			// was added with its dot.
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
			// Candidates are keyed by InfoString, so a font with the same InfoString replaces the
			// earlier entry.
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
			// Key and value are the same, so the dictionary works as a set in which adding a
			// duplicate color changes nothing.
			ColorDictionary[Color] = Color;
		}

		// <summary>候補の色をまとめて追加します</summary>
		public void AddColorRange(Dictionary<uint, uint> ColorDictionary)
		{
			foreach (uint Color in ColorDictionary.Keys)
				AddColor(Color);
		}
	}

	// <summary>小さなフォームを作ります</summary>
	internal static class TDFormBuilder
	{
		// <summary>固定の大きさのダイアログを作成します</summary>
		public static Form CreateDialog(string Text, int Width, int Height)
		{
			Form Window = new Form();
			Window.Text = Text;
			// Callers give sizes in unscaled units and the zoom helper scales them, so every
			// layout number in this file is unscaled.
			Window.ClientSize = new Size(TDGlobalSetting.ZoomInt32(Width), TDGlobalSetting.ZoomInt32(Height));
			Window.FormBorderStyle = FormBorderStyle.FixedDialog;
			Window.StartPosition = FormStartPosition.CenterScreen;
			Window.MinimizeBox = false;
			Window.MaximizeBox = false;
			Window.ShowInTaskbar = false;
			return Window;
		}

		// <summary>コントロールを位置とサイズを指定して追加します</summary>
		public static T Add<T>(Form Window, T Item, int X, int Y, int Width, int Height) where T : Control
		{
			// The position is zoomed together with the size, so controls stay aligned with the
			// zoomed client size.
			Item.Bounds = TDGlobalSetting.ZoomRectangle(X, Y, Width, Height);
			Window.Controls.Add(Item);
			return Item;
		}

		// <summary>OK と取り消しのボタンを右下に追加します</summary>
		public static void AddButtons(Form Window, int X, int Y)
		{
			// Cancel sits 90 units to the right of OK, which leaves a 10-unit gap between the
			// 80-wide buttons. AcceptButton and CancelButton make Enter and Escape close the form
			// with these results.
			Button OK = Add(Window, new Button(), X, Y, 80, 26);
			OK.Text = TDDrawControlLanguage.DrawControlText[TDDrawControlLanguage.ButtonOK];
			OK.DialogResult = DialogResult.OK;
			Button Cancel = Add(Window, new Button(), X + 90, Y, 80, 26);
			Cancel.Text = TDDrawControlLanguage.DrawControlText[TDDrawControlLanguage.ButtonCancel];
			Cancel.DialogResult = DialogResult.Cancel;
			Window.AcceptButton = OK;
			Window.CancelButton = Cancel;
		}

		// <summary>文字列だけを表示するダイアログを閉じるまで表示します</summary>
		public static void ShowText(string Title, string Text)
		{
			using (Form Window = CreateDialog(Title, 480, 300))
			{
				TextBox Box = Add(Window, new TextBox(), 10, 10, 460, 244);
				Box.Multiline = true;
				Box.ReadOnly = true;
				Box.ScrollBars = ScrollBars.Vertical;
				Box.Text = Text;
				Button OK = Add(Window, new Button(), 390, 264, 80, 26);
				OK.Text = TDDrawControlLanguage.DrawControlText[TDDrawControlLanguage.ButtonOK];
				OK.DialogResult = DialogResult.OK;
				Window.AcceptButton = OK;
				// Focus starts on OK, so Enter closes the window and does not go to the read-only
				// text box.
				Window.ActiveControl = OK;
				Window.ShowDialog();
			}
		}
	}

	// <summary>邪魔をしない一行のメッセージです、数秒かクリックで閉じます</summary>
	public static class TDMessageLineWindow
	{
		// <summary>メッセージを表示します</summary>
		private static void Show(int TitleIndex, string Text, string Detail)
		{
			// The form is shown modelessly and is not disposed here; it is released by its own
			// Close, which the timer or a click triggers.
			Form Window = new Form();
			Window.FormBorderStyle = FormBorderStyle.None;
			Window.ShowInTaskbar = false;
			Window.TopMost = true;
			Window.StartPosition = FormStartPosition.Manual;
			Label Line = new Label();
			Line.AutoSize = true;
			Line.Padding = TDGlobalSetting.ZoomPadding(8, 6, 8, 6);
			Line.Text = String.Concat(TDDrawControlLanguage.DrawControlText[TitleIndex], ": ", Text, Detail == null ? "" : String.Concat(" ", Detail));
			Window.Controls.Add(Line);
			// The window takes the label's preferred size, so it fits the single line of text plus
			// the zoomed padding.
			Window.ClientSize = Line.PreferredSize;
			Form Owner = Form.ActiveForm;
			Rectangle Area = Owner != null ? Owner.Bounds : Screen.PrimaryScreen.WorkingArea;
			// Centred horizontally on the active form, or on the primary screen's working area
			// when no form is active, and placed 40 zoomed units above its bottom. For example,
			// with Area X 0 and width 1920 and a window 300 wide, X is 810.
			Window.Location = new Point(Area.X + (Area.Width - Window.Width) / 2, Area.Bottom - Window.Height - TDGlobalSetting.ZoomInt32(40));
			Timer Close = new Timer();
			Close.Interval = 4000;
			// After 4000 ms the timer disposes itself and closes the window; clicking the text
			// closes it sooner.
			Close.Tick += delegate { Close.Dispose(); Window.Close(); };
			Line.Click += delegate { Window.Close(); };
			Close.Start();
			Window.Show();
		}

		// <summary>エラーを表示します</summary>
		public static void ShowError(string Text, string Detail)
		{
			Show(TDDrawControlLanguage.MessageError, Text, Detail);
		}

		// <summary>情報を表示します</summary>
		public static void ShowInformation(string Text, string Detail)
		{
			Show(TDDrawControlLanguage.MessageInformation, Text, Detail);
		}
	}

	// <summary>フォントを選ぶダイアログです、サイズは ZoomFactor を掛けて表示します</summary>
	public static class TDFontWindow
	{
		// <summary>ダイアログを表示します、OK なら Font がピクセル単位の選んだフォントです</summary>
		public static bool ShowDialog(TDFontArgs Args)
		{
			string[] Text = TDDrawControlLanguage.DrawControlText;
			using (Form Window = TDFormBuilder.CreateDialog(Text[TDDrawControlLanguage.FontTitle], 420, 300))
			{
				ComboBox Family = TDFormBuilder.Add(Window, new ComboBox(), 10, 10, 245, 24);
				Family.DropDownStyle = ComboBoxStyle.DropDownList;
				// The combo box items are family name strings, and SetFont later selects by name.
				Family.Items.AddRange(FontFamily.Families.Select(Item => (object)Item.Name).ToArray());
				TDFormBuilder.Add(Window, new Label(), 262, 12, 86, 20).Text = Text[TDDrawControlLanguage.FontSize];
				NumericUpDown Size = TDFormBuilder.Add(Window, new NumericUpDown(), 348, 10, 62, 24);
				Size.DecimalPlaces = 1;
				Size.Minimum = 1;
				Size.Maximum = 1000;
				CheckBox Bold = TDFormBuilder.Add(Window, new CheckBox(), 10, 40, 120, 24);
				Bold.Text = Text[TDDrawControlLanguage.FontBold];
				CheckBox Italic = TDFormBuilder.Add(Window, new CheckBox(), 140, 40, 120, 24);
				Italic.Text = Text[TDDrawControlLanguage.FontItalic];
				TDFormBuilder.Add(Window, new Label(), 10, 70, 400, 20).Text = Text[TDDrawControlLanguage.FontOffered];
				ListBox Offered = TDFormBuilder.Add(Window, new ListBox(), 10, 90, 400, 110);
				List<TDDrawFont> FontList = Args.FontDictionary.Values.ToList();
				foreach (TDDrawFont Font in FontList)
					Offered.Items.Add(String.Concat(Font.Name, " ", (Font.Size * Args.ZoomFactor).ToString("0.#"), (Font.Style & FontStyle.Bold) != 0 ? " B" : "", (Font.Style & FontStyle.Italic) != 0 ? " I" : ""));
				Label Preview = TDFormBuilder.Add(Window, new Label(), 10, 205, 400, 50);
				Preview.Text = "AaBbYyZz 0123";
				Action<TDDrawFont> SetFont = Font =>
				{
					Family.SelectedItem = Font.Name;
					// The displayed size is the stored size times ZoomFactor, clamped to 1 to 1000
					// because NumericUpDown throws when Value is set outside its range.
					Size.Value = Math.Min(Math.Max((decimal)(Font.Size * Args.ZoomFactor), Size.Minimum), Size.Maximum);
					Bold.Checked = (Font.Style & FontStyle.Bold) != 0;
					Italic.Checked = (Font.Style & FontStyle.Italic) != 0;
				};
				// This reverses the display scaling. With 18 shown and factor 1.5 the new font is
				// 12 pixels. With no family selected it falls back to the generic sans-serif
				// family.
				Func<TDDrawFont> GetFont = () => new TDDrawFont((string)Family.SelectedItem ?? FontFamily.GenericSansSerif.Name, (float)((double)Size.Value / Args.ZoomFactor), (Bold.Checked ? FontStyle.Bold : FontStyle.Regular) | (Italic.Checked ? FontStyle.Italic : FontStyle.Regular), GraphicsUnit.Pixel);
				// This one handler is attached to all four editors, and it is attached before the
				// first SetFont call so the preview already shows the starting font.
				EventHandler UpdatePreview = delegate { Preview.Font = GetFont().Font; };
				Family.SelectedIndexChanged += UpdatePreview;
				Size.ValueChanged += UpdatePreview;
				Bold.CheckedChanged += UpdatePreview;
				Italic.CheckedChanged += UpdatePreview;
				// FontList has the same order as the list box items, so the selected index maps
				// straight back to its font.
				Offered.SelectedIndexChanged += delegate { if (Offered.SelectedIndex >= 0) SetFont(FontList[Offered.SelectedIndex]); };
				// The starting font is Args.Font if set, then DefaultFont, then the menu font.
				SetFont(Args.Font ?? Args.DefaultFont ?? TDDrawFont.MenuFont);
				TDFormBuilder.AddButtons(Window, 240, 264);
				if (Window.ShowDialog() != DialogResult.OK)
					return false;
				// Args.Font is only replaced on OK; cancelling leaves it as it was.
				Args.Font = GetFont();
				return true;
			}
		}
	}

	// <summary>不透明な色を選ぶダイアログです</summary>
	public static class TDColorWindow
	{
		// <summary>ダイアログを表示します、OK なら Color が選んだ色です</summary>
		public static bool ShowDialog(TDColorArgs Args)
		{
			using (ColorDialog Dialog = new ColorDialog())
			{
				Dialog.FullOpen = true;
				// Args.Color is packed ARGB, and the alpha byte is forced to 0xFF so the dialog
				// starts on an opaque color.
				Dialog.Color = Color.FromArgb((int)(Args.Color | 0xFF000000));
				// CustomColors takes 0x00BBGGRR values, so red and blue swap and alpha is dropped.
				// For example, 0xFF112233 becomes 0x332211. Only the first 16 candidates fit the
				// dialog's custom slots.
				Dialog.CustomColors = Args.ColorDictionary.Keys.Take(16).Select(Item => (int)(((Item & 0xFF) << 16) | (Item & 0xFF00) | ((Item >> 16) & 0xFF))).ToArray();
				if (Dialog.ShowDialog() != DialogResult.OK)
					return false;
				// The result is packed back to ARGB with alpha forced to 0xFF.
				Args.Color = (uint)Dialog.Color.ToArgb() | 0xFF000000;
				return true;
			}
		}
	}

	// <summary>ファイルを開くダイアログです</summary>
	public static class TDFileThumbnailWindow
	{
		// <summary>ダイアログを表示して選んだファイルを返します、取り消しは null です</summary>
		public static string[] ShowDialog(TDFileThumbnailAction Action, string FilePath)
		{
			string[] Text = TDFileThumbnailLanguage.FileThumbnailText;
			using (OpenFileDialog Dialog = new OpenFileDialog())
			{
				Dialog.Title = Text[TDFileThumbnailLanguage.FileOpen];
				Dialog.Filter = String.Concat(Text[TDFileThumbnailLanguage.FileTexts], "|*.tdft;*.tdct;*.txt|", Text[TDFileThumbnailLanguage.FileAllFiles], "|*.*");
				if (String.IsNullOrEmpty(FilePath) == false)
				{
					// GetFullPath resolves a relative path against the current directory before
					// the folder is taken.
					Dialog.InitialDirectory = Path.GetDirectoryName(Path.GetFullPath(FilePath));
					Dialog.FileName = Path.GetFileName(FilePath);
				}
				// Multiselect is left at its default, so on OK the array holds one file name.
				return Dialog.ShowDialog() == DialogResult.OK ? Dialog.FileNames : null;
			}
		}
	}

	// <summary>形式ごとのファイルサイズを表示する保存のダイアログです</summary>
	public static class TDThumbnailSaveWindow
	{
		// <summary>形式ごとのファイルサイズを尋ねて一覧の文字列にします</summary>
		private static string[] GetFormatText(TDThumbnailSaveArgs Args, TDThumbnailSaveUpdate[] UpdateArray)
		{
			// UpdateArray must have one entry per format, which holds because ShowDialog builds it
			// from FormatList.
			string[] Text = new string[Args.FormatList.Count];
			for (int Index = 0; Index < Text.Length; Index++)
			{
				// The handler may fill UseFileSize and FileSize. A line then reads like "Name
				// (.ext)  12,345" followed by the bytes word, using the current culture's group
				// separator.
				Args.SendUpdate(UpdateArray[Index]);
				string[] Format = Args.FormatList[Index];
				Text[Index] = String.Concat(Format[0], " (", Format[1], ")", UpdateArray[Index].UseFileSize ? String.Concat("  ", UpdateArray[Index].FileSize.ToString("N0"), " ", TDFileThumbnailLanguage.FileThumbnailText[TDFileThumbnailLanguage.FileBytes]) : "");
			}
			return Text;
		}

		// <summary>バックアップのパスを返します</summary>
		public static string GetBackupPath(string FilePath, string BackupText)
		{
			// For example, C:\a\doc.tdft with null or empty BackupText gives C:\a\doc_backup.tdft,
			// and with "_old" it gives C:\a\doc_old.tdft.
			return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(FilePath)), String.Concat(Path.GetFileNameWithoutExtension(FilePath), String.IsNullOrEmpty(BackupText) ? "_backup" : BackupText, Path.GetExtension(FilePath)));
		}

		// <summary>ダイアログを表示します、保存するなら true で、バックアップを使うなら今のファイルを残します、入力した拡張子の形式を選びます</summary>
		public static bool ShowDialog(TDThumbnailSaveArgs Args)
		{
			string[] Text = TDFileThumbnailLanguage.FileThumbnailText;
			// Each format gets one update object carrying its index, and all sizes are asked for
			// once, before the form is shown.
			TDThumbnailSaveUpdate[] UpdateArray = Args.FormatList.Select((Format, Index) => new TDThumbnailSaveUpdate { FormatIndex = Index }).ToArray();
			using (Form Window = TDFormBuilder.CreateDialog(Text[TDFileThumbnailLanguage.FileSave], 460, 250))
			{
				TDFormBuilder.Add(Window, new Label(), 10, 12, 60, 20).Text = Text[TDFileThumbnailLanguage.FilePath];
				TextBox PathBox = TDFormBuilder.Add(Window, new TextBox(), 70, 10, 290, 24);
				PathBox.Text = Args.FilePath;
				Button Browse = TDFormBuilder.Add(Window, new Button(), 365, 9, 85, 26);
				Browse.Text = Text[TDFileThumbnailLanguage.FileBrowse];
				TDFormBuilder.Add(Window, new Label(), 10, 42, 440, 20).Text = Text[TDFileThumbnailLanguage.FileFormat];
				ListBox FormatBox = TDFormBuilder.Add(Window, new ListBox(), 10, 62, 440, 80);
				FormatBox.Items.AddRange(GetFormatText(Args, UpdateArray));
				// The stored index is clamped into the list range; an empty list gives -1, which
				// means no selection.
				FormatBox.SelectedIndex = Math.Min(Math.Max(Args.FormatIndex, 0), FormatBox.Items.Count - 1);
				CheckBox Backup = TDFormBuilder.Add(Window, new CheckBox(), 10, 150, 440, 24);
				Backup.Text = Text[TDFileThumbnailLanguage.FileBackup];
				Backup.Checked = Args.UseBackup;
				TDFormBuilder.Add(Window, new Label(), 10, 180, 230, 20).Text = Text[TDFileThumbnailLanguage.FileBackupText];
				TextBox BackupBox = TDFormBuilder.Add(Window, new TextBox(), 240, 178, 210, 24);
				BackupBox.Text = Args.BackupText;
				FormatBox.SelectedIndexChanged += delegate
				{
					// Choosing a format rewrites the extension of the typed path, and an empty
					// path is left empty.
					if (PathBox.Text.Length != 0 && FormatBox.SelectedIndex >= 0)
						PathBox.Text = Path.ChangeExtension(PathBox.Text, Args.FormatList[FormatBox.SelectedIndex][1]);
				};
				Browse.Click += delegate
				{
					using (SaveFileDialog Dialog = new SaveFileDialog())
					{
						Dialog.FileName = PathBox.Text;
						if (Dialog.ShowDialog() == DialogResult.OK)
							PathBox.Text = Path.ChangeExtension(Dialog.FileName, Args.FormatList[FormatBox.SelectedIndex][1]);
					}
				};
				TDFormBuilder.AddButtons(Window, 280, 214);
				// Cancel or an empty path returns false and leaves Args unchanged.
				if (Window.ShowDialog() != DialogResult.OK || PathBox.Text.Length == 0)
					return false;
				// A typed extension takes precedence over the list selection, compared without
				// regard to case. For example, with .tdft selected and "x.txt" typed, the ".txt"
				// format is chosen if there is one.
				int TypedIndex = Args.FormatList.FindIndex(Format => String.Equals(Format[1], Path.GetExtension(PathBox.Text), StringComparison.OrdinalIgnoreCase));
				Args.FormatIndex = TypedIndex >= 0 ? TypedIndex : FormatBox.SelectedIndex;
				// The saved path always ends with the chosen format's extension.
				Args.FilePath = Path.ChangeExtension(PathBox.Text, Args.FormatList[Args.FormatIndex][1]);
				Args.UseBackup = Backup.Checked;
				// Empty backup text is stored as null, which GetBackupPath turns into "_backup".
				Args.BackupText = BackupBox.Text.Length == 0 ? null : BackupBox.Text;
				// OK still returns false when the backup copy fails, and Args has already been
				// updated by then.
				return Args.KeepBackup();
			}
		}
	}

	// <summary>ヘルプファイルの話題を表示するダイアログです、ファイルは [話題] の行で始まるページの並びです</summary>
	public static class TDHelpReaderWindow
	{
		// <summary>ヘルプファイルのページを話題と本文にして返します、ファイルが無ければ null です</summary>
		public static List<KeyValuePair<string, string>> LoadPageList(string FileName)
		{
			// The help file is looked up beside the program, not in the current directory.
			string FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName);
			if (File.Exists(FilePath) == false)
				return null;
			List<KeyValuePair<string, string>> PageList = new List<KeyValuePair<string, string>>();
			foreach (string Line in File.ReadAllLines(FilePath))
			{
				// A whole line in brackets opens a page, and each later line is added to the last
				// page with a newline. Lines before the first header are dropped. For example,
				// "[Start]" followed by "Hi" gives page "Start" with text "Hi" and a newline.
				if (Line.StartsWith("[") && Line.EndsWith("]"))
					PageList.Add(new KeyValuePair<string, string>(Line.Substring(1, Line.Length - 2), ""));
				else if (PageList.Count != 0)
					PageList[PageList.Count - 1] = new KeyValuePair<string, string>(PageList[PageList.Count - 1].Key, String.Concat(PageList[PageList.Count - 1].Value, Line, Environment.NewLine));
			}
			return PageList;
		}

		// <summary>ヘルプファイルの話題のページを表示します、話題が null なら最初のページです</summary>
		public static void ShowDialog(string Name, string FileName, string Topic)
		{
			string[] Text = TDDrawControlLanguage.DrawControlText;
			List<KeyValuePair<string, string>> PageList = LoadPageList(FileName);
			if (PageList == null || PageList.Count == 0)
			{
				TDMessageLineWindow.ShowError(Text[TDDrawControlLanguage.HelpFileMissing], FileName);
				return;
			}
			// Topics are compared exactly, with case, and if a topic repeats the first page wins.
			int PageIndex = Topic == null ? 0 : PageList.FindIndex(Page => Page.Key == Topic);
			if (PageIndex < 0)
			{
				TDMessageLineWindow.ShowError(Text[TDDrawControlLanguage.HelpTopicMissing], Topic);
				return;
			}
			using (Form Window = TDFormBuilder.CreateDialog(String.Concat(Text[TDDrawControlLanguage.WindowHelp], " - ", Name), 560, 320))
			{
				ListBox TopicBox = TDFormBuilder.Add(Window, new ListBox(), 10, 10, 150, 300);
				TopicBox.Items.AddRange(PageList.Select(Page => (object)Page.Key).ToArray());
				TextBox PageBox = TDFormBuilder.Add(Window, new TextBox(), 170, 10, 380, 300);
				PageBox.Multiline = true;
				PageBox.ReadOnly = true;
				PageBox.ScrollBars = ScrollBars.Vertical;
				// The handler is attached before SelectedIndex is set, so the starting page's text
				// is filled in straight away.
				TopicBox.SelectedIndexChanged += delegate { PageBox.Text = PageList[TopicBox.SelectedIndex].Value; };
				TopicBox.SelectedIndex = PageIndex;
				Window.ShowDialog();
			}
		}
	}

	// <summary>プログラムの情報のダイアログです</summary>
	public static class TDMainInfoWindow
	{
		// <summary>プログラムの名前、ID とファイルの形式を表示します</summary>
		public static void ShowDialog(TDMainInfoArgs Args)
		{
			string[] Text = TDDrawControlLanguage.DrawControlText;
			StringBuilder Info = new StringBuilder();
			Info.AppendLine(String.Concat(Text[TDDrawControlLanguage.InfoProgram], ": ", Args.ProgramName));
			Info.AppendLine(String.Concat(Text[TDDrawControlLanguage.InfoID], ": ", Args.ProgramID));
			Info.AppendLine(String.Concat(Text[TDDrawControlLanguage.InfoFileExtension], ":"));
			// Each entry prints element 1, then element 0, then element 2 after a dash.
			foreach (string[] Extension in Args.FileExtensionList)
				Info.AppendLine(String.Concat("  ", Extension[1], "  ", Extension[0], " - ", Extension[2]));
			TDFormBuilder.ShowText(Text[TDDrawControlLanguage.WindowInfo], Info.ToString());
		}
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

		// <summary>表示する文字列です</summary>
		public string Text;

		// <summary>表示する文字列を作ります</summary>
		public void Install()
		{
			string[] Language = TDDrawControlLanguage.DrawControlText;
			// Element 0 of the command-line arguments is the program path; only its file name is
			// shown.
			string Program = Path.GetFileName(Environment.GetCommandLineArgs()[0]);
			StringBuilder Help = new StringBuilder();
			// The file usage example appears only when UseFilePath is set.
			if (UseFilePath)
			{
				Help.AppendLine(String.Concat(Language[TDDrawControlLanguage.HelpStartFile], " ", FileExtension));
				Help.AppendLine(String.Concat("  ", Program, " ", FileName));
				Help.AppendLine();
			}
			Help.AppendLine(Language[TDDrawControlLanguage.HelpOptionLanguage]);
			Help.AppendLine(Language[TDDrawControlLanguage.HelpOptionSave]);
			Help.AppendLine(Language[TDDrawControlLanguage.HelpOptionHelp]);
			// Install has to run before Show, because Show displays whatever Text holds at that
			// moment.
			Text = Help.ToString();
		}

		// <summary>表示して閉じるまで待ちます</summary>
		public void Show()
		{
			TDFormBuilder.ShowText(TDDrawControlLanguage.DrawControlText[TDDrawControlLanguage.HelpCommandLine], Text);
		}
	}
}
