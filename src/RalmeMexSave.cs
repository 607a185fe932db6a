/*
 * Writes a document in one of three layouts: a raw letter-memory block, a TDTW-tagged format body,
 * or a TDTW-tagged compressed body. It can also measure the resulting size without creating a
 * file. The constructor turns the separator, text-width and preview choices into the flags byte.
 * Save binds a letter memory, creates the file and dispatches by type to SaveText,
 * SaveTextFormatV2 or SaveTextCompressV2. GetFileSize runs the same writers on a fresh writer and
 * returns its size. When TextMemory is null, the writers advance the position by the size of the
 * letter sections instead of writing them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IOSystem;
using TDDraw;

namespace RalmeMex
{
	public class RalmeMexSave
	{
		public const int Error_Nothing = 0;
		public const int Error_Default = 1;
		public const int Error_Create = 2;
		public const int Error_Save = 3;

		/// <summary>
		/// Type argument values for Save and GetFileSize.
		/// </summary>
		public const int Type_Text = 0;
		public const int Type_TextFormat = 1;
		public const int Type_TextCompress = 2;

		/// <summary>
		/// Written as the version byte after the tag. The loader sends 2 to its V2 header reader.
		/// </summary>
		private const byte Version_Default = 2;

		private const byte Flag_Separator = 1;
		private const byte Flag_TextWidth = 2;
		private const byte Flag_Compress = 4;
		private const byte Flag_Preview = 8;

		public int Error;

		public TDDrawTextLetter TextLetter;
		public TDDrawTextLetterMemory TextMemory;

		public string FilePath;
		public IOBinaryWriter Writer;

		public byte Flags;
		/// <summary>
		/// Written only by the V2 writers, and the loader accepts it only between 1 and 4.
		/// </summary>
		public double DocumentFactor;
		public byte[] PreviewArray;

		public bool HasError
		{
			get
			{
				if (Error != Error_Nothing)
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

		/// <summary>
		/// The compress flag is never set here. The compressed writers add it to the byte they
		/// write, so Flags itself holds only separator, text width and preview.
		/// </summary>
		public RalmeMexSave(bool UseSeparator, bool UseTextWidth, TDDrawTextLetter TextLetter, double DocumentFactor, byte[] PreviewArray)
		{
			if (UseSeparator)
			{
				Flags |= Flag_Separator;
			}
			if (UseTextWidth)
			{
				Flags |= Flag_TextWidth;
			}
			if (PreviewArray != null)
			{
				Flags |= Flag_Preview;
			}
			this.TextLetter = TextLetter;
			this.DocumentFactor = DocumentFactor;
			this.PreviewArray = PreviewArray;
		}

		/// <summary>
		/// Always returns false. It deletes the writer's output, so a failed save leaves no partial
		/// file.
		/// </summary>
		private bool SetError(int Error)
		{
			this.Error = Error;
			Writer.Delete();
			return false;
		}

		/// <summary>
		/// Raw layout with no header. With no letters nothing is written. With TextMemory null, the
		/// position only advances by two bytes per letter for sizing. Otherwise the whole memory
		/// block is written.
		/// </summary>
		private bool SaveText()
		{
			if (TextLetter.LetterLength == 0)
			{
				return true;
			}
			if (TextMemory == null)
			{
				Writer.SetPosition(TextLetter.LetterLength * 2);
				return true;
			}
			if (TextMemory.MemorySize == 0)
			{
				return SetError(Error_Save);
			}
			return Writer.SetMemory(TextMemory.Memory, 0, TextMemory.MemorySize) || SetError(Error_Save);
		}
		/// <summary>
		/// Writes a header with the font and color tables but no letter data after them.
		/// </summary>
		private bool SaveTextFormatV1()
		{
			Writer.SetStringFourChar("TDTW");
			Writer.SetUInt8(Version_Default);
			Writer.SetUInt8((byte)TextLetter.Alignment);
			Writer.SetUInt8(Flags);
			if (UsePreview == true)
			{
				Writer.SetByteArray(PreviewArray);
			}
			if (UseSeparator == true)
			{
				Writer.SetWChar(TextLetter.SeparatorLetter);
			}
			if (UseTextWidth == true)
			{
				Writer.SetInt32(TextLetter.TextWidth);
			}
			Writer.SetInt32(TextLetter.LetterLength);
			if (Writer.HasError)
			{
				return SetError(Error_Save);
			}

			if (TextLetter.LetterLength == 0)
			{
				return true;
			}

			Writer.SetUInt8((byte)TextLetter.FontCount);
			for (int i = 0; i < TextLetter.FontCount; i++)
			{
				TDDrawFont Font = TextLetter.FontList[i].Font;
				Writer.SetString(Font.Name);
				Writer.SetUInt8((byte)Font.Style);
				Writer.SetSingle(Font.Size);
			}
			Writer.SetUInt8((byte)TextLetter.ColorCount);
			for (int i = 0; i < TextLetter.ColorCount; i++)
			{
				Writer.SetUInt32(TextLetter.ColorList[i].Color);
			}
			if (Writer.HasError)
			{
				return SetError(Error_Save);
			}

			if (Writer.HasError == true)
			{
				return SetError(Error_Save);
			}
			return true;
		}
		/// <summary>
		/// Compressed body with the font and color tables followed by the ID arrays. Its section
		/// order matches SaveTextCompressV2, without DocumentFactor.
		/// </summary>
		private bool SaveTextCompressV1()
		{
			Writer.SetStringFourChar("TDTW");
			Writer.SetUInt8(Version_Default);
			Writer.SetUInt8((byte)TextLetter.Alignment);
			Writer.SetUInt8((byte)(Flags | Flag_Compress));

			if (UsePreview == true)
			{
				Writer.SetByteArray(PreviewArray);
			}
			if (UseSeparator == true)
			{
				Writer.SetWChar(TextLetter.SeparatorLetter);
			}
			if (UseTextWidth == true)
			{
				Writer.SetInt32(TextLetter.TextWidth);
			}
			Writer.SetInt32(TextLetter.LetterLength);
			if (Writer.HasError)
			{
				return SetError(Error_Save);
			}

			if (TextLetter.LetterLength == 0)
			{
				return true;
			}

			int LetterIDLength = 0;

			Writer.SetUInt8((byte)TextLetter.FontCount);
			for (int i = 0; i < TextLetter.FontCount; i++)
			{
				TDDrawTextLetterFont TextLetterFont = TextLetter.FontList[i];
				TDDrawFont Font = TextLetterFont.Font;
				Writer.SetString(Font.Name);
				Writer.SetUInt8((byte)Font.Style);
				Writer.SetSingle(Font.Size);
				if (LetterIDLength < TextLetterFont.LetterCount)
				{
					LetterIDLength = TextLetterFont.LetterCount;
				}
			}
			Writer.SetUInt8((byte)TextLetter.ColorCount);
			for (int i = 0; i < TextLetter.ColorCount; i++)
			{
				Writer.SetUInt32(TextLetter.ColorList[i].Color);
			}
			if (Writer.HasError)
			{
				return SetError(Error_Save);
			}

			Writer.SetByteArray(TextMemory.LetterTypeIDArray);
			if (TextLetter.FontCount > 1)
			{
				Writer.SetByteArray(TextMemory.FontIDArray);
			}
			if (TextLetter.ColorCount > 1)
			{
				Writer.SetByteArray(TextMemory.ColorIDArray);
			}
			Writer.SetInt32(LetterIDLength);
			if (LetterIDLength > 1)
			{
				Writer.SetByteArray(TextMemory.LetterIDArray);
			}

			if (Writer.HasError == true)
			{
				return SetError(Error_Save);
			}
			return true;
		}
		/// <summary>
		/// Header fields are written in the order LoadHeaderV2 reads them, followed by the body
		/// LoadTextFormatV2 reads.
		/// </summary>
		private bool SaveTextFormatV2()
		{
			Writer.SetStringFourChar("TDTW");
			Writer.SetUInt8(Version_Default);
			Writer.SetUInt8((byte)TextLetter.Alignment);
			Writer.SetUInt8(Flags);

			if (UsePreview == true)
			{
				Writer.SetByteArray(PreviewArray);
			}
			if (UseSeparator == true)
			{
				Writer.SetWChar(TextLetter.SeparatorLetter);
			}
			if (UseTextWidth == true)
			{
				Writer.SetInt32(TextLetter.TextWidth);
			}
			Writer.SetDouble(DocumentFactor);
			Writer.SetInt32(TextLetter.LetterLength);
			if (Writer.HasError)
			{
				return SetError(Error_Save);
			}

			// A zero count ends the file here. The loader reports such a file as having no text.
			if (TextLetter.LetterLength == 0)
			{
				return true;
			}

			int LetterIDLength = 0;
			// Sizing pass. Font names, styles and sizes are written for real, and only the letter
			// arrays, the color table and the memory block are skipped over.
			if (TextMemory == null)
			{
				Writer.SetUInt8((byte)TextLetter.FontCount);
				for (int i = 0; i < TextLetter.FontCount; i++)
				{
					TDDrawTextLetterFont TextLetterFont = TextLetter.FontList[i];
					TDDrawFont Font = TextLetterFont.Font;
					Writer.SetString(Font.Name);
					Writer.SetUInt8((byte)Font.Style);
					Writer.SetSingle(Font.Size);
					if (LetterIDLength < TextLetterFont.LetterCount)
					{
						LetterIDLength = TextLetterFont.LetterCount;
					}
					// Reserves four bytes plus two per letter in place of the letter array. For
					// example, a font with 10 letters skips 24 bytes.
					Writer.SetPosition(Writer.Position + 4 + TextLetterFont.LetterCount * 2);
				}
				Writer.SetPosition(Writer.Position + 1 + (TextLetter.ColorCount * 4));
				// LetterMemorySize bytes stand in for the raw block that SetMemory writes in the
				// full pass.
				Writer.SetPosition(Writer.Position + TextLetter.LetterMemorySize);
				return true;
			}

			// Font data comes from TextMemory rather than TextLetter, so the tables match the
			// memory block written after them.
			Writer.SetUInt8((byte)TextLetter.FontCount);
			for (int i = 0; i < TextLetter.FontCount; i++)
			{
				TDDrawFont Font = TextMemory.FontArray[i];
				Writer.SetString(Font.Name);
				Writer.SetUInt8((byte)Font.Style);
				Writer.SetSingle(Font.Size);
				int Count = TextMemory.FontLetterArray[i].Length;
				if (LetterIDLength < Count)
				{
					LetterIDLength = Count;
				}
				Writer.SetWCharArray(TextMemory.FontLetterArray[i]);
				if (Writer.HasError)
				{
					return SetError(Error_Save);
				}
			}
			Writer.SetUInt8((byte)TextLetter.ColorCount);
			for (int i = 0; i < TextLetter.ColorCount; i++)
			{
				Writer.SetUInt32(TextMemory.ColorArray[i]);
			}
			if (Writer.HasError)
			{
				return SetError(Error_Save);
			}

			Writer.SetMemory(TextMemory.Memory, 0, TextMemory.MemorySize);
			if (Writer.HasError == true)
			{
				return SetError(Error_Save);
			}
			return true;
		}
		/// <summary>
		/// Writes the same header as the format layout with the compress flag added. After the
		/// tables come the type ID array, the font and color ID arrays when there is more than one
		/// font or color, and the largest per-font letter count.
		/// </summary>
		private bool SaveTextCompressV2()
		{
			Writer.SetStringFourChar("TDTW");
			Writer.SetUInt8(Version_Default);
			Writer.SetUInt8((byte)TextLetter.Alignment);
			Writer.SetUInt8((byte)(Flags | Flag_Compress));

			if (UsePreview == true)
			{
				Writer.SetByteArray(PreviewArray);
			}
			if (UseSeparator == true)
			{
				Writer.SetWChar(TextLetter.SeparatorLetter);
			}
			if (UseTextWidth == true)
			{
				Writer.SetInt32(TextLetter.TextWidth);
			}
			Writer.SetDouble(DocumentFactor);
			Writer.SetInt32(TextLetter.LetterLength);
			if (Writer.HasError)
			{
				return SetError(Error_Save);
			}

			if (TextLetter.LetterLength == 0)
			{
				return true;
			}

			int LetterIDLength = 0;
			if (TextMemory == null)
			{
				Writer.SetUInt8((byte)TextLetter.FontCount);
				for (int i = 0; i < TextLetter.FontCount; i++)
				{
					TDDrawTextLetterFont TextLetterFont = TextLetter.FontList[i];
					TDDrawFont Font = TextLetterFont.Font;
					Writer.SetString(Font.Name);
					Writer.SetUInt8((byte)Font.Style);
					Writer.SetSingle(Font.Size);
					if (LetterIDLength < TextLetterFont.LetterCount)
					{
						LetterIDLength = TextLetterFont.LetterCount;
					}
					Writer.SetPosition(Writer.Position + 4 + TextLetterFont.LetterCount * 2);
				}
				Writer.SetPosition(Writer.Position + 1 + (TextLetter.ColorCount * 4));
				// Sizing pass: each skipped array costs four bytes plus GetByteSize of the
				// matching count. The optional arrays are skipped under the same conditions used
				// in the full pass.
				Writer.SetPosition(Writer.Position + 4 + TextLetter.GetByteSize(4));
				if (TextLetter.FontCount > 1)
				{
					Writer.SetPosition(Writer.Position + 4 + TextLetter.GetByteSize(TextLetter.FontCount));
				}
				if (TextLetter.ColorCount > 1)
				{
					Writer.SetPosition(Writer.Position + 4 + TextLetter.GetByteSize(TextLetter.ColorCount));
				}
				// The count is written for real, because the loader uses it to decide whether a
				// letter ID array follows.
				Writer.SetInt32(LetterIDLength);
				if (LetterIDLength > 1)
				{
					Writer.SetPosition(Writer.Position + 4 + TextLetter.GetByteSize(LetterIDLength));
				}
				return true;
			}

			Writer.SetUInt8((byte)TextLetter.FontCount);
			for (int i = 0; i < TextLetter.FontCount; i++)
			{
				TDDrawFont Font = TextMemory.FontArray[i];
				Writer.SetString(Font.Name);
				Writer.SetUInt8((byte)Font.Style);
				Writer.SetSingle(Font.Size);
				int Count = TextMemory.FontLetterArray[i].Length;
				if (LetterIDLength < Count)
				{
					LetterIDLength = Count;
				}
				Writer.SetWCharArray(TextMemory.FontLetterArray[i]);
				if (Writer.HasError)
				{
					return SetError(Error_Save);
				}
			}
			Writer.SetUInt8((byte)TextLetter.ColorCount);
			for (int i = 0; i < TextLetter.ColorCount; i++)
			{
				Writer.SetUInt32(TextMemory.ColorArray[i]);
			}
			if (Writer.HasError)
			{
				return SetError(Error_Save);
			}

			Writer.SetByteArray(TextMemory.LetterTypeIDArray);
			if (TextLetter.FontCount > 1)
			{
				Writer.SetByteArray(TextMemory.FontIDArray);
			}
			if (TextLetter.ColorCount > 1)
			{
				Writer.SetByteArray(TextMemory.ColorIDArray);
			}
			// LetterIDLength is the largest letter count of any font. For example, fonts with 3
			// and 1 letters give 3, so the array is written. When every font has one letter it is
			// omitted and the loader leaves it null.
			Writer.SetInt32(LetterIDLength);
			if (LetterIDLength > 1)
			{
				Writer.SetByteArray(TextMemory.LetterIDArray);
			}

			if (Writer.HasError == true)
			{
				return SetError(Error_Save);
			}
			return true;
		}

		/// <summary>
		/// Runs the chosen writer on a new writer that is never bound to a file and returns that
		/// writer's Size, or 0 on failure. It uses whatever TextMemory holds, which is null until
		/// Save has been called.
		/// </summary>
		public long GetFileSize(int Type)
		{
			Writer = new IOBinaryWriter(1000000);
			switch (Type)
			{
				case Type_Text:
					{
						if (SaveText() == false)
						{
							return 0;
						}
						break;
					}
				case Type_TextFormat:
					{
						if (SaveTextFormatV2() == false)
						{
							return 0;
						}
						break;
					}
				case Type_TextCompress:
					{
						if (SaveTextCompressV2() == false)
						{
							return 0;
						}
						break;
					}
				default:
					{
						SetError(Error_Default);
						return 0;
					}
			}
			return Writer.Size;
		}

		/// <summary>
		/// A null memory or an empty path fails before any file is created. After creation, a
		/// failing writer has already deleted the file through SetError. The result of Close is
		/// returned on success.
		/// </summary>
		public bool Save(string FilePath, int Type, TDDrawTextLetterMemory TextMemory)
		{
			if ((TextMemory == null) || (FilePath == null) || (FilePath == string.Empty))
			{
				Error = Error_Default;
				return false;
			}

			this.FilePath = FilePath;
			this.TextMemory = TextMemory;
			Writer = new IOBinaryWriter(1000000);
			if (Writer.Create(FilePath) == false)
			{
				return SetError(Error_Create);
			}
			switch (Type)
			{
				case Type_Text:
					{
						if (SaveText() == false)
						{
							return false;
						}
						break;
					}
				case Type_TextFormat:
					{
						if (SaveTextFormatV2() == false)
						{
							return false;
						}
						break;
					}
				case Type_TextCompress:
					{
						if (SaveTextCompressV2() == false)
						{
							return false;
						}
						break;
					}
				default:
					{
						return SetError(Error_Default);
					}
			}
			return Writer.Close();
		}
	}
}
