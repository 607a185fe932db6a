/*
 * Builds an application frame made of a tool strip at the top, a main panel holding the main draw
 * control and optional scroll bars, and an optional right-hand panel sized by a movable splitter.
 * Tool buttons are wrapped in TDMainToolItem. Each press reports through ToolClickEvent twice,
 * first on mouse down and then on click. Buttons that share a nonzero group act as a radio set.
 * TDMainScroll attaches itself to a frame, keeps scroll positions inside the content size, mirrors
 * them onto the frame's scroll bars and repaints the main control. It can also scroll on a timer
 * while the mouse is outside a given area. ToolImage and ToolImageSize must be set before any tool
 * button is added.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
	// <summary>ツールバーの項目です</summary>
	public class TDMainToolItem
	{
		// <summary>ツールバーのボタンです</summary>
		internal ToolStripButton Button;

		// <summary>グループの番号です、0 はグループ無しです</summary>
		internal int GroupID;

		// <summary>ID です</summary>
		internal int ID;

		// <summary>押されている状態を取得、設定します</summary>
		public bool Select
		{
			get { return Button.Checked; }
			set { Button.Checked = value; }
		}

		// <summary>使えるかを取得、設定します、使えないボタンは灰色です</summary>
		public bool Enabled
		{
			get { return Button.Enabled; }
			set { Button.Enabled = value; }
		}
	}

	// <summary>プログラムの情報です</summary>
	public class TDMainInfoArgs
	{
		// <summary>プログラムの名前です</summary>
		public string ProgramName;

		// <summary>プログラムの ID です</summary>
		public string ProgramID;

		// <summary>ファイルの形式の名前、拡張子と説明です</summary>
		public List<string[]> FileExtensionList = new List<string[]>();

		// <summary>プログラムの名前と ID を設定します</summary>
		public void AddProgramInfo(string Name, string ID)
		{
			ProgramName = Name;
			ProgramID = ID;
		}

		// <summary>ファイルの形式を追加します</summary>
		public void AddFileExtension(string Name, string Extension, string Text)
		{
			FileExtensionList.Add(new string[] { Name, Extension, Text });
		}
	}

	// <summary>ツールバー、メインコントロールと分割のコントロールを持つフレームです</summary>
	public class TDMainFrameControl : TDDrawControl
	{
		// <summary>欄のクリックのハンドルです</summary>
		public delegate void ClickHandle(bool Down, TDWindowFieldType FieldType);

		// <summary>ツールのクリックのハンドルです</summary>
		public delegate void ToolClickHandle(bool Down, TDMainToolItem Item, int ID);

		// <summary>最初の表示のハンドルです</summary>
		public delegate void OpenHandle();

		// <summary>欄のクリック</summary>
		public event ClickHandle ClickEvent;

		// <summary>ツールのクリック</summary>
		public event ToolClickHandle ToolClickEvent;

		// <summary>最初の表示</summary>
		public event OpenHandle OpenEvent;

		// <summary>プログラムの情報です</summary>
		public TDMainInfoArgs InfoArgs = new TDMainInfoArgs();

		// <summary>適用のボタンを使うかです</summary>
		public bool UseButtonApply;

		// <summary>ツールの記号の画像です</summary>
		public TDDrawImage ToolImage;

		// <summary>ツールの記号のサイズです</summary>
		public Size ToolImageSize;

		// <summary>プログラムの画像の配置です</summary>
		public TDDrawMode MainImageMode;

		// <summary>分割のコントロールの最小サイズです</summary>
		public Size SpliterMinimumSize;

		// <summary>最後に動かす前の分割の割合です</summary>
		public double SpliterFactorLast;

		// <summary>メインコントロールの最小の高さです</summary>
		private int MyMainMinimumHeight;

		// <summary>分割の割合です</summary>
		private double MySpliterFactor;

		// <summary>ツールバーです</summary>
		private ToolStrip MyToolBar;

		// <summary>プログラムの画像の表示です</summary>
		private ToolStripLabel MyMainImageLabel;

		// <summary>プログラムの画像です</summary>
		private TDDrawImage MyMainImage;

		// <summary>最小化のボタンです</summary>
		private ToolStripButton MyMinimumButton;

		// <summary>ツールの項目です</summary>
		private List<TDMainToolItem> MyToolList = new List<TDMainToolItem>();

		// <summary>メインコントロールとスクロールバーの領域です</summary>
		private Panel MyMainPanel;

		// <summary>分割のコントロールの領域です</summary>
		private Panel MySpliterPanel;

		// <summary>分割線です</summary>
		private Splitter MySplitter;

		// <summary>メインコントロールです</summary>
		private TDDrawControl MyMainControl;

		// <summary>分割のコントロールです</summary>
		private Control MySpliterControl;

		// <summary>メインコントロールのスクロールです</summary>
		internal TDMainScroll MyScroll;

		// <summary>横のスクロールバーです</summary>
		internal HScrollBar MyScrollBarX;

		// <summary>縦のスクロールバーです</summary>
		internal VScrollBar MyScrollBarY;

		// <summary>プログラムの画像を取得、設定します</summary>
		public TDDrawImage MainImage
		{
			get { return MyMainImage; }
			set
			{
				MyMainImage = value;
				// The label shows the bitmap at its own size, because the constructor sets its
				// ImageScaling to None.
				MyMainImageLabel.Image = value.Bitmap;
			}
		}

		// <summary>最小化のボタンを使うかを取得、設定します</summary>
		public bool UseButtonMinimum
		{
			// Available is used instead of Visible, so the button is left out of the strip layout
			// whether or not the strip is shown.
			get { return MyMinimumButton.Available; }
			set { MyMinimumButton.Available = value; }
		}

		// <summary>分割のコントロールの幅の割合を取得、設定します</summary>
		public double SpliterFactor
		{
			get { return MySpliterFactor; }
			set
			{
				MySpliterFactor = value;
				// Setting the factor resizes the right-hand panel at once, using the current
				// width.
				UpdateSpliter();
			}
		}

		// <summary>分割のコントロールのスクロールの最大の幅です</summary>
		public int ScrollSpliterMaxX
		{
			get { return MySpliterPanel.AutoScrollMinSize.Width; }
			set { MySpliterPanel.AutoScrollMinSize = new Size(value, MySpliterPanel.AutoScrollMinSize.Height); }
		}

		// <summary>分割のコントロールのスクロールの最大の高さです</summary>
		public int ScrollSpliterMaxY
		{
			get { return MySpliterPanel.AutoScrollMinSize.Height; }
			set { MySpliterPanel.AutoScrollMinSize = new Size(MySpliterPanel.AutoScrollMinSize.Width, value); }
		}

		// <summary>メインコントロールを取得、設定します</summary>
		public TDDrawControl MainControl
		{
			get { return MyMainControl; }
			set
			{
				MyMainControl = value;
				// Docked to fill the main panel. Bringing it to the front puts it first in
				// z-order, so it is laid out last and fills the space the scroll bars leave.
				value.Dock = DockStyle.Fill;
				MyMainPanel.Controls.Add(value);
				value.BringToFront();
				// When the view size changes, the attached TDMainScroll recomputes its scroll bar
				// ranges.
				value.Resize += new EventHandler(MainControl_Resize);
			}
		}

		// <summary>分割のコントロールを取得、設定します</summary>
		public Control SpliterControl
		{
			get { return MySpliterControl; }
			set
			{
				MySpliterControl = value;
				value.Dock = DockStyle.Fill;
				MySpliterPanel.Controls.Add(value);
				UpdateSpliter();
			}
		}

		// <summary>ツールバーとメインコントロールの最小サイズを取得します</summary>
		public override Size MinimumSize
		{
			// The setter ignores values. The minimum is the tool strip's preferred width, and its
			// preferred height plus the zoomed main height. For example, a 300×25 strip with
			// MainMinimumHeight 100 at factor 1.5 gives 300×175.
			get { return new Size(MyToolBar.PreferredSize.Width, MyToolBar.PreferredSize.Height + MyMainMinimumHeight); }
			set { }
		}

		// <summary>使う欄とメインコントロールの最小の高さを指定して作成します</summary>
		public TDMainFrameControl(bool UseTool, bool UseSpliter, bool UseScrollX, bool UseScrollY, int MainMinimumHeight)
		{
			// Zoomed once here, so callers pass unscaled pixels.
			MyMainMinimumHeight = TDGlobalSetting.ZoomInt32(MainMinimumHeight);

			MyMainPanel = new Panel();
			MyMainPanel.Dock = DockStyle.Fill;
			MyScrollBarX = new HScrollBar();
			MyScrollBarX.Dock = DockStyle.Bottom;
			MyScrollBarX.Visible = UseScrollX;
			MyScrollBarY = new VScrollBar();
			MyScrollBarY.Dock = DockStyle.Right;
			MyScrollBarY.Visible = UseScrollY;
			// Y is added before X. Docked controls added later are laid out first, so the
			// horizontal bar spans the full bottom and the vertical bar sits above it on the
			// right.
			MyMainPanel.Controls.Add(MyScrollBarY);
			MyMainPanel.Controls.Add(MyScrollBarX);

			MySpliterPanel = new Panel();
			MySpliterPanel.Dock = DockStyle.Right;
			MySpliterPanel.AutoScroll = true;
			MySpliterPanel.Visible = UseSpliter;
			MySplitter = new Splitter();
			MySplitter.Dock = DockStyle.Right;
			MySplitter.Visible = UseSpliter;
			MySplitter.SplitterMoved += new SplitterEventHandler(Splitter_SplitterMoved);

			MyToolBar = new ToolStrip();
			MyToolBar.GripStyle = ToolStripGripStyle.Hidden;
			MyToolBar.Visible = UseTool;
			MyToolBar.ShowItemToolTips = true;
			MyMainImageLabel = new ToolStripLabel();
			MyMainImageLabel.Alignment = ToolStripItemAlignment.Right;
			MyMainImageLabel.ImageScaling = ToolStripItemImageScaling.None;
			MyToolBar.Items.Add(MyMainImageLabel);
			ToolStripButton HelpButton = new ToolStripButton("?");
			HelpButton.Alignment = ToolStripItemAlignment.Right;
			HelpButton.ToolTipText = TDDrawControlLanguage.DrawControlText[TDDrawControlLanguage.WindowHelp];
			// Each press gives two ClickEvent calls, first with Down true on mouse down, then with
			// Down false on click.
			HelpButton.MouseDown += delegate { SendClick(true, TDWindowFieldType.Help); };
			HelpButton.Click += delegate { SendClick(false, TDWindowFieldType.Help); };
			MyToolBar.Items.Add(HelpButton);
			MyMinimumButton = new ToolStripButton("\u2212");
			MyMinimumButton.Alignment = ToolStripItemAlignment.Right;
			MyMinimumButton.ToolTipText = TDDrawControlLanguage.DrawControlText[TDDrawControlLanguage.WindowMinimize];
			MyMinimumButton.Click += delegate { FindForm().WindowState = FormWindowState.Minimized; };
			MyToolBar.Items.Add(MyMinimumButton);

			// Added in reverse of the docking order, because WinForms docks the last-added control
			// first. The tool strip takes the top, then the splitter panel and the splitter take
			// the right, and the main panel fills what is left.
			Controls.Add(MyMainPanel);
			Controls.Add(MySplitter);
			Controls.Add(MySpliterPanel);
			Controls.Add(MyToolBar);
		}

		// <summary>欄のクリックを伝えます</summary>
		internal void SendClick(bool Down, TDWindowFieldType FieldType)
		{
			if (ClickEvent != null)
				ClickEvent(Down, FieldType);
		}

		// <summary>表示されたことを伝えます</summary>
		internal void SendOpen()
		{
			if (OpenEvent != null)
				OpenEvent();
		}

		// <summary>分割の割合から分割のコントロールの幅を決めます</summary>
		private void UpdateSpliter()
		{
			// Waits until the control has a width. At width 800, factor 0.25 gives 200, while
			// factor 0.01 gives 8, which is raised to the splitter's MinSize (25 by default).
			if (Width > 0)
				MySpliterPanel.Width = Math.Max((int)(Width * MySpliterFactor), MySplitter.MinSize);
		}

		// <summary>分割線が動きました</summary>
		private void Splitter_SplitterMoved(object Sender, SplitterEventArgs Args)
		{
			// The factor from before the drag is kept, so a caller can restore the earlier split.
			SpliterFactorLast = MySpliterFactor;
			if (Width > 0)
				MySpliterFactor = (double)MySpliterPanel.Width / Width;
		}

		// <summary>メインコントロールのサイズが変わりました</summary>
		private void MainControl_Resize(object Sender, EventArgs Args)
		{
			// MyScroll stays null until a TDMainScroll is built for this frame.
			if (MyScroll != null)
				MyScroll.UpdateBar();
		}

		// <summary>サイズが変わると分割の割合を保ちます</summary>
		protected override void OnResize()
		{
			UpdateSpliter();
		}

		// <summary>背景を描画します</summary>
		protected override void OnPaint()
		{
			FillBackground((uint)SystemColors.Control.ToArgb());
		}

		// <summary>ツールを追加します</summary>
		private TDMainToolItem AddTool(bool Enabled, bool UseSelect, int ImageIndex, int ID, int GroupID, string Text, string TipText)
		{
			TDMainToolItem Item = new TDMainToolItem();
			// The strip's scaling size follows ToolImageSize on every add, so changing that field
			// affects buttons added later.
			MyToolBar.ImageScalingSize = ToolImageSize;
			Item.Button = new ToolStripButton(Text, ToolImage.GetStripImage(ImageIndex, ToolImageSize));
			// A null Text gives an image-only button.
			Item.Button.DisplayStyle = Text == null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.ImageAndText;
			Item.Button.ToolTipText = TipText;
			Item.Button.Enabled = Enabled;
			// Group buttons pass false here. Their checked state is set only by SelectGroupButton,
			// so clicking a pressed group button does not release it.
			Item.Button.CheckOnClick = UseSelect;
			Item.ID = ID;
			Item.GroupID = GroupID;
			Item.Button.MouseDown += delegate { SendToolClick(true, Item); };
			Item.Button.Click += delegate
			{
				// The group is updated before the event, so handlers already see the new Select
				// states.
				if (Item.GroupID != 0)
					SelectGroupButton(Item.ID, Item.GroupID);
				SendToolClick(false, Item);
			};
			MyToolList.Add(Item);
			MyToolBar.Items.Add(Item.Button);
			return Item;
		}

		// <summary>ツールのクリックを伝えます</summary>
		private void SendToolClick(bool Down, TDMainToolItem Item)
		{
			if (ToolClickEvent != null)
				ToolClickEvent(Down, Item, Item.ID);
		}

		// <summary>記号のボタンを追加します、UseSelect のボタンはクリックで押された状態が変わります</summary>
		public TDMainToolItem AddToolImageButton(bool Enabled, bool UseSelect, int ImageIndex, int ID, string TipText)
		{
			return AddTool(Enabled, UseSelect, ImageIndex, ID, 0, null, TipText);
		}

		// <summary>グループの中で 1 つだけ押されるボタンを追加します</summary>
		public TDMainToolItem AddToolImageGroupButton(int ImageIndex, int ID, int GroupID, string TipText)
		{
			return AddTool(true, false, ImageIndex, ID, GroupID, null, TipText);
		}

		// <summary>記号と文字のボタンを追加します</summary>
		public TDMainToolItem AddToolImageTextButton(bool Enabled, bool UseSelect, int ImageIndex, int ID, string Text, uint TextColor, string TipText)
		{
			TDMainToolItem Item = AddTool(Enabled, UseSelect, ImageIndex, ID, 0, Text, TipText);
			// The ARGB uint is reinterpreted as int. For example, 0xFFFF0000 becomes opaque red.
			Item.Button.ForeColor = Color.FromArgb((int)TextColor);
			return Item;
		}

		// <summary>隙間を追加します</summary>
		public void AddToolEmpty()
		{
			MyToolBar.Items.Add(new ToolStripSeparator());
		}

		// <summary>グループの中の ID のボタンだけを押された状態にします</summary>
		public void SelectGroupButton(int ID, int GroupID)
		{
			// Every item in the group is set, pressed only where the ID matches. An ID that is in
			// no item of the group leaves all of them released. GroupID 0 acts on the ungrouped
			// buttons.
			foreach (TDMainToolItem Item in MyToolList)
			{
				if (Item.GroupID == GroupID)
					Item.Select = Item.ID == ID;
			}
		}

		// <summary>ツールバーを描画し直します</summary>
		public void UpdateToolClip()
		{
			MyToolBar.Invalidate();
		}
	}

	// <summary>フレームのメインコントロールのスクロールです</summary>
	public class TDMainScroll
	{
		// <summary>フレームです</summary>
		private TDMainFrameControl MyFrame;

		// <summary>横の位置です</summary>
		private int MyPosX;

		// <summary>縦の位置です</summary>
		private int MyPosY;

		// <summary>内容の幅です</summary>
		private int MyMaxX;

		// <summary>内容の高さです</summary>
		private int MyMaxY;

		// <summary>自動スクロールのタイマーです</summary>
		private Timer MyAutoTimer;

		// <summary>自動スクロールの範囲です</summary>
		private Rectangle MyAutoRect;

		// <summary>自動スクロールのマウスの位置です</summary>
		private Point MyAutoLocation;

		// <summary>自動スクロールの量です</summary>
		private int MyAutoStep;

		// <summary>フレームのスクロールバーを使って作成します</summary>
		public TDMainScroll(TDMainFrameControl Frame)
		{
			// Registering on the frame lets the main control's Resize handler reach UpdateBar.
			MyFrame = Frame;
			Frame.MyScroll = this;
			// User scrolling goes through the clamping setters, which set the bars again and
			// repaint.
			Frame.MyScrollBarX.Scroll += delegate { PosX = Frame.MyScrollBarX.Value; };
			Frame.MyScrollBarY.Scroll += delegate { PosY = Frame.MyScrollBarY.Value; };
			MyAutoTimer = new Timer();
			MyAutoTimer.Tick += new EventHandler(AutoTimer_Tick);
		}

		// <summary>表示のサイズを取得します</summary>
		private Size ViewSize
		{
			get { return MyFrame.MainControl == null ? Size.Empty : MyFrame.MainControl.ClientSize; }
		}

		// <summary>位置を 0 と表示の外の長さの間にします</summary>
		private static int Clamp(int Value, int Max, int View)
		{
			// Max 1000, View 300 and value 900 give min(900, 700) = 700. When content is smaller
			// than the view, for example Max 200 and View 300, the result is 0.
			return Math.Max(0, Math.Min(Value, Max - View));
		}

		// <summary>横の位置を取得、設定します</summary>
		public int PosX
		{
			get { return MyPosX; }
			set
			{
				MyPosX = Clamp(value, MyMaxX, ViewSize.Width);
				UpdateBar();
			}
		}

		// <summary>縦の位置を取得、設定します</summary>
		public int PosY
		{
			get { return MyPosY; }
			set
			{
				MyPosY = Clamp(value, MyMaxY, ViewSize.Height);
				UpdateBar();
			}
		}

		// <summary>内容の幅を取得、設定します</summary>
		public int MaxX
		{
			get { return MyMaxX; }
			set
			{
				MyMaxX = value;
				// Assigning the position again re-clamps it for the new content size. For example,
				// shrinking content pulls a position that is now too far back into range.
				PosX = MyPosX;
			}
		}

		// <summary>内容の高さを取得、設定します</summary>
		public int MaxY
		{
			get { return MyMaxY; }
			set
			{
				MyMaxY = value;
				PosY = MyPosY;
			}
		}

		// <summary>スクロールバーを位置に合わせ、メインコントロールを描画し直します</summary>
		internal void UpdateBar()
		{
			SetBar(MyFrame.MyScrollBarX, MyPosX, MyMaxX, ViewSize.Width);
			SetBar(MyFrame.MyScrollBarY, MyPosY, MyMaxY, ViewSize.Height);
			if (MyFrame.MainControl != null)
				MyFrame.MainControl.UpdatePaint(false);
		}

		// <summary>スクロールバーを設定します</summary>
		private static void SetBar(ScrollBar Bar, int Pos, int Max, int View)
		{
			// The bar is usable only when content exceeds a nonzero view.
			Bar.Enabled = Max > View && View > 0;
			Bar.Minimum = 0;
			// A scroll bar's Value tops out at Maximum − LargeChange + 1, which here is Max −
			// View, the same limit Clamp uses. For example, with Max 1000 and View 300, Maximum is
			// 999 and the highest value is 700.
			Bar.Maximum = Math.Max(Max - 1, 0);
			Bar.LargeChange = Math.Max(View, 1);
			Bar.SmallChange = Math.Max(View / 10, 1);
			// Capping at Maximum keeps Value in range, because ScrollBar throws
			// ArgumentOutOfRangeException outside Minimum to Maximum. Pos is already at least 0
			// from Clamp.
			Bar.Value = Math.Min(Pos, Bar.Maximum);
		}

		// <summary>範囲の外にマウスがある間、外の長さに合わせて自動スクロールします</summary>
		public void AutoRun(int X, int Y, int Width, int Height, Point Location, int Step, int Interval)
		{
			MyAutoRect = new Rectangle(X, Y, Width, Height);
			MyAutoLocation = Location;
			MyAutoStep = Step;
			MyAutoTimer.Interval = Interval;
			// Each call replaces the area, mouse position, step and interval. The timer runs only
			// while the mouse is outside the area, so a call with an inside position stops it.
			MyAutoTimer.Enabled = MyAutoRect.Contains(Location) == false;
		}

		// <summary>自動スクロールを止めます</summary>
		public void AutoStop()
		{
			MyAutoTimer.Enabled = false;
		}

		// <summary>外の長さだけスクロールしてメインコントロールに伝えます</summary>
		private void AutoTimer_Tick(object Sender, EventArgs Args)
		{
			// Negative left of the area, positive right of it, and 0 inside. With Left 0 and Right
			// 400, X −30 gives −30 and X 450 gives 50. Times a Step of 2, that scrolls by −60 or
			// 100 per tick.
			int OutX = Math.Min(MyAutoLocation.X - MyAutoRect.Left, 0) + Math.Max(MyAutoLocation.X - MyAutoRect.Right, 0);
			int OutY = Math.Min(MyAutoLocation.Y - MyAutoRect.Top, 0) + Math.Max(MyAutoLocation.Y - MyAutoRect.Bottom, 0);
			PosX += OutX * MyAutoStep;
			PosY += OutY * MyAutoStep;
			// Sent on every tick after the positions change, even when clamping left them where
			// they were.
			MyFrame.MainControl.SendAutoScroll();
		}
	}
}
