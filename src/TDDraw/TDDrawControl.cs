using System;
using System.Drawing;
using System.Windows.Forms;
using TDDrawUser;

namespace TDDraw
{
	// <summary>裏画面に描画して表示するコントロールです</summary>
	public class TDDrawControl : Control
	{
		// <summary>表示の範囲です</summary>
		protected Rectangle MyDisplayRect;

		// <summary>マウスの位置です</summary>
		protected Point MyMouseLocation;

		// <summary>横回転の量です</summary>
		protected int MyMouseWheelXDelta;

		// <summary>縦回転の量です</summary>
		protected int MyMouseWheelYDelta;

		// <summary>Ctrl キーが押されているかです</summary>
		protected bool MyKeyControlDown;

		// <summary>Alt キーが押されているかです</summary>
		protected bool MyKeyAltDown;

		// <summary>ダブルクリックを使うかです</summary>
		protected bool MyUseDoubleClick;

		// <summary>表示しているウィンドウです</summary>
		protected TDWindowUser MyDevice
		{
			get { return FindForm() as TDWindowUser; }
		}

		// <summary>幅と高さが変更されました</summary>
		protected virtual void OnResize() { }

		// <summary>描画が行われました</summary>
		protected virtual void OnPaint() { }

		// <summary>表面にマウスが移動しました</summary>
		protected virtual void OnMouseMove(bool Activated) { }

		// <summary>表面からマウスが離れました</summary>
		protected virtual void OnMouseLeave() { }

		// <summary>表面上で左ボタンを下ろしたままマウスが移動しました</summary>
		protected virtual void OnMouseMoveDown() { }

		// <summary>マウスのボタンを下ろしました</summary>
		protected virtual void OnMouseDown(MouseButtons Button) { }

		// <summary>マウスのボタンを上げました</summary>
		protected virtual void OnMouseUp(MouseButtons Button) { }

		// <summary>マウスのダブルクリックを下ろしました</summary>
		protected virtual void OnMouseDoubleClick() { }

		// <summary>マウスのホイールが横回転しました</summary>
		protected virtual void OnMouseWheelX() { }

		// <summary>マウスのホイールが縦回転しました</summary>
		protected virtual void OnMouseWheelY() { }

		// <summary>自動スクロールが行われました</summary>
		protected virtual void OnAutoScroll() { }

		// <summary>キーボードの入力が使えます</summary>
		protected virtual void OnFocus() { }

		// <summary>キーボードの入力が使えなくなりました</summary>
		protected virtual void OnLostFocus(TDDrawMessageLostFocus Type) { }

		// <summary>クリップボードが変更されました</summary>
		protected virtual void OnClipboardChanged() { }

		// <summary>背景を塗りつぶします</summary>
		protected void FillBackground(uint Color)
		{
			throw new NotImplementedException();
		}

		// <summary>左右上下の余白を残して枠線を描画します</summary>
		protected void DrawBorder(int Left, int Right, int Top, int Bottom, uint Color)
		{
			throw new NotImplementedException();
		}

		// <summary>画像を描画します</summary>
		protected void DrawImage(TDDrawImage Image, int X, int Y)
		{
			throw new NotImplementedException();
		}

		// <summary>画像の一部を透過で描画します</summary>
		protected void DrawImageAlpha(int X, int Y, int Width, int Height, TDDrawImage Image, int ImageX, int ImageY)
		{
			throw new NotImplementedException();
		}

		// <summary>文字列表示を描画します</summary>
		protected void DrawTextLetter(TDDrawTextLetter TextLetter, int X, int Y, int ClipX, int ClipY, int ClipWidth, int ClipHeight)
		{
			throw new NotImplementedException();
		}

		// <summary>すぐに描画します</summary>
		public void DrawControl()
		{
			throw new NotImplementedException();
		}

		// <summary>次の機会に描画します</summary>
		public void UpdatePaint(bool UseNow)
		{
			throw new NotImplementedException();
		}

		// <summary>表示している画像の写しを返します</summary>
		public TDDrawImage GetDisplayImage()
		{
			throw new NotImplementedException();
		}
	}
}
