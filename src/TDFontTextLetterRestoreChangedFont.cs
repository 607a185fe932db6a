using System;
using TDDraw;

namespace RalmeMex
{
	/// <summary>
	/// TDFontTextLetterRestore裡面的類別(復原類別)
	/// </summary>
	public class TDFontTextLetterRestoreChangedFont : ITDFontTextLetterRestore
	{
		/// <summary>
		/// 資料參考
		/// </summary>
		public int FontIndex;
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
		public short[] SizeArray;
		/// <summary>
		/// 資料參考
		/// </summary>
		public TDFontTextLetterRestoreType Type { get { return TDFontTextLetterRestoreType.ChangedFont; } }
		/// <summary>
		/// 資料參考
		/// </summary>
		public long Size { get { return InfoArray.LongLength + SizeArray.LongLength * 2 + 28; } }

		/// <summary>
		/// 建構函數
		/// </summary>
		/// <param name="FontIndex">資料參照</param>
		/// <param name="Index">資料參照</param>
		/// <param name="Count">資料參照</param>
		/// <param name="InfoArray">資料參照</param>
		/// <param name="SizeArray">資料參照</param>
		public TDFontTextLetterRestoreChangedFont(int FontIndex, int Index, int Count, byte[] InfoArray, short[] SizeArray)
		{
			// Both arrays are kept by reference and Size reads their lengths, so neither may be
			// null. With a 10-byte info array and 10 sizes, Size is 10 + 10*2 + 28 = 58; Count
			// does not enter Size.
			this.FontIndex = FontIndex;
			this.Index = Index;
			this.Count = Count;
			this.InfoArray = InfoArray;
			this.SizeArray = SizeArray;
		}
	}
}
