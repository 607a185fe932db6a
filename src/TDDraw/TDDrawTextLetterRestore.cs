using System;

namespace TDDraw
{
	// <summary>文字列の一部をフォントと色と一緒に持ちます、クリップボードと操作の記録に使います</summary>
	[Serializable]
	public class TDDrawTextLetterRestore
	{
		// <summary>フォントです</summary>
		public TDDrawFont[] FontArray;

		// <summary>文字ごとのフォントの番号です</summary>
		public byte[] FontSubArray;

		// <summary>色です</summary>
		public uint[] ColorArray;

		// <summary>文字ごとの色の番号です</summary>
		public byte[] ColorSubArray;

		// <summary>文字ごとの区切りなどのフラグです</summary>
		public byte[] FlagArray;

		// <summary>文字です</summary>
		public char[] LetterArray;

		// <summary>配列を指定して初期化します、長さや番号が合わなければ失敗します</summary>
		public bool Install(TDDrawFont[] FontArray, byte[] FontSubArray, uint[] ColorArray, byte[] ColorSubArray, byte[] FlagArray, char[] LetterArray)
		{
			if (FontArray == null || ColorArray == null || LetterArray == null || FontArray.Length == 0 || ColorArray.Length == 0)
				return false;
			if (FontSubArray.Length != LetterArray.Length || ColorSubArray.Length != LetterArray.Length || FlagArray.Length != LetterArray.Length)
				return false;
			for (int Loop = 0; Loop < LetterArray.Length; Loop++)
			{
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
