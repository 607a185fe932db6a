/*
 * Checks the modal font text dialog end to end. A timer fires while ShowDialog blocks, finds the
 * visible window and acts on its edit view, either applying an edit or closing. The test then
 * checks that apply writes the text, fonts, restore list and alignment back into the shared args,
 * and that a second dialog opened from those args starts with that text and undo history.
 */
using System.Linq;
using System.Windows.Forms;
using TDDrawUser;
using Xunit;

namespace RalmeMex.Tests
{
	// <summary>ダイアログとしての編集を確かめます</summary>
	public class TDFontTextLetterWindowDialogTest
	{
		// <summary>表示中のダイアログで動作をします</summary>
		private static void WhileShown(System.Action<RalmeMexControl> Action)
		{
			// ShowDialog runs its own message loop, so this timer's tick runs inside it once the
			// dialog is up; stopping first makes the action run once.
			Timer Look = new Timer();
			Look.Interval = 500;
			Look.Tick += delegate
			{
				Look.Stop();
				TDWindowUser Shown = Application.OpenForms.OfType<TDWindowUser>().First(Item => Item.Visible);
				RalmeMexControl Text = (RalmeMexControl)((TDMainFrameControl)Shown.Device.MainControl).MainControl;
				Action(Text);
			};
			Look.Start();
		}

		// <summary>適用は文字列と操作の記録を引数に書き戻し、次のダイアログはそこから始まります</summary>
		[Fact]
		public void ApplyWritesBackAndSecondDialogRestores()
		{
			TDFontTextLetterArgs Args = new TDFontTextLetterArgs();
			Args.TextAlignment = TDDraw.TDDrawTextAlignment.Right;
			WhileShown(Text =>
			{
				Text.TextLetter.InsertText("Hi");
				ToolStrip Bar = ((TDMainFrameControl)Text.Parent.Parent).Controls.OfType<ToolStrip>().First();
				// The apply button is found by its tooltip in the current language table, so the
				// lookup depends on the loaded language.
				Bar.Items.OfType<ToolStripButton>().First(Item => Item.ToolTipText == RalmeMexLanguage.TextWriterWindowText[RalmeMexLanguage.TextWriterWindowToolTipApply]).PerformClick();
			});
			Assert.True(TDFontTextLetterWindow.ShowDialog(Args));
			Assert.Equal(2, Args.Memory.LetterCount);
			Assert.Single(Args.Memory.FontArray);
			Assert.NotEmpty(Args.RestoreList);
			Assert.Equal(TDDraw.TDDrawTextAlignment.Right, Args.TextAlignment);

			int Length = -1;
			bool CanRestore = false;
			WhileShown(Text =>
			{
				Length = Text.TextLetter.LetterLength;
				CanRestore = Text.TextLetter.CanRestoreBackward;
				Text.FindForm().Close();
			});
			// Closing without applying makes ShowDialog return false, while the length and undo
			// state read inside the dialog still show the earlier applied text.
			Assert.False(TDFontTextLetterWindow.ShowDialog(Args));
			Assert.Equal(2, Length);
			Assert.True(CanRestore);
			TDFontTextLetterWindow.RemoveDialog();
		}
	}
}
