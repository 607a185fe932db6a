/*
 * Lists nine byte-valued kinds of restore entries: inserts, removals and changes.
 */
namespace RalmeMex
{
  public enum TDFontTextLetterRestoreType : byte
  {
    InsertText = 0,
    InsertFont = 1,
    InsertColor = 2,
    InsertFontColor = 3,
    RemoveText = 4,
    RemoveFont = 5,
    RemoveColor = 6,
    ChangedFont = 7,
    ChangedColor = 8,
  }
}
