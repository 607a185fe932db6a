/*
 * Reads a document file into either a plain string (Text) or a per-letter memory of font, color
 * and ID data (Memory). The static Load creates an instance, opens the file and calls LoadBegin.
 * LoadBegin looks for the four-character TDTW tag. Without the tag, the file is read as plain
 * text: UTF-16 is tried first, then single-byte characters. With the tag, a version byte picks the
 * V1 or V2 header reader, which reads alignment, flags and the optional fields, then hands off to
 * the plain or compressed body reader chosen by the compress flag. Failures inside LoadBegin go
 * through SetError, so callers inspect Error or HasError on the returned object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using IOSystem;
using TDDraw;

namespace RalmeMex
{
	/// <summary>
	/// Instances are built only by Load, and each one holds the outcome of a single file read.
	/// </summary>
	public class RalmeMexLoad
	{
		/// <summary>
		/// Result codes stored in Error. Error_Font is only a warning that a font was substituted,
		/// and HasError does not count it as a failure.
		/// </summary>
		public const int Error_Nothing = 0;
		public const int Error_Font = 1;
		public const int Error_Open = 2;
		public const int Error_NoText = 3;
		public const int Error_Read = 4;
		public const int Error_Version = 5;
		public const int Error_Header = 6;
		public const int Error_Format = 7;
		public const int Error_FontMax = 8;
		public const int Error_ColorMax = 9;
		public const int Error_LetterMax = 10;

		private const byte Version_Default = 1;

		/// <summary>
		/// Bits of the header flags byte. The header readers accept any combination of these four
		/// bits, which is any value up to 15.
		/// </summary>
		private const byte Flag_Separator = 1;
		private const byte Flag_TextWidth = 2;
		private const byte Flag_Compress = 4;
		private const byte Flag_Preview = 8;

		public int Error;

		public string FilePath;
		/// <summary>
		/// Shared by all loaders for one file. Load closes it on success, and SetError closes it on
		/// failure.
		/// </summary>
		public IOBinaryReader Reader;

		public long FileSize;

		public byte Flags;
		public char Separator;
		public int TextWidth;
		public TDDrawTextAlignment Alignment;
		/// <summary>
		/// Stays 1 unless a V2 header supplies a value between 1 and 4.
		/// </summary>
		public double DocumentFactor;
		/// <summary>
		/// Filled only by the tagged loaders. Text is filled only by the plain-text loaders.
		/// </summary>
		public TDDrawTextLetterMemory Memory;

		public string Text;
		/// <summary>
		/// Requested name of the most recent font that was substituted while Error was set to
		/// Error_Font.
		/// </summary>
		public string FontName;

		/// <summary>
		/// False for both Error_Nothing and Error_Font, so a load with a substituted font still
		/// counts as successful.
		/// </summary>
		public bool HasError
		{
			get
			{
				if (Error > Error_Font)
				{
					return true;
				}
				return false;
			}
		}
		public bool UseSeparator
		{
			get
			{
				if ((Flags & Flag_Separator) != 0)
				{
					return true;
				}
				return false;
			}
		}
		public bool UseTextWidth
		{
			get
			{
				if ((Flags & Flag_TextWidth) != 0)
				{
					return true;
				}
				return false;
			}
		}
		public bool UseCompress
		{
			get
			{
				if ((Flags & Flag_Compress) != 0)
				{
					return true;
				}
				return false;
			}
		}
		public bool UsePreview
		{
			get
			{
				if ((Flags & Flag_Preview) != 0)
				{
					return true;
				}
				return false;
			}
		}

		private RalmeMexLoad()
		{
			DocumentFactor = 1;
		}

		/// <summary>
		/// Always returns false so loaders can write "return SetError(...)". It closes Reader, so
		/// no loader may read after calling it.
		/// </summary>
		private bool SetError(int Error)
		{
			this.Error = Error;
			Reader.Close();
			return false;
		}

		/// <summary>
		/// Plain-text fallback. It rejects the file if the first 1000 characters (or fewer for
		/// short files) contain any control character other than CR or LF, tab included. Otherwise
		/// it rereads the whole file as one string.
		/// </summary>
		private bool LoadTextChar()
		{
			Reader.SetPosition(0);
			int TestLength = 1000;
			if (Reader.Size < TestLength)
			{
				TestLength = (int)Reader.Size;
			}
			string Letter = Reader.GetStringChar(TestLength);
			foreach (char TestChar in Letter)
			{
				if (char.GetUnicodeCategory(TestChar) != UnicodeCategory.Control || TestChar == '\r' || TestChar == '\n')
				{
					continue;
				}
				return SetError(Error_NoText);
			}
			// Rewinds because the sample read moved the position past the first characters.
			Reader.SetPosition(0);
			Letter = Reader.GetStringChar((int)Reader.Size);
			if (Reader.HasError == true)
			{
				return SetError(Error_Read);
			}
			Text = Letter;
			return true;
		}

		/// <summary>
		/// UTF-16 attempt for untagged files. On any doubt it falls back to LoadTextChar rather
		/// than failing, so only the single-byte path reports Error_NoText.
		/// </summary>
		private bool LoadTextWChar()
		{
			// 奇数長さのテキストは強制的にANSIテキスト読み込み
			if (Reader.Size / 2 * 2 != Reader.Size)
			{
				return LoadTextChar();
			}

			Reader.SetPosition(0);
			int TestLength = 1000;
			// The sample is counted in two-byte characters. For example, a 600-byte file gives a
			// 300-character sample instead of 1000.
			if (Reader.Size < TestLength * 2)
			{
				TestLength = (int)(Reader.Size / 2);
			}
			string Letter = Reader.GetStringWChar(TestLength);
			foreach (char TestChar in Letter)
			{
				UnicodeCategory Category = char.GetUnicodeCategory(TestChar);
				// An unassigned code point suggests the bytes are not UTF-16, so the single-byte
				// reading is tried instead.
				if (Category == UnicodeCategory.OtherNotAssigned)
				{
					return LoadTextChar();
				}
				if (Category != UnicodeCategory.Control || TestChar == '\r' || TestChar == '\n')
				{
					continue;
				}
				return LoadTextChar();
			}
			Reader.SetPosition(0);
			Letter = Reader.GetStringWChar((int)(Reader.Size / 2));
			if (Reader.HasError == true)
			{
				return SetError(Error_Read);
			}
			Text = Letter;
			return true;
		}
		/// <summary>
		/// Uncompressed V1 body. It reads a letter count, a font table and a color table. Then it
		/// reads one UTF-16 character per letter followed by three info bytes per letter, and
		/// builds per-font letter lists and IDs from them.
		/// </summary>
		private bool LoadTextFormatV1()
		{
			int LetterMemorySize = Reader.GetInt32();
			// Counts above this bound are format errors. Zero or negative counts are reported as
			// having no text.
			if (LetterMemorySize > 858993459)
			{
				return SetError(Error_Format);
			}
			if (LetterMemorySize <= 0)
			{
				return SetError(Error_NoText);
			}
			int FontCount = Reader.GetUInt8();
			if (FontCount == 0)
			{
				return SetError(Error_Format);
			}
			TDDrawFont[] FontArray = new TDDrawFont[FontCount];
			Dictionary<string, byte> FontDictionary = new Dictionary<string, byte>();
			for (int i = 0; i < FontCount; i++)
			{
				string Name = Reader.GetString();
				FontStyle Style = (FontStyle)Reader.GetUInt8();
				float Size = Reader.GetSingle();
				TDDrawFont Font = new TDDrawFont(Name, Size, Style, GraphicsUnit.Pixel);
				if (Font == null)
				{
					return SetError(Error_Format);
				}
				// A differing name means another font was substituted. The load continues with a
				// warning, and the substitute's name is used for the duplicate search below.
				if (Font.Name != Name)
				{
					FontName = Name;
					Error = Error_Font;
					Name = Font.Name;
				}
				// Two entries that resolve to the same font would share an InfoString, so the size
				// is raised until the key is unique. For example, two entries that both become the
				// same 12-pixel font end up as 12 and 13.
				while (FontDictionary.ContainsKey(Font.InfoString) == true)
				{
					Size++;
					Font = new TDDrawFont(Name, Size, Style, GraphicsUnit.Pixel);
				}
				FontArray[i] = Font;
				FontDictionary.Add(Font.InfoString, 0);
			}
			if (Reader.HasError == true)
			{
				return SetError(Error_Read);
			}
			
			int ColorCount = Reader.GetUInt8();
			if (ColorCount == 0)
			{
				return SetError(Error_Format);
			}
			uint[] ColorArray = new uint[ColorCount];
			for (int i = 0; i < ColorCount; i++)
			{
				ColorArray[i] = Reader.GetUInt32();
				// The top byte of each color must be 0xFF. For example, 0xFF336699 passes and
				// 0x80336699 is rejected.
				if (ColorArray[i] < ((uint)byte.MaxValue << 24))
				{
					return SetError(Error_Format);
				}
			}
			if (Reader.HasError == true)
			{
				return SetError(Error_Read);
			}

			long Position = Reader.Position;
			// Each letter takes five bytes: two for its character and three info bytes. The body
			// must therefore end exactly at the end of the file.
			long EndPosition = Position + ((long)LetterMemorySize * 5);
			if (EndPosition != Reader.Size)
			{
				return SetError(Error_Read);
			}

			char[] LetterArray = Reader.GetWCharArray(LetterMemorySize);
			if (Reader.HasError == true)
			{
				return SetError(Error_Read);
			}
			byte[] InfoArray = Reader.GetByteArray(LetterMemorySize * 3);
			if (Reader.HasError == true)
			{
				return SetError(Error_Read);
			}
			if (InfoArray == null || InfoArray.Length != LetterMemorySize * 3 || LetterArray == null || LetterArray.Length != LetterMemorySize)
			{
				return SetError(Error_Read);
			}
			// Info byte 1 is the font index and byte 2 is the color index. Both must point inside
			// the tables just read, because they are used as array indexes below.
			for (int InfoIndex = 0; InfoIndex < InfoArray.Length; InfoIndex += 3)
			{
				if (InfoArray[InfoIndex + 1] >= FontCount || InfoArray[InfoIndex + 2] >= ColorCount)
				{
					return SetError(Error_Format);
				}
			}

			// Lookup over every UTF-16 code unit. It first marks the characters a font uses, then
			// maps each one to that font's letter ID.
			ushort[] IDArray = new ushort[ushort.MaxValue + 1];

			Memory = new TDDrawTextLetterMemory();
			Memory.FontArray = FontArray;
			Memory.ColorArray = ColorArray;
			Memory.FontLetterArray = new char[FontCount][];
			Memory.MakeInfoMemory(LetterMemorySize);

			// For each font, gathers its distinct characters, numbers them in ascending code
			// order, and records each of its letters with that number. For example, letters
			// 'b','a','b' in font 0 give the list ['a','b'] and the IDs 1, 0, 1.
			for (int i = 0; i < FontCount; i++)
			{
				int InfoIndex = 1;
				int FontLetterCount = 0;
				// Must be cleared because IDs left over from the previous font would look like
				// marks.
				Array.Clear(IDArray, 0, IDArray.Length);
				for (int LetterIDIndex = 0; LetterIDIndex < LetterMemorySize; LetterIDIndex++)
				{
					if (InfoArray[InfoIndex] == i)
					{
						char TestLetter = LetterArray[LetterIDIndex];
						if (IDArray[TestLetter] == 0)
						{
							IDArray[TestLetter] = 1;
							FontLetterCount++;
						}
					}
					InfoIndex += 3;
				}
				// Marks are replaced with IDs in a single ascending pass. An ID of 1 left at an
				// already visited code is never seen as a mark again.
				int LetterID = 0;
				char[] FontLetterArray = new char[FontLetterCount];
				for (int TestChar = 0; TestChar <= ushort.MaxValue; TestChar++)
				{
					if (IDArray[TestChar] != 1)
					{
						continue;
					}
					IDArray[TestChar] = (ushort)LetterID;
					FontLetterArray[LetterID] = (char)TestChar;
					LetterID++;
				}
				Memory.FontLetterArray[i] = FontLetterArray;
				InfoIndex = 0;
				// Info byte 0 is passed through unchanged together with the font index, color
				// index and computed letter ID.
				for (int LetterMemoryIndex = 0; LetterMemoryIndex < LetterMemorySize; LetterMemoryIndex++)
				{
					if (InfoArray[InfoIndex + 1] == i)
					{
						Memory.AddInfoValues(LetterMemoryIndex, InfoArray[InfoIndex], InfoArray[InfoIndex + 1], InfoArray[InfoIndex + 2], IDArray[LetterArray[LetterMemoryIndex]]);
					}
					InfoIndex += 3;
				}
			}
			return true;
		}

		/// <summary>
		/// Compressed V1 body. Each font entry also carries its letter array and a byte length that
		/// is skipped. After the color table come four byte arrays taken as stored, with an Int32
		/// read and discarded before the last one.
		/// </summary>
		private bool LoadTextCompressV1()
		{
			int LetterMemorySize = Reader.GetInt32();
			if (LetterMemorySize > 858993459)
			{
				return SetError(Error_Format);
			}
			if (LetterMemorySize <= 0)
			{
				return SetError(Error_NoText);
			}
			int FontCount = Reader.GetUInt8();
			if (FontCount == 0)
			{
				return SetError(Error_Format);
			}
			TDDrawFont[] FontArray = new TDDrawFont[FontCount];
			char[][] FontLetterArray = new char[FontCount][];
			Dictionary<string, byte> FontDictionary = new Dictionary<string, byte>();
			for (int i = 0; i < FontCount; i++)
			{
				string Name = Reader.GetString();
				FontStyle Style = (FontStyle)Reader.GetUInt8();
				float Size = Reader.GetSingle();
				TDDrawFont Font = new TDDrawFont(Name, Size, Style, GraphicsUnit.Pixel);
				if (Font == null)
				{
					return SetError(Error_Format);
				}
				if (Font.Name != Name)
				{
					FontName = Name;
					Error = Error_Font;
					Name = Font.Name;
				}
				while (FontDictionary.ContainsKey(Font.InfoString) == true)
				{
					Size++;
					Font = new TDDrawFont(Name, Size, Style, GraphicsUnit.Pixel);
				}

				FontArray[i] = Font;
				FontDictionary.Add(Font.InfoString, 0);
				FontLetterArray[i] = Reader.GetWCharArray();
				if (Reader.HasError == true)
				{
					return SetError(Error_Read);
				}
				int ByteSize = Reader.GetInt32();
				// Skips the stored byte count. A position the reader cannot reach is reported as a
				// read error.
				if (Reader.SetPosition(Reader.Position + ByteSize) == false)
				{
					return SetError(Error_Read);
				}
			}
			if (Reader.HasError == true)
			{
				return SetError(Error_Read);
			}
			
			int ColorCount = Reader.GetUInt8();
			if (ColorCount == 0)
			{
				return SetError(Error_Format);
			}
			uint[] ColorArray = new uint[ColorCount];
			for (int i = 0; i < ColorCount; i++)
			{
				ColorArray[i] = Reader.GetUInt32();
				if (ColorArray[i] < ((uint)byte.MaxValue << 24))
				{
					return SetError(Error_Format);
				}
			}
			if (Reader.HasError == true)
			{
				return SetError(Error_Read);
			}

			Memory = new TDDrawTextLetterMemory();
			Memory.FontArray = FontArray;
			Memory.ColorArray = ColorArray;
			Memory.FontLetterArray = FontLetterArray;
			Memory.LetterCount = LetterMemorySize;
			// Marks the type ID array as packed. The V2 compressed reader leaves this unset.
			Memory.UseTypeIDCompress3Bit = true;
			Memory.LetterTypeIDArray = Reader.GetByteArray();
			if (Reader.HasError == true)
			{
				return SetError(Error_Read);
			}
			Memory.FontIDArray = Reader.GetByteArray();
			if (Reader.HasError == true)
			{
				return SetError(Error_Read);
			}
			Memory.ColorIDArray = Reader.GetByteArray();
			if (Reader.HasError == true)
			{
				return SetError(Error_Read);
			}
			Reader.GetInt32();
			Memory.LetterIDArray = Reader.GetByteArray();
			if (Reader.HasError == true)
			{
				return SetError(Error_Read);
			}
			return true;
		}

		/// <summary>
		/// Uncompressed V2 body. The font entries carry their own letter arrays. After the color
		/// table, a raw block sized by MakeInfoMemory is read directly into Memory. This is the
		/// layout SaveTextFormatV2 writes.
		/// </summary>
		private bool LoadTextFormatV2()
		{
			int LetterMemorySize = Reader.GetInt32();
			if (LetterMemorySize > 858993459)
			{
				return SetError(Error_Format);
			}
			if (LetterMemorySize <= 0)
			{
				return SetError(Error_NoText);
			}
			int FontCount = Reader.GetUInt8();
			if (FontCount == 0)
			{
				return SetError(Error_Format);
			}
			TDDrawFont[] FontArray = new TDDrawFont[FontCount];
			char[][] FontLetterArray = new char[FontCount][];
			Dictionary<string, byte> FontDictionary = new Dictionary<string, byte>();
			for (int i = 0; i < FontCount; i++)
			{
				string Name = Reader.GetString();
				FontStyle Style = (FontStyle)Reader.GetUInt8();
				float Size = Reader.GetSingle();
				TDDrawFont Font = new TDDrawFont(Name, Size, Style, GraphicsUnit.Pixel);
				if (Font == null)
				{
					return SetError(Error_Format);
				}
				if (Font.Name != Name)
				{
					FontName = Name;
					Error = Error_Font;
					Name = Font.Name;
				}
				while (FontDictionary.ContainsKey(Font.InfoString) == true)
				{
					Size++;
					Font = new TDDrawFont(Name, Size, Style, GraphicsUnit.Pixel);
				}

				FontArray[i] = Font;
				FontDictionary.Add(Font.InfoString, 0);
				FontLetterArray[i] = Reader.GetWCharArray();
				if (Reader.HasError == true)
				{
					return SetError(Error_Read);
				}
			}
			
			int ColorCount = Reader.GetUInt8();
			if (ColorCount == 0)
			{
				return SetError(Error_Format);
			}
			uint[] ColorArray = new uint[ColorCount];
			for (int i = 0; i < ColorCount; i++)
			{
				ColorArray[i] = Reader.GetUInt32();
				if (ColorArray[i] < ((uint)byte.MaxValue << 24))
				{
					return SetError(Error_Format);
				}
			}
			if (Reader.HasError == true)
			{
				return SetError(Error_Read);
			}

			Memory = new TDDrawTextLetterMemory();
			Memory.FontArray = FontArray;
			Memory.ColorArray = ColorArray;
			Memory.FontLetterArray = FontLetterArray;
			Memory.MakeInfoMemory(LetterMemorySize);
			Reader.GetMemory(Memory.Memory, 0, Memory.MemorySize);
			// Data left after the raw block is treated as a read error, because the block size is
			// fixed by the letter count.
			if (Reader.HasError == true || Reader.Position != Reader.Size)
			{
				return SetError(Error_Read);
			}
			return true;
		}

		/// <summary>
		/// Compressed V2 body, read in the order SaveTextCompressV2 writes it. Arrays that the
		/// writer omits stay null in Memory.
		/// </summary>
		private bool LoadTextCompressV2()
		{
			int LetterMemorySize = Reader.GetInt32();
			if (LetterMemorySize > 858993459)
			{
				return SetError(Error_Format);
			}
			if (LetterMemorySize <= 0)
			{
				return SetError(Error_NoText);
			}

			int FontCount = Reader.GetUInt8();
			if (FontCount == 0)
			{
				return SetError(Error_Format);
			}
			TDDrawFont[] FontArray = new TDDrawFont[FontCount];
			char[][] FontLetterArray = new char[FontCount][];
			Dictionary<string, byte> FontDictionary = new Dictionary<string, byte>();
			for (int i = 0; i < FontCount; i++)
			{
				string Name = Reader.GetString();
				FontStyle Style = (FontStyle)Reader.GetUInt8();
				float Size = Reader.GetSingle();
				TDDrawFont Font = new TDDrawFont(Name, Size, Style, GraphicsUnit.Pixel);
				if (Font == null)
				{
					return SetError(Error_Format);
				}
				if (Font.Name != Name)
				{
					FontName = Name;
					Error = Error_Font;
					Name = Font.Name;
				}
				while (FontDictionary.ContainsKey(Font.InfoString) == true)
				{
					Size++;
					Font = new TDDrawFont(Name, Size, Style, GraphicsUnit.Pixel);
				}

				FontArray[i] = Font;
				FontDictionary.Add(Font.InfoString, 0);
				FontLetterArray[i] = Reader.GetWCharArray();
				if (Reader.HasError == true)
				{
					return SetError(Error_Read);
				}
			}
			
			int ColorCount = Reader.GetUInt8();
			if (ColorCount == 0)
			{
				return SetError(Error_Format);
			}
			uint[] ColorArray = new uint[ColorCount];
			for (int i = 0; i < ColorCount; i++)
			{
				ColorArray[i] = Reader.GetUInt32();
				if (ColorArray[i] < ((uint)byte.MaxValue << 24))
				{
					return SetError(Error_Format);
				}
			}
			if (Reader.HasError == true)
			{
				return SetError(Error_Read);
			}

			Memory = new TDDrawTextLetterMemory();
			Memory.FontArray = FontArray;
			Memory.ColorArray = ColorArray;
			Memory.FontLetterArray = FontLetterArray;
			Memory.LetterCount = LetterMemorySize;
			Memory.LetterTypeIDArray = Reader.GetByteArray();
			// The font ID array exists only with more than one font, and the color ID array only
			// with more than one color, matching the writer's conditions.
			if (FontCount > 1)
				Memory.FontIDArray = Reader.GetByteArray();
			if (ColorCount > 1)
				Memory.ColorIDArray = Reader.GetByteArray();
			// The stored Int32 is the largest letter count of any font. Only when it exceeds 1
			// does a letter ID array follow.
			if (Reader.GetInt32() > 1)
				Memory.LetterIDArray = Reader.GetByteArray();
			if (Reader.HasError == true)
			{
				return SetError(Error_Read);
			}
			return true;
		}

		/// <summary>
		/// V1 header after the tag and version byte: alignment, flags, then the preview, separator
		/// and text width when their flags are set. It finishes by reading the body.
		/// </summary>
		private bool LoadHeaderV1()
		{
			byte AlignmentByte = Reader.GetUInt8();
			if (AlignmentByte > (byte)TDDrawTextAlignment.Justified)
			{
				return SetError(Error_Header);
			}
			Alignment = (TDDrawTextAlignment)AlignmentByte;
			Flags = Reader.GetUInt8();
			// 1+2+4+8 = 15, so any byte combining only the known flags passes and 16 or above is
			// rejected.
			if (Flags > Flag_Separator + Flag_TextWidth + Flag_Compress + Flag_Preview)
			{
				return SetError(Error_Header);
			}
			if (UsePreview == true)
			{
				// The preview is not kept. Its Int32 length is read and that many bytes are
				// skipped.
				long PreviewLength = Reader.GetInt32();
				Reader.SetPosition(Reader.Position + PreviewLength);
				if (Reader.HasError == true)
				{
					return SetError(Error_Header);
				}
			}
			if (UseSeparator == true)
			{
				Separator = Reader.GetWChar();
				if (char.IsControl(Separator) == true)
				{
					return SetError(Error_Header);
				}
			}
			if (UseTextWidth == true)
			{
				TextWidth = Reader.GetInt32();
				// Widths from 0 to 100000 are accepted.
				if ((TextWidth < 0) || (TextWidth > 100000))
				{
					return SetError(Error_Header);
				}
			}
			if (UseCompress == true)
			{
				return LoadTextCompressV1();
			}
			return LoadTextFormatV1();
		}
		/// <summary>
		/// Same as the V1 header, except that a DocumentFactor double follows the text width before
		/// the body is read.
		/// </summary>
		private bool LoadHeaderV2()
		{
			byte AlignmentByte = Reader.GetUInt8();
			if (AlignmentByte > (byte)TDDrawTextAlignment.Justified)
			{
				return SetError(Error_Header);
			}
			Alignment = (TDDrawTextAlignment)AlignmentByte;
			Flags = Reader.GetUInt8();
			if (Flags > Flag_Separator + Flag_TextWidth + Flag_Compress + Flag_Preview)
			{
				return SetError(Error_Header);
			}
			if (UsePreview == true)
			{
				long PreviewLength = Reader.GetInt32();
				Reader.SetPosition(Reader.Position + PreviewLength);
				if (Reader.HasError == true)
				{
					return SetError(Error_Header);
				}
			}
			if (UseSeparator == true)
			{
				Separator = Reader.GetWChar();
				if (char.IsControl(Separator) == true)
				{
					return SetError(Error_Header);
				}
			}
			if (UseTextWidth == true)
			{
				TextWidth = Reader.GetInt32();
				if ((TextWidth < 0) || (TextWidth > 100000))
				{
					return SetError(Error_Header);
				}
			}
			DocumentFactor = Reader.GetDouble();
			if (DocumentFactor < 1 || DocumentFactor > 4)
			{
				return SetError(Error_Header);
			}
			if (UseCompress == true)
			{
				return LoadTextCompressV2();
			}
			return LoadTextFormatV2();
		}

		private bool LoadBegin()
		{
			// Anything without the tag, including files shorter than four characters that the
			// reader can still return, is treated as plain text. The text loaders rewind to
			// position 0 first.
			if (Reader.GetStringFourChar() != "TDTW")
			{
				return LoadTextWChar();
			}
			switch (Reader.GetUInt8())
			{
				case 1: return LoadHeaderV1();
				case 2: return LoadHeaderV2();
				default: return SetError(Error_Version);
			}
		}
		/// <summary>
		/// Always returns an object, never null. Error_Open and the empty-file case are set here
		/// directly, and every other failure comes from LoadBegin.
		/// </summary>
		public static RalmeMexLoad Load(string FilePath)
		{
			RalmeMexLoad Data = new RalmeMexLoad();
			Data.FilePath = FilePath;
			Data.Reader = new IOBinaryReader(1000000);
			if (Data.Reader.Open(FilePath) == false)
			{
				Data.Error = Error_Open;
				return Data;
			}
			if (Data.Reader.Size == 0L)
			{
				Data.Error = Error_NoText;
				Data.Reader.Close();
				return Data;
			}
			// On failure the reader was already closed by SetError, so it is not closed again
			// here.
			if (Data.LoadBegin() == false)
			{
				return Data;
			}
			Data.Reader.Close();
			return Data;
		}
	}
}
