/*
 * Defines the caret and editing keys a text display accepts, the bit flags an operation returns to
 * report what changed, and a callback interface for reporting progress of long operations.
 */
using System;

namespace TDDraw
{
	// <summary>キャレットの操作です</summary>
	public enum TDDrawTextLetterCaretKey
	{
		MoveLeft,
		MoveRight,
		MoveUp,
		MoveDown,
		LastLeft,
		LastRight,
		FirstLeft,
		FirstRight,
		DeleteBackward,
		InsertNewLine,
		InsertSeparator,
	}

	// <summary>操作で変更された内容です</summary>
	[Flags]
	public enum TDDrawTextLetterFlags : uint
	{
		/// <summary>
		/// None means no bit is set, so nothing is reported.
		/// </summary>
		None = 0,
		CaretPosition = 1 << 0,
		Display = 1 << 1,
		FontAdd = 1 << 2,
		FontRemove = 1 << 3,
		FontUsed = 1 << 4,
		FontUnused = 1 << 5,
		FontID = 1 << 6,
		FontIDCaret = 1 << 7,
		ColorAdd = 1 << 8,
		ColorRemove = 1 << 9,
		ColorUsed = 1 << 10,
		ColorUnused = 1 << 11,
		ColorID = 1 << 12,
		ColorIDCaret = 1 << 13,
		Separator = 1 << 14,
		DisplayWidth = 1 << 15,
		Restore = 1 << 16,
		Select = 1 << 17,
		ErrorFontMax = 1 << 18,
		ErrorColorMax = 1 << 19,
		ErrorLetterMax = 1 << 20,
		ErrorMemory = 1 << 21,
		ErrorSystem = 1 << 22,
		/// <summary>
		/// Each group combines every font bit, every color bit or every error bit, so a single AND
		/// test with it tells whether any change or error of that kind occurred.
		/// </summary>
		Font = FontAdd | FontRemove | FontUsed | FontUnused | FontID | FontIDCaret,
		Color = ColorAdd | ColorRemove | ColorUsed | ColorUnused | ColorID | ColorIDCaret,
		Error = ErrorFontMax | ErrorColorMax | ErrorLetterMax | ErrorMemory | ErrorSystem,
	}

	// <summary>文字列表示の長い処理を伝えます</summary>
	public interface ITDDrawTextLetterMessage
	{
		// <summary>処理の更新です Count=0 開始 Count=-1 終了 Count>0 続行</summary>
		void UpdateLetter(int Count);
	}
}
