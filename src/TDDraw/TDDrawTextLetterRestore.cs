/*
 * Holds a piece of text with a font and color number and a flag for each letter, together with the
 * font and color tables those numbers index. It is serializable. Install checks every length and
 * index before it stores anything, so a failed call leaves the fields unchanged. Size estimates
 * memory at five bytes per letter: a two-byte character and three bytes of numbers and flags.
 */
using System;
using RalmeMex;

namespace TDDraw
{
	// <summary>文字列の一部をフォントと色と一緒に持ちます、クリップボードと操作の記録の 1 つに使います</summary>
	[Serializable]
	public class TDDrawTextLetterRestore : ITDFontTextLetterRestore
	{
		// <summary>フォントです、操作の記録では追加、削除したフォントです</summary>
		public TDDrawFont[] FontArray;

		// <summary>文字ごとのフォントの番号です、操作の記録では文字列表示の番号です</summary>
		public byte[] FontSubArray;

		// <summary>色です、操作の記録では追加、削除した色です</summary>
		public uint[] ColorArray;

		// <summary>文字ごとの色の番号です、操作の記録では文字列表示の番号です</summary>
		public byte[] ColorSubArray;

		// <summary>文字ごとの区切りのフラグです</summary>
		public byte[] FlagArray;

		// <summary>文字です</summary>
		public char[] LetterArray;

		// <summary>操作の種類です</summary>
		public TDFontTextLetterRestoreType Type { get; set; }

		// <summary>操作した文字の位置、フォントか色の番号です</summary>
		public int Index;

		// <summary>差し替えたフォントか色の番号です</summary>
		public int ChangedID;

		// <summary>前の操作と一緒に戻すかです</summary>
		public bool UseLink;

		// <summary>おおよそのメモリの大きさを取得します</summary>
		public long Size
		{
			get { return 40 + (LetterArray == null ? 0 : LetterArray.LongLength * 5); }
		}

		// <summary>配列を指定して初期化します、長さや番号が合わなければ失敗します</summary>
		public bool Install(TDDrawFont[] FontArray, byte[] FontSubArray, uint[] ColorArray, byte[] ColorSubArray, byte[] FlagArray, char[] LetterArray)
		{
			if (FontArray == null || ColorArray == null || LetterArray == null || FontArray.Length == 0 || ColorArray.Length == 0)
				return false;
			if (FontSubArray.Length != LetterArray.Length || ColorSubArray.Length != LetterArray.Length || FlagArray.Length != LetterArray.Length)
				return false;
			for (int Loop = 0; Loop < LetterArray.Length; Loop++)
			{
				// Every letter's font and color numbers must fall inside the tables. The arrays
				// are kept by reference, not copied.
				if (FontSubArray[Loop] >= FontArray.Length || ColorSubArray[Loop] >= ColorArray.Length)
					return false;
			}

			this.FontArray = FontArray;
			this.FontSubArray = FontSubArray;
			this.ColorArray = ColorArray;
			this.ColorSubArray = ColorSubArray;
			this.FlagArray = FlagArray;
			this.LetterArray = LetterArray;
			return true;
		}
	}
}
