using System;
using TDDraw;

namespace RalmeMex
{
	/// <summary>
	/// TDFontTextLetterRestore裡面的類別(復原類別)
	/// </summary>
	public class TDFontTextLetterRestoreRemoveFont : ITDFontTextLetterRestore
	{
		/// <summary>
		/// 資料參考
		/// </summary>
		public TDDrawFont Font;
		/// <summary>
		/// 資料參考
		/// </summary>
		public int FontIndex;
		/// <summary>
		/// 資料參考
		/// </summary>
		public TDFontTextLetterRestoreType Type { get { return TDFontTextLetterRestoreType.RemoveFont; } }
		/// <summary>
		/// 資料參考
		/// </summary>
		public long Size { get { return 12; } }

		/// <summary>
		/// 建構函數
		/// </summary>
		/// <param name="Font">資料參照</param>
		/// <param name="FontIndex">資料參照</param>
		public TDFontTextLetterRestoreRemoveFont(TDDrawFont Font, int FontIndex)
		{
			// The font is kept by reference. Size is a fixed estimate of 12 that does not grow
			// with the font, so font data is not counted against the memory cap.
			this.Font = Font;
			this.FontIndex = FontIndex;
		}
	}
}
