using System;
using TDDraw;

namespace RalmeMex
{
	/// <summary>
	/// TDFontTextLetterRestore裡面的類別(復原類別)
	/// </summary>
	public class TDFontTextLetterRestoreRemoveColor : ITDFontTextLetterRestore
	{
		/// <summary>
		/// 資料參考
		/// </summary>
		public uint Color;
		/// <summary>
		/// 資料參考
		/// </summary>
		public int ColorIndex;
		/// <summary>
		/// 資料參考
		/// </summary>
		public TDFontTextLetterRestoreType Type { get { return TDFontTextLetterRestoreType.RemoveColor; } }
		/// <summary>
		/// 資料參考
		/// </summary>
		public long Size { get { return 8; } }

		/// <summary>
		/// 建構函數
		/// </summary>
		/// <param name="Color">資料參照</param>
		/// <param name="ColorIndex">資料參照</param>
		public TDFontTextLetterRestoreRemoveColor(uint Color, int ColorIndex)
		{
			// The colour is a plain value, so this step never shares state with the caller. Size
			// is a fixed estimate of 8, so it adds little toward the memory cap.
			this.Color = Color;
			this.ColorIndex = ColorIndex;
		}
	}
}
