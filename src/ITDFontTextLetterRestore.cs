/*
 * Declares an entry that exposes a restore type and a size.
 */
using TDDraw;
namespace RalmeMex
{
  public interface ITDFontTextLetterRestore
  {
    TDFontTextLetterRestoreType Type { get; }

    long Size { get; }
  }
}
