/*
 * Starts the program by running the text-letter editing window on the STA thread that Windows
 * Forms needs.
 */
using System;

namespace RalmeMex
{
	// <summary>プログラムの開始です</summary>
	static class Program
	{
		// <summary>文字列編集のウィンドウを実行します</summary>
		[STAThread]
		static void Main()
		{
			TDFontTextLetterWindow.Run();
		}
	}
}
