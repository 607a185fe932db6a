using System;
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
			throw new NotImplementedException();
		}
	}
}
