/*
 * Holds one entry in the text display's color list, pairing a color value and list number with
 * usage tracking.
 */
using System;

namespace TDDraw
{
	// <summary>文字列表示の色一覧の項目です</summary>
	public class TDDrawTextLetterColor
	{
		// <summary>色です</summary>
		public uint Color;

		// <summary>一覧での番号です</summary>
		public int ID;

		// <summary>この色の文字の数です</summary>
		public int UsedCount;

		// <summary>直前の操作で使われ始めたかです</summary>
		public bool IsColorUsed;

		// <summary>直前の操作で使われなくなったかです</summary>
		public bool IsColorUnused;

		// <summary>文字に使われているかを取得します</summary>
		public bool HasColorUsed
		{
			// Counts of zero or below read as unused, so a new entry starts unused.
			get { return UsedCount > 0; }
		}

		// <summary>色と番号を指定して作成します</summary>
		public TDDrawTextLetterColor(uint Color, int ID)
		{
			this.Color = Color;
			this.ID = ID;
		}
	}
}
