using System;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
	// <summary>値の入力欄です</summary>
	public class TDValueControl : TextBox
	{
		// <summary>配列での番号です</summary>
		public int Index;
	}

	// <summary>チェックボックスです</summary>
	public class TDCheckedControl : CheckBox
	{
		// <summary>配列での番号です</summary>
		public int Index;
	}

	// <summary>ボタンです</summary>
	public class TDButtonControl : Button
	{
		// <summary>配列での番号です</summary>
		public int Index;
	}

	// <summary>スライダーです</summary>
	public class TDSliderBarControl : TrackBar
	{
		// <summary>配列での番号です</summary>
		public int Index;
	}

	// <summary>グループの見出しです</summary>
	public class TDGroupControl : Label
	{
		// <summary>グループの番号です</summary>
		public int Index;
	}

	// <summary>グループ、行とコントロールを並べて表示するパネルです</summary>
	public class TDDisplayControl : Panel
	{
		// <summary>数値で指定する文字列の表です</summary>
		public string[] Language;

		// <summary>記号の画像です</summary>
		public TDDrawImage SymbolImage;

		// <summary>記号のサイズです</summary>
		public Size SymbolSize;

		// <summary>コントロールの間の余白です</summary>
		public Padding ControlPadding;

		// <summary>入力欄です</summary>
		public TDValueControl[] ValueArray;

		// <summary>ボタンです</summary>
		public TDButtonControl[] ButtonArray;

		// <summary>チェックボックスです</summary>
		public TDCheckedControl[] CheckedArray;

		// <summary>スライダーです</summary>
		public TDSliderBarControl[] SliderArray;

		// <summary>見出しの付いたグループを始めます</summary>
		protected void AddGroup(bool UseLine, int Index, string Text, string TipText, int TextIndex, int TipTextIndex) { throw new NotImplementedException(); }

		// <summary>伸びるグループを始めます</summary>
		protected void AddGroupCenter(bool UseLine, int Index, string Text, string TipText, int TextIndex, int TipTextIndex) { throw new NotImplementedException(); }

		// <summary>グループを終えます</summary>
		protected void AddGroupEnd(int Space) { throw new NotImplementedException(); }

		// <summary>伸びるグループを終えます</summary>
		protected void AddGroupCenterEnd(bool UseWidth, bool UseHeight, int Space) { throw new NotImplementedException(); }

		// <summary>行を始めます</summary>
		protected void AddLine(int Space) { throw new NotImplementedException(); }

		// <summary>伸びる行を始めます</summary>
		protected void AddLineCenter(int Space) { throw new NotImplementedException(); }

		// <summary>行を終えます</summary>
		protected void AddLineEnd(bool UseWidth, bool UseHeight) { throw new NotImplementedException(); }

		// <summary>伸びる行を終えます</summary>
		protected void AddLineCenterEnd(bool UseWidth, bool UseHeight) { throw new NotImplementedException(); }

		// <summary>チェックボックスを追加します</summary>
		protected void AddCheckedLine(int Space, int Index, string Text, string TipText, int TextIndex, int TipTextIndex) { throw new NotImplementedException(); }

		// <summary>文字列の入力欄を追加します</summary>
		protected void AddValueTextLine(bool UseWidth, bool Enabled, int Space, int Index, string WidthText, int MaxLength) { throw new NotImplementedException(); }

		// <summary>整数の入力欄を追加します</summary>
		protected void AddValueInt32Line(bool UseWidth, bool Enabled, int Space, int Index, int WidthValue, int Minimum, int Maximum) { throw new NotImplementedException(); }

		// <summary>記号のボタンを追加します</summary>
		protected void AddButtonImageLine(int Space, int Index, int ImageIndex, string TipText, int TipTextIndex) { throw new NotImplementedException(); }

		// <summary>コントロールをサイズを指定して追加します</summary>
		protected void AddControlCenter(bool UseWidth, bool UseHeight, bool UseLeft, bool UseTop, bool UseBottom, int Left, int Top, int Bottom, Control Control, Size Size) { throw new NotImplementedException(); }

		// <summary>チェックボックスの状態を設定します</summary>
		protected void SetCheckedState(bool UsePaint, int Index, bool Checked) { throw new NotImplementedException(); }

		// <summary>入力欄が使えるかを設定します</summary>
		protected void SetValueEnabled(bool UsePaint, int Index, bool Enabled) { throw new NotImplementedException(); }

		// <summary>入力欄が使えるかと値を設定します</summary>
		protected void SetValueEnabled(bool UsePaint, int Index, bool Enabled, object Value) { throw new NotImplementedException(); }

		// <summary>入力欄の値を設定します</summary>
		protected void SetValueObject(bool UsePaint, int Index, object Value) { throw new NotImplementedException(); }

		// <summary>ボタンが使えるかを設定します</summary>
		protected void SetButtonEnabled(bool UsePaint, int Index, bool Enabled) { throw new NotImplementedException(); }

		// <summary>入力欄の文字列を返します</summary>
		protected string GetValueString(int Index) { throw new NotImplementedException(); }

		// <summary>入力欄の整数を返します</summary>
		protected int GetValueInt32(int Index) { throw new NotImplementedException(); }

		// <summary>値が入力されました</summary>
		protected virtual void Value_ValueEvent(TDValueControl Sender, object Value) { }

		// <summary>チェックボックスが変更されました</summary>
		protected virtual void Checked_Changed(TDCheckedControl Sender, bool Checked) { }

		// <summary>ボタンがクリックされました</summary>
		protected virtual void Button_ClickEvent(TDButtonControl Sender) { }

		// <summary>スライダーが変更されました</summary>
		protected virtual void SliderBar_ChangedEvent(TDSliderBarControl Sender, int Value) { }

		// <summary>見出しがクリックされました</summary>
		protected virtual void Group_ClickEvent(TDGroupControl Sender) { }
	}
}
