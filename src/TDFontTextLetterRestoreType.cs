namespace RalmeMex
{
  public enum TDFontTextLetterRestoreType : byte
  {
    InsertText = (byte) 0,
    InsertFont = (byte) 1,
    InsertColor = (byte) 2,
    InsertFontColor = (byte) 3,
    RemoveText = (byte) 4,
    RemoveFont = (byte) 5,
    RemoveColor = (byte) 6,
    ChangedFont = (byte) 7,
    ChangedColor = (byte) 8,
  }
}
