/*
 * Reaches into the control tree of a built window: the frame is the device's main control, the
 * edit view is the frame's main control, the panel is the frame's splitter control, and toolbar
 * buttons are found by tooltip text.
 */
using System.Linq;
using System.Windows.Forms;
using TDDrawUser;

namespace RalmeMex.Tests
{
	// <summary>プログラムの組み立てたウィンドウから部品を取り出します</summary>
	static class TestWindow
	{
		// <summary>ウィンドウのフレームを返します</summary>
		public static TDMainFrameControl GetFrame(TDFontTextLetterWindow Window)
		{
			return (TDMainFrameControl)Window.WindowUser.Device.MainControl;
		}

		// <summary>ウィンドウの編集表示を返します</summary>
		public static RalmeMexControl GetText(TDFontTextLetterWindow Window)
		{
			return (RalmeMexControl)GetFrame(Window).MainControl;
		}

		// <summary>ウィンドウのパネルを返します</summary>
		public static TDFontTextLetterPanel GetPanel(TDFontTextLetterWindow Window)
		{
			return (TDFontTextLetterPanel)GetFrame(Window).SpliterControl;
		}

		// <summary>新しい文書の編集表示を返します</summary>
		public static RalmeMexControl CreateText()
		{
			// The window is built but never shown, so only the edit view is used.
			RalmeMexControl Text = GetText(new TDFontTextLetterWindow(false));
			Text.InstallNew();
			return Text;
		}

		// <summary>ツールチップの文字列のツールバーのボタンを返します</summary>
		public static ToolStripButton GetTool(TDFontTextLetterWindow Window, int TipIndex)
		{
			ToolStrip Bar = GetFrame(Window).Controls.OfType<ToolStrip>().First();
			// First throws when no button has that tooltip; the tooltip is compared against the
			// current language table.
			return Bar.Items.OfType<ToolStripButton>().First(Item => Item.ToolTipText == RalmeMexLanguage.TextWriterWindowText[TipIndex]);
		}
	}
}
