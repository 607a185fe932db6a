/*
 * Helpers that build a one-font, one-colour TDDrawTextLetter, read its text back and place the
 * caret. The assembly attribute turns off xUnit parallel runs, since the tests share static
 * settings, language tables and open forms.
 */
using System.Drawing;
using System.Text;
using TDDraw;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace RalmeMex.Tests
{
	// <summary>テストの文字列表示を作ります</summary>
	static class TestText
	{
		// <summary>テストのフォントです</summary>
		public static TDDrawFont Font(float Size)
		{
			return new TDDrawFont(FontFamily.GenericSansSerif.Name, Size, FontStyle.Regular, GraphicsUnit.Pixel);
		}

		// <summary>1 つのフォントと色の文書を作ります</summary>
		public static TDDrawTextLetter Create(string Text, int LetterMax = 100, int FontMax = 4)
		{
			TDDrawTextLetter Letter = new TDDrawTextLetter();
			Letter.Install(false, true, TDDrawTextAlignment.Left, Text, Font(20), FontMax, 0xFF000000, 4, LetterMax, '-', 10000, 1, 1);
			return Letter;
		}

		// <summary>文書の文字列を返します</summary>
		public static string GetText(TDDrawTextLetter Letter)
		{
			// The letter memory holds UTF-16 bytes, decoded with Encoding.Unicode.
			return Encoding.Unicode.GetString(Letter.GetMemoryLetter().Memory);
		}

		// <summary>キャレットを位置に移します</summary>
		public static void MoveTo(TDDrawTextLetter Letter, int Index)
		{
			// The caret goes to the start first, then takes Index steps right; Index 0 leaves it
			// at the start.
			Letter.SetCaretKey(TDDrawTextLetterCaretKey.FirstLeft);
			for (int Loop = 0; Loop < Index; Loop++)
				Letter.SetCaretKey(TDDrawTextLetterCaretKey.MoveRight);
		}
	}
}
