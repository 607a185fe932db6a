/*
 * Draws onto a TDDrawImage's bitmap. GetColorU packs red, green and blue into an opaque ARGB
 * value, so 255, 128, 0 becomes 0xFF000000 | 0xFF0000 | 0x8000 | 0 = 0xFFFF8000.
 */
using System;
using System.Drawing;

namespace TDDraw
{
	// <summary>画像に描画します</summary>
	public class TDDrawSurface
	{
		// <summary>描画先の画像です</summary>
		private TDDrawImage MyImage;

		// <summary>描画先の画像を指定して作成します</summary>
		public TDDrawSurface(TDDrawImage Image)
		{
			MyImage = Image;
		}

		// <summary>赤、緑、青から不透明な色を返します</summary>
		public static uint GetColorU(int Red, int Green, int Blue)
		{
			// Each part must be 0 to 255, because the values are shifted without masking.
			return 0xFF000000 | ((uint)Red << 16) | ((uint)Green << 8) | (uint)Blue;
		}

		// <summary>画像の全体を塗りつぶします</summary>
		public void FillBackground(uint Color)
		{
			using (Graphics Draw = Graphics.FromImage(MyImage.Bitmap))
				Draw.Clear(System.Drawing.Color.FromArgb((int)Color));
		}
	}
}
