/*
 * Wraps a System.Drawing Font that is fixed when the object is built and read through properties.
 * InfoString joins name, style, size and unit into one key, and IsEqual compares two fonts by that
 * key rather than by reference.
 */
using System;
using System.Drawing;

namespace TDDraw
{
	// <summary>文字列表示に使うフォントです</summary>
	[Serializable]
	public class TDDrawFont
	{
		// <summary>描画に使うフォントです</summary>
		private Font MyFont;

		// <summary>メニューのフォントです</summary>
		public static TDDrawFont MenuFont
		{
			// Each get builds a new TDDrawFont with the menu font's name, size and unit but a
			// regular style.
			get { return new TDDrawFont(SystemFonts.MenuFont.Name, SystemFonts.MenuFont.Size, FontStyle.Regular, SystemFonts.MenuFont.Unit); }
		}

		// <summary>描画に使うフォントを取得します</summary>
		public Font Font
		{
			get { return MyFont; }
		}

		// <summary>フォント名を取得します、無いフォントは代わりのフォント名です</summary>
		public string Name
		{
			get { return MyFont.Name; }
		}

		// <summary>フォントファミリーを取得します</summary>
		public FontFamily Family
		{
			get { return MyFont.FontFamily; }
		}

		// <summary>フォントサイズを取得します</summary>
		public float Size
		{
			get { return MyFont.Size; }
		}

		// <summary>フォントスタイルを取得します</summary>
		public FontStyle Style
		{
			get { return MyFont.Style; }
		}

		// <summary>サイズの単位を取得します</summary>
		public GraphicsUnit Unit
		{
			get { return MyFont.Unit; }
		}

		// <summary>名前、スタイル、サイズと単位で同じフォントを表す文字列を取得します</summary>
		public string InfoString
		{
			// Size uses the round-trip format with the invariant culture, so the same size always
			// gives the same text in any locale. A 9 point regular font gives Name|0|9|3.
			get { return String.Concat(Name, "|", ((int)Style).ToString(), "|", Size.ToString("R", System.Globalization.CultureInfo.InvariantCulture), "|", ((int)Unit).ToString()); }
		}

		// <summary>フォント名からフォントを作成します</summary>
		public TDDrawFont(string Name, float Size, FontStyle Style, GraphicsUnit Unit)
		{
			MyFont = new Font(Name, Size, Style, Unit);
		}

		// <summary>フォントファミリーからフォントを作成します</summary>
		public TDDrawFont(FontFamily Family, float Size, FontStyle Style, GraphicsUnit Unit)
		{
			MyFont = new Font(Family, Size, Style, Unit);
		}

		// <summary>同じフォントかを返します</summary>
		public bool IsEqual(TDDrawFont Font)
		{
			// A null font is never equal. Two separate objects are equal when all four parts of
			// their keys match.
			return Font != null && Font.InfoString == InfoString;
		}
	}
}
