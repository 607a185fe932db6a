/*
 * Holds an editable document in which each letter carries a font index, a colour index and flags,
 * with shared font and colour lists, a selection, a caret and an undo/redo record. Public edits
 * run Begin, then the change, then End: Begin clears the change flags and per-item used marks, the
 * change adds flags, and End flags caret font or colour changes. Callers read Flags after each
 * call. Edits are recorded through AddRestore, and UpdateText recounts use and redoes layout.
 * Install loads documents, and GetMemory variants save them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeMex;

namespace TDDraw
{
	// <summary>文字ごとにフォントと色を持つ文字列を編集して表示します、文書、編集と操作の記録です</summary>
	public partial class TDDrawTextLetter
	{
		// <summary>1 文字です</summary>
		private struct TDLetter
		{
			// <summary>文字です、改行は '\n' です</summary>
			public char Value;
			// <summary>フォントの番号です</summary>
			public byte Font;
			// <summary>色の番号です</summary>
			public byte Color;
			// <summary>フラグです、1 はこの文字の後の区切りです</summary>
			public byte Flag;
		}

		// <summary>文字の後の区切りのフラグです</summary>
		private const byte Flag_Separator = 1;

		// <summary>直前の操作で変更された内容です</summary>
		private TDDrawTextLetterFlags MyFlags;

		// <summary>文字です</summary>
		private List<TDLetter> MyLetterList = new List<TDLetter>();

		// <summary>フォントの一覧です</summary>
		private List<TDDrawTextLetterFont> MyFontList = new List<TDDrawTextLetterFont>();

		// <summary>色の一覧です</summary>
		private List<TDDrawTextLetterColor> MyColorList = new List<TDDrawTextLetterColor>();

		// <summary>操作の記録です</summary>
		private List<TDDrawTextLetterRestore> MyRestoreList = new List<TDDrawTextLetterRestore>();

		// <summary>戻せる操作の数です、これより後はやり直せる操作です</summary>
		private int MyRestoreIndex;

		// <summary>次の操作の記録を前の記録と一緒に戻すかです</summary>
		private bool MyRestoreLink;

		// <summary>キャレットの位置です</summary>
		private int MyCaretIndex;

		// <summary>選択の開始位置です</summary>
		private int MySelectIndex;

		// <summary>選択の長さです</summary>
		private int MySelectCount;

		// <summary>次に入力する文字のフォントの番号です、-1 は前の文字に合わせます</summary>
		private int MyCaretFontID = -1;

		// <summary>次に入力する文字の色の番号です、-1 は前の文字に合わせます</summary>
		private int MyCaretColorID = -1;

		// <summary>前回のキャレットのフォントの番号です</summary>
		private int MyLastCaretFontID = -1;

		// <summary>前回のキャレットの色の番号です</summary>
		private int MyLastCaretColorID = -1;

		// <summary>区切り文字です</summary>
		private char MySeparatorLetter = '-';

		// <summary>区切りを使うかです</summary>
		private bool MyUseSeparator;

		// <summary>文字の配置です</summary>
		private TDDrawTextAlignment MyAlignment;

		// <summary>長い処理を伝える先です</summary>
		public ITDDrawTextLetterMessage MessageControl;

		// <summary>長い処理を伝える間隔のミリ秒です</summary>
		public int MessageSecond;

		// <summary>キャレットの幅です</summary>
		public int CaretWidth = 1;

		// <summary>記号の線の太さです</summary>
		public int LineSize = 1;

		// <summary>記号の線と枠線の色です</summary>
		public uint LineColor = 0xFFB0B0B0;

		// <summary>枠線の太さです</summary>
		public int BorderSize = 1;

		// <summary>改行の記号を表示するかです</summary>
		public bool ShowNewLine;

		// <summary>区切りの記号を表示するかです</summary>
		public bool ShowSeparator;

		// <summary>空白の記号を表示するかです</summary>
		public bool ShowSpace;

		// <summary>行の線を表示するかです</summary>
		public bool ShowLines;

		// <summary>キャレットを表示するかです</summary>
		public bool ShowCaret;

		// <summary>フォントの最大数を取得します</summary>
		public int FontCountMax { get; private set; }

		// <summary>色の最大数を取得します</summary>
		public int ColorCountMax { get; private set; }

		// <summary>文字の最大数を取得します</summary>
		public int LetterLengthMax { get; private set; }

		// <summary>直前の操作で変更された内容を取得します</summary>
		public TDDrawTextLetterFlags Flags
		{
			get { return MyFlags; }
		}

		// <summary>直前の操作で何かが変更されたかを取得します</summary>
		public bool HasFlags
		{
			get { return MyFlags != TDDrawTextLetterFlags.None; }
		}

		// <summary>直前の操作のフラグ CaretPosition を取得します</summary>
		public bool IsCaretPositionChanged
		{
			get { return (MyFlags & TDDrawTextLetterFlags.CaretPosition) != 0; }
		}

		// <summary>直前の操作のフラグ Display を取得します</summary>
		public bool HasDisplayChanged
		{
			get { return (MyFlags & TDDrawTextLetterFlags.Display) != 0; }
		}

		// <summary>直前の操作のフラグ FontAdd を取得します</summary>
		public bool IsFontAdd
		{
			get { return (MyFlags & TDDrawTextLetterFlags.FontAdd) != 0; }
		}

		// <summary>直前の操作のフラグ FontRemove を取得します</summary>
		public bool IsFontRemove
		{
			get { return (MyFlags & TDDrawTextLetterFlags.FontRemove) != 0; }
		}

		// <summary>直前の操作のフラグ FontUsed を取得します</summary>
		public bool IsFontUsed
		{
			get { return (MyFlags & TDDrawTextLetterFlags.FontUsed) != 0; }
		}

		// <summary>直前の操作のフラグ FontUnused を取得します</summary>
		public bool IsFontUnused
		{
			get { return (MyFlags & TDDrawTextLetterFlags.FontUnused) != 0; }
		}

		// <summary>直前の操作のフラグ FontID を取得します</summary>
		public bool IsFontIDChanged
		{
			get { return (MyFlags & TDDrawTextLetterFlags.FontID) != 0; }
		}

		// <summary>直前の操作のフラグ FontIDCaret を取得します</summary>
		public bool IsFontIDCaretChanged
		{
			get { return (MyFlags & TDDrawTextLetterFlags.FontIDCaret) != 0; }
		}

		// <summary>直前の操作のフラグ ColorAdd を取得します</summary>
		public bool IsColorAdd
		{
			get { return (MyFlags & TDDrawTextLetterFlags.ColorAdd) != 0; }
		}

		// <summary>直前の操作のフラグ ColorRemove を取得します</summary>
		public bool IsColorRemove
		{
			get { return (MyFlags & TDDrawTextLetterFlags.ColorRemove) != 0; }
		}

		// <summary>直前の操作のフラグ ColorUsed を取得します</summary>
		public bool IsColorUsed
		{
			get { return (MyFlags & TDDrawTextLetterFlags.ColorUsed) != 0; }
		}

		// <summary>直前の操作のフラグ ColorUnused を取得します</summary>
		public bool IsColorUnused
		{
			get { return (MyFlags & TDDrawTextLetterFlags.ColorUnused) != 0; }
		}

		// <summary>直前の操作のフラグ ColorID を取得します</summary>
		public bool IsColorIDChanged
		{
			get { return (MyFlags & TDDrawTextLetterFlags.ColorID) != 0; }
		}

		// <summary>直前の操作のフラグ ColorIDCaret を取得します</summary>
		public bool IsColorIDCaretChanged
		{
			get { return (MyFlags & TDDrawTextLetterFlags.ColorIDCaret) != 0; }
		}

		// <summary>直前の操作のフラグ Separator を取得します</summary>
		public bool IsSeparatorChanged
		{
			get { return (MyFlags & TDDrawTextLetterFlags.Separator) != 0; }
		}

		// <summary>直前の操作のフラグ DisplayWidth を取得します</summary>
		public bool IsDisplayWidthChanged
		{
			get { return (MyFlags & TDDrawTextLetterFlags.DisplayWidth) != 0; }
		}

		// <summary>直前の操作のフラグ Restore を取得します</summary>
		public bool HasRestoreChanged
		{
			get { return (MyFlags & TDDrawTextLetterFlags.Restore) != 0; }
		}

		// <summary>直前の操作のフラグ Select を取得します</summary>
		public bool IsSelectChanged
		{
			get { return (MyFlags & TDDrawTextLetterFlags.Select) != 0; }
		}

		// <summary>直前の操作のフラグ ErrorFontMax を取得します</summary>
		public bool IsErrorFontMax
		{
			get { return (MyFlags & TDDrawTextLetterFlags.ErrorFontMax) != 0; }
		}

		// <summary>直前の操作のフラグ ErrorColorMax を取得します</summary>
		public bool IsErrorColorMax
		{
			get { return (MyFlags & TDDrawTextLetterFlags.ErrorColorMax) != 0; }
		}

		// <summary>直前の操作のフラグ ErrorLetterMax を取得します</summary>
		public bool IsErrorLetterMax
		{
			get { return (MyFlags & TDDrawTextLetterFlags.ErrorLetterMax) != 0; }
		}

		// <summary>直前の操作のフラグ ErrorMemory を取得します</summary>
		public bool IsErrorMemory
		{
			get { return (MyFlags & TDDrawTextLetterFlags.ErrorMemory) != 0; }
		}

		// <summary>直前の操作のフラグ ErrorSystem を取得します</summary>
		public bool IsErrorSystem
		{
			get { return (MyFlags & TDDrawTextLetterFlags.ErrorSystem) != 0; }
		}

		// <summary>直前の操作のフラグ Font を取得します</summary>
		public bool HasFontChanged
		{
			get { return (MyFlags & TDDrawTextLetterFlags.Font) != 0; }
		}

		// <summary>直前の操作のフラグ Color を取得します</summary>
		public bool HasColorChanged
		{
			get { return (MyFlags & TDDrawTextLetterFlags.Color) != 0; }
		}

		// <summary>直前の操作のフラグ Error を取得します</summary>
		public bool HasErrorOccurred
		{
			get { return (MyFlags & TDDrawTextLetterFlags.Error) != 0; }
		}

		// <summary>選択があり表示するかを取得します、true を設定すると全てを選択し、false で選択を無くします</summary>
		public bool ShowSelect
		{
			get { return MySelectCount > 0; }
			set
			{
				// The setter runs as its own operation, so Flags tells whether the selection
				// actually changed.
				Begin();
				// True selects all letters with the caret at the end, and false collapses the
				// selection at the caret.
				if (value)
					SetSelect(0, MyLetterList.Count, MyLetterList.Count);
				else
					SetSelect(MyCaretIndex, 0, MyCaretIndex);
				End();
			}
		}

		// <summary>区切りを使うかを取得、設定します</summary>
		public bool UseSeparator
		{
			get { return MyUseSeparator; }
			set
			{
				Begin();
				// Only a real change flags Separator and redoes layout; setting the same value
				// leaves the flags empty.
				if (MyUseSeparator != value)
				{
					MyUseSeparator = value;
					AddFlags(TDDrawTextLetterFlags.Separator);
					UpdateLayout();
				}
				End();
			}
		}

		// <summary>文字の配置を取得、設定します</summary>
		public TDDrawTextAlignment Alignment
		{
			get { return MyAlignment; }
			set
			{
				Begin();
				MyAlignment = value;
				// Unlike UseSeparator, the layout is redone even when the alignment is unchanged.
				UpdateLayout();
				End();
			}
		}

		// <summary>区切り文字を取得します</summary>
		public char SeparatorLetter
		{
			get { return MySeparatorLetter; }
		}

		// <summary>フォントの一覧を取得します</summary>
		public List<TDDrawTextLetterFont> FontList
		{
			get { return MyFontList; }
		}

		// <summary>色の一覧を取得します</summary>
		public List<TDDrawTextLetterColor> ColorList
		{
			get { return MyColorList; }
		}

		// <summary>フォントの数を取得します</summary>
		public int FontCount
		{
			get { return MyFontList.Count; }
		}

		// <summary>色の数を取得します</summary>
		public int ColorCount
		{
			get { return MyColorList.Count; }
		}

		// <summary>フォントを追加できるかを取得します</summary>
		public bool CanAddFont
		{
			get { return MyFontList.Count < FontCountMax; }
		}

		// <summary>色を追加できるかを取得します</summary>
		public bool CanAddColor
		{
			get { return MyColorList.Count < ColorCountMax; }
		}

		// <summary>文字の数を取得します</summary>
		public int LetterLength
		{
			get { return MyLetterList.Count; }
		}

		// <summary>選択の開始位置を取得します</summary>
		public int SelectIndex
		{
			get { return MySelectIndex; }
		}

		// <summary>選択の長さを取得します</summary>
		public int SelectCount
		{
			get { return MySelectCount; }
		}

		// <summary>戻せるかを取得します</summary>
		public bool CanRestoreBackward
		{
			get { return MyRestoreIndex > 0; }
		}

		// <summary>やり直せるかを取得します</summary>
		public bool CanRestoreForward
		{
			get { return MyRestoreIndex < MyRestoreList.Count; }
		}

		// <summary>キャレットのフォントの番号を取得します、選んだフォントか前の文字のフォントです、フォントが無ければ -1 です</summary>
		public int CaretFontID
		{
			get
			{
				if (MyFontList.Count == 0)
					return -1;
				if (MyCaretFontID >= 0)
					return MyCaretFontID;
				// With no font picked, the caret takes the font of the letter before it, or of the
				// first letter at index 0. Caret 5 reads letter 4, caret 0 reads letter 0, and an
				// empty document gives font 0.
				int Index = MyCaretIndex > 0 ? MyCaretIndex - 1 : MyCaretIndex;
				return Index < MyLetterList.Count ? MyLetterList[Index].Font : 0;
			}
		}

		// <summary>キャレットの色の番号を取得します、選んだ色か前の文字の色です、色が無ければ -1 です</summary>
		public int CaretColorID
		{
			get
			{
				if (MyColorList.Count == 0)
					return -1;
				if (MyCaretColorID >= 0)
					return MyCaretColorID;
				// This follows the same neighbour rule as CaretFontID, applied to colours.
				int Index = MyCaretIndex > 0 ? MyCaretIndex - 1 : MyCaretIndex;
				return Index < MyLetterList.Count ? MyLetterList[Index].Color : 0;
			}
		}

		// <summary>フラグを追加します</summary>
		private void AddFlags(TDDrawTextLetterFlags Flags)
		{
			MyFlags |= Flags;
		}

		// <summary>操作を始めます、前の操作のフラグを消します</summary>
		private void Begin()
		{
			// Flags describe only the current operation, so earlier ones are dropped. The used and
			// unused marks are also reset so they show only what this operation changed.
			MyFlags = TDDrawTextLetterFlags.None;
			foreach (TDDrawTextLetterFont Item in MyFontList)
			{
				Item.IsFontUsed = false;
				Item.IsFontUnused = false;
			}
			foreach (TDDrawTextLetterColor Item in MyColorList)
			{
				Item.IsColorUsed = false;
				Item.IsColorUnused = false;
			}
			// Clearing the link makes the first record of this operation start a new undo group.
			MyRestoreLink = false;
		}

		// <summary>操作を終えます、キャレットのフォントと色の変更を調べます</summary>
		private void End()
		{
			// Comparing with the value saved by the previous End catches caret font or colour
			// changes from any cause, such as a caret move, an insert or IDs shifting after a
			// removal.
			if (CaretFontID != MyLastCaretFontID)
				AddFlags(TDDrawTextLetterFlags.FontIDCaret);
			if (CaretColorID != MyLastCaretColorID)
				AddFlags(TDDrawTextLetterFlags.ColorIDCaret);
			// These values are saved for the next operation's comparison.
			MyLastCaretFontID = CaretFontID;
			MyLastCaretColorID = CaretColorID;
		}

		// <summary>選択とキャレットを設定して、変わっていればフラグを設定します</summary>
		private void SetSelect(int Index, int Count, int CaretIndex)
		{
			// Select and CaretPosition are flagged only when the start or length differ. SetCaret
			// can still flag CaretPosition on its own.
			if (Index != MySelectIndex || Count != MySelectCount)
				AddFlags(TDDrawTextLetterFlags.Select | TDDrawTextLetterFlags.CaretPosition);
			MySelectIndex = Index;
			MySelectCount = Count;
			SetCaret(CaretIndex, false);
		}

		// <summary>キャレットを設定して、変わっていればフラグを設定します</summary>
		private void SetCaret(int CaretIndex, bool UseLineEnd)
		{
			// Moving the caret, or switching its line-end state at the same index, drops any font
			// or colour picked for typing. The next letter then follows its neighbour again.
			if (CaretIndex != MyCaretIndex || UseLineEnd != MyCaretLineEnd)
			{
				AddFlags(TDDrawTextLetterFlags.CaretPosition);
				MyCaretFontID = -1;
				MyCaretColorID = -1;
			}
			MyCaretIndex = CaretIndex;
			MyCaretLineEnd = UseLineEnd;
		}

		// <summary>フォントと色の使用を数え直して、使われ始めたものと使われなくなったものに印を付けます</summary>
		private void UpdateUsed()
		{
			// Counts are rebuilt from scratch, and the indexing requires every letter's font and
			// colour to be inside the lists.
			int[] FontUsed = new int[MyFontList.Count];
			int[] ColorUsed = new int[MyColorList.Count];
			int[] FontLetterCount = new int[MyFontList.Count];
			HashSet<int> LetterSet = new HashSet<int>();
			foreach (TDLetter Letter in MyLetterList)
			{
				FontUsed[Letter.Font]++;
				ColorUsed[Letter.Color]++;
				// The key puts the font index above the 16-bit char, so each distinct font and
				// letter pair is counted once. 'A' (0x41) in font 2 gives 0x20041.
				if (LetterSet.Add(Letter.Font << 16 | Letter.Value) == true)
					FontLetterCount[Letter.Font]++;
			}
			for (int Index = 0; Index < MyFontList.Count; Index++)
			{
				TDDrawTextLetterFont Item = MyFontList[Index];
				// Marks and a flag are set only when a font crosses between used and unused, for
				// example when its last letter is deleted. UsedCount and LetterCount are refreshed
				// every time.
				if (Item.HasFontUsed != FontUsed[Index] > 0)
				{
					Item.IsFontUsed = FontUsed[Index] > 0;
					Item.IsFontUnused = FontUsed[Index] == 0;
					AddFlags(Item.IsFontUsed ? TDDrawTextLetterFlags.FontUsed : TDDrawTextLetterFlags.FontUnused);
				}
				Item.UsedCount = FontUsed[Index];
				Item.LetterCount = FontLetterCount[Index];
			}
			for (int Index = 0; Index < MyColorList.Count; Index++)
			{
				TDDrawTextLetterColor Item = MyColorList[Index];
				// Colours get the same used and unused crossing check as fonts.
				if (Item.HasColorUsed != ColorUsed[Index] > 0)
				{
					Item.IsColorUsed = ColorUsed[Index] > 0;
					Item.IsColorUnused = ColorUsed[Index] == 0;
					AddFlags(Item.IsColorUsed ? TDDrawTextLetterFlags.ColorUsed : TDDrawTextLetterFlags.ColorUnused);
				}
				Item.UsedCount = ColorUsed[Index];
			}
		}

		// <summary>文字列が変わった後に使用と配置を更新します</summary>
		private void UpdateText()
		{
			UpdateUsed();
			UpdateLayout();
		}

		// <summary>操作を記録します、やり直せる操作は消えます</summary>
		private void AddRestore(TDDrawTextLetterRestore Item)
		{
			// A new record discards the redo records. With 5 records and index 3, records 3 and 4
			// are removed before the add.
			MyRestoreList.RemoveRange(MyRestoreIndex, MyRestoreList.Count - MyRestoreIndex);
			// Only the first record of an operation has UseLink false. Later ones in the same
			// operation are linked, so undo and redo treat them as one step.
			Item.UseLink = MyRestoreLink;
			MyRestoreLink = true;
			MyRestoreList.Add(Item);
			MyRestoreIndex++;
			AddFlags(TDDrawTextLetterFlags.Restore);
		}

		// <summary>文字の範囲を操作の記録にします</summary>
		private TDDrawTextLetterRestore GetRestoreText(TDFontTextLetterRestoreType Type, int Index, int Count)
		{
			TDDrawTextLetterRestore Item = new TDDrawTextLetterRestore();
			Item.Type = Type;
			Item.Index = Index;
			Item.LetterArray = new char[Count];
			Item.FontSubArray = new byte[Count];
			Item.ColorSubArray = new byte[Count];
			Item.FlagArray = new byte[Count];
			for (int Loop = 0; Loop < Count; Loop++)
			{
				// The letters' values are copied out, so later edits to MyLetterList do not change
				// the record.
				TDLetter Letter = MyLetterList[Index + Loop];
				Item.LetterArray[Loop] = Letter.Value;
				Item.FontSubArray[Loop] = Letter.Font;
				Item.ColorSubArray[Loop] = Letter.Color;
				Item.FlagArray[Loop] = Letter.Flag;
			}
			return Item;
		}

		// <summary>記録の文字を位置に挿入します</summary>
		private void InsertRestoreText(TDDrawTextLetterRestore Item)
		{
			// Letters are rebuilt from the record's parallel arrays, which must all be as long as
			// LetterArray.
			TDLetter[] LetterArray = new TDLetter[Item.LetterArray.Length];
			for (int Loop = 0; Loop < LetterArray.Length; Loop++)
			{
				LetterArray[Loop].Value = Item.LetterArray[Loop];
				LetterArray[Loop].Font = Item.FontSubArray[Loop];
				LetterArray[Loop].Color = Item.ColorSubArray[Loop];
				LetterArray[Loop].Flag = Item.FlagArray[Loop];
			}
			// The recorded index must still be valid for the current text, which holds when undo
			// and redo run in order.
			MyLetterList.InsertRange(Item.Index, LetterArray);
		}

		// <summary>範囲の文字を記録して削除します</summary>
		private void RemoveText(int Index, int Count)
		{
			// An empty range makes no record.
			if (Count == 0)
				return;
			// The record is taken before removal because it copies the letters from MyLetterList.
			AddRestore(GetRestoreText(TDFontTextLetterRestoreType.RemoveText, Index, Count));
			MyLetterList.RemoveRange(Index, Count);
			// Afterwards nothing is selected and the caret sits where the removed text began.
			SetSelect(Index, 0, Index);
		}

		// <summary>文字を記録して挿入し、キャレットを後ろに移します</summary>
		private void InsertText(TDDrawTextLetterRestore Item)
		{
			if (Item.LetterArray.Length == 0)
				return;
			// The type is set here because the records passed in are built without one.
			Item.Type = TDFontTextLetterRestoreType.InsertText;
			AddRestore(Item);
			InsertRestoreText(Item);
			// The caret ends after the inserted letters with nothing selected. Inserting 3 letters
			// at 5 puts the caret at 8.
			SetSelect(Item.Index + Item.LetterArray.Length, 0, Item.Index + Item.LetterArray.Length);
		}

		// <summary>選択を削除します</summary>
		private void RemoveSelect()
		{
			RemoveText(MySelectIndex, MySelectCount);
		}

		// <summary>キャレットの位置に同じフォントと色の文字列を挿入する記録を返します</summary>
		private TDDrawTextLetterRestore GetCaretText(string Text)
		{
			TDDrawTextLetterRestore Item = new TDDrawTextLetterRestore();
			Item.Index = MyCaretIndex;
			Item.LetterArray = Text.ToCharArray();
			// Every letter gets the caret's current font and colour. The byte casts need both to
			// be 0 or more, which ReplaceText checks first.
			Item.FontSubArray = Enumerable.Repeat((byte)CaretFontID, Text.Length).ToArray();
			Item.ColorSubArray = Enumerable.Repeat((byte)CaretColorID, Text.Length).ToArray();
			Item.FlagArray = new byte[Text.Length];
			return Item;
		}

		// <summary>改行を '\n' にし、他の制御文字を除きます</summary>
		private static string GetCleanText(string Text)
		{
			// \r\n is replaced before a lone \r, so a CRLF pair becomes one line break, not two.
			Text = Text.Replace("\r\n", "\n").Replace('\r', '\n');
			// Tabs and all other control characters are dropped; only \n is kept.
			return new string(Text.Where(Letter => Letter == '\n' || Char.IsControl(Letter) == false).ToArray());
		}

		// <summary>選択を置き換えて、キャレットのフォントと色の文字列を挿入します、文書が無ければ何もしません</summary>
		private void ReplaceText(string Text)
		{
			// A document with no fonts or colours, as after Reset, takes no text.
			if (CaretFontID < 0 || CaretColorID < 0)
				return;
			// The limit counts the selection as already removed. 98 letters with 3 selected plus 4
			// new gives 99, which a limit of 100 allows.
			if (MyLetterList.Count - MySelectCount + Text.Length > LetterLengthMax)
			{
				AddFlags(TDDrawTextLetterFlags.ErrorLetterMax);
				return;
			}
			// The caret font and colour are read before RemoveSelect, which may move the caret and
			// clear them. Putting them back keeps the style that was shown before the edit.
			int FontID = CaretFontID;
			int ColorID = CaretColorID;
			RemoveSelect();
			MyCaretFontID = FontID;
			MyCaretColorID = ColorID;
			InsertText(GetCaretText(Text));
			UpdateText();
		}

		// <summary>キャレットの位置に文字を挿入します、選択は置き換えます</summary>
		public void InsertLetter(char Letter)
		{
			Begin();
			// Control characters, including \n, are ignored here; line breaks arrive through
			// SetCaretKey with InsertNewLine.
			if (Char.IsControl(Letter) == false)
				ReplaceText(Letter.ToString());
			End();
		}

		// <summary>キャレットの位置にキャレットのフォントと色で文字列を挿入します</summary>
		public void InsertText(string Text)
		{
			Begin();
			ReplaceText(GetCleanText(Text));
			End();
		}

		// <summary>選択をフォントと色と一緒に返します、選択が無ければ null です</summary>
		public TDDrawTextLetterRestore GetMemorySelect()
		{
			if (MySelectCount == 0)
				return null;
			// The copy keeps font and colour indexes, so the full lists are attached for
			// SetCaretMemory to map them back.
			TDDrawTextLetterRestore Item = GetRestoreText(TDFontTextLetterRestoreType.InsertText, MySelectIndex, MySelectCount);
			Item.FontArray = MyFontList.Select(Font => Font.Font).ToArray();
			Item.ColorArray = MyColorList.Select(Color => Color.Color).ToArray();
			return Item;
		}

		// <summary>キャレットの位置にフォントと色と一緒に挿入します、足りないフォントと色は追加します</summary>
		public void SetCaretMemory(TDDrawTextLetterRestore Restore)
		{
			Begin();
			// Each index in the memory's lists maps to the index of an equal font or colour here,
			// or to -1 if there is none.
			int[] FontMap = Restore.FontArray.Select(Font => MyFontList.FindIndex(Item => Item.Font.IsEqual(Font))).ToArray();
			int[] ColorMap = Restore.ColorArray.Select(Color => MyColorList.FindIndex(Item => Item.Color == Color)).ToArray();
			// Only missing fonts that the letters actually use are added; unused ones in the
			// memory are skipped.
			int[] FontAdd = Restore.FontSubArray.Distinct().Where(Index => FontMap[Index] < 0).Select(Index => (int)Index).ToArray();
			int[] ColorAdd = Restore.ColorSubArray.Distinct().Where(Index => ColorMap[Index] < 0).Select(Index => (int)Index).ToArray();
			// All three limits are checked before anything changes. A failure leaves the document
			// and its record untouched and sets a single error flag.
			if (MyFontList.Count + FontAdd.Length > FontCountMax)
				AddFlags(TDDrawTextLetterFlags.ErrorFontMax);
			else if (MyColorList.Count + ColorAdd.Length > ColorCountMax)
				AddFlags(TDDrawTextLetterFlags.ErrorColorMax);
			else if (MyLetterList.Count - MySelectCount + Restore.LetterArray.Length > LetterLengthMax)
				AddFlags(TDDrawTextLetterFlags.ErrorLetterMax);
			else
			{
				RemoveSelect();
				// Additions are appended at the end, so existing indexes stay valid, and each new
				// index is stored in the map.
				foreach (int Index in FontAdd)
					FontMap[Index] = InsertFont(MyFontList.Count, Restore.FontArray[Index]);
				foreach (int Index in ColorAdd)
					ColorMap[Index] = InsertColor(MyColorList.Count, Restore.ColorArray[Index]);
				// The record uses the mapped indexes, so the letters point into this document's
				// lists.
				TDDrawTextLetterRestore Item = new TDDrawTextLetterRestore();
				Item.Index = MyCaretIndex;
				Item.LetterArray = (char[])Restore.LetterArray.Clone();
				Item.FontSubArray = Restore.FontSubArray.Select(Index => (byte)FontMap[Index]).ToArray();
				Item.ColorSubArray = Restore.ColorSubArray.Select(Index => (byte)ColorMap[Index]).ToArray();
				// Only the two low flag bits are carried over.
				Item.FlagArray = Restore.FlagArray.Select(Flag => (byte)(Flag & 3)).ToArray();
				// The font and colour additions and this insert go through AddRestore in one
				// operation, so they undo as one group.
				InsertText(Item);
				UpdateText();
			}
			End();
		}

		// <summary>フォントを記録して位置に挿入し、その後のフォントの番号を 1 つ増やします</summary>
		private int InsertFont(int Index, TDDrawFont Font)
		{
			TDDrawTextLetterRestore Item = new TDDrawTextLetterRestore();
			Item.Type = TDFontTextLetterRestoreType.InsertFont;
			Item.Index = Index;
			Item.FontArray = new TDDrawFont[] { Font };
			AddRestore(Item);
			InsertFontItem(Index, Font);
			return Index;
		}

		// <summary>フォントを位置に挿入し、その後のフォントの番号を 1 つ増やします</summary>
		private void InsertFontItem(int Index, TDDrawFont Font)
		{
			MyFontList.Insert(Index, new TDDrawTextLetterFont(Font, Index));
			// Letters at the inserted index or above move up one, so they still point at the same
			// font; appending at the end shifts nothing.
			ShiftLetter(true, Index, 1);
			AddFlags(TDDrawTextLetterFlags.FontAdd | TDDrawTextLetterFlags.Display);
		}

		// <summary>位置のフォントを削除し、その後のフォントの番号を 1 つ減らします</summary>
		private void RemoveFontItem(int Index)
		{
			MyFontList.RemoveAt(Index);
			// Letters above the removed index move down one. DeleteFont removes only fonts with no
			// letters.
			ShiftLetter(true, Index, -1);
			AddFlags(TDDrawTextLetterFlags.FontRemove | TDDrawTextLetterFlags.Display);
		}

		// <summary>色を記録して位置に挿入します</summary>
		private int InsertColor(int Index, uint Color)
		{
			TDDrawTextLetterRestore Item = new TDDrawTextLetterRestore();
			Item.Type = TDFontTextLetterRestoreType.InsertColor;
			Item.Index = Index;
			Item.ColorArray = new uint[] { Color };
			AddRestore(Item);
			InsertColorItem(Index, Color);
			return Index;
		}

		// <summary>色を位置に挿入し、その後の色の番号を 1 つ増やします</summary>
		private void InsertColorItem(int Index, uint Color)
		{
			MyColorList.Insert(Index, new TDDrawTextLetterColor(Color, Index));
			ShiftLetter(false, Index, 1);
			AddFlags(TDDrawTextLetterFlags.ColorAdd);
		}

		// <summary>位置の色を削除し、その後の色の番号を 1 つ減らします</summary>
		private void RemoveColorItem(int Index)
		{
			MyColorList.RemoveAt(Index);
			ShiftLetter(false, Index, -1);
			AddFlags(TDDrawTextLetterFlags.ColorRemove);
		}

		// <summary>番号が Index 以上のフォントか色の文字の番号をずらし、一覧の番号を付け直します</summary>
		private void ShiftLetter(bool IsFont, int Index, int Shift)
		{
			for (int Loop = 0; Loop < MyLetterList.Count; Loop++)
			{
				TDLetter Letter = MyLetterList[Loop];
				// Letters are structs in a list, so each one is copied out, changed and written
				// back.
				if (IsFont && Letter.Font >= Index)
					Letter.Font = (byte)(Letter.Font + Shift);
				if (IsFont == false && Letter.Color >= Index)
					Letter.Color = (byte)(Letter.Color + Shift);
				MyLetterList[Loop] = Letter;
			}
			// IDs in both lists are renumbered to their positions after the change.
			for (int Loop = 0; Loop < MyFontList.Count; Loop++)
				MyFontList[Loop].ID = Loop;
			for (int Loop = 0; Loop < MyColorList.Count; Loop++)
				MyColorList[Loop].ID = Loop;
			// Caret picks are cleared because a stored ID may now refer to a different item.
			MyCaretFontID = -1;
			MyCaretColorID = -1;
		}

		// <summary>フォントを追加します、同じフォントがあれば何もしません</summary>
		public void AddFont(TDDrawFont Font)
		{
			Begin();
			// An equal font found by InfoString makes this a no-op, with no flags and no record.
			if (MyFontList.Exists(Item => Item.Font.IsEqual(Font)) == false)
			{
				if (CanAddFont == false)
					AddFlags(TDDrawTextLetterFlags.ErrorFontMax);
				else
				{
					InsertFont(MyFontList.Count, Font);
					UpdateText();
				}
			}
			End();
		}

		// <summary>色を追加します、同じ色があれば何もしません</summary>
		public void AddColor(uint Color)
		{
			Begin();
			if (MyColorList.Exists(Item => Item.Color == Color) == false)
			{
				if (CanAddColor == false)
					AddFlags(TDDrawTextLetterFlags.ErrorColorMax);
				else
				{
					InsertColor(MyColorList.Count, Color);
					// Adding a colour recounts use only; the layout is not redone.
					UpdateUsed();
				}
			}
			End();
		}

		// <summary>使われていないフォントを削除します、最後の 1 つは削除しません</summary>
		public void DeleteFont(TDDrawTextLetterFont FontItem)
		{
			Begin();
			// A font that is in use, or is the last one left, is not removed and no record is
			// made.
			if (FontItem.HasFontUsed == false && MyFontList.Count > 1)
			{
				TDDrawTextLetterRestore Item = new TDDrawTextLetterRestore();
				Item.Type = TDFontTextLetterRestoreType.RemoveFont;
				// The record keeps the index and the font so undo can put it back in the same
				// place.
				Item.Index = FontItem.ID;
				Item.FontArray = new TDDrawFont[] { FontItem.Font };
				AddRestore(Item);
				RemoveFontItem(FontItem.ID);
				// FontID tells callers that the IDs after the removed font have shifted.
				AddFlags(TDDrawTextLetterFlags.FontID);
				UpdateText();
			}
			End();
		}

		// <summary>使われていない色を削除します、最後の 1 つは削除しません</summary>
		public void DeleteColor(TDDrawTextLetterColor ColorItem)
		{
			Begin();
			if (ColorItem.HasColorUsed == false && MyColorList.Count > 1)
			{
				TDDrawTextLetterRestore Item = new TDDrawTextLetterRestore();
				Item.Type = TDFontTextLetterRestoreType.RemoveColor;
				Item.Index = ColorItem.ID;
				Item.ColorArray = new uint[] { ColorItem.Color };
				AddRestore(Item);
				RemoveColorItem(ColorItem.ID);
				AddFlags(TDDrawTextLetterFlags.ColorID);
				UpdateUsed();
			}
			End();
		}

		// <summary>範囲の文字のフォントか色を記録して差し替えます</summary>
		private void ChangeLetter(bool IsFont, int ID)
		{
			// The record keeps each selected letter's old indexes, and ChangedID holds the new
			// one, so undo and redo can switch between them.
			TDDrawTextLetterRestore Item = GetRestoreText(IsFont ? TDFontTextLetterRestoreType.ChangedFont : TDFontTextLetterRestoreType.ChangedColor, MySelectIndex, MySelectCount);
			Item.ChangedID = ID;
			AddRestore(Item);
			SetLetter(Item, true);
		}

		// <summary>記録の範囲の文字を差し替えた番号にするか、記録の番号に戻します</summary>
		private void SetLetter(TDDrawTextLetterRestore Item, bool UseChanged)
		{
			for (int Loop = 0; Loop < Item.LetterArray.Length; Loop++)
			{
				TDLetter Letter = MyLetterList[Item.Index + Loop];
				if (Item.Type == TDFontTextLetterRestoreType.ChangedFont)
					Letter.Font = (byte)(UseChanged ? Item.ChangedID : Item.FontSubArray[Loop]);
				else
					Letter.Color = (byte)(UseChanged ? Item.ChangedID : Item.ColorSubArray[Loop]);
				MyLetterList[Item.Index + Loop] = Letter;
			}
		}

		// <summary>選択の文字のフォントを差し替えます、選択が無ければキャレットの次の文字のフォントにします</summary>
		public void ChangedFont(TDDrawTextLetterFont FontItem)
		{
			Begin();
			// With no selection, only the pick for the next typed letter changes, and it lasts
			// until the caret moves.
			if (MySelectCount == 0)
				MyCaretFontID = FontItem.ID;
			else
			{
				ChangeLetter(true, FontItem.ID);
				UpdateText();
			}
			End();
		}

		// <summary>選択の文字の色を差し替えます、選択が無ければキャレットの次の文字の色にします</summary>
		public void ChangedColor(TDDrawTextLetterColor ColorItem)
		{
			Begin();
			if (MySelectCount == 0)
				MyCaretColorID = ColorItem.ID;
			else
			{
				ChangeLetter(false, ColorItem.ID);
				UpdateUsed();
			}
			End();
		}

		// <summary>キャレットの後の、条件に合う文字の続きを選択します、無ければ最初から探します</summary>
		private void FindLetter(Func<TDLetter, bool> Match)
		{
			// The search starts after the current selection, so repeated calls step to the next
			// run. If nothing is found before the end, it wraps to the start.
			int Start = MySelectCount > 0 ? MySelectIndex + MySelectCount : MyCaretIndex;
			int Index = MyLetterList.FindIndex(Start, Letter => Match(Letter));
			if (Index < 0)
				Index = MyLetterList.FindIndex(Letter => Match(Letter));
			if (Index < 0)
				return;
			// The whole run of matching letters is selected with the caret at its end. Font 1 on
			// letters 4 to 6 selects index 4 with count 3 and puts the caret at 7.
			int End = Index;
			while (End < MyLetterList.Count && Match(MyLetterList[End]))
				End++;
			SetSelect(Index, End - Index, End);
		}

		// <summary>フォントの次の文字の続きを選択します</summary>
		public void FindFont(TDDrawTextLetterFont FontItem)
		{
			Begin();
			FindLetter(Letter => Letter.Font == FontItem.ID);
			End();
		}

		// <summary>色の次の文字の続きを選択します</summary>
		public void FindColor(TDDrawTextLetterColor ColorItem)
		{
			Begin();
			FindLetter(Letter => Letter.Color == ColorItem.ID);
			End();
		}

		// <summary>記録の操作を戻すかやり直します</summary>
		private void RunRestore(TDDrawTextLetterRestore Item, bool UseForward)
		{
			// Undoing an insert removes, and undoing a removal inserts, and UseInsert covers both.
			// Redo of RemoveText gives false, so the text is removed again.
			bool IsInsert = Item.Type == TDFontTextLetterRestoreType.InsertText || Item.Type == TDFontTextLetterRestoreType.InsertFont || Item.Type == TDFontTextLetterRestoreType.InsertColor;
			bool UseInsert = IsInsert == UseForward;
			switch (Item.Type)
			{
				case TDFontTextLetterRestoreType.InsertText:
				case TDFontTextLetterRestoreType.RemoveText:
					if (UseInsert)
					{
						InsertRestoreText(Item);
						// Reinserted text is left selected.
						SetSelect(Item.Index, Item.LetterArray.Length, Item.Index + Item.LetterArray.Length);
					}
					else
					{
						MyLetterList.RemoveRange(Item.Index, Item.LetterArray.Length);
						SetSelect(Item.Index, 0, Item.Index);
					}
					break;
				case TDFontTextLetterRestoreType.InsertFont:
				case TDFontTextLetterRestoreType.RemoveFont:
					if (UseInsert)
						InsertFontItem(Item.Index, Item.FontArray[0]);
					else
						RemoveFontItem(Item.Index);
					// FontID is flagged in both directions because the IDs shift either way.
					AddFlags(TDDrawTextLetterFlags.FontID);
					break;
				case TDFontTextLetterRestoreType.InsertColor:
				case TDFontTextLetterRestoreType.RemoveColor:
					if (UseInsert)
						InsertColorItem(Item.Index, Item.ColorArray[0]);
					else
						RemoveColorItem(Item.Index);
					AddFlags(TDDrawTextLetterFlags.ColorID);
					break;
				default:
					// For changed-font and changed-colour records, forward applies ChangedID and
					// backward puts back the saved indexes; the range is then selected.
					SetLetter(Item, UseForward);
					SetSelect(Item.Index, Item.LetterArray.Length, Item.Index + Item.LetterArray.Length);
					break;
			}
		}

		// <summary>操作を戻します、一緒の操作はまとめて戻します</summary>
		public void RestoreBackward()
		{
			Begin();
			while (MyRestoreIndex > 0)
			{
				// Records are undone until one that started its group (UseLink false) has been
				// undone. A font added by a paste is undone together with the pasted text.
				TDDrawTextLetterRestore Item = MyRestoreList[--MyRestoreIndex];
				RunRestore(Item, false);
				AddFlags(TDDrawTextLetterFlags.Restore);
				if (Item.UseLink == false)
					break;
			}
			// Use and layout are rebuilt once after the whole group, and this also runs when there
			// is nothing to undo.
			UpdateText();
			End();
		}

		// <summary>戻した操作をやり直します、一緒の操作はまとめてやり直します</summary>
		public void RestoreForward()
		{
			Begin();
			while (MyRestoreIndex < MyRestoreList.Count)
			{
				RunRestore(MyRestoreList[MyRestoreIndex++], true);
				AddFlags(TDDrawTextLetterFlags.Restore);
				// The loop stops unless the next record is linked to this one, which mirrors the
				// grouping in RestoreBackward.
				if (MyRestoreIndex == MyRestoreList.Count || MyRestoreList[MyRestoreIndex].UseLink == false)
					break;
			}
			UpdateText();
			End();
		}

		// <summary>戻せる操作の記録を返します</summary>
		public List<TDDrawTextLetterRestore> GetRestoreList()
		{
			// Only undoable records are returned, without the redo ones. The list is new, but it
			// holds the same record objects.
			return MyRestoreList.GetRange(0, MyRestoreIndex);
		}

		// <summary>キャレットの操作をします</summary>
		public void SetCaretKey(TDDrawTextLetterCaretKey Key)
		{
			Begin();
			switch (Key)
			{
				case TDDrawTextLetterCaretKey.DeleteBackward:
					// Backspace removes the selection if there is one, and otherwise the letter
					// before the caret. At index 0 with no selection nothing is removed.
					if (MySelectCount > 0)
						RemoveSelect();
					else if (MyCaretIndex > 0)
						RemoveText(MyCaretIndex - 1, 1);
					UpdateText();
					break;
				case TDDrawTextLetterCaretKey.InsertNewLine:
					ReplaceText("\n");
					break;
				case TDDrawTextLetterCaretKey.InsertSeparator:
					SetSeparator();
					break;
				default:
					MoveCaret(Key);
					break;
			}
			End();
		}

		// <summary>キャレットの前の文字の区切りを付けるか外します、単語の中だけです</summary>
		private void SetSeparator()
		{
			int Index = MyCaretIndex - 1;
			// The flag toggles only between two word letters, with the caret between them. In "ab"
			// with the caret at 1, the flag on 'a' flips.
			if (Index < 0 || Index + 1 >= MyLetterList.Count || IsWordLetter(MyLetterList[Index].Value) == false || IsWordLetter(MyLetterList[Index + 1].Value) == false)
				return;
			// The toggle is recorded as a linked remove and reinsert of the letter with its flag
			// flipped, so normal text undo puts the old flag back.
			TDDrawTextLetterRestore Item = GetRestoreText(TDFontTextLetterRestoreType.RemoveText, Index, 1);
			AddRestore(Item);
			MyLetterList.RemoveAt(Index);
			TDDrawTextLetterRestore Insert = new TDDrawTextLetterRestore { Index = Index, LetterArray = Item.LetterArray, FontSubArray = Item.FontSubArray, ColorSubArray = Item.ColorSubArray };
			// XOR flips only the separator bit and keeps the other flag bits.
			Insert.FlagArray = new byte[] { (byte)(Item.FlagArray[0] ^ Flag_Separator) };
			InsertText(Insert);
			AddFlags(TDDrawTextLetterFlags.Separator);
			UpdateText();
		}

		// <summary>区切り文字を設定します</summary>
		public void SetSeparatorLetter(char Letter)
		{
			Begin();
			if (Letter != MySeparatorLetter)
			{
				MySeparatorLetter = Letter;
				AddFlags(TDDrawTextLetterFlags.Separator);
				UpdateLayout();
			}
			End();
		}

		// <summary>文書と記録を空にします</summary>
		public void Reset()
		{
			Begin();
			MyLetterList.Clear();
			MyFontList.Clear();
			MyColorList.Clear();
			MyRestoreList.Clear();
			MyRestoreIndex = 0;
			SetSelect(0, 0, 0);
			// Removal flags are raised for the emptied lists, together with Restore.
			AddFlags(TDDrawTextLetterFlags.FontRemove | TDDrawTextLetterFlags.ColorRemove | TDDrawTextLetterFlags.Restore);
			UpdateLayout();
			End();
		}

		// <summary>設定を初期化して文書を空にします</summary>
		private void InstallBegin(bool UseDisplayWidth, bool UseSeparator, TDDrawTextAlignment Alignment, int FontCountMax, int ColorCountMax, int LetterCountMax, char Separator, int Width, double DocumentFactor, double DisplayFactor)
		{
			// Reset empties everything first. The limits and layout settings are then stored
			// directly, without flags.
			Reset();
			this.FontCountMax = FontCountMax;
			this.ColorCountMax = ColorCountMax;
			LetterLengthMax = LetterCountMax;
			MyUseSeparator = UseSeparator;
			MyAlignment = Alignment;
			MySeparatorLetter = Separator;
			this.DocumentFactor = DocumentFactor;
			this.DisplayFactor = DisplayFactor;
			MyUseDisplayWidth = UseDisplayWidth;
			// Width goes to the display width or to the text width, depending on UseDisplayWidth.
			if (UseDisplayWidth)
				MyDisplayWidthValue = Width;
			else
				MyTextWidth = Width;
			MyCaretFontID = -1;
			MyCaretColorID = -1;
			MyLastCaretFontID = -1;
			MyLastCaretColorID = -1;
		}

		// <summary>設定を終えて表示を作ります</summary>
		private void InstallEnd()
		{
			// Flags from Reset and loading are replaced by a full set that reports everything as
			// changed.
			MyFlags = TDDrawTextLetterFlags.None;
			AddFlags(TDDrawTextLetterFlags.FontAdd | TDDrawTextLetterFlags.ColorAdd | TDDrawTextLetterFlags.Restore | TDDrawTextLetterFlags.Select | TDDrawTextLetterFlags.Separator | TDDrawTextLetterFlags.CaretPosition | TDDrawTextLetterFlags.DisplayWidth);
			// The caret and selection start at the beginning of the new document.
			SetSelect(0, 0, 0);
			UpdateText();
			End();
		}

		// <summary>新しい文書をインストールします</summary>
		public void Install(bool UseDisplayWidth, bool UseSeparator, TDDrawTextAlignment Alignment, TDDrawFont Font, int FontCountMax, uint Color, int ColorCountMax, int LetterCountMax, char Separator, int Width, double DocumentFactor, double DisplayFactor)
		{
			Install(UseDisplayWidth, UseSeparator, Alignment, "", Font, FontCountMax, Color, ColorCountMax, LetterCountMax, Separator, Width, DocumentFactor, DisplayFactor);
		}

		// <summary>文字列から 1 つのフォントと色の文書をインストールします</summary>
		public void Install(bool UseDisplayWidth, bool UseSeparator, TDDrawTextAlignment Alignment, string Text, TDDrawFont Font, int FontCountMax, uint Color, int ColorCountMax, int LetterCountMax, char Separator, int Width, double DocumentFactor, double DisplayFactor)
		{
			InstallBegin(UseDisplayWidth, UseSeparator, Alignment, FontCountMax, ColorCountMax, LetterCountMax, Separator, Width, DocumentFactor, DisplayFactor);
			MyFontList.Add(new TDDrawTextLetterFont(Font, 0));
			MyColorList.Add(new TDDrawTextLetterColor(Color, 0));
			// Cleaned text is loaded with font 0, colour 0, no flags and no undo records.
			foreach (char Letter in GetCleanText(Text))
				MyLetterList.Add(new TDLetter { Value = Letter });
			InstallEnd();
		}

		// <summary>メモリから文書をインストールします</summary>
		public void Install(bool UseDisplayWidth, bool UseSeparator, TDDrawTextAlignment Alignment, TDDrawTextLetterMemory Memory, int FontCountMax, int ColorCountMax, int LetterCountMax, char Separator, int Width, double DocumentFactor, double DisplayFactor)
		{
			InstallBegin(UseDisplayWidth, UseSeparator, Alignment, FontCountMax, ColorCountMax, LetterCountMax, Separator, Width, DocumentFactor, DisplayFactor);
			for (int Index = 0; Index < Memory.FontArray.Length; Index++)
				MyFontList.Add(new TDDrawTextLetterFont(Memory.FontArray[Index], Index));
			for (int Index = 0; Index < Memory.ColorArray.Length; Index++)
				MyColorList.Add(new TDDrawTextLetterColor(Memory.ColorArray[Index], Index));
			// A bad letter entry empties the letters but keeps the loaded fonts and colours.
			// ErrorMemory is added after InstallEnd so that method's flag reset does not clear it.
			if (InstallLetter(Memory) == false)
			{
				MyLetterList.Clear();
				InstallEnd();
				AddFlags(TDDrawTextLetterFlags.ErrorMemory);
				return;
			}
			InstallEnd();
		}

		// <summary>メモリと操作の記録から文書をインストールします</summary>
		public void Install(bool UseDisplayWidth, bool UseSeparator, TDDrawTextAlignment Alignment, TDDrawTextLetterMemory Memory, List<TDDrawTextLetterRestore> RestoreList, int FontCountMax, int ColorCountMax, int LetterCountMax, char Separator, int Width, double DocumentFactor, double DisplayFactor)
		{
			Install(UseDisplayWidth, UseSeparator, Alignment, Memory, FontCountMax, ColorCountMax, LetterCountMax, Separator, Width, DocumentFactor, DisplayFactor);
			// Records are attached only after a clean load, with the index past the last one, so
			// all of them can be undone and none redone.
			if (RestoreList != null && HasErrorOccurred == false)
			{
				MyRestoreList.AddRange(RestoreList);
				MyRestoreIndex = MyRestoreList.Count;
			}
		}

		// <summary>メモリの文字を読みます、情報のメモリか圧縮した配列です、番号が合わなければ失敗します</summary>
		private bool InstallLetter(TDDrawTextLetterMemory Memory)
		{
			// These widths must match the ones GetMemoryCompress packed with. The type width is 3
			// when the memory says so, and GetBitCount(4) otherwise.
			int TypeBits = Memory.UseTypeIDCompress3Bit ? 3 : TDDrawTextLetterMemory.GetBitCount(4);
			int FontBits = TDDrawTextLetterMemory.GetBitCount(Memory.FontArray.Length);
			int ColorBits = TDDrawTextLetterMemory.GetBitCount(Memory.ColorArray.Length);
			// Max needs at least one font in the memory; an empty FontArray throws here.
			int LetterBits = TDDrawTextLetterMemory.GetBitCount(Memory.FontLetterArray.Max(Array => Array.Length));
			for (int Index = 0; Index < Memory.LetterCount; Index++)
			{
				int Type, Font, Color, LetterID;
				// A memory with per-letter info is read directly; otherwise each value is unpacked
				// from its own bit-packed array.
				if (Memory.Memory != null)
				{
					byte InfoType, InfoFont, InfoColor;
					ushort InfoLetter;
					Memory.GetInfoValues(Index, out InfoType, out InfoFont, out InfoColor, out InfoLetter);
					Type = InfoType;
					Font = InfoFont;
					Color = InfoColor;
					LetterID = InfoLetter;
				}
				else
				{
					Type = TDDrawTextLetterMemory.UnpackValue(Memory.LetterTypeIDArray, Index, TypeBits);
					Font = TDDrawTextLetterMemory.UnpackValue(Memory.FontIDArray, Index, FontBits);
					Color = TDDrawTextLetterMemory.UnpackValue(Memory.ColorIDArray, Index, ColorBits);
					LetterID = TDDrawTextLetterMemory.UnpackValue(Memory.LetterIDArray, Index, LetterBits);
				}
				// Each value is checked against the lists, so a corrupt memory fails instead of
				// indexing out of range. Type has no upper bound here, and only its two low bits
				// are kept.
				if (Type < 0 || Font < 0 || Font >= Memory.FontArray.Length || Color < 0 || Color >= Memory.ColorArray.Length || LetterID < 0 || LetterID >= Memory.FontLetterArray[Font].Length)
					return false;
				MyLetterList.Add(new TDLetter { Value = Memory.FontLetterArray[Font][LetterID], Font = (byte)Font, Color = (byte)Color, Flag = (byte)(Type & 3) });
			}
			return true;
		}

		// <summary>フォントごとの文字と、文字ごとの文字の番号を作ります</summary>
		private TDDrawTextLetterMemory GetMemoryBegin(out int[] LetterIDArray)
		{
			TDDrawTextLetterMemory Memory = new TDDrawTextLetterMemory();
			Memory.FontArray = MyFontList.Select(Item => Item.Font).ToArray();
			Memory.ColorArray = MyColorList.Select(Item => Item.Color).ToArray();
			Memory.LetterCount = MyLetterList.Count;
			Memory.FontLetterArray = new char[MyFontList.Count][];
			// Each font gets a sorted table of the distinct letters it uses; 'b', 'a', 'b' in font
			// 0 give ['a', 'b'].
			for (int Font = 0; Font < MyFontList.Count; Font++)
				Memory.FontLetterArray[Font] = MyLetterList.Where(Letter => Letter.Font == Font).Select(Letter => Letter.Value).Distinct().OrderBy(Letter => Letter).ToArray();
			LetterIDArray = new int[MyLetterList.Count];
			// Each letter's ID is its position in its font's table, and BinarySearch works because
			// the table is sorted. 'b' above gets ID 1.
			for (int Index = 0; Index < MyLetterList.Count; Index++)
				LetterIDArray[Index] = Array.BinarySearch(Memory.FontLetterArray[MyLetterList[Index].Font], MyLetterList[Index].Value);
			return Memory;
		}

		// <summary>文字だけのメモリを返します、UTF-16 の文字列です</summary>
		public TDDrawTextLetterMemory GetMemoryLetter()
		{
			TDDrawTextLetterMemory Memory = new TDDrawTextLetterMemory();
			Memory.LetterCount = MyLetterList.Count;
			// Only the characters are kept, two bytes each; fonts, colours and flags are dropped.
			Memory.Memory = System.Text.Encoding.Unicode.GetBytes(MyLetterList.Select(Letter => Letter.Value).ToArray());
			Memory.MemorySize = Memory.Memory.Length;
			return Memory;
		}

		// <summary>文字ごとの情報のメモリを返します、いつも文字列表示と別の新しいメモリです</summary>
		public TDDrawTextLetterMemory GetMemory(bool UseCopy)
		{
			int[] LetterIDArray;
			TDDrawTextLetterMemory Memory = GetMemoryBegin(out LetterIDArray);
			Memory.MakeInfoMemory(MyLetterList.Count);
			for (int Index = 0; Index < MyLetterList.Count; Index++)
			{
				TDLetter Letter = MyLetterList[Index];
				// The ushort holds any position in a table of distinct 16-bit chars, which can
				// reach at most 65535.
				Memory.AddInfoValues(Index, Letter.Flag, Letter.Font, Letter.Color, (ushort)LetterIDArray[Index]);
			}
			return Memory;
		}

		// <summary>種類、フォント、色と文字の番号をそれぞれ詰めた圧縮したメモリを返します</summary>
		public TDDrawTextLetterMemory GetMemoryCompress()
		{
			int[] LetterIDArray;
			TDDrawTextLetterMemory Memory = GetMemoryBegin(out LetterIDArray);
			// Each field is packed at the width GetBitCount gives for its number of values.
			// InstallLetter must use the same widths to read it back.
			Memory.LetterTypeIDArray = TDDrawTextLetterMemory.PackArray(MyLetterList.Select(Letter => (int)Letter.Flag).ToArray(), TDDrawTextLetterMemory.GetBitCount(4));
			Memory.FontIDArray = TDDrawTextLetterMemory.PackArray(MyLetterList.Select(Letter => (int)Letter.Font).ToArray(), TDDrawTextLetterMemory.GetBitCount(MyFontList.Count));
			Memory.ColorIDArray = TDDrawTextLetterMemory.PackArray(MyLetterList.Select(Letter => (int)Letter.Color).ToArray(), TDDrawTextLetterMemory.GetBitCount(MyColorList.Count));
			Memory.LetterIDArray = TDDrawTextLetterMemory.PackArray(LetterIDArray, TDDrawTextLetterMemory.GetBitCount(Memory.FontLetterArray.Max(Array => Array.Length)));
			return Memory;
		}

		// <summary>文字ごとの情報のメモリの大きさを取得します</summary>
		public int LetterMemorySize
		{
			get { return MyLetterList.Count * TDDrawTextLetterMemory.InfoSize; }
		}

		// <summary>全ての文字の値を、値の種類の数で詰めた配列の大きさを返します</summary>
		public int GetByteSize(int ValueCount)
		{
			// The bits are summed in long and rounded up to whole bytes. If GetBitCount gives 3,
			// 10 letters need 30 bits, and (30+7)/8 gives 4 bytes.
			return (int)(((long)MyLetterList.Count * TDDrawTextLetterMemory.GetBitCount(ValueCount) + 7) / 8);
		}
	}
}
