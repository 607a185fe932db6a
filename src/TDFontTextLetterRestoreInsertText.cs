using System;
using TDDraw;

namespace RalmeMex
{
	/// <summary>
	/// TDFontTextLetterRestore裡面的類別(復原類別)
	/// </summary>
	public class TDFontTextLetterRestoreInsertText : ITDFontTextLetterRestore
	{
		/// <summary>
		/// 資料參考
		/// </summary>
		public int Index;
		/// <summary>
		/// 資料參考
		/// </summary>
		public string Text;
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
		public TDFontTextLetterRestoreType Type { get { return TDFontTextLetterRestoreType.InsertText; } }
		/// <summary>
		/// 資料參考
		/// </summary>
		public long Size { get { return InfoArray.LongLength + SizeArray.LongLength * 2 + Text.Length * 2 + 28; } }

		/// <summary>
		/// 建構函數
		/// </summary>
		/// <param name="Index">資料參照</param>
		/// <param name="Text">資料參照</param>
		/// <param name="InfoArray">資料參照</param>
		/// <param name="SizeArray">資料參照</param>
		public TDFontTextLetterRestoreInsertText(int Index, string Text, byte[] InfoArray, short[] SizeArray)
		{
			// The arrays are kept by reference, not copied, so the caller must not change them
			// afterwards or the recorded step changes too. Size reads all three arrays and the
			// text, so none may be null.
			this.Index = Index;
			this.Text = Text;
			this.InfoArray = InfoArray;
			this.SizeArray = SizeArray;
		}
	}
}
