using System;
using TDDraw;

namespace RalmeMex
{
	/// <summary>
	/// TDFontTextLetterRestore裡面的類別(復原類別)
	/// </summary>
	public class TDFontTextLetterRestoreInsertColor : ITDFontTextLetterRestore
	{
		/// <summary>
		/// 資料參考
		/// </summary>
		public uint Color;
		/// <summary>
		/// 資料參考
		/// </summary>
		public uint OldColor;
		/// <summary>
		/// 資料參考
		/// </summary>
		public int ColorIndex;
		/// <summary>
		/// 資料參考
		/// </summary>
		public TDFontTextLetterRestoreType Type { get { return TDFontTextLetterRestoreType.InsertColor; } }
		/// <summary>
		/// 資料參考
		/// </summary>
		public long Size { get { return 12; } }

		/// <summary>
		/// 建構函數
		/// </summary>
		/// <param name="Color">資料參照</param>
		/// <param name="OldColor">資料參照</param>
		/// <param name="ColorIndex">資料參照</param>
		public TDFontTextLetterRestoreInsertColor(uint Color, uint OldColor, int ColorIndex)
		{
			// Both colours are plain values, so this step never shares state with the caller. Size
			// is a fixed estimate of 12, so it adds little toward the memory cap.
			this.Color = Color;
			this.OldColor = OldColor;
			this.ColorIndex = ColorIndex;
		}
	}
}
