/*
 * Holds the settings for a text-letter run: markup, separator and width flags, display and
 * document zoom factors, font, colour and letter limits, background colour, font and colour
 * arguments, alignment, the text, and a letter memory with its restore list.
 */
using System;
using System.Collections.Generic;
using TDDraw;
using TDDrawUser;

namespace RalmeMex
{
  public class TDFontTextLetterArgs
  {
    public bool ShowMarkup;

    public bool UseSeparator;
    public bool UseTextWidth;
    public bool UseCompressMemory;

    public double DisplayFactor;
    public double DocumentFactor;

    public int FontMax;
    public int ColorMax;
    public int LetterMax;

    public int TextWidth;
    public int WordMaxWidth;

    public char Separator;

    public uint BackColor;

    public TDFontArgs FontArgs;
    public TDColorArgs ColorArgs;

    public TDDrawTextAlignment TextAlignment;

    public string TextString;

    public TDDrawTextLetterMemory Memory;
    public List<TDDrawTextLetterRestore> RestoreList;

    /// <summary>
    /// True until Memory is assigned; no other field affects it.
    /// </summary>
    public bool IsEmpty { get { if (Memory != null) return false; return true; } }

    /// <summary>
    /// Defaults: a '-' separator, UInt32.MaxValue as background, 256 fonts, 256 colours, a million
    /// letters, and both factors taken from the global zoom.
    /// </summary>
    public TDFontTextLetterArgs() : base()
    {
      BackColor = UInt32.MaxValue;

      Separator = '-';

      FontMax = 256;
      ColorMax = 256;
      LetterMax = 1000000;

      DisplayFactor = TDGlobalSetting.ZoomFactor;
      DocumentFactor = TDGlobalSetting.ZoomFactor;
    }
  }
}
