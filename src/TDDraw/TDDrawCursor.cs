/*
 * A 32-bit image with a hot spot that can become a Windows Forms Cursor. GetFormCursor writes a
 * cursor-file header, the pixels and an AND mask into a MemoryStream and hands that stream to
 * Cursor.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace TDDraw
{
	// <summary>画像から作るマウスカーソルです</summary>
	public class TDDrawCursor : TDDrawImage
	{
		// <summary>指す位置の X 座標です</summary>
		private int MyHotSpotX;

		// <summary>指す位置の Y 座標です</summary>
		private int MyHotSpotY;

		// <summary>サイズと指す位置を指定して作成します</summary>
		public TDDrawCursor(int Width, int Height, int HotSpotX, int HotSpotY, bool UseInvert, bool UseShadow) : base(Width, Height)
		{
			MyHotSpotX = HotSpotX;
			MyHotSpotY = HotSpotY;
		}

		// <summary>フォームで使うカーソルを返します</summary>
		public Cursor GetFormCursor()
		{
			//カーソルファイル (.cur) の形で 32 ビットの画像と AND マスクを書きます、幅は 8 の倍数にして右を透明にします
			int CursorWidth = (Width + 7) / 8 * 8;
			MemoryStream Stream = new MemoryStream();
			BinaryWriter Writer = new BinaryWriter(Stream);
			// Mask rows use 1 bit per pixel, padded to 4 bytes. A 20-pixel image becomes 24 wide,
			// and (24+31)/32*4 gives 4 bytes per mask row.
			int MaskStride = (CursorWidth + 31) / 32 * 4;
			int ImageSize = 40 + CursorWidth * Height * 4 + MaskStride * Height;
			Writer.Write((short)0);
			Writer.Write((short)2);
			Writer.Write((short)1);
			Writer.Write((byte)CursorWidth);
			Writer.Write((byte)Height);
			Writer.Write((short)0);
			Writer.Write((short)MyHotSpotX);
			Writer.Write((short)MyHotSpotY);
			Writer.Write(ImageSize);
			Writer.Write(22);
			Writer.Write(40);
			Writer.Write(CursorWidth);
			// The bitmap header height is doubled because it counts the colour rows and the mask
			// rows together.
			Writer.Write(Height * 2);
			Writer.Write((short)1);
			Writer.Write((short)32);
			Writer.Write(0);
			Writer.Write(ImageSize - 40);
			Writer.Write(0L);
			Writer.Write(0L);
			// Rows go from the bottom row up, as the bitmap format stores them, and padding
			// columns are written as zero.
			for (int Y = Height - 1; Y >= 0; Y--)
			{
				for (int X = 0; X < CursorWidth; X++)
					Writer.Write(X < Width ? Bitmap.GetPixel(X, Y).ToArgb() : 0);
			}
			for (int Y = Height - 1; Y >= 0; Y--)
			{
				byte[] MaskLine = new byte[MaskStride];
				for (int X = 0; X < CursorWidth; X++)
				{
					// A set mask bit marks a transparent pixel: a padding column or a pixel with
					// zero alpha.
					if (X >= Width || Bitmap.GetPixel(X, Y).A == 0)
						MaskLine[X / 8] |= (byte)(0x80 >> (X % 8));
				}
				Writer.Write(MaskLine);
			}
			// The stream is rewound so Cursor reads it from the start.
			Stream.Position = 0;
			return new Cursor(Stream);
		}
	}
}
