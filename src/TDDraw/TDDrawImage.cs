/*
 * Holds a 32-bit ARGB bitmap that starts transparent or as a scaled copy of another image. It can
 * cut one frame out of a horizontal strip and encode itself to bytes in a chosen format.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace TDDraw
{
	// <summary>32 ビットの画像です</summary>
	public class TDDrawImage
	{
		// <summary>画像の内容です</summary>
		private Bitmap MyBitmap;

		// <summary>画像の内容を取得します</summary>
		public Bitmap Bitmap
		{
			get { return MyBitmap; }
		}

		// <summary>幅を取得します</summary>
		public int Width
		{
			get { return MyBitmap.Width; }
		}

		// <summary>高さを取得します</summary>
		public int Height
		{
			get { return MyBitmap.Height; }
		}

		// <summary>透明な画像を作成します</summary>
		public TDDrawImage(int Width, int Height)
		{
			// Sizes below 1 are raised to 1 because a Bitmap cannot have zero width or height.
			MyBitmap = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1), PixelFormat.Format32bppArgb);
		}

		// <summary>画像の写しから作成します</summary>
		public TDDrawImage(Image Source, int Width, int Height) : this(Width, Height)
		{
			using (Graphics Draw = Graphics.FromImage(MyBitmap))
			{
				// Bicubic interpolation matters here because the source is drawn stretched to
				// Width by Height.
				Draw.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
				Draw.DrawImage(Source, 0, 0, Width, Height);
			}
		}

		// <summary>横に並んだ同じサイズの画像の Index 番目を切り出して返します</summary>
		public Bitmap GetStripImage(int Index, Size Size)
		{
			// Frame Index starts at Index * Size.Width, so frame 2 of 16-pixel frames is read from
			// x 32 to 47.
			Bitmap Image = new Bitmap(Size.Width, Size.Height);
			using (Graphics Draw = Graphics.FromImage(Image))
				Draw.DrawImage(MyBitmap, new Rectangle(Point.Empty, Size), new Rectangle(Index * Size.Width, 0, Size.Width, Size.Height), GraphicsUnit.Pixel);
			return Image;
		}

		// <summary>指定の形式でエンコードした画像を返します</summary>
		public byte[] ToArrayImage(ImageFormat Format)
		{
			using (MemoryStream Stream = new MemoryStream())
			{
				MyBitmap.Save(Stream, Format);
				// ToArray copies the bytes out before the stream is disposed.
				return Stream.ToArray();
			}
		}
	}
}
