using System;
using TDDraw;

namespace RalmeMex
{
	/// <summary>
	/// TDFontTextLetterRestore裡面的類別(復原類別)
	/// </summary>
	public class TDFontTextLetterRestoreInsertFontColor : ITDFontTextLetterRestore
	{
		/// <summary>
		/// 資料參考
		/// </summary>
		public TDDrawFont[] FontArray;
		/// <summary>
		/// 資料參考
		/// </summary>
		public int[] FontIndexArray;
		/// <summary>
		/// 資料參考
		/// </summary>
		public uint[] ColorArray;
		/// <summary>
		/// 資料參考
		/// </summary>
		public int[] ColorIndexArray;
		/// <summary>
		/// 資料參考
		/// </summary>
		public TDFontTextLetterRestoreType Type { get { return TDFontTextLetterRestoreType.InsertFontColor; } }
		/// <summary>
		/// 資料參考
		/// </summary>
		public long Size { get { return FontArray.Length * 8 + FontIndexArray.Length * 4 + ColorArray.Length * 4 + ColorIndexArray.Length * 4 + 32; } }

		/// <summary>
		/// 建構函數
		/// </summary>
		/// <param name="FontArray">資料參照</param>
		/// <param name="FontIndexArray">資料參照</param>
		/// <param name="ColorArray">資料參照</param>
		/// <param name="ColorIndexArray">資料參照</param>
		public TDFontTextLetterRestoreInsertFontColor(TDDrawFont[] FontArray, int[] FontIndexArray, uint[] ColorArray, int[] ColorIndexArray)
		{
			// All four arrays are kept by reference and Size reads each length, so none may be
			// null. Fonts count 8 each; with 2 fonts and 3 colours Size is 2*8 + 2*4 + 3*4 + 3*4 +
			// 32 = 80.
			this.FontArray = FontArray;
			this.FontIndexArray = FontIndexArray;
			this.ColorArray = ColorArray;
			this.ColorIndexArray = ColorIndexArray;
		}
	}
}
