using System;

namespace TDDraw
{
	// <summary>文字列表示の保存と読み込みに使うメモリです</summary>
	public class TDDrawTextLetterMemory
	{
		// <summary>1 文字の情報の大きさです、種類、フォント、色と文字番号です</summary>
		public const int InfoSize = 5;

		// <summary>フォントです</summary>
		public TDDrawFont[] FontArray;

		// <summary>色です</summary>
		public uint[] ColorArray;

		// <summary>フォントごとの文字です、文字番号はこの中の位置です</summary>
		public char[][] FontLetterArray;

		// <summary>文字の数です</summary>
		public int LetterCount;

		// <summary>文字ごとの情報です</summary>
		public byte[] Memory;

		// <summary>文字ごとの情報の大きさです</summary>
		public int MemorySize;

		// <summary>種類を 3 ビットで圧縮しているかです、版 1 の圧縮形式です</summary>
		public bool UseTypeIDCompress3Bit;

		// <summary>圧縮した種類です</summary>
		public byte[] LetterTypeIDArray;

		// <summary>圧縮したフォントの番号です</summary>
		public byte[] FontIDArray;

		// <summary>圧縮した色の番号です</summary>
		public byte[] ColorIDArray;

		// <summary>圧縮した文字番号です</summary>
		public byte[] LetterIDArray;

		// <summary>文字数を指定して情報のメモリを作成します</summary>
		public void MakeInfoMemory(int Count)
		{
			LetterCount = Count;
			MemorySize = Count * InfoSize;
			Memory = new byte[MemorySize];
		}

		// <summary>1 文字の情報を書き込みます</summary>
		public void AddInfoValues(int Index, byte Type, byte FontID, byte ColorID, ushort LetterID)
		{
			int Offset = Index * InfoSize;
			Memory[Offset] = Type;
			Memory[Offset + 1] = FontID;
			Memory[Offset + 2] = ColorID;
			Memory[Offset + 3] = (byte)LetterID;
			Memory[Offset + 4] = (byte)(LetterID >> 8);
		}

		// <summary>乱数で文字ごとの情報を埋めます</summary>
		public void AddInfoRand(Random Rand, int SpaceMin, int SpaceMax, int WordMin, int WordMax, int SeparatorMin, int SeparatorMax, int NewLineMin, int NewLineMax)
		{
			throw new NotImplementedException();
		}
	}
}
