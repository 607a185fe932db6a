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
    public const int Error_Nothing = 0;
    public const int Error_Open = 1;
    public const int Error_NoText = 2;
    public const int Error_Read = 3;
    public const int Error_Version = 4;
    public const int Error_Header = 5;
    public const int Error_Format = 6;
    public const int Error_Font = 7;
    private const byte Version_Default = (byte) 1;
    private const byte Flag_Separator = (byte) 1;
    private const byte Flag_TextWidth = (byte) 2;
    private const byte Flag_Compress = (byte) 4;
    private const byte Flag_Preview = (byte) 8;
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
        return this.Error != 0;
      }
    }

    public bool UseSeparator
    {
      get
      {
        return ((int) this.Flags & 1) != 0;
      }
    }

    public bool UseTextWidth
    {
      get
      {
        return ((int) this.Flags & 2) != 0;
      }
    }

    public bool UseCompress
    {
      get
      {
        return ((int) this.Flags & 4) != 0;
      }
    }

    public bool UsePreview
    {
      get
      {
        return ((int) this.Flags & 8) != 0;
      }
    }

    private TDFontTextLetterLoad()
    {
    }

    private bool SetError(int Error)
    {
      this.Error = Error;
      this.Reader.Close();
      return false;
    }

    private bool LoadTextChar()
    {
      this.Reader.SetPosition(0L);
      int Length = 1000;
      if ((long) Length > this.Reader.Size)
        Length = (int) this.Reader.Size;
      string Text = this.Reader.GetStringChar(Length);
      foreach (char c in Text)
      {
        if (char.GetUnicodeCategory(c) == UnicodeCategory.Control && c != '\r' && c != '\n')
          return this.SetError(2);
      }
      this.Reader.SetPosition(0L);
      string str = this.Reader.GetStringChar((int) this.Reader.Size);
      if (this.Reader.HasError)
        return this.SetError(3);
      this.FontLetter = new TDDrawFontLetter();
      this.FontLetter.SetFont(this.DefaultFont, 0);
      this.FontLetter.SetColor(this.DefaultColor, 0);
      this.FontLetter.InsertString(0, 0, 0, str, 0, str.Length);
      this.FontArray = new TDDrawFont[1];
      this.FontArray[0] = this.DefaultFont;
      this.ColorArray = new uint[1];
      this.ColorArray[0] = this.DefaultColor;
      return true;
    }

    private bool LoadTextWChar()
    {
      if ((long) ((ulong) this.Reader.Size / 2UL * 2UL) != this.Reader.Size)
        return this.LoadTextChar();
      this.Reader.SetPosition(0L);
      int Length = 1000;
      if (this.Reader.Size < (long) (Length * 2))
        Length = (int) (this.Reader.Size / 2L);
      string Text = this.Reader.GetStringWChar(Length);
      foreach (char Character in Text)
      {
        UnicodeCategory Category = char.GetUnicodeCategory(Character);
        if (Category == UnicodeCategory.OtherNotAssigned)
          return this.LoadTextChar();
        if (Category == UnicodeCategory.Control && Character != '\r' && Character != '\n')
          return this.LoadTextChar();
      }
      this.Reader.SetPosition(0L);
      string str = this.Reader.GetStringWChar((int) (this.Reader.Size / 2L));
      if (this.Reader.HasError)
        return this.SetError(3);
      this.FontLetter = new TDDrawFontLetter();
      this.FontLetter.SetFont(this.DefaultFont, 0);
      this.FontLetter.SetColor(this.DefaultColor, 0);
      this.FontLetter.InsertString(0, 0, 0, str, 0, str.Length);
      this.FontArray = new TDDrawFont[1];
      this.FontArray[0] = this.DefaultFont;
      this.ColorArray = new uint[1];
      this.ColorArray[0] = this.DefaultColor;
      return true;
    }

    private bool LoadTextFormat()
    {
      if (this.Reader.GetStringFourChar() != "TDTW")
        return this.LoadTextWChar();
      byte Version = this.Reader.GetUInt8();
      if (Version == (byte) 0 || Version > (byte) 1)
        return this.SetError(4);
      byte Align = this.Reader.GetUInt8();
      if (Align > (byte) 3)
        return this.SetError(5);
      this.Alignment = (TDDrawTextAlignment) Align;
      this.Flags = this.Reader.GetUInt8();
      if (this.Flags > (byte) 15)
        return this.SetError(5);
      if (this.UsePreview)
      {
        long PreviewSize = (long) this.Reader.GetInt32();
        this.Reader.SetPosition(this.Reader.Position + PreviewSize);
        if (this.Reader.HasError)
          return this.SetError(5);
      }
      if (this.UseSeparator)
      {
        this.Separator = this.Reader.GetWChar();
        if (char.IsControl(this.Separator))
          return this.SetError(5);
      }
      if (this.UseTextWidth)
      {
        this.TextWidth = this.Reader.GetInt32();
        if (this.TextWidth < 0 || this.TextWidth > 100000)
          return this.SetError(5);
      }
      int LetterLength = this.Reader.GetInt32();
      if (LetterLength < 0)
        return this.SetError(6);
      if (LetterLength == 0)
      {
        if (this.Reader.HasError)
          return this.SetError(3);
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
      int FontCount = (int) this.Reader.GetUInt8();
      if (FontCount == 0)
        return this.SetError(6);
      this.FontArray = new TDDrawFont[FontCount];
      for (int f = 0; f < FontCount; ++f)
      {
        string FontName = this.Reader.GetString();
        FontStyle FontStyle = (FontStyle) this.Reader.GetUInt8();
        float FontSize = this.Reader.GetSingle();
        this.FontArray[f] = new TDDrawFont(FontName, FontSize, FontStyle, GraphicsUnit.Pixel);
        if (this.FontArray[f].Name != FontName)
          return this.SetError(7);
      }
      if (this.Reader.HasError)
        return this.SetError(3);
      int ColorCount = (int) this.Reader.GetUInt8();
      if (ColorCount == 0)
        return this.SetError(6);
      this.ColorArray = new uint[ColorCount];
      for (int n = 0; n < ColorCount; ++n)
      {
        this.ColorArray[n] = this.Reader.GetUInt32();
        if (this.ColorArray[n] < 4278190080U)
          return this.SetError(6);
      }
      if (this.Reader.HasError)
        return this.SetError(3);
      this.FontLetter = new TDDrawFontLetter();
      this.FontLetter.SetFont(this.FontArray);
      this.FontLetter.SetColor(this.ColorArray);
      if (this.UseSeparator)
        this.FontLetter.SetSeparator(this.Separator);
      this.FontLetter.SetLetterLength(LetterLength);
      this.Reader.GetMemory(this.FontLetter.Memory, 0L, (long) this.FontLetter.MemorySize);
      if (this.Reader.HasError)
        return this.SetError(3);
      this.Reader.GetMemory(this.FontLetter.InfoMemory, 0L, (long) this.FontLetter.InfoMemorySize);
      if (this.Reader.HasError)
        return this.SetError(3);
      this.Reader.GetMemory(this.FontLetter.SizeMemory, 0L, (long) this.FontLetter.SizeMemorySize);
      if (this.Reader.HasError)
        return this.SetError(3);
      return true;
    }

    private bool LoadTextCompress(int LetterLength)
    {
      int FontCount = (int) this.Reader.GetUInt8();
      if (FontCount == 0)
        return this.SetError(6);
      this.FontArray = new TDDrawFont[FontCount];
      List<byte[]> ByteArrayList = new List<byte[]>();
      List<char[]> CharArrayList = new List<char[]>();
      for (int f = 0; f < FontCount; ++f)
      {
        string FontName = this.Reader.GetString();
        FontStyle FontStyle = (FontStyle) this.Reader.GetUInt8();
        float FontSize = this.Reader.GetSingle();
        this.FontArray[f] = new TDDrawFont(FontName, FontSize, FontStyle, GraphicsUnit.Pixel);
        if (this.FontArray[f].Name != FontName)
          return this.SetError(7);
        CharArrayList.Add(this.Reader.GetWCharArray());
        ByteArrayList.Add(this.Reader.GetByteArray());
      }
      if (this.Reader.HasError)
        return this.SetError(3);
      int ColorCount = (int) this.Reader.GetUInt8();
      if (ColorCount == 0)
        return this.SetError(6);
      this.ColorArray = new uint[ColorCount];
      for (int n = 0; n < ColorCount; ++n)
      {
        this.ColorArray[n] = this.Reader.GetUInt32();
        if (this.ColorArray[n] < 4278190080U)
          return this.SetError(6);
      }
      if (this.Reader.HasError)
        return this.SetError(3);
      this.FontLetter = new TDDrawFontLetter();
      this.FontLetter.SetFont(this.FontArray);
      this.FontLetter.SetColor(this.ColorArray);
      if (this.UseSeparator)
        this.FontLetter.SetSeparator(this.Separator);
      this.FontLetter.SetLetterLength(LetterLength);
      this.FontLetter.SetInfoTypeCompress(this.Reader.GetByteArray());
      if (this.Reader.HasError)
        return this.SetError(3);
      if (FontCount > 1)
      {
        this.FontLetter.SetInfoFontCompress(this.Reader.GetByteArray(), FontCount);
        if (this.Reader.HasError)
          return this.SetError(3);
      }
      if (ColorCount > 1)
      {
        this.FontLetter.SetInfoColorCompress(this.Reader.GetByteArray(), ColorCount);
        if (this.Reader.HasError)
          return this.SetError(3);
      }
      int IndexNumber = this.Reader.GetInt32();
      if (IndexNumber < 1 || IndexNumber > 65536)
        return this.SetError(6);
      if (IndexNumber > 1)
      {
        this.FontLetter.SetLetterIndexCompress(this.Reader.GetByteArray(), IndexNumber);
        if (this.Reader.HasError)
          return this.SetError(3);
      }
      for (int f = 0; f < FontCount; ++f)
        this.FontLetter.SetFontLetterSizeToByteArray(f, CharArrayList[f], ByteArrayList[f]);
      return true;
    }

    public static TDFontTextLetterLoad Load(string FilePath, TDDrawFont DefaultFont, uint DefaultColor)
    {
      TDFontTextLetterLoad fontTextLetterLoad = new TDFontTextLetterLoad();
      fontTextLetterLoad.FilePath = FilePath;
      fontTextLetterLoad.DefaultFont = DefaultFont;
      fontTextLetterLoad.DefaultColor = DefaultColor;
      fontTextLetterLoad.Reader = new IOBinaryReader(1000000);
      if (!fontTextLetterLoad.Reader.Open(FilePath))
      {
        fontTextLetterLoad.Error = 1;
        return fontTextLetterLoad;
      }
      if (fontTextLetterLoad.Reader.Size == 0L)
      {
        fontTextLetterLoad.Error = 2;
        fontTextLetterLoad.Reader.Close();
        return fontTextLetterLoad;
      }
      if (!fontTextLetterLoad.LoadTextFormat())
        return fontTextLetterLoad;
      fontTextLetterLoad.Reader.Close();
      return fontTextLetterLoad;
    }
  }
}
