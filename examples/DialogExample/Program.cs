/*
 * Opens the text-letter dialog twice with one shared argument object, then prints whether each run
 * was applied and the letters, undo steps and fonts left in it, and removes the dialog once at the
 * end.
 */
using System;
using RalmeMex;
using TDDraw;

namespace DialogExample
{
	// <summary>別のプログラムが RalmeMex のダイアログで文字列を編集する例です</summary>
	static class Program
	{
		// <summary>ダイアログを 2 度表示し、戻った文字列を表示します</summary>
		[STAThread]
		static void Main()
		{
			TDFontTextLetterArgs Args = new TDFontTextLetterArgs();
			for (int Loop = 1; Loop <= 2; Loop++)
			{
				bool Applied = TDFontTextLetterWindow.ShowDialog(Args);
				Console.WriteLine("Dialog {0}: {1}", Loop, Applied ? "applied" : "closed without apply");
				// Memory can come back null, and the loop then skips the counts and fonts for that
				// run.
				if (Args.Memory == null)
				{
					Console.WriteLine("  no text");
					continue;
				}
				Console.WriteLine("  {0} letters, {1} undo steps", Args.Memory.LetterCount, Args.RestoreList.Count);
				foreach (TDDrawFont Font in Args.Memory.FontArray)
					Console.WriteLine("  font {0} {1} {2}", Font.Name, Font.Size, Font.Style);
			}
			TDFontTextLetterWindow.RemoveDialog();
		}
	}
}
