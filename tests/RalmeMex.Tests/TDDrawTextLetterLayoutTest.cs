/*
 * Layout tests for TDDrawTextLetter: wrapping at a text width, justification, breaking a word at
 * an inserted separator, caret movement between lines of different lengths, and double-click
 * selection. Widths are measured by reading CaretX at the end of a one-line document, and
 * comparisons allow a pixel or two for rounding.
 */
using TDDraw;
using Xunit;

namespace RalmeMex.Tests
{
	// <summary>行の配置、区切り、揃え、キャレットとダブルクリックを確かめます</summary>
	public class TDDrawTextLetterLayoutTest
	{
		// <summary>単語の幅です</summary>
		private static int GetWidth(string Word)
		{
			TDDrawTextLetter Letter = TestText.Create(Word);
			// After FirstRight the caret's X is read as the rendered width of the whole word.
			Letter.SetCaretKey(TDDrawTextLetterCaretKey.FirstRight);
			return Letter.CaretX;
		}

		// <summary>幅で折り返し、一番広い単語より狭くはなりません</summary>
		[Fact]
		public void WrapsAtWidthNeverBelowWidestWord()
		{
			TDDrawTextLetter Letter = TestText.Create("aaa bbb ccc");
			int LineHeight = Letter.DisplayHeight;
			// Two pixels over the width of "aaa " leaves room for one word per line, so three
			// lines are expected.
			Letter.SetTextWidth(GetWidth("aaa ") + 2);
			Assert.True(Letter.IsDisplayWidthChanged);
			Assert.InRange(Letter.DisplayHeight, LineHeight * 3 - 2, LineHeight * 3 + 2);

			// A width of 1 is narrower than any word, so the displayed width stays near the widest
			// word instead of going lower.
			Letter.SetTextWidth(1);
			Assert.InRange(Letter.DisplayWidth, Letter.WordMaxWidth - 1, Letter.WordMaxWidth + 1);
			Assert.InRange(Letter.DisplayHeight, LineHeight * 3 - 2, LineHeight * 3 + 2);
		}

		// <summary>両端揃えでは折り返した行の終わりが幅に揃い、最後の行は揃いません</summary>
		[Fact]
		public void JustifiedLineEndsAtWidth()
		{
			TDDrawTextLetter Letter = TestText.Create("aa bbb ccc");
			// The width fits "aa bbb c", so "ccc" wraps, and at index 6 the first line ends after
			// "bbb".
			Letter.SetTextWidth(GetWidth("aa bbb c"));
			Letter.Alignment = TDDrawTextAlignment.Justified;
			TestText.MoveTo(Letter, 6);
			Assert.InRange(Letter.CaretX, Letter.DisplayWidth - 1, Letter.DisplayWidth + 1);
			Letter.SetCaretKey(TDDrawTextLetterCaretKey.FirstRight);
			Assert.True(Letter.CaretX < Letter.DisplayWidth - 5);

			Letter.Alignment = TDDrawTextAlignment.Left;
			TestText.MoveTo(Letter, 6);
			Assert.True(Letter.CaretX < Letter.DisplayWidth - 5);
		}

		// <summary>区切りの点で単語が折り返し、区切りを使わなければ折り返しません</summary>
		[Fact]
		public void BreaksWordAtSeparator()
		{
			TDDrawTextLetter Letter = TestText.Create("aaaabbbb");
			int LineHeight = Letter.DisplayHeight;
			TestText.MoveTo(Letter, 4);
			// A separator is inserted between the four a's and the four b's; the width is then set
			// to fit "aaaa-" so the word can break there.
			Letter.SetCaretKey(TDDrawTextLetterCaretKey.InsertSeparator);
			Assert.True(Letter.IsSeparatorChanged);
			Letter.SetTextWidth(GetWidth("aaaa-") + 2);
			Assert.InRange(Letter.DisplayHeight, LineHeight * 2 - 2, LineHeight * 2 + 2);

			// Without separators the word is unbroken, so its full width becomes WordMaxWidth and
			// it sits on one line.
			Letter.UseSeparator = false;
			Assert.InRange(Letter.DisplayHeight, LineHeight - 2, LineHeight + 2);
			Assert.InRange(Letter.WordMaxWidth, GetWidth("aaaabbbb") - 1, GetWidth("aaaabbbb") + 1);
		}

		// <summary>上下の移動は短い行を越えて列を保ちます、行の終わりと始めに移れます</summary>
		[Fact]
		public void MoveUpDownKeepsColumn()
		{
			TDDrawTextLetter Letter = TestText.Create("abcdef\nab\nabcdef");
			// Index 5 is near the end of the first "abcdef", so moving down to "ab" has to shorten
			// X, and moving down again must bring back the remembered column.
			TestText.MoveTo(Letter, 5);
			int X = Letter.CaretX;
			Letter.SetCaretKey(TDDrawTextLetterCaretKey.MoveDown);
			Assert.True(Letter.CaretX < X);
			Letter.SetCaretKey(TDDrawTextLetterCaretKey.MoveDown);
			Assert.Equal(X, Letter.CaretX);
			Letter.SetCaretKey(TDDrawTextLetterCaretKey.LastLeft);
			Assert.Equal(0, Letter.CaretX);
			// A second LastLeft at the line start does not move the caret, and
			// IsCaretPositionChanged shows that.
			Letter.SetCaretKey(TDDrawTextLetterCaretKey.LastLeft);
			Assert.False(Letter.IsCaretPositionChanged);
		}

		// <summary>ダブルクリックは単語を選択し、前の選択の中なら行を選択します</summary>
		[Fact]
		public void DoubleClickSelectsWordThenLine()
		{
			TDDrawTextLetter Letter = TestText.Create("hello world\nnext");
			TestText.MoveTo(Letter, 8);
			int X = Letter.CaretX;
			Letter.MouseDoubleClick(X, 2, 0, 0);
			Assert.Equal(6, Letter.SelectIndex);
			Assert.Equal(5, Letter.SelectCount);
			// The earlier selection is passed back in; with the click inside it, the second double
			// click widens to the whole 11-letter line without the newline.
			Letter.MouseDoubleClick(X, 2, Letter.SelectIndex, Letter.SelectCount);
			Assert.Equal(0, Letter.SelectIndex);
			Assert.Equal(11, Letter.SelectCount);
		}
	}
}
