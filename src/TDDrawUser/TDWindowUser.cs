/*
 * A Form that fills itself with one TDDrawControl and passes window events to the drawing
 * controls. Activation and deactivation become SendFocus and SendLostFocus on the control that
 * holds keyboard input. If the main control is a TDMainFrameControl, showing the window posts its
 * SendOpen, and closing sends it a Close click. An optional timer polls the clipboard once a
 * second and tells every nested TDDrawControl when it changes. With KeepAlive, a user close of a
 * non-modal window hides it so the same instance can be shown again. Static helpers fit sizes and
 * positions to the primary screen's working area.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
	// <summary>ウィンドウの欄の種類です</summary>
	public enum TDWindowFieldType
	{
		// <summary>閉じる欄です</summary>
		Close = 13,
		// <summary>ヘルプの欄です</summary>
		Help = 17,
	}

	// <summary>メインコントロールを表示するウィンドウです</summary>
	public class TDWindowUser : Form
	{
		// <summary>メインコントロールです</summary>
		private TDDrawControl MyMainControl;

		// <summary>キーボードの入力を受けるコントロールです</summary>
		private TDDrawControl MyFocusControl;

		// <summary>クリップボードを調べるタイマーです</summary>
		private Timer MyClipboardTimer;

		// <summary>最後に調べたクリップボードの内容です</summary>
		private string MyClipboardText;

		// <summary>閉じたときに隠して、もう一度表示できるようにするかです</summary>
		public bool KeepAlive;

		// <summary>入力を止めているかです</summary>
		public bool UseModal;

		// <summary>ウィンドウの操作を取得します</summary>
		public TDWindowUser Device
		{
			get { return this; }
		}

		// <summary>クリップボードの変更をコントロールに伝えるかを取得、設定します</summary>
		public bool UseClipboardViewer
		{
			// The timer is created but never started in the constructor, so clipboard polling
			// stays off until this is set to true.
			get { return MyClipboardTimer.Enabled; }
			set { MyClipboardTimer.Enabled = value; }
		}

		// <summary>ウィンドウを満たすメインコントロールを取得、設定します</summary>
		public TDDrawControl MainControl
		{
			get { return MyMainControl; }
			set
			{
				// The old control is removed before the new one is added, so only one control
				// docks to fill the window.
				if (MyMainControl != null)
					Controls.Remove(MyMainControl);
				MyMainControl = value;
				MyMainControl.Dock = DockStyle.Fill;
				Controls.Add(MyMainControl);
			}
		}

		// <summary>キーボードの入力を受けるコントロールを取得、設定します</summary>
		public TDDrawControl FocusControl
		{
			get { return MyFocusControl; }
			set
			{
				// Setting the same control again only moves Windows focus back to it, with no
				// SendLostFocus or SendFocus pair.
				if (MyFocusControl == value)
				{
					if (value != null)
						value.Focus();
					return;
				}
				// The field is changed before the old control is told, so anything its lost-focus
				// handling reads from FocusControl already sees the new control.
				TDDrawControl LastControl = MyFocusControl;
				MyFocusControl = value;
				if (LastControl != null)
					LastControl.SendLostFocus(TDDrawMessageLostFocus.Change);
				if (value == null)
					return;
				value.Focus();
				value.SendFocus();
			}
		}

		// <summary>名前を指定してウィンドウを作成します</summary>
		public TDWindowUser(string Name)
		{
			this.Name = Name;
			Text = Name;
			KeyPreview = false;
			MyClipboardTimer = new Timer();
			// A Windows Forms timer ticks on the UI thread, so the tick handler can use the
			// clipboard and controls directly.
			MyClipboardTimer.Interval = 1000;
			MyClipboardTimer.Tick += new EventHandler(ClipboardTimer_Tick);
		}

		// <summary>画面の作業領域を返します</summary>
		private static Rectangle GetScreenArea()
		{
			return Screen.PrimaryScreen.WorkingArea;
		}

		// <summary>余白を足した最小サイズを画面に収めて返します</summary>
		public static Size GetReferenceWindowSize(Padding Padding, Size MinimumSize)
		{
			// The padded minimum is used as the wanted size with no screen margin: for a minimum
			// of 400×300 and padding of 10 on every side, it asks for 420×320 and shrinks that to
			// fit the screen.
			return GetReferenceWindowSize(new Size(MinimumSize.Width + Padding.Horizontal, MinimumSize.Height + Padding.Vertical), MinimumSize, 0);
		}

		// <summary>サイズを最小サイズと、画面から余白を引いたサイズの間に収めて返します</summary>
		public static Size GetReferenceWindowSize(Size Size, Size MinimumSize, int ScreenPadding)
		{
			Rectangle Area = GetScreenArea();
			// Applying the minimum last makes it win over the screen: a width of 2000 on a
			// 1920-wide area with ScreenPadding 20 gives Math.Min(2000, 1880) = 1880, and a
			// minimum of 2500 would give 2500.
			int Width = Math.Max(Math.Min(Size.Width, Area.Width - ScreenPadding * 2), MinimumSize.Width);
			int Height = Math.Max(Math.Min(Size.Height, Area.Height - ScreenPadding * 2), MinimumSize.Height);
			return new Size(Width, Height);
		}

		// <summary>ウィンドウを最初の位置とサイズに置きます、位置 0 は画面の中央です</summary>
		public void ResizeWindow(int X, int Y, int Width, int Height)
		{
			Rectangle Area = GetScreenArea();
			StartPosition = FormStartPosition.Manual;
			// An X or Y of 0 means centred: an 800-wide window on a working area starting at 0
			// with width 1920 gets X = (1920 - 800) / 2 = 560.
			Bounds = new Rectangle(X != 0 ? X : Area.X + (Area.Width - Width) / 2, Y != 0 ? Y : Area.Y + (Area.Height - Height) / 2, Width, Height);
		}

		// <summary>マウスの下のコントロールにマウスの位置を伝え直します</summary>
		public void UpdateMouseMove()
		{
			Control Child = GetChildAtPoint(PointToClient(MousePosition));
			// Goes down one level at a time until no deeper child is under the cursor, so the
			// innermost control receives the move.
			while (Child != null && Child.GetChildAtPoint(Child.PointToClient(MousePosition)) != null)
				Child = Child.GetChildAtPoint(Child.PointToClient(MousePosition));
			if (Child is TDDrawControl)
				((TDDrawControl)Child).SendMouseMove();
			else
				Cursor = Cursors.Default;
		}

		// <summary>ダイアログとして表示します、前の表示の結果は消します</summary>
		public new DialogResult ShowDialog()
		{
			// Form keeps DialogResult from an earlier showing, so it is reset here so that result
			// is not returned again.
			DialogResult = DialogResult.None;
			return base.ShowDialog();
		}

		// <summary>ウィンドウを閉じます</summary>
		public void CloseWindow()
		{
			Close();
		}

		// <summary>コントロールとその子の TDDrawControl にクリップボードの変更を伝えます</summary>
		private static void SendClipboardChanged(Control Parent)
		{
			foreach (Control Child in Parent.Controls)
			{
				if (Child is TDDrawControl)
					((TDDrawControl)Child).SendClipboardChanged();
				SendClipboardChanged(Child);
			}
		}

		// <summary>クリップボードが変わっていれば伝えます</summary>
		private void ClipboardTimer_Tick(object Sender, EventArgs Args)
		{
			string Text;
			try
			{
				IDataObject Data = Clipboard.GetDataObject();
				// The fingerprint joins the format names with '|' and adds the Unicode text, so a
				// change in either one counts as a change; no data gives "".
				Text = Data == null ? "" : String.Join("|", Data.GetFormats()) + (Data.GetDataPresent(DataFormats.UnicodeText) ? (string)Data.GetData(DataFormats.UnicodeText) : "");
			}
			catch (Exception)
			{
				// If the clipboard cannot be read, this tick is skipped and the last fingerprint
				// is kept, so the next tick tries again.
				return;
			}
			if (Text == MyClipboardText)
				return;
			MyClipboardText = Text;
			SendClipboardChanged(this);
		}

		// <summary>表示されるたびにフレームの開始を伝えます</summary>
		protected override void OnVisibleChanged(EventArgs Args)
		{
			base.OnVisibleChanged(Args);
			TDMainFrameControl Frame = MyMainControl as TDMainFrameControl;
			// BeginInvoke runs SendOpen after the current message is finished, and it runs again
			// on every showing, not only the first.
			if (Visible && Frame != null)
				BeginInvoke(new MethodInvoker(Frame.SendOpen));
		}

		// <summary>アクティブになるとキーボードの入力を戻します</summary>
		protected override void OnActivated(EventArgs Args)
		{
			base.OnActivated(Args);
			if (MyFocusControl != null)
				MyFocusControl.SendFocus();
		}

		// <summary>非アクティブになるとキーボードの入力が使えないことを伝えます</summary>
		protected override void OnDeactivate(EventArgs Args)
		{
			base.OnDeactivate(Args);
			if (MyFocusControl != null)
				MyFocusControl.SendLostFocus(TDDrawMessageLostFocus.Show);
		}

		// <summary>閉じる前に閉じる欄をフレームに伝えます、KeepAlive なら隠すだけです</summary>
		protected override void OnFormClosing(FormClosingEventArgs Args)
		{
			base.OnFormClosing(Args);
			TDMainFrameControl Frame = MyMainControl as TDMainFrameControl;
			if (Frame != null)
				Frame.SendClick(false, TDWindowFieldType.Close);
			// The field is cleared without SendLostFocus, and before the KeepAlive check, so a
			// window that is only hidden also comes back with no focus control.
			MyFocusControl = null;
			// Only a user close of a non-modal window is turned into Hide; a modal dialog, or a
			// close for another reason such as shutdown, closes normally.
			if (KeepAlive && Modal == false && Args.CloseReason == CloseReason.UserClosing)
			{
				Args.Cancel = true;
				Hide();
			}
		}
	}
}
