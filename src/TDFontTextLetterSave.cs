/*
 * Writes a TDDrawFontLetter either as raw memory or in the "TDTW" binary layout, optionally
 * compressed, that TDFontTextLetterLoad reads back. The constructor fixes the flags, separator,
 * text width, font and colour tables and preview bytes. Save then picks SaveText, SaveTextFormat
 * or SaveTextCompress by the Type constant. Failures record an error code and call Delete on the
 * writer. With UseFileSize set no file is created and only the resulting size is kept in FileSize.
 */
using IOSystem;
using TDDraw;
using System;
namespace RalmeMex
{
  public class TDFontTextLetterSave
  {
    public const int Error_Nothing = 0;
    public const int Error_Default = 1;
    public const int Error_Create = 2;
    public const int Error_Save = 3;
    /// <summary>
    /// Values for the Type argument of Save.
    /// </summary>
    public const int Type_Text = 0;
    public const int Type_TextFormat = 1;
    public const int Type_TextCompress = 2;
    private const byte Version_Default = 1;
    private const byte Flag_Separator = 1;
    private const byte Flag_TextWidth = 2;
    private const byte Flag_Compress = 4;
    private const byte Flag_Preview = 8;
    public int Error;
    public TDDrawFontLetter FontLetter;
    public string FilePath;
    public IOBinaryWriter Writer;
    public long FileSize;
    public byte Flags;
    public char Separator;
    public int TextWidth;
    public TDDrawFont[] FontArray;
    public uint[] ColorArray;
    public byte[] PreviewArray;
    public bool HasError
    {
      get
      {
        return this.Error != Error_Nothing;
      }
    }

    public bool UseSeparator
    {
      get
      {
        return (this.Flags & Flag_Separator) != 0;
      }
    }

    public bool UseTextWidth
    {
      get
      {
        return (this.Flags & Flag_TextWidth) != 0;
      }
    }

    public bool UseCompress
    {
      get
      {
        return (this.Flags & Flag_Compress) != 0;
      }
    }

    public bool UsePreview
    {
      get
      {
        return (this.Flags & Flag_Preview) != 0;
      }
    }

    /// <summary>
    /// Compress is not a constructor option; SaveTextCompress adds that bit only in the written
    /// flag byte. The preview flag is set exactly when PreviewArray is non-null.
    /// </summary>
    public TDFontTextLetterSave(bool UseSeparator, bool UseTextWidth, char Separator, int TextWidth, TDDrawFont[] FontArray, uint[] ColorArray, byte[] PreviewArray)
    {
      if (UseSeparator)
        this.Flags |= Flag_Separator;
      if (UseTextWidth)
        this.Flags |= Flag_TextWidth;
      if (PreviewArray != null)
        this.Flags |= Flag_Preview;
      this.Separator = Separator;
      this.TextWidth = TextWidth;
      this.FontArray = FontArray;
      this.ColorArray = ColorArray;
      this.PreviewArray = PreviewArray;
    }

    /// <summary>
    /// Records the code and calls Delete on the writer, returning false so callers can return it
    /// directly.
    /// </summary>
    private bool SetError(int Error)
    {
      this.Error = Error;
      this.Writer.Delete();
      return false;
    }

    /// <summary>
    /// Writes only the letter's raw memory, with no header. A letter without memory counts as
    /// success and writes nothing.
    /// </summary>
    private bool SaveText()
    {
      if (!this.FontLetter.HasMemory)
        return true;
      if (this.Writer.SetMemory(this.FontLetter.Memory, 0L, this.FontLetter.MemorySize))
        return true;
      return this.SetError(Error_Save);
    }

    private bool SaveTextFormat()
    {
      // Header fields go in the order the loader expects: tag, version, alignment, flags, then the
      // optional preview, separator and text width.
      this.Writer.SetStringFourChar("TDTW");
      this.Writer.SetUInt8(Version_Default);
      this.Writer.SetUInt8((byte) this.FontLetter.Alignment);
      this.Writer.SetUInt8(this.Flags);
      if (this.UsePreview)
        this.Writer.SetByteArray(this.PreviewArray);
      if (this.UseSeparator)
        this.Writer.SetWChar(this.Separator);
      if (this.UseTextWidth)
        this.Writer.SetInt32(this.TextWidth);
      this.Writer.SetInt32(this.FontLetter.LetterLength);
      if (this.Writer.HasError)
        return this.SetError(Error_Save);
      // Zero letters end the output after the length, which the loader accepts as an empty letter.
      if (this.FontLetter.LetterLength == 0)
        return true;
      int FontCount = 0;
      byte[] FontIndexArray = new byte[256];
      int ColorCount = 0;
      byte[] ColorIndexArray = new byte[256];
      // MakeSort fills the index arrays and counts; entry f of FontIndexArray gives the FontArray
      // position written as font f. The 256-entry arrays fit any count stored in a byte.
      this.FontLetter.MakeSort(FontIndexArray, ref FontCount, ColorIndexArray, ref ColorCount);
      this.Writer.SetUInt8((byte) FontCount);
      for (int f = 0; f < FontCount; ++f)
      {
        TDDrawFont Font = this.FontArray[FontIndexArray[f]];
        this.Writer.SetString(Font.Name);
        this.Writer.SetUInt8((byte) Font.Style);
        this.Writer.SetSingle(Font.Size);
      }
      this.Writer.SetUInt8((byte) ColorCount);
      for (int c = 0; c < ColorCount; ++c)
        this.Writer.SetUInt32(this.ColorArray[ColorIndexArray[c]]);
      // Writer errors are checked per batch, not per call. ResetSort runs on both the error and
      // success paths, so the letter is restored after MakeSort.
      if (this.Writer.HasError)
      {
        this.FontLetter.ResetSort(FontIndexArray, ColorIndexArray);
        return this.SetError(Error_Save);
      }
      // Block order matches what the loader reads: Memory, InfoMemory, SizeMemory.
      this.Writer.SetMemory(this.FontLetter.Memory, 0L, this.FontLetter.MemorySize);
      this.Writer.SetMemory(this.FontLetter.InfoMemory, 0L, this.FontLetter.InfoMemorySize);
      this.Writer.SetMemory(this.FontLetter.SizeMemory, 0L, this.FontLetter.SizeMemorySize);
      this.FontLetter.ResetSort(FontIndexArray, ColorIndexArray);
      if (this.Writer.HasError)
        return this.SetError(Error_Save);
      return true;
    }

    private bool SaveTextCompress()
    {
      this.Writer.SetStringFourChar("TDTW");
      this.Writer.SetUInt8(Version_Default);
      this.Writer.SetUInt8((byte) this.FontLetter.Alignment);
      // The compress bit is added only in the written byte, leaving Flags unchanged.
      this.Writer.SetUInt8((byte) (this.Flags | Flag_Compress));
      if (this.UsePreview)
        this.Writer.SetByteArray(this.PreviewArray);
      if (this.UseSeparator)
        this.Writer.SetWChar(this.Separator);
      if (this.UseTextWidth)
        this.Writer.SetInt32(this.TextWidth);
      this.Writer.SetInt32(this.FontLetter.LetterLength);
      if (this.Writer.HasError)
        return this.SetError(Error_Save);
      if (this.FontLetter.LetterLength == 0)
        return true;
      int FontCount = 0;
      byte[] FontIndexArray = new byte[256];
      int ColorCount = 0;
      byte[] ColorIndexArray = new byte[256];
      int IndexNumber = 0;
      this.FontLetter.MakeSort(FontIndexArray, ref FontCount, ColorIndexArray, ref ColorCount);
      // MakeIndexMemory must come before the font loop, which fills it per font through
      // SetIndexMemory. ReleaseIndexMemory follows on both exits after this point.
      this.FontLetter.MakeIndexMemory();
      this.Writer.SetUInt8((byte) FontCount);
      for (int i = 0; i < FontCount; ++i)
      {
        TDDrawFont Font = this.FontArray[FontIndexArray[i]];
        this.Writer.SetString(Font.Name);
        this.Writer.SetUInt8((byte) Font.Style);
        this.Writer.SetSingle(Font.Size);
        byte[] ByteArray = new byte[0];
        char[] CharArray = this.FontLetter.GetFontLetterSizeToByteArray(i, ref ByteArray);
        // IndexNumber ends as the longest per-font char array; e.g. lengths 3, 12 and 7 give 12.
        // The loader rejects values outside 1..65536.
        if (IndexNumber < CharArray.Length)
          IndexNumber = CharArray.Length;
        this.Writer.SetWCharArray(CharArray);
        this.Writer.SetByteArray(ByteArray);
        this.FontLetter.SetIndexMemory(i, CharArray);
      }
      this.Writer.SetUInt8((byte) ColorCount);
      for (int i = 0; i < ColorCount; ++i)
        this.Writer.SetUInt32(this.ColorArray[ColorIndexArray[i]]);
      if (this.Writer.HasError)
      {
        this.FontLetter.ResetSort(FontIndexArray, ColorIndexArray);
        this.FontLetter.ReleaseIndexMemory();
        return this.SetError(Error_Save);
      }
      // Compressed blocks follow the same conditions the loader checks: type info always, font
      // info only above one font, colour info only above one colour, index block only when
      // IndexNumber exceeds 1.
      this.Writer.SetByteArray(this.FontLetter.GetInfoTypeCompress());
      if (FontCount > 1)
        this.Writer.SetByteArray(this.FontLetter.GetInfoFontCompress(FontCount));
      if (ColorCount > 1)
        this.Writer.SetByteArray(this.FontLetter.GetInfoColorCompress(ColorCount));
      this.Writer.SetInt32(IndexNumber);
      if (IndexNumber > 1)
        this.Writer.SetByteArray(this.FontLetter.GetIndexMemoryCompress(IndexNumber));
      this.FontLetter.ResetSort(FontIndexArray, ColorIndexArray);
      this.FontLetter.ReleaseIndexMemory();
      if (this.Writer.HasError)
        return this.SetError(Error_Save);
      return true;
    }

    /// <summary>
    /// With UseFileSize true, Create is not called and FilePath is not checked. The content is
    /// still produced, its size is stored in FileSize, and the writer is not closed.
    /// </summary>
    public bool Save(bool UseFileSize, string FilePath, int Type, TDDrawFontLetter FontLetter)
    {
      // A null letter fails before any writer exists, so SetError, which uses the writer, is not
      // called.
      if (FontLetter == null)
      {
        this.Error = Error_Default;
        return false;
      }
      this.FilePath = FilePath;
      this.FontLetter = FontLetter;
      this.Writer = new IOBinaryWriter(1000000);
      if (!UseFileSize)
      {
        if (FilePath == null || FilePath == string.Empty)
        {
          this.Error = Error_Default;
          return false;
        }
        if (!this.Writer.Create(FilePath))
          return this.SetError(Error_Create);
      }
      switch (Type)
      {
        case Type_Text:
          if (!this.SaveText())
            return false;
          break;
        case Type_TextFormat:
          if (!this.SaveTextFormat())
            return false;
          break;
        case Type_TextCompress:
          if (!this.SaveTextCompress())
            return false;
          break;
        // Unknown Type values fail with Error_Default.
        default:
          return this.SetError(Error_Default);
      }
      if (UseFileSize)
      {
        this.FileSize = this.Writer.Size;
        return true;
      }
      // For a real file the result is whatever Close reports.
      return this.Writer.Close();
    }
  }
}
