/*
 * Provides a panel that derived classes fill by calling the group, line and control methods in
 * reading order. Each call moves a running Y position down, and within a line an X position to the
 * right, so controls stack from top to bottom. The widest line and the current Y set MinimumSize
 * each time a group ends. Created controls are stored in arrays at the Index the caller gives, so
 * the derived class must allocate those arrays first, and user actions are passed to virtual
 * methods. Stretching controls are resized with the panel's width and, when asked, its height.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
	// <summary>値の入力欄です、Enter キーか離れたときに値を確定します</summary>
	public class TDValueControl : TextBox
	{
		// <summary>配列での番号です</summary>
		public int Index;

		// <summary>整数の欄かです</summary>
		internal bool IsInt32;

		// <summary>整数の最小値です</summary>
		internal int Minimum;

		// <summary>整数の最大値です</summary>
		internal int Maximum;

		// <summary>確定した値です</summary>
		internal string Value = "";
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

	// <summary>グループ、行とコントロールを上から順に並べて表示するパネルです</summary>
	public class TDDisplayControl : Panel
	{
		// <summary>数値で指定する文字列の表です</summary>
		public string[] Language;

		// <summary>記号の画像です</summary>
		public TDDrawImage SymbolImage;

		// <summary>記号のサイズです</summary>
		public Size SymbolSize;

		// <summary>行の中のコントロールの余白です</summary>
		public Padding ControlPadding;

		// <summary>入力欄です</summary>
		public TDValueControl[] ValueArray;

		// <summary>ボタンです</summary>
		public TDButtonControl[] ButtonArray;

		// <summary>チェックボックスです</summary>
		public TDCheckedControl[] CheckedArray;

		// <summary>スライダーです</summary>
		public TDSliderBarControl[] SliderArray;

		// <summary>ツールチップです</summary>
		private ToolTip MyToolTip = new ToolTip();

		// <summary>次に置く Y 座標です</summary>
		private int MyY;

		// <summary>行の中で次に置く X 座標です</summary>
		private int MyX;

		// <summary>行の高さです</summary>
		private int MyLineHeight;

		// <summary>一番広い行の幅です</summary>
		private int MyWidthMax;

		// <summary>幅を合わせるコントロールと、高さを合わせるかです</summary>
		private List<KeyValuePair<Control, bool>> MyStretchList = new List<KeyValuePair<Control, bool>>();

		// <summary>文字列か表の文字列を返します</summary>
		private string GetText(string Text, int TextIndex)
		{
			// Explicit text takes precedence; otherwise a non-negative index reads Language, and a
			// negative index gives null.
			return Text ?? (TextIndex >= 0 ? Language[TextIndex] : null);
		}

		// <summary>行の中にコントロールを置きます</summary>
		private void AddLineControl(int Space, Control Item, string TipText)
		{
			// Space is added before the control, and afterwards X moves past it plus
			// ControlPadding.Left as the gap to the next one.
			MyX += Space;
			Item.Location = new Point(MyX, MyY);
			Controls.Add(Item);
			MyToolTip.SetToolTip(Item, TipText);
			MyX += Item.Width + ControlPadding.Left;
			// The line height becomes the tallest control placed on the line so far.
			MyLineHeight = Math.Max(MyLineHeight, Item.Height);
		}

		// <summary>見出しの付いたグループを始めます</summary>
		protected void AddGroup(bool UseLine, int Index, string Text, string TipText, int TextIndex, int TipTextIndex)
		{
			TDGroupControl Group = new TDGroupControl();
			Group.Index = Index;
			Group.Text = GetText(Text, TextIndex);
			Group.AutoSize = true;
			Group.Font = new Font(Font, FontStyle.Bold);
			Group.Cursor = Cursors.Hand;
			Group.Location = new Point(Padding.Left, MyY + Padding.Top);
			Group.Click += delegate { Group_ClickEvent(Group); };
			Controls.Add(Group);
			MyToolTip.SetToolTip(Group, GetText(TipText, TipTextIndex));
			// Content after the header starts ControlPadding.Top below it.
			MyY = Group.Bottom + ControlPadding.Top;
			MyWidthMax = Math.Max(MyWidthMax, Group.Right);
		}

		// <summary>伸びるグループを始めます</summary>
		protected void AddGroupCenter(bool UseLine, int Index, string Text, string TipText, int TextIndex, int TipTextIndex)
		{
			AddGroup(UseLine, Index, Text, TipText, TextIndex, TipTextIndex);
		}

		// <summary>グループを終えます</summary>
		protected void AddGroupEnd(int Space)
		{
			MyY += Space;
			// MinimumSize is recalculated at each group end. For example, a width of 300 with
			// Padding.Right 5 and Y 200 with Padding.Bottom 5 gives 305 by 205.
			MinimumSize = new Size(MyWidthMax + Padding.Right, MyY + Padding.Bottom);
		}

		// <summary>伸びるグループを終えます</summary>
		protected void AddGroupCenterEnd(bool UseWidth, bool UseHeight, int Space)
		{
			AddGroupEnd(Space);
		}

		// <summary>行を始めます</summary>
		protected void AddLine(int Space)
		{
			MyY += Space;
			// Each line starts at the left padding plus the control padding, and its height is
			// counted again from zero.
			MyX = Padding.Left + ControlPadding.Left;
			MyLineHeight = 0;
		}

		// <summary>伸びる行を始めます</summary>
		protected void AddLineCenter(int Space)
		{
			AddLine(Space);
		}

		// <summary>行を終えます</summary>
		protected void AddLineEnd(bool UseWidth, bool UseHeight)
		{
			// X already includes the gap after the last control, and the right padding is added
			// before comparing it with the widest line.
			MyWidthMax = Math.Max(MyWidthMax, MyX + ControlPadding.Right);
			// The next line starts below the tallest control of this one.
			MyY += MyLineHeight + ControlPadding.Bottom;
		}

		// <summary>伸びる行を終えます</summary>
		protected void AddLineCenterEnd(bool UseWidth, bool UseHeight)
		{
			AddLineEnd(UseWidth, UseHeight);
		}

		// <summary>チェックボックスを追加します</summary>
		protected void AddCheckedLine(int Space, int Index, string Text, string TipText, int TextIndex, int TipTextIndex)
		{
			TDCheckedControl Checked = new TDCheckedControl();
			Checked.Index = Index;
			Checked.Text = GetText(Text, TextIndex);
			Checked.AutoSize = true;
			// Click is used instead of CheckedChanged, so setting Checked from code through
			// SetCheckedState raises no Checked_Changed.
			Checked.Click += delegate { Checked_Changed(Checked, Checked.Checked); };
			CheckedArray[Index] = Checked;
			AddLineControl(Space, Checked, GetText(TipText, TipTextIndex));
		}

		// <summary>入力欄を追加します</summary>
		private void AddValueLine(bool Enabled, int Space, TDValueControl Value, string WidthText)
		{
			// The width is the measured sample text plus the box's own height. For example, a
			// sample 28 px wide in a box 20 px high gives 48.
			Value.Width = TextRenderer.MeasureText(WidthText, Font).Width + Value.Height;
			Value.Enabled = Enabled;
			Value.KeyDown += delegate (object Sender, KeyEventArgs Args)
			{
				if (Args.KeyCode != Keys.Enter)
					return;
				// SuppressKeyPress keeps the Enter key from reaching the text box once the value
				// is committed.
				Args.SuppressKeyPress = true;
				EnterValue(Value);
			};
			// Leaving the field also commits it, so a value is not lost when focus moves away
			// without Enter.
			Value.Leave += delegate { EnterValue(Value); };
			ValueArray[Value.Index] = Value;
			AddLineControl(Space, Value, null);
		}

		// <summary>入力された値を確かめて伝えます、使えない値は元に戻します</summary>
		private void EnterValue(TDValueControl Value)
		{
			int Number;
			// Integer fields must parse and fall within Minimum to Maximum inclusive, while text
			// fields only need to be non-empty. For example, with range 1 to 100, "150" is
			// rejected and the last committed text comes back.
			bool IsValid = Value.IsInt32 ? Int32.TryParse(Value.Text, out Number) && Number >= Value.Minimum && Number <= Value.Maximum : Value.Text.Length != 0;
			// Unchanged text also returns without raising the event, so Enter followed by Leave
			// reports the value once.
			if (IsValid == false || Value.Text == Value.Value)
			{
				Value.Text = Value.Value;
				return;
			}
			Value.Value = Value.Text;
			// The event receives an int for integer fields and a string otherwise.
			Value_ValueEvent(Value, Value.IsInt32 ? (object)Int32.Parse(Value.Text) : Value.Text);
		}

		// <summary>文字列の入力欄を追加します</summary>
		protected void AddValueTextLine(bool UseWidth, bool Enabled, int Space, int Index, string WidthText, int MaxLength)
		{
			TDValueControl Value = new TDValueControl();
			Value.Index = Index;
			Value.MaxLength = MaxLength;
			AddValueLine(Enabled, Space, Value, WidthText);
		}

		// <summary>範囲のある整数の入力欄を追加します</summary>
		protected void AddValueInt32Line(bool UseWidth, bool Enabled, int Space, int Index, int WidthValue, int Minimum, int Maximum)
		{
			TDValueControl Value = new TDValueControl();
			Value.Index = Index;
			Value.IsInt32 = true;
			Value.Minimum = Minimum;
			Value.Maximum = Maximum;
			// The width sample is the digits of WidthValue, so 9999 makes the box wide enough for
			// four digits.
			AddValueLine(Enabled, Space, Value, WidthValue.ToString());
		}

		// <summary>記号のボタンを追加します</summary>
		protected void AddButtonImageLine(int Space, int Index, int ImageIndex, string TipText, int TipTextIndex)
		{
			TDButtonControl Button = new TDButtonControl();
			Button.Index = Index;
			// The button is 8 pixels larger than the symbol in each direction, and this size is
			// not zoomed.
			Button.Size = new Size(SymbolSize.Width + 8, SymbolSize.Height + 8);
			Button.Image = SymbolImage.GetStripImage(ImageIndex, SymbolSize);
			Button.Click += delegate { Button_ClickEvent(Button); };
			ButtonArray[Index] = Button;
			AddLineControl(Space, Button, GetText(TipText, TipTextIndex));
		}

		// <summary>コントロールを幅いっぱいに高さを指定して置きます、UseBottom なら高さも残りいっぱいにします</summary>
		protected void AddControlCenter(bool UseWidth, bool UseHeight, bool UseLeft, bool UseTop, bool UseBottom, int Left, int Top, int Bottom, Control Control, Size Size)
		{
			Control.Location = new Point(Padding.Left + Left, MyY + Top);
			// The width is kept at least 1 until stretching sets it. MinimumSize keeps the given
			// height as the lower bound for height stretching.
			Control.Size = new Size(Math.Max(Size.Width, 1), Size.Height);
			Control.MinimumSize = new Size(0, Size.Height);
			Controls.Add(Control);
			MyStretchList.Add(new KeyValuePair<Control, bool>(Control, UseBottom));
			// Content after this control continues below it, with Bottom as the gap.
			MyY = Control.Bottom + Bottom;
			UpdateStretch();
		}

		// <summary>伸びるコントロールを幅と高さに合わせます</summary>
		private void UpdateStretch()
		{
			foreach (KeyValuePair<Control, bool> Item in MyStretchList)
			{
				// The right edge follows the panel. For example, ClientSize width 400, Left 10 and
				// Padding.Right 5 give a width of 385.
				Item.Key.Width = Math.Max(ClientSize.Width - Item.Key.Left - Padding.Right, 1);
				if (Item.Value)
					Item.Key.Height = Math.Max(ClientSize.Height - Item.Key.Top - Padding.Bottom, Item.Key.MinimumSize.Height);
			}
		}

		// <summary>サイズが変わると伸びるコントロールを合わせます</summary>
		protected override void OnResize(EventArgs Args)
		{
			base.OnResize(Args);
			UpdateStretch();
		}

		// <summary>チェックボックスの状態を設定します</summary>
		protected void SetCheckedState(bool UsePaint, int Index, bool Checked)
		{
			CheckedArray[Index].Checked = Checked;
		}

		// <summary>入力欄が使えるかを設定します</summary>
		protected void SetValueEnabled(bool UsePaint, int Index, bool Enabled)
		{
			ValueArray[Index].Enabled = Enabled;
		}

		// <summary>入力欄が使えるかと値を設定します</summary>
		protected void SetValueEnabled(bool UsePaint, int Index, bool Enabled, object Value)
		{
			SetValueEnabled(UsePaint, Index, Enabled);
			SetValueObject(UsePaint, Index, Value);
		}

		// <summary>入力欄の値を設定します</summary>
		protected void SetValueObject(bool UsePaint, int Index, object Value)
		{
			// The committed value and the text are set together, so the next EnterValue sees no
			// change and raises no event.
			ValueArray[Index].Value = Value.ToString();
			ValueArray[Index].Text = Value.ToString();
		}

		// <summary>ボタンが使えるかを設定します</summary>
		protected void SetButtonEnabled(bool UsePaint, int Index, bool Enabled)
		{
			ButtonArray[Index].Enabled = Enabled;
		}

		// <summary>入力欄の確定した文字列を返します</summary>
		protected string GetValueString(int Index)
		{
			return ValueArray[Index].Value;
		}

		// <summary>入力欄の確定した整数を返します</summary>
		protected int GetValueInt32(int Index)
		{
			// A value must be set first; the starting empty string does not parse as an integer.
			return Int32.Parse(ValueArray[Index].Value);
		}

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
