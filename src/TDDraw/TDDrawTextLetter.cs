using System;
using System.Collections.Generic;

namespace TDDraw
{
	// <summary>文字ごとにフォントと色を持つ文字列を編集して表示します</summary>
	public class TDDrawTextLetter
	{
		// <summary>直前の操作で変更された内容です</summary>
		private TDDrawTextLetterFlags MyFlags;

		// <summary>フォントの一覧です</summary>
		private List<TDDrawTextLetterFont> MyFontList = new List<TDDrawTextLetterFont>();

		// <summary>色の一覧です</summary>
		private List<TDDrawTextLetterColor> MyColorList = new List<TDDrawTextLetterColor>();

		// <summary>長い処理を伝える先です</summary>
		public ITDDrawTextLetterMessage MessageControl;

		// <summary>長い処理を伝える間隔です</summary>
		public int MessageSecond;

		// <summary>キャレットの幅です</summary>
		public int CaretWidth;

		// <summary>記号の線の太さです</summary>
		public int LineSize;

		// <summary>記号の線の色です</summary>
		public uint LineColor = 0xFFC0C0C0;

		// <summary>枠線の太さです</summary>
		public int BorderSize;

		// <summary>文書上の倍率です</summary>
		public double DocumentFactor;

		// <summary>表示上の倍率です</summary>
		public double DisplayFactor;

		// <summary>折り返し幅です</summary>
		public int TextWidth;

		// <summary>区切りを使うかです</summary>
		public bool UseSeparator;

		// <summary>文字の配置です</summary>
		public TDDrawTextAlignment Alignment;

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

		// <summary>選択を表示するかを取得、設定します</summary>
		public bool ShowSelect
		{
			get { throw new NotImplementedException(); }
			set { throw new NotImplementedException(); }
		}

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

		// <summary>フォントの最大数です</summary>
		public int FontCountMax { get; private set; }

		// <summary>色の最大数です</summary>
		public int ColorCountMax { get; private set; }

		// <summary>文字の最大数です</summary>
		public int LetterLengthMax { get; private set; }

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
		public int LetterLength { get { throw new NotImplementedException(); } }

		// <summary>区切り文字を取得します</summary>
		public char SeparatorLetter { get { throw new NotImplementedException(); } }

		// <summary>キャレットのフォントの番号を取得します</summary>
		public int CaretFontID { get { throw new NotImplementedException(); } }

		// <summary>キャレットの色の番号を取得します</summary>
		public int CaretColorID { get { throw new NotImplementedException(); } }

		// <summary>キャレットの X 座標を取得します</summary>
		public int CaretX { get { throw new NotImplementedException(); } }

		// <summary>キャレットの Y 座標を取得します</summary>
		public int CaretY { get { throw new NotImplementedException(); } }

		// <summary>キャレットの高さを取得します</summary>
		public int CaretHeight { get { throw new NotImplementedException(); } }

		// <summary>表示の幅を取得します</summary>
		public int DisplayWidth { get { throw new NotImplementedException(); } }

		// <summary>表示の高さを取得します</summary>
		public int DisplayHeight { get { throw new NotImplementedException(); } }

		// <summary>一番広い単語の幅を取得します</summary>
		public int WordMaxWidth { get { throw new NotImplementedException(); } }

		// <summary>選択の開始位置を取得します</summary>
		public int SelectIndex { get { throw new NotImplementedException(); } }

		// <summary>選択の長さを取得します</summary>
		public int SelectCount { get { throw new NotImplementedException(); } }

		// <summary>マウスで選択しているかを取得します</summary>
		public bool UseMouseSelect { get { throw new NotImplementedException(); } }

		// <summary>戻せるかを取得します</summary>
		public bool CanRestoreBackward { get { throw new NotImplementedException(); } }

		// <summary>やり直せるかを取得します</summary>
		public bool CanRestoreForward { get { throw new NotImplementedException(); } }

		// <summary>文字ごとの情報のメモリの大きさを取得します</summary>
		public int LetterMemorySize { get { throw new NotImplementedException(); } }

		// <summary>新しい文書をインストールします</summary>
		public void Install(bool UseDisplayWidth, bool UseSeparator, TDDrawTextAlignment Alignment, TDDrawFont Font, int FontCountMax, uint Color, int ColorCountMax, int LetterCountMax, char Separator, int Width, double DocumentFactor, double DisplayFactor)
		{
			throw new NotImplementedException();
		}

		// <summary>文字列から文書をインストールします</summary>
		public void Install(bool UseDisplayWidth, bool UseSeparator, TDDrawTextAlignment Alignment, string Text, TDDrawFont Font, int FontCountMax, uint Color, int ColorCountMax, int LetterCountMax, char Separator, int Width, double DocumentFactor, double DisplayFactor)
		{
			throw new NotImplementedException();
		}

		// <summary>メモリから文書をインストールします</summary>
		public void Install(bool UseDisplayWidth, bool UseSeparator, TDDrawTextAlignment Alignment, TDDrawTextLetterMemory Memory, int FontCountMax, int ColorCountMax, int LetterCountMax, char Separator, int Width, double DocumentFactor, double DisplayFactor)
		{
			throw new NotImplementedException();
		}

		// <summary>メモリと操作の記録から文書をインストールします</summary>
		public void Install(bool UseDisplayWidth, bool UseSeparator, TDDrawTextAlignment Alignment, TDDrawTextLetterMemory Memory, List<TDDrawTextLetterRestore> RestoreList, int FontCountMax, int ColorCountMax, int LetterCountMax, char Separator, int Width, double DocumentFactor, double DisplayFactor)
		{
			throw new NotImplementedException();
		}

		// <summary>文書を空にします</summary>
		public void Reset() { throw new NotImplementedException(); }

		// <summary>キャレットの操作をします</summary>
		public void SetCaretKey(TDDrawTextLetterCaretKey Key) { throw new NotImplementedException(); }

		// <summary>キャレットの位置に文字を挿入します</summary>
		public void InsertLetter(char Letter) { throw new NotImplementedException(); }

		// <summary>キャレットの位置に文字列を挿入します</summary>
		public void InsertText(string Text) { throw new NotImplementedException(); }

		// <summary>選択をフォントと色と一緒に返します、選択が無ければ null です</summary>
		public TDDrawTextLetterRestore GetMemorySelect() { throw new NotImplementedException(); }

		// <summary>キャレットの位置にフォントと色と一緒に挿入します</summary>
		public void SetCaretMemory(TDDrawTextLetterRestore Restore) { throw new NotImplementedException(); }

		// <summary>操作を戻します</summary>
		public void RestoreBackward() { throw new NotImplementedException(); }

		// <summary>操作をやり直します</summary>
		public void RestoreForward() { throw new NotImplementedException(); }

		// <summary>操作の記録を返します</summary>
		public List<TDDrawTextLetterRestore> GetRestoreList() { throw new NotImplementedException(); }

		// <summary>フォントを追加します</summary>
		public void AddFont(TDDrawFont Font) { throw new NotImplementedException(); }

		// <summary>色を追加します</summary>
		public void AddColor(uint Color) { throw new NotImplementedException(); }

		// <summary>使われていないフォントを削除します</summary>
		public void DeleteFont(TDDrawTextLetterFont FontItem) { throw new NotImplementedException(); }

		// <summary>使われていない色を削除します</summary>
		public void DeleteColor(TDDrawTextLetterColor ColorItem) { throw new NotImplementedException(); }

		// <summary>選択かキャレットのフォントを差し替えます</summary>
		public void ChangedFont(TDDrawTextLetterFont FontItem) { throw new NotImplementedException(); }

		// <summary>選択かキャレットの色を差し替えます</summary>
		public void ChangedColor(TDDrawTextLetterColor ColorItem) { throw new NotImplementedException(); }

		// <summary>フォントの次の文字を選択します</summary>
		public void FindFont(TDDrawTextLetterFont FontItem) { throw new NotImplementedException(); }

		// <summary>色の次の文字を選択します</summary>
		public void FindColor(TDDrawTextLetterColor ColorItem) { throw new NotImplementedException(); }

		// <summary>区切り文字を設定します</summary>
		public void SetSeparatorLetter(char Letter) { throw new NotImplementedException(); }

		// <summary>固定の折り返し幅を設定します</summary>
		public void SetTextWidth(int Width) { throw new NotImplementedException(); }

		// <summary>表示の幅で折り返します</summary>
		public void SetDisplayWidth(int Width) { throw new NotImplementedException(); }

		// <summary>表示上の倍率を設定します</summary>
		public void SetDisplayFactor(double Factor) { throw new NotImplementedException(); }

		// <summary>マウスのボタンを下ろしました</summary>
		public void MouseDown(int X, int Y) { throw new NotImplementedException(); }

		// <summary>マウスを動かしました</summary>
		public void MouseMove(int X, int Y, int Distance) { throw new NotImplementedException(); }

		// <summary>マウスのボタンを上げました</summary>
		public void MouseUp(bool UseFocus, int X, int Y) { throw new NotImplementedException(); }

		// <summary>ダブルクリックしました</summary>
		public void MouseDoubleClick(int X, int Y, int SelectIndex, int SelectCount) { throw new NotImplementedException(); }

		// <summary>文字だけのメモリを返します</summary>
		public TDDrawTextLetterMemory GetMemoryLetter() { throw new NotImplementedException(); }

		// <summary>文字ごとの情報のメモリを返します</summary>
		public TDDrawTextLetterMemory GetMemory(bool UseRestore) { throw new NotImplementedException(); }

		// <summary>圧縮したメモリを返します</summary>
		public TDDrawTextLetterMemory GetMemoryCompress() { throw new NotImplementedException(); }

		// <summary>文字列を描画します、Clip は文字列の座標での描画の範囲です</summary>
		public void Draw(System.Drawing.Graphics Draw, int X, int Y, System.Drawing.Rectangle Clip) { throw new NotImplementedException(); }

		// <summary>値の種類の数で圧縮した配列の大きさを返します</summary>
		public int GetByteSize(int ValueCount) { throw new NotImplementedException(); }
	}
}
