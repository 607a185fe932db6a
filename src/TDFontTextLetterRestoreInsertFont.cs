using System;
using TDDraw;

namespace RalmeMex
{
	/// <summary>
	/// TDFontTextLetterRestore裡面的類別(復原類別)
	/// </summary>
	public class TDFontTextLetterRestoreInsertFont : ITDFontTextLetterRestore
	{
		/// <summary>
		/// 資料參考
		/// </summary>
		public TDDrawFont Font;
		/// <summary>
		/// 資料參考
		/// </summary>
		public TDDrawFont OldFont;
		/// <summary>
		/// 資料參考
		/// </summary>
		public int FontIndex;
		/// <summary>
		/// 資料參考
		/// </summary>
		public TDFontTextLetterRestoreType Type { get { return TDFontTextLetterRestoreType.InsertFont; } }
		/// <summary>
		/// 資料參考
		/// </summary>
		public long Size { get { return 20; } }

		/// <summary>
		/// 建構函數
		/// </summary>
		/// <param name="Font">資料參照</param>
		/// <param name="OldFont">資料參照</param>
		/// <param name="FontIndex">資料參照</param>
		public TDFontTextLetterRestoreInsertFont(TDDrawFont Font, TDDrawFont OldFont, int FontIndex)
		{
			// Both fonts are kept by reference. Size is a fixed estimate of 20 that does not grow
			// with the fonts, so font data is not counted against the memory cap.
			this.Font = Font;
			this.OldFont = OldFont;
			this.FontIndex = FontIndex;
		}
	}
}
