/*
 * Reads a file into a TDDrawFontLetter by trying three layouts in turn: a binary format tagged
 * "TDTW", then UTF-16 text, then single-byte text. Load is the only entry point. LoadTextFormat
 * falls back to LoadTextWChar, which falls back to LoadTextChar when the sample does not look like
 * wide text. The binary path reads a header, then either raw letter memory blocks or, with the
 * compress flag, the blocks handled by LoadTextCompress. Failures go through SetError, which
 * stores a code and closes the reader, so callers check HasError on the returned object.
 */
using IOSystem;
using TDDraw;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
namespace RalmeMex
{
  public class TDFontTextLetterLoad
  {
    /// <summary>
    /// Codes stored in Error; Error_Nothing means the load succeeded and HasError is false.
    /// </summary>
    public const int Error_Nothing = 0;
    public const int Error_Open = 1;
    public const int Error_NoText = 2;
    public const int Error_Read = 3;
    public const int Error_Version = 4;
    public const int Error_Header = 5;
    public const int Error_Format = 6;
    public const int Error_Font = 7;
    /// <summary>
    /// Highest accepted format version; LoadTextFormat rejects 0 and anything above it.
    /// </summary>
    private const byte Version_Default = 1;
    /// <summary>
    /// Bits of the header flag byte; they use the same values TDFontTextLetterSave writes.
    /// </summary>
    private const byte Flag_Separator = 1;
    private const byte Flag_TextWidth = 2;
    private const byte Flag_Compress = 4;
    private const byte Flag_Preview = 8;
    public int Error;
    public TDDrawFontLetter FontLetter;
    public string FilePath;
    public IOBinaryReader Reader;
    public long FileSize;
    public byte Flags;
    public char Separator;
    public int TextWidth;
    public TDDrawTextAlignment Alignment;
    public TDDrawFont DefaultFont;
    public uint DefaultColor;
    public TDDrawFont[] FontArray;
    public uint[] ColorArray;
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
    /// Private, so instances come only from Load.
    /// </summary>
    private TDFontTextLetterLoad()
    {
    }

    /// <summary>
    /// Stores the code and closes the reader, returning false so callers can return this call
    /// directly.
    /// </summary>
    private bool SetError(int Error)
    {
      this.Error = Error;
      this.Reader.Close();
      return false;
    }

    /// <summary>
    /// Single-byte text path, tried last. It samples at most the first 1000 characters, and any
    /// control character except CR and LF marks the file as not text. Example: a 300-byte file
    /// samples 300 chars.
    /// </summary>
    private bool LoadTextChar()
    {
      this.Reader.SetPosition(0L);
      int Length = 1000;
      if (Length > this.Reader.Size)
        Length = (int) this.Reader.Size;
      string Text = this.Reader.GetStringChar(Length);
      foreach (char c in Text)
      {
        if (char.GetUnicodeCategory(c) == UnicodeCategory.Control && c != '\r' && c != '\n')
          return this.SetError(Error_NoText);
      }
      // Rewinds so the whole file, not just the sample, is read as the text.
      this.Reader.SetPosition(0L);
      string FileText = this.Reader.GetStringChar((int) this.Reader.Size);
      if (this.Reader.HasError)
        return this.SetError(Error_Read);
      // Plain text gets one font and one colour, both the defaults passed to Load, set at index 0
      // and mirrored in FontArray and ColorArray.
      this.FontLetter = new TDDrawFontLetter();
      this.FontLetter.SetFont(this.DefaultFont, 0);
      this.FontLetter.SetColor(this.DefaultColor, 0);
      this.FontLetter.InsertString(0, 0, 0, FileText, 0, FileText.Length);
      this.FontArray = new TDDrawFont[1];
      this.FontArray[0] = this.DefaultFont;
      this.ColorArray = new uint[1];
      this.ColorArray[0] = this.DefaultColor;
      return true;
    }

    /// <summary>
    /// UTF-16 path. An odd byte count cannot hold whole wide chars, so it drops to LoadTextChar.
    /// Example: 7 bytes gives 7/2*2 = 6, not 7.
    /// </summary>
    private bool LoadTextWChar()
    {
      if (this.Reader.Size / 2 * 2 != this.Reader.Size)
        return this.LoadTextChar();
      this.Reader.SetPosition(0L);
      // Samples up to 1000 wide chars (2000 bytes), or fewer for a smaller file; e.g. 600 bytes
      // gives 300.
      int Length = 1000;
      if (this.Reader.Size < Length * 2)
        Length = (int) (this.Reader.Size / 2L);
      string Text = this.Reader.GetStringWChar(Length);
      foreach (char Character in Text)
      {
        UnicodeCategory Category = char.GetUnicodeCategory(Character);
        // Unassigned code points, or control chars other than CR/LF, send the file to the
        // single-byte reading instead.
        if (Category == UnicodeCategory.OtherNotAssigned)
          return this.LoadTextChar();
        if (Category == UnicodeCategory.Control && Character != '\r' && Character != '\n')
          return this.LoadTextChar();
      }
      this.Reader.SetPosition(0L);
      string FileText = this.Reader.GetStringWChar((int) (this.Reader.Size / 2L));
      if (this.Reader.HasError)
        return this.SetError(Error_Read);
      this.FontLetter = new TDDrawFontLetter();
      this.FontLetter.SetFont(this.DefaultFont, 0);
      this.FontLetter.SetColor(this.DefaultColor, 0);
      this.FontLetter.InsertString(0, 0, 0, FileText, 0, FileText.Length);
      this.FontArray = new TDDrawFont[1];
      this.FontArray[0] = this.DefaultFont;
      this.ColorArray = new uint[1];
      this.ColorArray[0] = this.DefaultColor;
      return true;
    }

    /// <summary>
    /// Binary path; the four-char tag must come first, otherwise the file is treated as plain text.
    /// </summary>
    private bool LoadTextFormat()
    {
      if (this.Reader.GetStringFourChar() != "TDTW")
        return this.LoadTextWChar();
      byte Version = this.Reader.GetUInt8();
      // With Version_Default at 1, only version 1 passes.
      if (Version == 0 || Version > Version_Default)
        return this.SetError(Error_Version);
      byte Align = this.Reader.GetUInt8();
      if (Align > (byte) TDDrawTextAlignment.Justified)
        return this.SetError(Error_Header);
      this.Alignment = (TDDrawTextAlignment) Align;
      this.Flags = this.Reader.GetUInt8();
      // The limit is 1+2+4+8 = 15, so any mix of the four known bits passes and a value with a
      // higher bit, e.g. 16, fails.
      if (this.Flags > Flag_Separator + Flag_TextWidth + Flag_Compress + Flag_Preview)
        return this.SetError(Error_Header);
      // Optional fields follow in the order preview, separator, text width, the same order the
      // save side writes them.
      if (this.UsePreview)
      {
        // The preview is skipped, not kept: a 32-bit length is read and the position moves past
        // that many bytes.
        long PreviewSize = this.Reader.GetInt32();
        this.Reader.SetPosition(this.Reader.Position + PreviewSize);
        if (this.Reader.HasError)
          return this.SetError(Error_Header);
      }
      if (this.UseSeparator)
      {
        this.Separator = this.Reader.GetWChar();
        if (char.IsControl(this.Separator))
          return this.SetError(Error_Header);
      }
      if (this.UseTextWidth)
      {
        this.TextWidth = this.Reader.GetInt32();
        // Text width must lie in 0..100000.
        if (this.TextWidth < 0 || this.TextWidth > 100000)
          return this.SetError(Error_Header);
      }
      int LetterLength = this.Reader.GetInt32();
      if (LetterLength < 0)
        return this.SetError(Error_Format);
      // Zero letters give an empty letter with the default font and colour. The HasError check
      // covers the header reads above, which are not checked one by one.
      if (LetterLength == 0)
      {
        if (this.Reader.HasError)
          return this.SetError(Error_Read);
        this.FontArray = new TDDrawFont[1]
        {
          this.DefaultFont
        };
        this.ColorArray = new uint[1]
        {
          this.DefaultColor
        };
        this.FontLetter = new TDDrawFontLetter();
        this.FontLetter.SetFont(this.FontArray);
        this.FontLetter.SetColor(this.ColorArray);
        if (this.UseSeparator)
          this.FontLetter.SetSeparator(this.Separator);
        return true;
      }
      if (this.UseCompress)
        return this.LoadTextCompress(LetterLength);
      // Font table: a count byte (1..255), then per font a name, a style byte and a single for
      // size, built in pixel units.
      int FontCount = this.Reader.GetUInt8();
      if (FontCount == 0)
        return this.SetError(Error_Format);
      this.FontArray = new TDDrawFont[FontCount];
      for (int f = 0; f < FontCount; ++f)
      {
        string FontName = this.Reader.GetString();
        FontStyle FontStyle = (FontStyle) this.Reader.GetUInt8();
        float FontSize = this.Reader.GetSingle();
        this.FontArray[f] = new TDDrawFont(FontName, FontSize, FontStyle, GraphicsUnit.Pixel);
        // If the created font reports a different name than the stored one, the load fails with
        // Error_Font.
        if (this.FontArray[f].Name != FontName)
          return this.SetError(Error_Font);
      }
      if (this.Reader.HasError)
        return this.SetError(Error_Read);
      // Colour table: a count byte, then one 32-bit value per colour.
      int ColorCount = this.Reader.GetUInt8();
      if (ColorCount == 0)
        return this.SetError(Error_Format);
      this.ColorArray = new uint[ColorCount];
      for (int n = 0; n < ColorCount; ++n)
      {
        this.ColorArray[n] = this.Reader.GetUInt32();
        // Values below 0xFF000000 are rejected, so 0xFF336699 is accepted while 0x7F336699 is not.
        if (this.ColorArray[n] < 0xFF000000)
          return this.SetError(Error_Format);
      }
      if (this.Reader.HasError)
        return this.SetError(Error_Read);
      this.FontLetter = new TDDrawFontLetter();
      this.FontLetter.SetFont(this.FontArray);
      this.FontLetter.SetColor(this.ColorArray);
      if (this.UseSeparator)
        this.FontLetter.SetSeparator(this.Separator);
      // SetLetterLength must run first because the sizes of the three blocks read next are taken
      // from FontLetter afterwards. The blocks come in the order Memory, InfoMemory, SizeMemory.
      this.FontLetter.SetLetterLength(LetterLength);
      this.Reader.GetMemory(this.FontLetter.Memory, 0L, this.FontLetter.MemorySize);
      if (this.Reader.HasError)
        return this.SetError(Error_Read);
      this.Reader.GetMemory(this.FontLetter.InfoMemory, 0L, this.FontLetter.InfoMemorySize);
      if (this.Reader.HasError)
        return this.SetError(Error_Read);
      this.Reader.GetMemory(this.FontLetter.SizeMemory, 0L, this.FontLetter.SizeMemorySize);
      if (this.Reader.HasError)
        return this.SetError(Error_Read);
      return true;
    }

    /// <summary>
    /// Compressed body, reached after the header and a positive letter length. Fonts and colours
    /// are read as in LoadTextFormat, but each font also carries a wide-char array and a byte
    /// array.
    /// </summary>
    private bool LoadTextCompress(int LetterLength)
    {
      int FontCount = this.Reader.GetUInt8();
      if (FontCount == 0)
        return this.SetError(Error_Format);
      this.FontArray = new TDDrawFont[FontCount];
      // Per-font arrays are held until the end and applied only after the letter and its info and
      // index data are set up.
      List<byte[]> ByteArrayList = new List<byte[]>();
      List<char[]> CharArrayList = new List<char[]>();
      for (int f = 0; f < FontCount; ++f)
      {
        string FontName = this.Reader.GetString();
        FontStyle FontStyle = (FontStyle) this.Reader.GetUInt8();
        float FontSize = this.Reader.GetSingle();
        this.FontArray[f] = new TDDrawFont(FontName, FontSize, FontStyle, GraphicsUnit.Pixel);
        if (this.FontArray[f].Name != FontName)
          return this.SetError(Error_Font);
        CharArrayList.Add(this.Reader.GetWCharArray());
        ByteArrayList.Add(this.Reader.GetByteArray());
      }
      if (this.Reader.HasError)
        return this.SetError(Error_Read);
      int ColorCount = this.Reader.GetUInt8();
      if (ColorCount == 0)
        return this.SetError(Error_Format);
      this.ColorArray = new uint[ColorCount];
      for (int n = 0; n < ColorCount; ++n)
      {
        this.ColorArray[n] = this.Reader.GetUInt32();
        if (this.ColorArray[n] < 0xFF000000)
          return this.SetError(Error_Format);
      }
      if (this.Reader.HasError)
        return this.SetError(Error_Read);
      this.FontLetter = new TDDrawFontLetter();
      this.FontLetter.SetFont(this.FontArray);
      this.FontLetter.SetColor(this.ColorArray);
      if (this.UseSeparator)
        this.FontLetter.SetSeparator(this.Separator);
      this.FontLetter.SetLetterLength(LetterLength);
      // The type info block is always present. Font and colour info blocks appear only when there
      // is more than one font or colour.
      this.FontLetter.SetInfoTypeCompress(this.Reader.GetByteArray());
      if (this.Reader.HasError)
        return this.SetError(Error_Read);
      if (FontCount > 1)
      {
        this.FontLetter.SetInfoFontCompress(this.Reader.GetByteArray(), FontCount);
        if (this.Reader.HasError)
          return this.SetError(Error_Read);
      }
      if (ColorCount > 1)
      {
        this.FontLetter.SetInfoColorCompress(this.Reader.GetByteArray(), ColorCount);
        if (this.Reader.HasError)
          return this.SetError(Error_Read);
      }
      // The index count must be 1..65536. The index block is present only when the count is above
      // 1, matching what the save side writes.
      int IndexNumber = this.Reader.GetInt32();
      if (IndexNumber < 1 || IndexNumber > 65536)
        return this.SetError(Error_Format);
      if (IndexNumber > 1)
      {
        this.FontLetter.SetLetterIndexCompress(this.Reader.GetByteArray(), IndexNumber);
        if (this.Reader.HasError)
          return this.SetError(Error_Read);
      }
      // Per-font char and byte arrays are applied last, in font order.
      for (int f = 0; f < FontCount; ++f)
        this.FontLetter.SetFontLetterSizeToByteArray(f, CharArrayList[f], ByteArrayList[f]);
      return true;
    }

    /// <summary>
    /// Always returns an object, and success is checked through HasError. Example: an empty file
    /// returns with Error_NoText and an unopenable one with Error_Open.
    /// </summary>
    public static TDFontTextLetterLoad Load(string FilePath, TDDrawFont DefaultFont, uint DefaultColor)
    {
      TDFontTextLetterLoad Data = new TDFontTextLetterLoad();
      Data.FilePath = FilePath;
      Data.DefaultFont = DefaultFont;
      Data.DefaultColor = DefaultColor;
      Data.Reader = new IOBinaryReader(1000000);
      // An open failure sets the code directly instead of through SetError, so Close is not called
      // here.
      if (!Data.Reader.Open(FilePath))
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
      // On failure the reader was already closed by SetError.
      if (!Data.LoadTextFormat())
        return Data;
      Data.Reader.Close();
      return Data;
    }
  }
}
