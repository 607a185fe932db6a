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
    public const int Type_Text = 0;
    public const int Type_TextFormat = 1;
    public const int Type_TextCompress = 2;
    private const byte Version_Default = (byte) 1;
    private const byte Flag_Separator = (byte) 1;
    private const byte Flag_TextWidth = (byte) 2;
    private const byte Flag_Compress = (byte) 4;
    private const byte Flag_Preview = (byte) 8;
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

    public TDFontTextLetterSave(bool UseSeparator, bool UseTextWidth, char Separator, int TextWidth, TDDrawFont[] FontArray, uint[] ColorArray, byte[] PreviewArray)
    {
      if (UseSeparator)
        this.Flags |= (byte) 1;
      if (UseTextWidth)
        this.Flags |= (byte) 2;
      if (PreviewArray != null)
        this.Flags |= (byte) 8;
      this.Separator = Separator;
      this.TextWidth = TextWidth;
      this.FontArray = FontArray;
      this.ColorArray = ColorArray;
      this.PreviewArray = PreviewArray;
    }

    private bool SetError(int Error)
    {
      this.Error = Error;
      this.Writer.Delete();
      return false;
    }

    private bool SaveText()
    {
      if (!this.FontLetter.HasMemory)
        return true;
      if (this.Writer.SetMemory(this.FontLetter.Memory, 0L, (long) this.FontLetter.MemorySize))
        return true;
      return this.SetError(3);
    }

    private bool SaveTextFormat()
    {
      this.Writer.SetStringFourChar("TDTW");
      this.Writer.SetUInt8((byte) 1);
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
        return this.SetError(3);
      if (this.FontLetter.LetterLength == 0)
        return true;
      int FontCount = 0;
      byte[] FontIndexArray = new byte[256];
      int ColorCount = 0;
      byte[] ColorIndexArray = new byte[256];
      this.FontLetter.MakeSort(FontIndexArray, ref FontCount, ColorIndexArray, ref ColorCount);
      this.Writer.SetUInt8((byte) FontCount);
      for (int f = 0; f < FontCount; ++f)
      {
        TDDrawFont font = this.FontArray[(int) FontIndexArray[f]];
        this.Writer.SetString(font.Name);
        this.Writer.SetUInt8((byte) font.Style);
        this.Writer.SetSingle(font.Size);
      }
      this.Writer.SetUInt8((byte) ColorCount);
      for (int c = 0; c < ColorCount; ++c)
        this.Writer.SetUInt32(this.ColorArray[(int) ColorIndexArray[c]]);
      if (this.Writer.HasError)
      {
        this.FontLetter.ResetSort(FontIndexArray, ColorIndexArray);
        return this.SetError(3);
      }
      this.Writer.SetMemory(this.FontLetter.Memory, 0L, (long) this.FontLetter.MemorySize);
      this.Writer.SetMemory(this.FontLetter.InfoMemory, 0L, (long) this.FontLetter.InfoMemorySize);
      this.Writer.SetMemory(this.FontLetter.SizeMemory, 0L, (long) this.FontLetter.SizeMemorySize);
      this.FontLetter.ResetSort(FontIndexArray, ColorIndexArray);
      if (this.Writer.HasError)
        return this.SetError(3);
      return true;
    }

    private bool SaveTextCompress()
    {
      this.Writer.SetStringFourChar("TDTW");
      this.Writer.SetUInt8((byte) 1);
      this.Writer.SetUInt8((byte) this.FontLetter.Alignment);
      this.Writer.SetUInt8((byte) ((uint) this.Flags | 4U));
      if (this.UsePreview)
        this.Writer.SetByteArray(this.PreviewArray);
      if (this.UseSeparator)
        this.Writer.SetWChar(this.Separator);
      if (this.UseTextWidth)
        this.Writer.SetInt32(this.TextWidth);
      this.Writer.SetInt32(this.FontLetter.LetterLength);
      if (this.Writer.HasError)
        return this.SetError(3);
      if (this.FontLetter.LetterLength == 0)
        return true;
      int FontCount = 0;
      byte[] FontIndexArray = new byte[256];
      int ColorCount = 0;
      byte[] ColorIndexArray = new byte[256];
      int IndexNumber = 0;
      this.FontLetter.MakeSort(FontIndexArray, ref FontCount, ColorIndexArray, ref ColorCount);
      this.FontLetter.MakeIndexMemory();
      this.Writer.SetUInt8((byte) FontCount);
      for (int i = 0; i < FontCount; ++i)
      {
        TDDrawFont font = this.FontArray[(int) FontIndexArray[i]];
        this.Writer.SetString(font.Name);
        this.Writer.SetUInt8((byte) font.Style);
        this.Writer.SetSingle(font.Size);
        byte[] ByteArray = new byte[0];
        char[] CharArray = this.FontLetter.GetFontLetterSizeToByteArray(i, ref ByteArray);
        if (IndexNumber < CharArray.Length)
          IndexNumber = CharArray.Length;
        this.Writer.SetWCharArray(CharArray);
        this.Writer.SetByteArray(ByteArray);
        this.FontLetter.SetIndexMemory(i, CharArray);
      }
      this.Writer.SetUInt8((byte) ColorCount);
      for (int i = 0; i < ColorCount; ++i)
        this.Writer.SetUInt32(this.ColorArray[(int) ColorIndexArray[i]]);
      if (this.Writer.HasError)
      {
        this.FontLetter.ResetSort(FontIndexArray, ColorIndexArray);
        this.FontLetter.ReleaseIndexMemory();
        return this.SetError(3);
      }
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
        return this.SetError(3);
      return true;
    }

    public bool Save(bool UseFileSize, string FilePath, int Type, TDDrawFontLetter FontLetter)
    {
      if (FontLetter == null)
      {
        this.Error = 1;
        return false;
      }
      this.FilePath = FilePath;
      this.FontLetter = FontLetter;
      this.Writer = new IOBinaryWriter(1000000);
      if (!UseFileSize)
      {
        if (FilePath == null || FilePath == string.Empty)
        {
          this.Error = 1;
          return false;
        }
        if (!this.Writer.Create(FilePath))
          return this.SetError(2);
      }
      switch (Type)
      {
        case 0:
          if (!this.SaveText())
            return false;
          break;
        case 1:
          if (!this.SaveTextFormat())
            return false;
          break;
        case 2:
          if (!this.SaveTextCompress())
            return false;
          break;
        default:
          return this.SetError(1);
      }
      if (UseFileSize)
      {
        this.FileSize = this.Writer.Size;
        return true;
      }
      return this.Writer.Close();
    }
  }
}
