/*
 * Drives the font and colour panel of a TDFontTextLetterWindow by calling control handlers
 * directly and checks the effect on the document: a click on a list row changes the selected
 * letters' font, leaving the width field sets a fixed text width and puts back a rejected value,
 * and the panel's buttons do nothing before a document exists and never delete the last font.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TDDraw;
using TDDrawUser;
using Xunit;

namespace RalmeMex.Tests
{
	// <summary>パネルの一覧、入力欄とボタンが編集表示に届くかを確かめます</summary>
	public class TDFontTextLetterPanelTest
	{
		// <summary>コントロールの保護されたメソッドを呼びます</summary>
		private static void Invoke(Control Target, string Name, EventArgs Args)
		{
			// Looks up the non-public instance method whose single parameter has the exact runtime
			// type of Args, so a MouseEventArgs finds OnMouseDown(MouseEventArgs) and
			// EventArgs.Empty finds OnLeave(EventArgs).
			Target.GetType().GetMethod(Name, BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { Args.GetType() }, null).Invoke(Target, new object[] { Args });
		}

		// <summary>一覧の行のクリックは選択の文字のフォントを差し替えます</summary>
		[Fact]
		public void RowClickChangesFont()
		{
			TDFontTextLetterWindow Window = new TDFontTextLetterWindow(false);
			RalmeMexControl Text = TestWindow.GetText(Window);
			Text.InstallNew();
			Text.TextLetter.InsertText("abc");
			Text.AddFont(TestText.Font(33));
			Text.ShowSelect(true);
			TDColumnControl FontColumn = TestWindow.GetPanel(Window).Controls.OfType<TDColumnControl>().First();
			// Y passes the header and one full row and lands 2 pixels into the next row, which the
			// assertions expect to be the added font at FontList[1].
			MouseEventArgs Click = new MouseEventArgs(MouseButtons.Left, 1, 5, FontColumn.ColumnHeight + FontColumn.RowHeight + 2, 0);
			Invoke(FontColumn, "OnMouseDown", Click);
			Invoke(FontColumn, "OnMouseUp", Click);
			Assert.True(Text.TextLetter.FontList[1].HasFontUsed);
			Assert.False(Text.TextLetter.FontList[0].HasFontUsed);
		}

		// <summary>幅の入力は固定の折り返し幅にし、範囲の外の値は元に戻します</summary>
		[Fact]
		public void WidthValueReachesTextWidth()
		{
			TDFontTextLetterWindow Window = new TDFontTextLetterWindow(false);
			RalmeMexControl Text = TestWindow.GetText(Window);
			Text.InstallNew();
			TDFontTextLetterPanel Panel = TestWindow.GetPanel(Window);
			TDValueControl Width = Panel.ValueArray[1];
			Width.Enabled = true;
			Width.Text = "300";
			// OnLeave is what applies the typed value, so changing Text alone is not enough.
			Invoke(Width, "OnLeave", EventArgs.Empty);
			Assert.True(Text.UseTextWidth);
			Assert.Equal(300, Text.TextLetter.TextWidth);
			// A width of 0 is rejected: the field shows "300" again and the text width stays 300.
			Width.Text = "0";
			Invoke(Width, "OnLeave", EventArgs.Empty);
			Assert.Equal("300", Width.Text);
			Assert.Equal(300, Text.TextLetter.TextWidth);
		}

		// <summary>文書の無い間の編集のボタンは何もせず、最後のフォントは削除のボタンでも残ります</summary>
		[Fact]
		public void DeleteKeepsLastFont()
		{
			TDFontTextLetterWindow Window = new TDFontTextLetterWindow(false);
			Window.WindowUser.Show();
			Application.DoEvents();
			RalmeMexControl Text = TestWindow.GetText(Window);
			TDFontTextLetterPanel Panel = TestWindow.GetPanel(Window);
			// These clicks come before InstallNew, so they must not throw while there is no
			// document.
			Panel.ButtonArray[1].PerformClick();
			Panel.ButtonArray[4].PerformClick();
			Text.InstallNew();
			// InstallNew is what enables these buttons.
			Assert.True(Panel.ButtonArray[1].Enabled);
			Assert.True(Panel.ButtonArray[2].Enabled);
			// With one font in the document, this button leaves the count at one.
			Panel.ButtonArray[2].PerformClick();
			Assert.Equal(1, Text.TextLetter.FontCount);
			Window.WindowUser.Close();
		}
	}
}
