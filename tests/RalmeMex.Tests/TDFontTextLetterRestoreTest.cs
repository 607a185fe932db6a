/*
 * Checks the undo and redo record of font text edits: stepping backward and forward over recorded
 * items, a new edit dropping the items that could be redone, and the oldest items being dropped
 * once the list reaches its maximum.
 */
using RalmeMex;
using Xunit;

namespace RalmeMex.Tests
{
	// <summary>操作の記録の戻しとやり直しを確かめます</summary>
	public class TDFontTextLetterRestoreTest
	{
		// <summary>戻した操作はやり直せて、新しい操作でやり直しは消えます</summary>
		[Fact]
		public void BackwardForwardAndNewEditDropsForward()
		{
			TDFontTextLetterRestore Restore = new TDFontTextLetterRestore();
			Restore.AddInsertColor(0xFF000000, 0xFFFFFFFF, 0);
			Restore.AddRemoveColor(0xFF000000, 1);

			// The first backward step returns the newest item, after which HasForward is true and
			// a forward step hands back that same item.
			Assert.Equal(TDFontTextLetterRestoreType.RemoveColor, Restore.GetBackwardItem().Type);
			Assert.True(Restore.HasForward);
			Assert.Equal(TDFontTextLetterRestoreType.RemoveColor, Restore.GetForwardItem().Type);
			Assert.Equal(TDFontTextLetterRestoreType.RemoveColor, Restore.GetBackwardItem().Type);

			// Recording after a backward step discards the forward item, so the RemoveColor edit
			// is gone and backward steps yield InsertText, then InsertColor, then null.
			Restore.AddInsertText(0, "a", new byte[1], new short[1]);
			Assert.False(Restore.HasForward);
			Assert.Equal(TDFontTextLetterRestoreType.InsertText, Restore.GetBackwardItem().Type);
			Assert.Equal(TDFontTextLetterRestoreType.InsertColor, Restore.GetBackwardItem().Type);
			Assert.Null(Restore.GetBackwardItem());
		}

		// <summary>最大数に達すると古い操作を削除数だけ捨てます</summary>
		[Fact]
		public void FullListDropsDeleteCountOldest()
		{
			TDFontTextLetterRestore Restore = new TDFontTextLetterRestore();
			Restore.MaxCount = 3;
			Restore.DeleteCount = 2;
			// With MaxCount 3 and DeleteCount 2, the fourth add is expected to leave only the
			// items for indexes 2 and 3.
			for (int Loop = 0; Loop < 4; Loop++)
				Restore.AddInsertColor((uint)Loop, 0, Loop);

			TDFontTextLetterRestoreInsertColor Newest = (TDFontTextLetterRestoreInsertColor)Restore.GetBackwardItem();
			TDFontTextLetterRestoreInsertColor Kept = (TDFontTextLetterRestoreInsertColor)Restore.GetBackwardItem();
			Assert.Equal(3, Newest.ColorIndex);
			Assert.Equal(2, Kept.ColorIndex);
			Assert.Null(Restore.GetBackwardItem());
		}
	}
}
