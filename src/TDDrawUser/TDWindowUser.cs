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
		// <summary>ウィンドウの名前です</summary>
		private string MyName;

		// <summary>閉じたときに隠して、もう一度表示できるようにするかです</summary>
		public bool KeepAlive;

		// <summary>クリップボードの変更を伝えるかです</summary>
		public bool UseClipboardViewer;

		// <summary>入力を止めているかです</summary>
		public bool UseModal;

		// <summary>ウィンドウの操作を取得します</summary>
		public TDWindowUser Device
		{
			get { return this; }
		}

		// <summary>ウィンドウを満たすメインコントロールを取得、設定します</summary>
		public TDDrawControl MainControl
		{
			get { throw new NotImplementedException(); }
			set { throw new NotImplementedException(); }
		}

		// <summary>キーボードの入力を受けるコントロールを取得、設定します</summary>
		public TDDrawControl FocusControl
		{
			get { throw new NotImplementedException(); }
			set { throw new NotImplementedException(); }
		}

		// <summary>名前を指定してウィンドウを作成します</summary>
		public TDWindowUser(string Name)
		{
			MyName = Name;
		}

		// <summary>余白を足した最小サイズを画面に収めて返します</summary>
		public static Size GetReferenceWindowSize(Padding Padding, Size MinimumSize)
		{
			throw new NotImplementedException();
		}

		// <summary>サイズを最小サイズと画面の間に収めて返します</summary>
		public static Size GetReferenceWindowSize(Size Size, Size MinimumSize, int ScreenPadding)
		{
			throw new NotImplementedException();
		}

		// <summary>ウィンドウを最初の位置とサイズに置きます</summary>
		public void ResizeWindow(int X, int Y, int Width, int Height)
		{
			throw new NotImplementedException();
		}

		// <summary>マウスの位置を伝え直します</summary>
		public void UpdateMouseMove()
		{
			throw new NotImplementedException();
		}

		// <summary>ウィンドウを閉じます</summary>
		public void CloseWindow()
		{
			throw new NotImplementedException();
		}
	}
}
