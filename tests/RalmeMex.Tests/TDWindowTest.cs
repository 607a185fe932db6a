/*
 * Checks the text window built by TDFontTextLetterWindow: clamping of the scroll position, toolbar
 * buttons reaching the edit view, closing that clears the text and stores settings, and a stored
 * wrap width. Each test shows the window and calls DoEvents so layout gives the controls real
 * sizes before anything is checked.
 */
using System.Windows.Forms;
using TDDraw;
using TDDrawUser;
using Xunit;

namespace RalmeMex.Tests
{
	// <summary>ウィンドウ、ツールバー、スクロールと閉じる欄を確かめます</summary>
	public class TDWindowTest
	{
		// <summary>スクロールの位置は 0 と表示の外の長さの間に収まります</summary>
		[Fact]
		public void ScrollStaysWithinExtent()
		{
			TDFontTextLetterWindow Window = new TDFontTextLetterWindow(false);
			Window.WindowUser.Show();
			Application.DoEvents();
			TDMainFrameControl Frame = TestWindow.GetFrame(Window);
			int View = Frame.MainControl.ClientSize.Height;
			Assert.True(View > 0);
			// The extent is 100 beyond the view, so 1000 clamps to MaxY minus the view height,
			// which is 100.
			Frame.MyScroll.MaxY = View + 100;
			Frame.MyScroll.PosY = 1000;
			Assert.Equal(100, Frame.MyScroll.PosY);
			Assert.True(Frame.MyScrollBarY.Enabled);
			Frame.MyScroll.PosY = -10;
			Assert.Equal(0, Frame.MyScroll.PosY);
			// An extent smaller than the view leaves nothing to scroll, so any position clamps to
			// 0.
			Frame.MyScroll.MaxY = View - 1;
			Frame.MyScroll.PosY = 50;
			Assert.Equal(0, Frame.MyScroll.PosY);
			Window.WindowUser.Close();
		}

		// <summary>切り替えとグループのボタンはツールのクリックで編集表示に届き、閉じる欄は設定を保存します</summary>
		[Fact]
		public void ToolsReachTextAndCloseStoresSetting()
		{
			TDFontTextLetterWindow Window = new TDFontTextLetterWindow(false);
			Window.WindowUser.Show();
			Application.DoEvents();
			RalmeMexControl Text = TestWindow.GetText(Window);
			Text.InstallNew();
			bool Markup = Text.UseMarkup;
			TestWindow.GetTool(Window, RalmeMexLanguage.TextWriterWindowToolTipMarkup).PerformClick();
			Assert.Equal(!Markup, Text.UseMarkup);

			ToolStripButton Left = TestWindow.GetTool(Window, RalmeMexLanguage.TextWriterWindowToolTipAlignmentLeft);
			ToolStripButton Center = TestWindow.GetTool(Window, RalmeMexLanguage.TextWriterWindowToolTipAlignmentCenter);
			// The alignment buttons act as a group: clicking Center checks it and unchecks Left.
			Left.PerformClick();
			Assert.True(Left.Checked);
			Center.PerformClick();
			Assert.Equal(TDDrawTextAlignment.Center, Text.Alignment);
			Assert.True(Center.Checked);
			Assert.False(Left.Checked);

			Text.TextLetter.InsertText("closing");
			// Closing clears the document and stores the window settings under the
			// TDFontTextLetterWindow module.
			Window.WindowUser.Close();
			Assert.Equal(0, Text.TextLetter.LetterLength);
			TDSetting Setting = TDSetting.GetModuleAlways("TDFontTextLetterWindow");
			// Center is stored as 1 within the range 0 to 3.
			Assert.Equal(1, Setting.GetByte("Alignment", 0, 3, 0));
			// The old value is passed as the default, so a pass means the toggled value was
			// stored.
			Assert.Equal(!Markup, Setting.GetBoolean("ShowMarkup", Markup));
		}

		// <summary>保存された折り返し幅を使う設定でウィンドウを作れ、入力した文字列はその幅で折り返します</summary>
		[Fact]
		public void StoredTextWidthBuildsWindowAndWraps()
		{
			TDSetting Setting = TDSetting.GetModuleAlways("TDFontTextLetterWindow");
			// The settings are written before the window is constructed, which is when the test
			// expects them to be read.
			Setting.SetBoolean("UseTextWidth", true);
			Setting.SetInt32("TextWidth", 300);
			try
			{
				TDFontTextLetterWindow Window = new TDFontTextLetterWindow(false);
				Window.WindowUser.Show();
				Application.DoEvents();
				RalmeMexControl Text = TestWindow.GetText(Window);
				Text.InstallNew();
				Text.TextLetter.InsertText("one two three four five six seven eight nine ten eleven twelve");
				Assert.Equal(300, Text.TextLetter.TextWidth);
				Assert.Equal(300, Text.TextLetter.DisplayWidth);
				// A height above two caret heights shows the text wrapped onto at least three
				// lines.
				Assert.True(Text.TextLetter.DisplayHeight > Text.TextLetter.CaretHeight * 2);
				Window.WindowUser.Close();
			}
			finally
			{
				// Resetting in finally keeps later windows from wrapping at 300.
				Setting.SetBoolean("UseTextWidth", false);
			}
		}
	}
}
