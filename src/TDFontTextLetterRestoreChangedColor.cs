using System;
using TDDraw;

namespace RalmeMex
{
	/// <summary>
	/// TDFontTextLetterRestore裡面的類別(復原類別)
	/// </summary>
	public class TDFontTextLetterRestoreChangedColor : ITDFontTextLetterRestore
	{
		/// <summary>
		/// 資料參考
		/// </summary>
		public int ColorIndex;
		/// <summary>
		/// 資料參考
		/// </summary>
		public int Index;
		/// <summary>
		/// 資料參考
		/// </summary>
		public int Count;
		/// <summary>
		/// 資料參考
		/// </summary>
		public byte[] InfoArray;
		/// <summary>
		/// 資料參考
		/// </summary>
		public TDFontTextLetterRestoreType Type { get { return TDFontTextLetterRestoreType.ChangedColor; } }
		/// <summary>
		/// 資料參考
		/// </summary>
		public long Size { get { return InfoArray.LongLength + 28; } }

		/// <summary>
		/// 建構函數
		/// </summary>
		/// <param name="ColorIndex">資料參照</param>
		/// <param name="Index">資料參照</param>
		/// <param name="Count">資料參照</param>
		/// <param name="InfoArray">資料參照</param>
		public TDFontTextLetterRestoreChangedColor(int ColorIndex, int Index, int Count, byte[] InfoArray)
		{
			// The info array is kept by reference and Size reads its length, so it must not be
			// null. With a 10-byte info array, Size is 10 + 28 = 38; Count does not enter Size.
			this.ColorIndex = ColorIndex;
			this.Index = Index;
			this.Count = Count;
			this.InfoArray = InfoArray;
		}
	}
}
