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

		// <summary>幅を指定して作成します</summary>
		public TDColumnItem(int Width, string Text) { }

		// <summary>見出しを指定して作成します</summary>
		public TDColumnItem(TDColumnStyleFlags Style, string Text, string TipText) { }
	}

	// <summary>セルです</summary>
	public class TDRowSubItem
	{
		// <summary>記号の番号です、-1 は無しです</summary>
		public int ImageIndex = -1;

		// <summary>背景の色です、0 は無しです</summary>
		public uint BackColor;

		// <summary>種類を指定して作成します</summary>
		public TDRowSubItem(TDColumnActionType Type) { }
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

		// <summary>記号のセルを追加します</summary>
		public void AddRowSelectableImage(TDDrawImage Image, int ImageIndex) { throw new NotImplementedException(); }

		// <summary>フォントで描く文字列のセルを追加します</summary>
		public void AddRowSelectableFontText(TDDrawFont Font, string Text) { throw new NotImplementedException(); }

		// <summary>文字列のセルを追加します</summary>
		public void AddRowSelectableText(string Text) { throw new NotImplementedException(); }

		// <summary>空のセルを追加します</summary>
		public void AddRowSelectableEmpty() { throw new NotImplementedException(); }
	}

	// <summary>列と行の一覧です</summary>
	public class TDColumnControl : TDDrawControl, IEnumerable<TDRowItem>
	{
		// <summary>行のクリックのハンドルです</summary>
		public delegate void ClickHandler(TDColumnControl Control, bool Down, MouseButtons Button, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem);

		// <summary>行のクリック</summary>
		public event ClickHandler SelectEvent;

		// <summary>選択を無くさないかです</summary>
		public bool UseNoUnselected;

		// <summary>記号の画像です</summary>
		public TDDrawImage ImageStrip;

		// <summary>記号の配置です</summary>
		public TDDrawMode ImageStripMode;

		// <summary>記号の範囲です</summary>
		public Rectangle ImageStripRect;

		// <summary>文字の余白です</summary>
		public Padding TextPadding { get; set; }

		// <summary>見出しの高さです</summary>
		public int ColumnHeight { get { throw new NotImplementedException(); } }

		// <summary>行の高さです</summary>
		public int RowHeight { get { throw new NotImplementedException(); } }

		// <summary>選択している行です</summary>
		public TDRowItem RowSelectItem { get { throw new NotImplementedException(); } }

		// <summary>列を追加します</summary>
		public void AddColumnItem(TDColumnItem Item) { throw new NotImplementedException(); }

		// <summary>列の幅を内容に合わせます</summary>
		public void ColumnAutoSize() { throw new NotImplementedException(); }

		// <summary>サイズを更新します</summary>
		public void UpdateAutoSize() { throw new NotImplementedException(); }

		// <summary>一覧を更新します</summary>
		public void UpdateList() { throw new NotImplementedException(); }

		// <summary>行を全て消します</summary>
		public void ClearRowList() { throw new NotImplementedException(); }

		// <summary>行を追加します</summary>
		public void AddRowItem(TDRowItem Item) { throw new NotImplementedException(); }

		// <summary>行を並べ替えます</summary>
		public void SortRowList(Comparison<TDRowItem> Comparison) { throw new NotImplementedException(); }

		// <summary>選択を無くします</summary>
		public void ClearSelectList() { throw new NotImplementedException(); }

		// <summary>行を選択します</summary>
		public void SelectRow(bool Select, int Index) { throw new NotImplementedException(); }

		// <summary>行を順に返します</summary>
		public IEnumerator<TDRowItem> GetEnumerator() { throw new NotImplementedException(); }

		// <summary>行を順に返します</summary>
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
