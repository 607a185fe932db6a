/*
 * Tests editing in TDDrawTextLetter: typing and deleting, building a document from text with line
 * endings converted, select-all being replaced by typing, pasting a selection together with its
 * font and colour into another document, undoing and redoing font changes, and the limits on
 * letters and fonts. Each test works through the public editing calls and checks the text, counts
 * and state flags.
 */
using TDDraw;
using Xunit;

namespace RalmeMex.Tests
{
	// <summary>文書、入力、選択、クリップボード、操作の記録とフォントと色の一覧を確かめます</summary>
	public class TDDrawTextLetterTest
	{
		// <summary>入力、改行と後退キー、文字列からの文書です</summary>
		[Fact]
		public void TypingAndPlainText()
		{
			TDDrawTextLetter Letter = TestText.Create("");
			foreach (char Item in "abc")
				Letter.InsertLetter(Item);
			Letter.SetCaretKey(TDDrawTextLetterCaretKey.InsertNewLine);
			Letter.InsertLetter('d');
			// The backspace removes only the 'd', so the newline stays in the text.
			Letter.SetCaretKey(TDDrawTextLetterCaretKey.DeleteBackward);
			Assert.Equal("abc\n", TestText.GetText(Letter));
			Assert.True(Letter.IsCaretPositionChanged);

			// "\r\n" and a lone "\r" each become "\n", and the tab is not kept.
			Assert.Equal("ab\ncd\ne", TestText.GetText(TestText.Create("ab\r\ncd\re\t")));
		}

		// <summary>全てを選択すると入力が置き換え、選択を無くせます</summary>
		[Fact]
		public void SelectAllIsReplacedByTyping()
		{
			TDDrawTextLetter Letter = TestText.Create("hello");
			// Turning ShowSelect on selects all five letters.
			Letter.ShowSelect = true;
			Assert.Equal(5, Letter.SelectCount);
			Assert.True(Letter.IsSelectChanged);
			Letter.InsertLetter('x');
			Assert.Equal("x", TestText.GetText(Letter));
			Assert.False(Letter.ShowSelect);
		}

		// <summary>選択をフォントと色と一緒に別の文書に貼り付けると、無いフォントが追加され、一度に戻せます</summary>
		[Fact]
		public void PasteAddsFontAndUndoesAsOne()
		{
			TDDrawTextLetter Source = TestText.Create("ab");
			// With nothing selected there is nothing to copy, so GetMemorySelect returns null.
			Assert.Null(Source.GetMemorySelect());
			Source.ShowSelect = true;
			TDDrawTextLetterRestore Piece = Source.GetMemorySelect();

			TDDrawTextLetter Target = new TDDrawTextLetter();
			Target.Install(false, true, TDDrawTextAlignment.Left, "xy", TestText.Font(30), 4, 0xFFFF0000, 4, 100, '-', 10000, 1, 1);
			Target.SetCaretKey(TDDrawTextLetterCaretKey.FirstRight);
			// Pasting at the end of "xy" brings in the source's font and colour, so Target grows
			// to two fonts.
			Target.SetCaretMemory(Piece);
			Assert.Equal("xyab", TestText.GetText(Target));
			Assert.True(Target.IsFontAdd && Target.IsColorAdd);
			Assert.Equal(2, Target.FontCount);
			Assert.True(Target.FontList[1].HasFontUsed);

			// One undo removes the pasted text, the added font and the added colour together, and
			// leaves nothing further to undo.
			Target.RestoreBackward();
			Assert.Equal("xy", TestText.GetText(Target));
			Assert.Equal(1, Target.FontCount);
			Assert.Equal(1, Target.ColorCount);
			Assert.False(Target.CanRestoreBackward);
			Target.RestoreForward();
			Assert.Equal("xyab", TestText.GetText(Target));
		}

		// <summary>フォントの差し替えは戻してやり直せ、使われているフォントは削除されません</summary>
		[Fact]
		public void ChangedFontUndoAndDeleteRules()
		{
			TDDrawTextLetter Letter = TestText.Create("aab");
			Letter.AddFont(TestText.Font(40));
			Assert.True(Letter.IsFontAdd);
			TDDrawTextLetterFont Added = Letter.FontList[1];

			Letter.FindFont(Letter.FontList[0]);
			Assert.Equal(3, Letter.SelectCount);
			Letter.ChangedFont(Added);
			Assert.True(Letter.IsFontUsed && Letter.IsFontUnused);
			Assert.Equal(2, Added.LetterCount);

			// Added is in use, so deleting it does nothing and two fonts remain.
			Letter.DeleteFont(Added);
			Assert.Equal(2, Letter.FontCount);

			// Undoing the font change leaves Added unused, so the next DeleteFont removes it, and
			// that removal can itself be undone.
			Letter.RestoreBackward();
			Assert.False(Added.HasFontUsed);
			Letter.DeleteFont(Added);
			Assert.True(Letter.IsFontRemove);
			Assert.Equal(1, Letter.FontCount);
			Letter.RestoreBackward();
			Assert.Equal(2, Letter.FontCount);
		}

		// <summary>文字、フォントと色の最大数を超える操作は何もせずにエラーを伝えます</summary>
		[Fact]
		public void LimitsRefuseAndReport()
		{
			// The assertions show this document can take no fourth letter and no second font.
			TDDrawTextLetter Letter = TestText.Create("abc", 3, 1);
			Letter.InsertLetter('d');
			Assert.True(Letter.IsErrorLetterMax && Letter.HasErrorOccurred);
			Assert.Equal("abc", TestText.GetText(Letter));

			Letter.AddFont(TestText.Font(40));
			Assert.True(Letter.IsErrorFontMax);
			Assert.False(Letter.CanAddFont);

			TDDrawTextLetter Other = new TDDrawTextLetter();
			Other.Install(false, true, TDDrawTextAlignment.Left, "z", TestText.Font(40), 4, 0xFF000000, 4, 100, '-', 10000, 1, 1);
			Other.ShowSelect = true;
			Letter.ShowSelect = true;
			// Pasting a selection whose font this document lacks would need a second font, so it
			// is refused with IsErrorFontMax and the text stays "abc".
			Letter.SetCaretMemory(Other.GetMemorySelect());
			Assert.True(Letter.IsErrorFontMax);
			Assert.Equal("abc", TestText.GetText(Letter));
		}
	}
}
