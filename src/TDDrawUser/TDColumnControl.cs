/*
 * Draws a list with column headers and selectable rows. Each row's cells line up with the columns
 * by position, and each cell can be an image from a strip, text, text in its own font, or empty.
 * Every column takes its Width plus the horizontal padding. Hit tests, painting and UpdateAutoSize
 * all use that same sum, and both the header and each row are RowHeight tall. A mouse press
 * selects one row and reports it through SelectEvent, and the release reports the same row again.
 * The wheel scrolls by moving MyTopRow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
	// <summary>列の表示の指定です</summary>
	[Flags]
	public enum TDColumnStyleFlags
	{
		None = 0,
		AlignHorizontalCenter = 1,
	}

	// <summary>セルの内容の種類です</summary>
	public enum TDColumnActionType
	{
		Empty,
		Image,
		Text,
		FontText,
	}

	// <summary>列です</summary>
	public class TDColumnItem
	{
		// <summary>ツールチップです</summary>
		public string TipText;

		// <summary>見出しの文字列です</summary>
		internal string Text;

		// <summary>表示の指定です</summary>
		internal TDColumnStyleFlags Style;

		// <summary>幅です</summary>
		internal int Width;

		// <summary>幅が決まっているかです</summary>
		internal bool IsFixedWidth;

		// <summary>幅と見出しを指定して作成します</summary>
		public TDColumnItem(int Width, string Text)
		{
			this.Width = Width;
			this.Text = Text;
			// A fixed-width column is skipped by ColumnAutoSize.
			IsFixedWidth = true;
		}

		// <summary>表示の指定と見出しを指定して作成します、幅は内容に合わせます</summary>
		public TDColumnItem(TDColumnStyleFlags Style, string Text, string TipText)
		{
			this.Style = Style;
			this.Text = Text;
			this.TipText = TipText;
		}
	}

	// <summary>セルです</summary>
	public class TDRowSubItem
	{
		// <summary>記号の番号です、-1 は無しです</summary>
		public int ImageIndex = -1;

		// <summary>背景の色です、0 は無しです</summary>
		public uint BackColor;

		// <summary>内容の種類です</summary>
		internal TDColumnActionType Type;

		// <summary>文字列です</summary>
		internal string Text;

		// <summary>文字列のフォントです、null は一覧のフォントです</summary>
		internal Font Font;

		// <summary>種類を指定して作成します</summary>
		public TDRowSubItem(TDColumnActionType Type)
		{
			this.Type = Type;
		}
	}

	// <summary>行です</summary>
	public class TDRowItem
	{
		// <summary>行の持ち主です</summary>
		public object Tag;

		// <summary>セルです</summary>
		public List<TDRowSubItem> ItemList = new List<TDRowSubItem>();

		// <summary>持ち主を指定して作成します</summary>
		public TDRowItem(object Tag)
		{
			this.Tag = Tag;
		}

		// <summary>記号の画像の番号のセルを追加します、-1 は記号無しです</summary>
		public void AddRowSelectableImage(TDDrawImage Image, int ImageIndex)
		{
			TDRowSubItem Item = new TDRowSubItem(TDColumnActionType.Image);
			Item.ImageIndex = ImageIndex;
			ItemList.Add(Item);
		}

		// <summary>フォントで描く文字列のセルを追加します</summary>
		public void AddRowSelectableFontText(TDDrawFont Font, string Text)
		{
			TDRowSubItem Item = new TDRowSubItem(TDColumnActionType.FontText);
			// Only the underlying Font is kept, for measuring and drawing.
			Item.Font = Font.Font;
			Item.Text = Text;
			ItemList.Add(Item);
		}

		// <summary>文字列のセルを追加します</summary>
		public void AddRowSelectableText(string Text)
		{
			TDRowSubItem Item = new TDRowSubItem(TDColumnActionType.Text);
			Item.Text = Text;
			ItemList.Add(Item);
		}

		// <summary>空のセルを追加します</summary>
		public void AddRowSelectableEmpty()
		{
			ItemList.Add(new TDRowSubItem(TDColumnActionType.Empty));
		}
	}

	// <summary>見出しのある列と、選択できる行の一覧です</summary>
	public class TDColumnControl : TDDrawControl, IEnumerable<TDRowItem>
	{
		// <summary>行のクリックのハンドルです</summary>
		public delegate void ClickHandler(TDColumnControl Control, bool Down, MouseButtons Button, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem);

		// <summary>行のクリック、ボタンを下ろしたときと上げたときです</summary>
		public event ClickHandler SelectEvent;

		// <summary>クリックで選択を無くさないかです</summary>
		public bool UseNoUnselected;

		// <summary>記号の画像です</summary>
		public TDDrawImage ImageStrip;

		// <summary>記号のセルの中の配置です</summary>
		public TDDrawMode ImageStripMode;

		// <summary>記号の 1 つ分の大きさです</summary>
		public Rectangle ImageStripRect;

		// <summary>文字の余白を取得、設定します</summary>
		public Padding TextPadding { get; set; }

		// <summary>列です</summary>
		private List<TDColumnItem> MyColumnList = new List<TDColumnItem>();

		// <summary>行です</summary>
		private List<TDRowItem> MyRowList = new List<TDRowItem>();

		// <summary>選択している行です</summary>
		private List<TDRowItem> MySelectList = new List<TDRowItem>();

		// <summary>一番上に表示する行です</summary>
		private int MyTopRow;

		// <summary>ボタンを下ろした行です</summary>
		private int MyDownRow = -1;

		// <summary>ツールチップです</summary>
		private ToolTip MyToolTip = new ToolTip();

		// <summary>表示している列のツールチップです</summary>
		private string MyTipText;

		// <summary>見出しの高さを取得します</summary>
		public int ColumnHeight
		{
			get { return RowHeight; }
		}

		// <summary>行の高さを取得します</summary>
		public int RowHeight
		{
			// The taller of the font and one strip image, plus the vertical padding. The header
			// uses the same height.
			get { return Math.Max(Font.Height, ImageStripRect.Height) + TextPadding.Vertical; }
		}

		// <summary>最初に選択している行を取得します</summary>
		public TDRowItem RowSelectItem
		{
			get { return MySelectList.Count == 0 ? null : MySelectList[0]; }
		}

		// <summary>一覧を作成します</summary>
		public TDColumnControl()
		{
			TextPadding = TDGlobalSetting.ZoomPadding(3, 2, 3, 2);
		}

		// <summary>列を追加します</summary>
		public void AddColumnItem(TDColumnItem Item)
		{
			MyColumnList.Add(Item);
		}

		// <summary>セルの内容の幅を返します</summary>
		private int GetItemWidth(TDRowSubItem Item)
		{
			switch (Item.Type)
			{
				// Text cells measure in the control's font and FontText cells in their own; empty
				// cells count as 0.
				case TDColumnActionType.Text: return TextRenderer.MeasureText(Item.Text, Font).Width;
				case TDColumnActionType.FontText: return TextRenderer.MeasureText(Item.Text, Item.Font).Width;
				case TDColumnActionType.Image: return ImageStripRect.Width;
			}
			return 0;
		}

		// <summary>幅が決まっていない列の幅を見出しと内容に合わせます</summary>
		public void ColumnAutoSize()
		{
			for (int Index = 0; Index < MyColumnList.Count; Index++)
			{
				TDColumnItem Column = MyColumnList[Index];
				if (Column.IsFixedWidth)
					continue;
				// Starts from the header width and grows to the widest cell in this column. Rows
				// with fewer cells are skipped.
				Column.Width = TextRenderer.MeasureText(Column.Text ?? "", Font).Width;
				foreach (TDRowItem Row in MyRowList)
				{
					if (Index < Row.ItemList.Count)
						Column.Width = Math.Max(Column.Width, GetItemWidth(Row.ItemList[Index]));
				}
			}
		}

		// <summary>最小の幅を列の幅の合計にします</summary>
		public void UpdateAutoSize()
		{
			int Width = 0;
			foreach (TDColumnItem Column in MyColumnList)
				Width += Column.Width + TextPadding.Horizontal;
			MinimumSize = new Size(Width, MinimumSize.Height);
		}

		// <summary>一覧を描画し直します</summary>
		public void UpdateList()
		{
			// Keeps the top row within the rows, and at 0 when there are none.
			MyTopRow = Math.Max(0, Math.Min(MyTopRow, MyRowList.Count - 1));
			Invalidate();
		}

		// <summary>行を全て消します</summary>
		public void ClearRowList()
		{
			MyRowList.Clear();
			MySelectList.Clear();
		}

		// <summary>行を追加します</summary>
		public void AddRowItem(TDRowItem Item)
		{
			MyRowList.Add(Item);
		}

		// <summary>行を並べ替えます</summary>
		public void SortRowList(Comparison<TDRowItem> Comparison)
		{
			MyRowList.Sort(Comparison);
		}

		// <summary>選択を無くします</summary>
		public void ClearSelectList()
		{
			MySelectList.Clear();
		}

		// <summary>番号の行を選択するか、選択を外して、見えるようにします</summary>
		public void SelectRow(bool Select, int Index)
		{
			TDRowItem Row = MyRowList[Index];
			// Removing first means a row is never listed twice. A reselected row moves to the end,
			// and RowSelectItem returns the first.
			MySelectList.Remove(Row);
			if (Select)
				MySelectList.Add(Row);
			// Counts the whole rows that fit below the header, at least 1, then scrolls just
			// enough to show Index. With height 100, header 20 and rows 20, four rows fit, so
			// Index 10 from top 0 gives a top of 7.
			int Visible = Math.Max((ClientSize.Height - ColumnHeight) / RowHeight, 1);
			if (Index < MyTopRow)
				MyTopRow = Index;
			if (Index >= MyTopRow + Visible)
				MyTopRow = Index - Visible + 1;
			Invalidate();
		}

		// <summary>行を順に返します</summary>
		public IEnumerator<TDRowItem> GetEnumerator()
		{
			return MyRowList.GetEnumerator();
		}

		// <summary>行を順に返します</summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		// <summary>位置の行の番号を返します、行が無ければ -1 です</summary>
		private int GetRowIndex(Point Location)
		{
			if (Location.Y < ColumnHeight)
				return -1;
			// Points past the last row give -1.
			int Index = MyTopRow + (Location.Y - ColumnHeight) / RowHeight;
			return Index < MyRowList.Count ? Index : -1;
		}

		// <summary>位置の列の番号を返します、列が無ければ -1 です</summary>
		private int GetColumnIndex(Point Location)
		{
			int X = 0;
			for (int Index = 0; Index < MyColumnList.Count; Index++)
			{
				// Adds up each column's right edge; a point right of the last column gives -1.
				X += MyColumnList[Index].Width + TextPadding.Horizontal;
				if (Location.X < X)
					return Index;
			}
			return -1;
		}

		// <summary>行のクリックを伝えます</summary>
		private void SendSelect(bool Down, MouseButtons Button, int RowIndex)
		{
			if (SelectEvent == null)
				return;
			TDRowItem Row = MyRowList[RowIndex];
			// The column comes from the current mouse position. The cell is null when that is
			// outside the columns or the row has no cell there.
			int SubIndex = GetColumnIndex(MyMouseLocation);
			SelectEvent(this, Down, Button, RowIndex, Row, SubIndex, SubIndex >= 0 && SubIndex < Row.ItemList.Count ? Row.ItemList[SubIndex] : null);
		}

		// <summary>ボタンを下ろした行を選択して伝えます</summary>
		protected override void OnMouseDown(MouseButtons Button)
		{
			MyDownRow = GetRowIndex(MyMouseLocation);
			// A press below the rows clears the selection unless UseNoUnselected is set, and it
			// reports nothing.
			if (MyDownRow < 0)
			{
				if (UseNoUnselected == false)
					ClearSelectList();
				Invalidate();
				return;
			}
			// Pressing a row replaces the whole selection with that row.
			ClearSelectList();
			SelectRow(true, MyDownRow);
			SendSelect(true, Button, MyDownRow);
		}

		// <summary>ボタンを下ろした行でボタンを上げたことを伝えます</summary>
		protected override void OnMouseUp(MouseButtons Button)
		{
			// The release goes to the row that was pressed, even after the pointer has moved to
			// another row.
			int DownRow = MyDownRow;
			MyDownRow = -1;
			if (DownRow >= 0)
				SendSelect(false, Button, DownRow);
		}

		// <summary>マウスの下の列のツールチップを表示します</summary>
		protected override void OnMouseMove(bool Activated)
		{
			int Column = GetColumnIndex(MyMouseLocation);
			string TipText = Column < 0 ? null : MyColumnList[Column].TipText;
			// The tooltip is reset only when the column under the pointer changes.
			if (TipText == MyTipText)
				return;
			MyTipText = TipText;
			MyToolTip.SetToolTip(this, TipText);
		}

		// <summary>行をスクロールします</summary>
		protected override void OnMouseWheelY()
		{
			// The wheel delta moves the top row and is clamped to the rows.
			MyTopRow = Math.Max(0, Math.Min(MyTopRow + MyMouseWheelYDelta, MyRowList.Count - 1));
			Invalidate();
		}

		// <summary>セルを描画します</summary>
		private void DrawItem(Graphics Draw, TDRowSubItem Item, Rectangle Cell, TDColumnStyleFlags Style, Color TextColor)
		{
			if (Item.BackColor != 0)
			{
				using (SolidBrush Back = new SolidBrush(GetColor(Item.BackColor)))
					Draw.FillRectangle(Back, Rectangle.Inflate(Cell, -TextPadding.Left, -TextPadding.Top));
			}
			if (Item.Type == TDColumnActionType.Image && Item.ImageIndex >= 0 && ImageStrip != null)
			{
				// The image sits either above the bottom padding or centred vertically, and
				// centred across. The source rectangle takes the ImageIndex-th slice of the strip.
				int Y = ImageStripMode == TDDrawMode.Bottom ? Cell.Bottom - ImageStripRect.Height - TextPadding.Bottom : Cell.Y + (Cell.Height - ImageStripRect.Height) / 2;
				Draw.DrawImage(ImageStrip.Bitmap, new Rectangle(Cell.X + (Cell.Width - ImageStripRect.Width) / 2, Y, ImageStripRect.Width, ImageStripRect.Height), new Rectangle(Item.ImageIndex * ImageStripRect.Width, 0, ImageStripRect.Width, ImageStripRect.Height), GraphicsUnit.Pixel);
			}
			if (Item.Text != null)
				DrawText(Draw, Item.Text, Item.Font ?? Font, Cell, Style, TextColor);
		}

		// <summary>文字列を描画します</summary>
		private void DrawText(Graphics Draw, string Text, Font TextFont, Rectangle Cell, TDColumnStyleFlags Style, Color TextColor)
		{
			TextFormatFlags Flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPadding;
			if ((Style & TDColumnStyleFlags.AlignHorizontalCenter) != 0)
				Flags |= TextFormatFlags.HorizontalCenter;
			// The text is inset by the left padding on both sides and centred vertically, and an
			// ellipsis cuts text that is too wide.
			TextRenderer.DrawText(Draw, Text, TextFont, Rectangle.Inflate(Cell, -TextPadding.Left, 0), TextColor, Flags);
		}

		// <summary>見出しと見える行を描画します</summary>
		protected override void OnPaint()
		{
			FillBackground((uint)SystemColors.Window.ToArgb());
			Graphics Buffer = GetGraphics();
			int X = 0;
			// The header strip is filled first, then each column's title at the same X as its
			// cells.
			Buffer.FillRectangle(SystemBrushes.Control, 0, 0, ClientSize.Width, ColumnHeight);
			foreach (TDColumnItem Column in MyColumnList)
			{
				int Width = Column.Width + TextPadding.Horizontal;
				if (Column.Text != null)
					DrawText(Buffer, Column.Text, Font, new Rectangle(X, 0, Width, ColumnHeight), Column.Style, SystemColors.ControlText);
				X += Width;
			}
			int Y = ColumnHeight;
			// Drawing starts at MyTopRow and stops at the first row past the client height.
			// Selected rows are filled across the whole width and drawn in highlight text color.
			for (int Index = MyTopRow; Index < MyRowList.Count && Y < ClientSize.Height; Index++)
			{
				TDRowItem Row = MyRowList[Index];
				bool IsSelect = MySelectList.Contains(Row);
				if (IsSelect)
					Buffer.FillRectangle(SystemBrushes.Highlight, 0, Y, ClientSize.Width, RowHeight);
				X = 0;
				// Cells past the last column are not drawn, and columns past the last cell stay
				// blank.
				for (int Sub = 0; Sub < Row.ItemList.Count && Sub < MyColumnList.Count; Sub++)
				{
					int Width = MyColumnList[Sub].Width + TextPadding.Horizontal;
					DrawItem(Buffer, Row.ItemList[Sub], new Rectangle(X, Y, Width, RowHeight), MyColumnList[Sub].Style, IsSelect ? SystemColors.HighlightText : SystemColors.WindowText);
					X += Width;
				}
				Y += RowHeight;
			}
			Buffer.DrawRectangle(SystemPens.ControlDark, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
		}
	}
}
