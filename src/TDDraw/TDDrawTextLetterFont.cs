/*
 * Holds one font list entry for the letter display: the font and its number in the list, two
 * counts, and two flags for whether the last operation began or stopped using the font.
 */
using System;

namespace TDDraw
{
	// <summary>文字列表示のフォント一覧の項目です</summary>
	public class TDDrawTextLetterFont
	{
		// <summary>フォントです</summary>
		public TDDrawFont Font;

		// <summary>一覧での番号です</summary>
		public int ID;

		// <summary>このフォントで使われている文字の種類の数です</summary>
		public int LetterCount;

		// <summary>このフォントの文字の数です</summary>
		public int UsedCount;

		// <summary>直前の操作で使われ始めたかです</summary>
		public bool IsFontUsed;

		// <summary>直前の操作で使われなくなったかです</summary>
		public bool IsFontUnused;

		// <summary>文字に使われているかを取得します</summary>
		public bool HasFontUsed
		{
			// True while UsedCount is above zero, so the entry counts as used only while at least
			// one letter refers to it.
			get { return UsedCount > 0; }
		}

		// <summary>フォントと番号を指定して作成します</summary>
		public TDDrawTextLetterFont(TDDrawFont Font, int ID)
		{
			this.Font = Font;
			this.ID = ID;
		}
	}
}
