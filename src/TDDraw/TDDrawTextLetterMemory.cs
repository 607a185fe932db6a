/*
 * Keeps letter records in one flat byte buffer, five bytes per letter: type, font number, color
 * number and a 16-bit letter number. The letter number is a position in that font's
 * FontLetterArray entry. MakeInfoMemory has to run first, because AddInfoValues, GetInfoValues and
 * AddInfoRand index Memory and read LetterCount. The static PackArray and UnpackValue store
 * integer arrays at a fixed bit width, lowest bit first.
 */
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
			// The letter number is stored low byte first; GetInfoValues joins the two bytes back
			// in the same order.
			Memory[Offset + 3] = (byte)LetterID;
			Memory[Offset + 4] = (byte)(LetterID >> 8);
		}

		// <summary>1 文字の情報を返します</summary>
		public void GetInfoValues(int Index, out byte Type, out byte FontID, out byte ColorID, out ushort LetterID)
		{
			int Offset = Index * InfoSize;
			Type = Memory[Offset];
			FontID = Memory[Offset + 1];
			ColorID = Memory[Offset + 2];
			LetterID = (ushort)(Memory[Offset + 3] | (Memory[Offset + 4] << 8));
		}

		// <summary>値の種類の数を表すのに要るビット数を返します</summary>
		public static int GetBitCount(int ValueCount)
		{
			int Bits = 0;
			// The smallest bit count whose range covers ValueCount values: 1 gives 0, 5 gives 3
			// and 8 gives 3.
			while ((1 << Bits) < ValueCount)
				Bits++;
			return Bits;
		}

		// <summary>値をそれぞれ Bits ビットで詰めた配列を返します</summary>
		public static byte[] PackArray(int[] ValueArray, int Bits)
		{
			// The byte count is rounded up, so 10 values of 3 bits, 30 bits in all, take 4 bytes.
			// Bits of a value above Bits are dropped.
			byte[] Array = new byte[((long)ValueArray.Length * Bits + 7) / 8];
			long Position = 0;
			foreach (int Value in ValueArray)
			{
				for (int Bit = 0; Bit < Bits; Bit++, Position++)
				{
					if ((Value & (1 << Bit)) != 0)
						Array[Position >> 3] |= (byte)(1 << (int)(Position & 7));
				}
			}
			return Array;
		}

		// <summary>Bits ビットで詰めた配列から Index 番目の値を返します、配列が足りなければ -1 です</summary>
		public static int UnpackValue(byte[] Array, int Index, int Bits)
		{
			long Position = (long)Index * Bits;
			// A zero bit width stores nothing, so every value reads as 0 even without an array.
			if (Bits == 0)
				return 0;
			// Needs enough bytes to hold the value's last bit, counted by rounding up.
			if (Array == null || (Position + Bits + 7) / 8 > Array.Length)
				return -1;
			int Value = 0;
			for (int Bit = 0; Bit < Bits; Bit++, Position++)
			{
				if ((Array[Position >> 3] & (1 << (int)(Position & 7))) != 0)
					Value |= 1 << Bit;
			}
			return Value;
		}

		// <summary>フォントの文字の中の文字の番号を返します、無ければ 0 です</summary>
		private int GetLetterID(int FontID, char Letter)
		{
			// A character missing from the font's table gets number 0.
			return Math.Max(System.Array.IndexOf(FontLetterArray[FontID], Letter), 0);
		}

		// <summary>乱数で文字ごとの情報を埋めます、単語の長さ、区切りの間隔、行の単語の数、フォントと色が続く長さの範囲です</summary>
		public void AddInfoRand(Random Rand, int WordMin, int WordMax, int SeparatorMin, int SeparatorMax, int LineWordMin, int LineWordMax, int RunMin, int RunMax)
		{
			int FontID = 0, ColorID = 0, Run = 0, Word = 0, LineWord = 0, Separator = Rand.Next(SeparatorMin, SeparatorMax + 1);
			for (int Index = 0; Index < LetterCount; Index++)
			{
				// Run counts letters left before a new font and color are picked. Starting at 0, a
				// pick happens on the first letter.
				if (Run-- <= 0)
				{
					FontID = Rand.Next(FontArray.Length);
					ColorID = Rand.Next(ColorArray.Length);
					Run = Rand.Next(RunMin, RunMax + 1);
				}
				char Letter;
				byte Type = 0;
				// Word counts the letters left in the current word. When it runs out, a space or
				// newline is written and a new length is chosen, with the maximum included.
				if (Word-- > 0)
				{
					char[] LetterArray = FontLetterArray[FontID];
					do
						Letter = LetterArray[Rand.Next(LetterArray.Length)];
					while (Char.IsLetterOrDigit(Letter) == false);
					// Type 1 marks a separator point only while the word goes on, never on its
					// last letter.
					if (--Separator <= 0 && Word > 0)
					{
						Type = 1;
						Separator = Rand.Next(SeparatorMin, SeparatorMax + 1);
					}
				}
				else
				{
					Word = Rand.Next(WordMin, WordMax + 1);
					Letter = ' ';
					// LineWord counts the word gaps left on the line. Because it starts at 0, the
					// first gap is a newline.
					if (LineWord-- <= 0)
					{
						Letter = '\n';
						LineWord = Rand.Next(LineWordMin, LineWordMax + 1);
					}
				}
				AddInfoValues(Index, Type, (byte)FontID, (byte)ColorID, (ushort)GetLetterID(FontID, Letter));
			}
		}
	}
}
