/*
 * Checks three behaviours of the user layer: the save dialog lists the sizes that
 * RalmeMexSave.GetFileSize predicts, a backup copy of an existing file is kept, and the help
 * file's page keys.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TDDraw;
using TDDrawUser;
using Xunit;

namespace RalmeMex.Tests
{
	// <summary>保存のダイアログのサイズ、バックアップとヘルプファイルを確かめます</summary>
	public class TDDialogTest
	{
		// <summary>保存のダイアログは RalmeMexSave.GetFileSize の各形式のサイズを表示します</summary>
		[Fact]
		public void SaveDialogShowsFileSizes()
		{
			TDFontTextLetterWindow Window = new TDFontTextLetterWindow(false);
			Window.WindowUser.Show();
			RalmeMexControl Text = TestWindow.GetText(Window);
			Text.InstallNew();
			Text.TextLetter.InsertText("size me");
			RalmeMexSave Save = new RalmeMexSave(Text.UseSeparator, Text.UseTextWidth, Text.TextLetter, Text.DocumentFactor, Text.CreatePreviewImage());
			string[] Shown = null;
			Timer Look = new Timer();
			// PerformClick blocks inside the modal dialog, so a UI-thread timer that fires during
			// that modal loop finds the dialog, reads it and closes it.
			Look.Interval = 300;
			Look.Tick += delegate
			{
				Form Dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(Item => Item.Controls.OfType<ListBox>().Any());
				if (Dialog == null)
					return;
				// The timer is stopped first, so a later tick cannot read or cancel some other
				// form.
				Look.Stop();
				Shown = Dialog.Controls.OfType<ListBox>().First().Items.Cast<string>().ToArray();
				Dialog.DialogResult = DialogResult.Cancel;
			};
			Look.Start();
			TestWindow.GetTool(Window, RalmeMexLanguage.TextWriterWindowToolTipSave).PerformClick();
			Assert.NotNull(Shown);
			for (int Type = 0; Type < 3; Type++)
				Assert.Contains(Save.GetFileSize(Type).ToString("N0"), Shown[Type]);
			Window.WindowUser.Close();
		}

		// <summary>バックアップを使うと今のファイルをバックアップの名前で残します</summary>
		[Fact]
		public void BackupKeepsExistingFile()
		{
			string FilePath = Path.Combine(Path.GetTempPath(), "RalmeMexTest_Backup.tdft");
			File.WriteAllText(FilePath, "old");
			TDThumbnailSaveArgs Args = new TDThumbnailSaveArgs();
			Args.Install(false, true, true, "_old", TDThumbnailSaveDefault.None, null, 0, FilePath);
			Assert.True(Args.KeepBackup());
			// The backup name puts the suffix before the extension: RalmeMexTest_Backup.tdft is
			// kept as RalmeMexTest_Backup_old.tdft with its old content.
			Assert.Equal("old", File.ReadAllText(Path.Combine(Path.GetTempPath(), "RalmeMexTest_Backup_old.tdft")));
		}

		// <summary>ヘルプファイルには見出しが開く話題が全てあります</summary>
		[Fact]
		public void HelpFileHasEveryTopic()
		{
			string[] TopicList = TDHelpReaderWindow.LoadPageList("TextWriter.tdhr").Select(Page => Page.Key).ToArray();
			// Array equality compares element by element, so the page keys must match exactly, in
			// this order, as spelled.
			Assert.Equal(new string[] { "TextWriter", "Seperator", "FontList", "TextWidth", "ColorList" }, TopicList);
		}
	}
}
