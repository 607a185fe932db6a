/*
 * A Windows Forms control base that paints into an off-screen bitmap and copies it to the screen
 * in one step. Subclasses draw through GetGraphics and the Fill and Draw helpers inside their
 * OnPaint override. Windows Forms resize, paint, mouse and wheel events are turned into
 * parameterless virtual hooks, and the mouse position is stored in MyMouseLocation before the
 * matching hook runs. While the owning TDWindowUser reports UseModal, button and wheel hooks are
 * skipped, and the move hook gets false. The internal Send methods let other code in the assembly
 * raise the focus, scroll, clipboard and mouse-move hooks.
 */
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

		// <summary>ダブルクリックを使うかです</summary>
		protected bool MyUseDoubleClick;

		// <summary>裏画面です</summary>
		private Bitmap MyBuffer;

		// <summary>裏画面への描画です</summary>
		private Graphics MyGraphics;

		// <summary>Ctrl キーが押されているかを取得します</summary>
		protected bool MyKeyControlDown
		{
			get { return (ModifierKeys & Keys.Control) != 0; }
		}

		// <summary>Alt キーが押されているかを取得します</summary>
		protected bool MyKeyAltDown
		{
			get { return (ModifierKeys & Keys.Alt) != 0; }
		}

		// <summary>表示しているウィンドウを取得します</summary>
		protected TDWindowUser MyDevice
		{
			// This is null when the control is not on a form or the form is not a TDWindowUser.
			get { return FindForm() as TDWindowUser; }
		}

		// <summary>入力を受けるかを取得します</summary>
		private bool UseInput
		{
			// Input is allowed when there is no TDWindowUser form, and otherwise only while its
			// UseModal is false.
			get { return MyDevice == null || MyDevice.UseModal == false; }
		}

		// <summary>裏画面に描画するコントロールを作成します</summary>
		public TDDrawControl()
		{
			// UserPaint, AllPaintingInWmPaint and Opaque stop Windows Forms from erasing the
			// background, so the bitmap copy in OnPaint is the only drawing. Selectable lets the
			// control take keyboard focus.
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.Opaque | ControlStyles.Selectable, true);
		}

		// <summary>裏画面を用意して描画を返します</summary>
		protected Graphics GetGraphics()
		{
			// The buffer is rebuilt when it is missing or when the client size has changed, so
			// drawing always targets a bitmap of the current size. The old Graphics is disposed
			// first.
			if (MyBuffer == null || MyBuffer.Size != ClientSize)
			{
				if (MyGraphics != null)
					MyGraphics.Dispose();
				// Each side is kept at least 1 because a Bitmap cannot have a zero size. A control
				// with ClientSize 0x0 gets a 1x1 buffer.
				MyBuffer = new Bitmap(Math.Max(ClientSize.Width, 1), Math.Max(ClientSize.Height, 1));
				MyGraphics = Graphics.FromImage(MyBuffer);
			}
			return MyGraphics;
		}

		// <summary>メッセージを送ります、TDDrawUser が使います</summary>
		internal void SendAutoScroll() { OnAutoScroll(); }

		// <summary>メッセージを送ります、TDDrawUser が使います</summary>
		internal void SendFocus() { OnFocus(); }

		// <summary>メッセージを送ります、TDDrawUser が使います</summary>
		internal void SendLostFocus(TDDrawMessageLostFocus Type) { OnLostFocus(Type); }

		// <summary>メッセージを送ります、TDDrawUser が使います</summary>
		internal void SendClipboardChanged() { OnClipboardChanged(); }

		// <summary>マウスの位置を送り直します、TDDrawUser が使います</summary>
		internal void SendMouseMove()
		{
			// No mouse event supplied a location here, so it is read fresh from the screen cursor.
			MyMouseLocation = PointToClient(MousePosition);
			OnMouseMove(UseInput);
		}

		// <summary>Windows Forms のサイズ変更を伝えます</summary>
		protected override void OnResize(EventArgs Args)
		{
			base.OnResize(Args);
			// MyDisplayRect is updated before the OnResize hook so the hook sees the new size, and
			// Invalidate then repaints the whole control.
			MyDisplayRect = ClientRectangle;
			OnResize();
			Invalidate();
		}

		// <summary>Windows Forms の描画を裏画面から行います</summary>
		protected override void OnPaint(PaintEventArgs Args)
		{
			// The buffer is first ensured at the current size, then the subclass draws into it,
			// then the whole buffer is copied unscaled at 0,0.
			GetGraphics();
			OnPaint();
			Args.Graphics.DrawImageUnscaled(MyBuffer, 0, 0);
		}

		// <summary>Windows Forms のマウスの移動を伝えます</summary>
		protected override void OnMouseMove(MouseEventArgs Args)
		{
			base.OnMouseMove(Args);
			MyMouseLocation = Args.Location;
			// A left-button drag goes to OnMouseMoveDown only while input is allowed. Otherwise
			// the plain move hook runs with the input flag, so hover handling still runs while
			// modal.
			if (UseInput && Args.Button == MouseButtons.Left)
				OnMouseMoveDown();
			else
				OnMouseMove(UseInput);
		}

		// <summary>Windows Forms のマウスが離れたことを伝えます</summary>
		protected override void OnMouseLeave(EventArgs Args)
		{
			base.OnMouseLeave(Args);
			// Resetting the form's cursor undoes any cursor that was set while the mouse was over
			// this control.
			if (MyDevice != null)
				MyDevice.Cursor = Cursors.Default;
			OnMouseLeave();
		}

		// <summary>Windows Forms のボタンを下ろしたことを伝えます</summary>
		protected override void OnMouseDown(MouseEventArgs Args)
		{
			base.OnMouseDown(Args);
			if (UseInput == false)
				return;
			MyMouseLocation = Args.Location;
			// The second press of a double click goes to OnMouseDoubleClick only when
			// MyUseDoubleClick is set. Otherwise it is handled as an ordinary press.
			if (Args.Clicks == 2 && MyUseDoubleClick)
				OnMouseDoubleClick();
			else
				OnMouseDown(Args.Button);
		}

		// <summary>Windows Forms のボタンを上げたことを伝えます</summary>
		protected override void OnMouseUp(MouseEventArgs Args)
		{
			base.OnMouseUp(Args);
			if (UseInput == false)
				return;
			MyMouseLocation = Args.Location;
			OnMouseUp(Args.Button);
		}

		// <summary>Windows Forms のホイールを伝えます、Shift キーで横です</summary>
		protected override void OnMouseWheel(MouseEventArgs Args)
		{
			base.OnMouseWheel(Args);
			if (UseInput == false)
				return;
			// Both deltas are cleared, so whichever hook runs sees zero on the other axis.
			MyMouseWheelXDelta = 0;
			MyMouseWheelYDelta = 0;
			if ((ModifierKeys & Keys.Shift) != 0)
			{
				// Delta comes in 120-unit notches and its sign is flipped, so one notch forward
				// gives -1 and one back gives +1. Integer division makes a partial delta such as
				// 60 become 0.
				MyMouseWheelXDelta = -Args.Delta / 120;
				OnMouseWheelX();
			}
			else
			{
				MyMouseWheelYDelta = -Args.Delta / 120;
				OnMouseWheelY();
			}
		}

		// <summary>矢印、Home、End、Page と Enter のキーを受けます</summary>
		protected override bool IsInputKey(Keys KeyData)
		{
			// Claiming these keys as input keys stops Windows Forms from using them for focus
			// moves or default-button presses, so they reach the control's key events.
			switch (KeyData & Keys.KeyCode)
			{
				case Keys.Left: case Keys.Right: case Keys.Up: case Keys.Down:
				case Keys.Home: case Keys.End: case Keys.Prior: case Keys.Next: case Keys.Enter:
					return true;
			}
			return base.IsInputKey(KeyData);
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

		// <summary>色を返します</summary>
		protected static Color GetColor(uint Color)
		{
			// The uint holds 0xAARRGGBB bits, and the cast to int keeps them unchanged. For
			// example, 0xFFB0B0B0 becomes alpha 255 with red, green and blue 0xB0.
			return System.Drawing.Color.FromArgb((int)Color);
		}

		// <summary>背景を塗りつぶします</summary>
		protected void FillBackground(uint Color)
		{
			GetGraphics().Clear(GetColor(Color));
		}

		// <summary>左右上下の端からの距離で四角形の枠線を描画します</summary>
		protected void DrawBorder(int Left, int Right, int Top, int Bottom, uint Color)
		{
			// Right and Bottom are distances from the right and bottom edges, and the -1 keeps the
			// pen line inside. On a 100-wide display with Left 2 and Right 2, the frame runs from
			// x 2 to x 97.
			using (Pen Line = new Pen(GetColor(Color)))
				GetGraphics().DrawRectangle(Line, Left, Top, MyDisplayRect.Width - Right - Left - 1, MyDisplayRect.Height - Bottom - Top - 1);
		}

		// <summary>画像を描画します</summary>
		protected void DrawImage(TDDrawImage Image, int X, int Y)
		{
			GetGraphics().DrawImageUnscaled(Image.Bitmap, X, Y);
		}

		// <summary>画像の一部を透過で描画します</summary>
		protected void DrawImageAlpha(int X, int Y, int Width, int Height, TDDrawImage Image, int ImageX, int ImageY)
		{
			// Source and destination rectangles have the same size, so the part is copied unscaled
			// and blended by the image's alpha.
			GetGraphics().DrawImage(Image.Bitmap, new Rectangle(X, Y, Width, Height), new Rectangle(ImageX, ImageY, Width, Height), GraphicsUnit.Pixel);
		}

		// <summary>文字列表示を範囲の中に描画します</summary>
		protected void DrawTextLetter(TDDrawTextLetter TextLetter, int X, int Y, int ClipX, int ClipY, int ClipWidth, int ClipHeight)
		{
			Graphics Draw = GetGraphics();
			// The clip limits drawing to the given area. Draw gets the same area shifted into the
			// text's own coordinates: clip 10,10 with text at 4,6 becomes 6,4.
			Draw.SetClip(new Rectangle(ClipX, ClipY, ClipWidth, ClipHeight));
			TextLetter.Draw(Draw, X, Y, new Rectangle(ClipX - X, ClipY - Y, ClipWidth, ClipHeight));
			// The clip is reset because the buffer's Graphics is shared by all later drawing.
			Draw.ResetClip();
		}

		// <summary>すぐに描画します</summary>
		public void DrawControl()
		{
			// Refresh paints at once instead of waiting for the next paint message.
			Refresh();
		}

		// <summary>次の機会に描画します、UseChildren で子のコントロールもです</summary>
		public void UpdatePaint(bool UseChildren)
		{
			Invalidate(UseChildren);
		}

		// <summary>表示している画像の写しを返します</summary>
		public TDDrawImage GetDisplayImage()
		{
			// A zero-sized control returns null rather than a copy of the 1x1 placeholder buffer.
			if (ClientSize.Width == 0 || ClientSize.Height == 0)
				return null;
			GetGraphics();
			// The result is a new bitmap drawn from the buffer, so later painting does not change
			// it.
			return new TDDrawImage(MyBuffer, MyBuffer.Width, MyBuffer.Height);
		}
	}
}
