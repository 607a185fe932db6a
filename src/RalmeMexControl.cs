/*
 * Provides a scrollable rich-text editing surface on a TDDrawControl. It owns one TDDrawTextLetter
 * that holds the text, caret, selection, fonts and colors, and it turns mouse, keyboard, clipboard
 * and host calls into operations on that object. Most operations follow one sequence: stop the
 * caret blink timer, change the text, show the caret, recompute scroll extents with UpdateSize
 * when the layout changed, keep the caret in view with UpdateScroll, raise UpdateEvent when the
 * text reports flags, repaint, and restart the timer. Mouse positions become text coordinates by
 * adding the scroll position and subtracting MyTextLocation, which UpdateSize keeps current. Long
 * loads are bracketed by UpdateLetter calls, which switch painting to a frozen snapshot with an
 * animated wait strip.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

using TDDraw;
using TDDrawUser;

namespace RalmeMex
{
	// <summary>編集表示を提供するコントロールです</summary>
	public class RalmeMexControl : TDDrawControl, ITDDrawTextLetterMessage
	{
		// <summary>表示が更新されたときに発生するイベントのハンドルです</summary>
		// <param name="UsePaint">描画が更新されたか</param>
		// <remarks>操作が行われて表示が更新されたときに発生します</remarks>
		public delegate void UpdateHandle(bool UsePaint);

		// <summary>クリップボードが変更されたときに発生するイベントのハンドルです</summary>
		// <param name="Select">選択があるか</param>
		public delegate void ClipboardHandle(bool Select);

		// <summary>後退キーの文字です</summary>
		private const char KeyBack = (char)8;
		// <summary>改行キーの文字です</summary>
		private const char KeyEnter = (char)13;

		// <summary>背景色です</summary>
		private uint MyBackColor;

		// <summary>枠線色です</summary>
		private uint MyBorderColor;

		// <summary>フォントと色が無い場合の色です</summary>
		private uint MyDefaultColor;

		// <summary>幅指定を使うかです</summary>
		private bool MyUseTextWidth;

		// <summary>区切りを使うかです</summary>
		private bool MyUseSeparator;

		// <summary>プレビューを使うかです</summary>
		private bool MyUsePreview;

		// <summary>文字列の余白です</summary>
		private Padding MyTextPadding;

		// <summary>文字列の位置です</summary>
		private Point MyTextLocation;

		// <summary>文字列表示です</summary>
		private TDDrawTextLetter MyTextLetter;

		// <summary>折り返し幅です</summary>
		private int MyTextWidth;

		// <summary>表示上の折り返し幅です</summary>
		private int MyDisplayWidth;

		// <summary>区切り文字です</summary>
		private char MySeparator;

		// <summary>表示上の倍率です</summary>
		private double MyDisplayFactor;

		// <summary>文書上の倍率です</summary>
		private double MyDocumentFactor;

		// <summary>フォントの最大数です</summary>
		private int MyFontCountMax;

		// <summary>色の最大数です</summary>
		private int MyColorCountMax;

		// <summary>文字列の最大の長さです</summary>
		private int MyLetterCountMax;

		// <summary>選択の開始位置です</summary>
		private int MySelectIndex;

		// <summary>選択の長さです</summary>
		private int MySelectCount;

		// <summary>文字の配置です</summary>
		private TDDrawTextAlignment MyAlignment;

		// <summary>初期フォントです</summary>
		private TDDrawFont MyDefaultFont;

		// <summary>設定変更の引数です</summary>
		private TDFontTextLetterArgs MyArgs;

		// <summary>待機状態を表示するかです</summary>
		private bool MyWaitShow;

		// <summary>待機画像の番号です</summary>
		private int MyWaitIndex;

		// <summary>待機画像の背景です</summary>
		private TDDrawImage MyWaitImage;

		// <summary>待機ストリップ画像です</summary>
		private TDDrawImage MyWaitImageStrip;

		// <summary>待機画像の表示位置です</summary>
		private Point MyWaitImageLocation;

		// <summary>待機ストリップ画像の画像サイズです</summary>
		private Size MyWaitImageStripSize;

		// <summary>枠線指定です</summary>
		private Padding MyBorderPadding;

		// <summary>点滅カーソルの速度制御です</summary>
		private Timer MyTimer;

		// <summary>回転スクロール用です</summary>
		private TDDrawUser.TDMainScroll MyScroll;

		// <summary>回転スクロール1クリック分です</summary>
		private int MyScrollSize;

		// <summary>文字表示の幅です</summary>
		private int MyWidth;

		// <summary>文字表示の高さです</summary>
		private int MyHeight;

		// <summary>前回のキーです</summary>
		private Keys MyKeyLast;

		// <summary>I ビームカーソルです</summary>
		private Cursor MyBeamCursor;

		// <summary>内容の更新　ハンドルを追加、削除できます</summary>
		public event UpdateHandle UpdateEvent;

		// <summary>クリップボード　ハンドルを追加、削除できます</summary>
		public event ClipboardHandle ClipboardEvent;

		// <summary>記号の表示を使うかを取得、設定します</summary>
		public bool UseMarkup
		{
			// The getter reports only ShowNewLine, while the setter writes four flags together, so
			// the value read back matches all four only when they are set through this property or
			// ShowMarkup.
			get { return MyTextLetter.ShowNewLine; }
			set
			{
				MyTextLetter.ShowNewLine = value;
				MyTextLetter.ShowSeparator = value;
				MyTextLetter.ShowSpace = value;
				MyTextLetter.ShowLines = value;
			}
		}

		// <summary>幅指定を使うかを取得、設定します</summary>
		public bool UseTextWidth
		{
			get { return MyUseTextWidth; }
			// Setting this flag alone does not rewrap the text; the next Install call reads it,
			// and ChangedTextWidth both stores and applies it.
			set { MyUseTextWidth = value;  }
		}

		// <summary>区切りを使うかを取得、設定します</summary>
		public bool UseSeparator
		{
			get { return MyUseSeparator; }
			// Stored only; it takes effect at the next Install call, and ChangedSeparator applies
			// it to the text at once.
			set { MyUseSeparator = value; }
		}

		// <summary>プレビューを使うかを取得、設定します</summary>
		public bool UsePreview
		{
			get { return MyUsePreview; }
			set { MyUsePreview = value; }
		}

		// <summary>文字の配置を取得、設定します</summary>
		public TDDrawTextAlignment Alignment
		{
			get { return MyAlignment; }
			// Stored only; the next Install call passes it on, while ChangedAlignment pushes it
			// into the text object immediately.
			set { MyAlignment = value; }
		}

		// <summary>区切り文字を取得、設定します</summary>
		public char Separator
		{
			get { return MySeparator; }
			set { MySeparator = value; }
		}

		// <summary>折り返し幅を取得、設定します</summary>
		public int TextWidth
		{
			get { return MyTextWidth; }
			set
			{
				// Unlike the neighbouring setters, this one writes through to the text object as
				// well as keeping the copy that later Install calls pass as the fixed wrap width.
				MyTextWidth = value;
				MyTextLetter.TextWidth = value;
			}
		}

		// <summary>最大フォント数を取得、設定します</summary>
		public int FontCountMax
		{
			// LoadFile rejects a document whose font table is longer than this, and each Install
			// call passes it on as the text's own limit.
			get { return MyFontCountMax; }
			set { MyFontCountMax = value; }
		}

		// <summary>最大色数を取得、設定します</summary>
		public int ColorCountMax
		{
			get { return MyColorCountMax; }
			set { MyColorCountMax = value; }
		}

		// <summary>最大文字数を取得、設定します</summary>
		public int LetterCountMax
		{
			// Starts at 10000000 from the constructor; LoadFile compares both memory and plain
			// text documents against it before installing.
			get { return MyLetterCountMax; }
			set { MyLetterCountMax = value; }
		}

		// <summary>文書上の倍率を取得、設定します</summary>
		public double DocumentFactor
		{
			// While no arguments have been installed, InstallNew and InstallText overwrite this
			// with the global zoom factor, so a value set here only survives for InstallMemory.
			get { return MyDocumentFactor; }
			set { MyDocumentFactor = value; }
		}

		// <summary>表示上の倍率を取得、設定します</summary>
		public double DisplayFactor
		{
			get { return MyDisplayFactor; }
			set { MyDisplayFactor = value; }
		}

		// <summary>文字表示を取得します</summary>
		public TDDrawTextLetter TextLetter
		{
			get { return MyTextLetter; }
		}

		// <summary>設定変更の引数を取得します</summary>
		public TDFontTextLetterArgs Arguments
		{
			get { return MyArgs; }
		}

		// <summary>表示対象や条件を指定して、編集表示の初期化をします</summary>
		public RalmeMexControl(TDMainScroll Scroll)
		{
			// The scroll object is shared with the host and is read or moved by nearly every
			// method, so it must be assigned before any install step.
			MyScroll = Scroll;

			// Both factors start at the global zoom and must be set before InstallText, which
			// copies them into the new text object.
			MyDocumentFactor = TDGlobalSetting.ZoomFactor;
			MyDisplayFactor = TDGlobalSetting.ZoomFactor;
			MyAlignment = TDDrawTextAlignment.Left;
			MyFontCountMax = 256;
			MyColorCountMax = 256;
			MyLetterCountMax = 10000000;
			// One wheel notch moves the view by this many pixels, scaled by the global zoom.
			MyScrollSize = TDGlobalSetting.ZoomInt32(20);

			MyUseDoubleClick = true;

			// The order matters: InstallColor reads LineColor from the text object that
			// InstallText creates, and the timer and wait images are independent of it.
			InstallCursor();
			InstallText();
			InstallColor();
			InstallTimer();
			InstallWait();
		}

		// <summary>I ビームカーソルをインストールします</summary>
		private void InstallCursor()
		{
			// Builds a small cursor bitmap with sizes scaled by the global zoom, fills it black
			// and converts it to a Windows Forms cursor, which Close disposes.
			TDDrawCursor BeamCursor = new TDDrawCursor(TDGlobalSetting.ZoomInt32Min(1), TDGlobalSetting.ZoomInt32(20), 0, TDGlobalSetting.ZoomInt32(10), true, true);
			TDDrawSurface BeamCursorDraw = new TDDrawSurface(BeamCursor);
			BeamCursorDraw.FillBackground(0xFF000000);
			MyBeamCursor = BeamCursor.GetFormCursor();
		}

		// <summary>色をインストールします</summary>
		private void InstallColor()
		{
			// Colors are 32-bit values whose top byte is FF here; the background starts white,
			// unstyled text black, and the border takes the text object's line color.
			MyBackColor = 0xFFFFFFFF;
			MyBorderColor = MyTextLetter.LineColor;
			MyDefaultColor = 0xFF000000;
		}

		// <summary>文字列表示をインストールします</summary>
		private void InstallText()
			{
				// The border padding has no bottom edge, and the text's Y position is fixed here
				// as border top plus text padding top; its X position depends on width and is set
				// by UpdateSize.
				MyBorderPadding = TDGlobalSetting.ZoomPadding(10, 10, 10, 0);
				MyTextPadding = TDGlobalSetting.ZoomPadding(5, 10, 5, 10);
				MyTextLocation.Y = MyBorderPadding.Top + MyTextPadding.Top;

				MyTextLetter = new TDDrawTextLetter();
				// The control implements ITDDrawTextLetterMessage and registers itself so the text
				// object can report back to it.
				MyTextLetter.MessageControl = this;
				MyTextLetter.CaretWidth = TDGlobalSetting.ZoomInt32Min(1);
				MyTextLetter.LineSize = TDGlobalSetting.ZoomInt32Min(1);
				MyTextLetter.DocumentFactor = MyDocumentFactor;
				MyTextLetter.DisplayFactor = MyDisplayFactor;
				MyTextLetter.MessageSecond = 90;

				// This font, the menu font's family at 20 pixels scaled by zoom, is what
				// InstallNew and InstallText give new text; InstallArgs can replace it.
				MyDefaultFont = new TDDrawFont(TDDrawFont.MenuFont.Name, TDGlobalSetting.ZoomInt32(20), FontStyle.Regular, GraphicsUnit.Pixel);
			}

			// <summary>点滅カーソルの動作をインストールします</summary>
			private void InstallTimer()
			{
				// Each 500 ms tick toggles the caret; the timer starts disabled and is turned on
				// by focus, mouse up, key up or any install call.
				MyTimer = new Timer();
				MyTimer.Tick += new EventHandler(Timer_Tick);
				MyTimer.Interval = 500;
			}

			// <summary>待機画像をインストールします</summary>
			private void InstallWait()
			{
				// The zoom setting picks one of three resource strips whose frames are 80 by 80 at
				// unit zoom; OnPaint cuts one frame from it per MyWaitIndex.
				MyWaitImageStrip = TDGlobalSetting.ZoomImage(Properties.Resources.ImageWaitSmall, Properties.Resources.ImageWaitMiddle, Properties.Resources.ImageWaitLarge, 80, 80);
				MyWaitImageStripSize = TDGlobalSetting.ZoomSize(80, 80);
			}

			// <summary>文字列操作をします</summary>
			private void SetCaretKey(bool UseSound, TDDrawTextLetterCaretKey Key)
			{
				// Applies one caret command and then checks whether the caret actually moved,
				// since a move at a boundary leaves it in place.
				MyTextLetter.SetCaretKey(Key);
				// With no movement nothing is repainted; the beep is optional so Home and End can
				// try a first command silently and beep only when the fallback also fails.
				if (MyTextLetter.IsCaretPositionChanged == false)
				{
					if (UseSound == true)
						System.Media.SystemSounds.Exclamation.Play();
					return;
				}

				// Caret moves do not alter layout, so UpdateSize is skipped and only the view is
				// scrolled to follow the caret.
				MyTextLetter.ShowCaret = true;
				UpdateScroll();
				if (UpdateEvent != null && MyTextLetter.HasFlags == true)
					UpdateEvent(true);
				UpdatePaint(false);
			}

			// <summary>区切り文字を挿入します</summary>
			private void SetCaretKeySeparator()
			{
				// With separators turned off the key beeps but still repaints, so the caret
				// reappears after OnKeyDown stopped the blink timer.
				if (MyUseSeparator == false)
				{
					System.Media.SystemSounds.Exclamation.Play();
					MyTextLetter.ShowCaret = true;
				}
				else
				{
					MyTextLetter.SetCaretKey(TDDrawTextLetterCaretKey.InsertSeparator);
					MyTextLetter.ShowCaret = true;
					// Inserting a separator can rewrap the text, so scroll extents are recomputed
					// only when the text reports a display change.
					if (MyTextLetter.HasDisplayChanged == true)
						UpdateSize();
					UpdateScroll();
					if (UpdateEvent != null && MyTextLetter.Flags != TDDrawTextLetterFlags.None)
						UpdateEvent(true);
				}
				UpdatePaint(false);
			}

			// <summary>選択しているコピー、削除をします</summary>
			private void SetCaretKeyCopyDelete()
			{
				// A null result means there is no selection to cut, so the key beeps and nothing
				// is deleted.
				TDDrawTextLetterRestore RestoreSelect = MyTextLetter.GetMemorySelect();
				if (RestoreSelect == null)
				{
					System.Media.SystemSounds.Exclamation.Play();
					MyTextLetter.ShowCaret = true;
					UpdatePaint(false);
					return;
				}

				//最初にコピー
				try
				{
					// The copy happens first and any clipboard exception returns before deletion,
					// so a failed cut never loses the selected text. The data object carries plain
					// text for other programs and the restore object under a private format name
					// for this control.
					DataObject Data = new DataObject();
					Data.SetText(new string(RestoreSelect.LetterArray));
					Data.SetData("TDFontTextLetterRestore", RestoreSelect);
					Clipboard.SetDataObject(Data);
				}
				catch (Exception)
				{
					System.Media.SystemSounds.Exclamation.Play();
					MyTextLetter.ShowCaret = true;
					UpdatePaint(false);
					return;
				}

				//切り取り
				MyTextLetter.SetCaretKey(TDDrawTextLetterCaretKey.DeleteBackward);
				MyTextLetter.ShowCaret = true;
				if (MyTextLetter.HasDisplayChanged == true)
					UpdateSize();
				UpdateScroll();
				if (UpdateEvent != null && MyTextLetter.Flags != TDDrawTextLetterFlags.None)
					UpdateEvent(true);

				UpdatePaint(false);
			}

			// <summary>ページアップ操作をします</summary>
			private void SetPageUp()
			{
				// Scrolls by one view height; the beep happens only when the view is already
				// exactly at the top.
				if (MyScroll.PosY == 0)
				{
					System.Media.SystemSounds.Exclamation.Play();
					return;
				}
				MyScroll.PosY -= MyHeight;
				UpdatePaint(false);
			}

			// <summary>ページダウン操作をします</summary>
			private void SetPageDown()
			{
				// Refuses when the bottom of the view already reaches the scroll maximum;
				// otherwise moves one view height down.
				if (MyScroll.PosY + MyHeight >= MyScroll.MaxY)
				{
					System.Media.SystemSounds.Exclamation.Play();
					return;
				}
				MyScroll.PosY += MyHeight;
				UpdatePaint(false);
			}

			// <summary>クリップボードから復帰用情報を取得します</summary>
			private TDDrawTextLetterRestore GetClipboardToRestore()
			{
				try
				{
					// Rebuilds styled text from a binary clipboard format: an int font count and
					// per font a name, style byte, unit byte, float size and stored id byte, then
					// an int color count and per color a uint and stored id byte, then an int byte
					// count and three bytes per character.
					string Letter = Clipboard.GetText();

					MemoryStream DataMem = new MemoryStream((byte[])Clipboard.GetData("TDFontTextLetter"));
					BinaryReader DataRead = new BinaryReader(DataMem);

					int FontCount = DataRead.ReadInt32();
					TDDrawFont[] FontArray = new TDDrawFont[FontCount];
					byte[] FontConvert = new byte[256];
					for (int FontLoop = 0; FontLoop < FontCount; FontLoop++)
					{
						string Name = DataRead.ReadString();
						FontStyle Style = (FontStyle)DataRead.ReadByte();
						GraphicsUnit Unit = (GraphicsUnit)DataRead.ReadByte();
						float Size = DataRead.ReadSingle();
						// FontConvert maps each stored font id to its position in FontArray; ids
						// that never appear map to 0 because the array starts zeroed.
						FontConvert[DataRead.ReadByte()] = (byte)FontLoop;
						FontArray[FontLoop] = new TDDrawFont(Name, Size, Style, Unit);
					}

					int ColorCount = DataRead.ReadInt32();
					uint[] ColorArray = new uint[ColorCount];
					byte[] ColorConvert = new byte[256];
					for (int ColorLoop = 0; ColorLoop < ColorCount; ColorLoop++)
					{
						// Colors use the same scheme as fonts: ColorConvert turns a stored color
						// id into its index in ColorArray.
						ColorArray[ColorLoop] = DataRead.ReadUInt32();
						ColorConvert[DataRead.ReadByte()] = (byte)ColorLoop;
					}

					int MemCount = DataRead.ReadInt32();
					// Each character needs exactly three bytes, so for the clipboard text "ab" the
					// count must be 6; any other count means the binary part does not match the
					// text and the paste is refused.
					if (MemCount != Letter.Length * 3)
						return null;

					byte[] MemArray = DataRead.ReadBytes(MemCount);
					byte[] FlagArray = new byte[Letter.Length];
					byte[] FontSubArray = new byte[Letter.Length];
					byte[] ColorSubArray = new byte[Letter.Length];
					int MemIndex = 0;
					for (int Loop = 0; Loop < Letter.Length; Loop++)
					{
						// For each character the first byte keeps only its low two bits as flags,
						// and the second and third bytes are translated through the font and color
						// maps.
						FlagArray[Loop] = (byte)(MemArray[MemIndex] & 3);
						FontSubArray[Loop] = FontConvert[MemArray[MemIndex + 1]];
						ColorSubArray[Loop] = ColorConvert[MemArray[MemIndex + 2]];
						MemIndex += 3;
					}

					TDDrawTextLetterRestore Restore = new TDDrawTextLetterRestore();
					// The restore object validates the assembled arrays itself; a false result is
					// passed on as null.
					if (Restore.Install(FontArray, FontSubArray, ColorArray, ColorSubArray, FlagArray, Letter.ToCharArray()) == false)
						return null;

					return Restore;
				}
				catch (Exception)
				{
				}

				// Any exception, such as missing data, a short stream or a bad cast, ends here,
				// and InsertFromClipboard beeps on the null result.
				return null;
			}

			// <summary>点滅カーソルの切り替えが発生しました</summary>
			private void Timer_Tick(object sender, EventArgs e)
			{
				// The caret state is toggled even when no repaint follows. The four checks skip
				// drawing when the caret rectangle lies wholly left of, right of, above or below
				// the visible area; for example, with PosX 200 a caret whose text X plus width
				// comes to 190 is off-screen.
				MyTextLetter.ShowCaret = !MyTextLetter.ShowCaret;
				if (MyTextLocation.X + MyTextLetter.CaretX + MyTextLetter.CaretWidth < MyScroll.PosX)
					return;
				if (MyTextLocation.X + MyTextLetter.CaretX >= MyScroll.PosX + MyWidth)
					return;
				if (MyTextLocation.Y + MyTextLetter.CaretY + MyTextLetter.CaretHeight < MyScroll.PosY)
					return;
				if (MyTextLocation.Y + MyTextLetter.CaretY >= MyScroll.PosY + MyHeight)
					return;

				DrawControl();
			}

			// <summary>幅と高さが変更されました</summary>
			protected override void OnResize()
			{
				// Caches the new display size, which UpdateScroll, UpdateSize, paging and painting
				// all read.
				MyWidth = MyDisplayRect.Width;
				MyHeight = MyDisplayRect.Height;

				// The wrap width is the control width minus both paddings on left and right; for a
				// width of 600 with paddings totalling 30 the text wraps at 570.
				MyDisplayWidth = MyWidth - MyBorderPadding.Horizontal - MyTextPadding.Horizontal;
				// Only text that follows the control width is rewrapped; with a fixed text width
				// the layout stays and only extents and scrolling are refreshed. UpdateEvent gets
				// false because no repaint has happened yet.
				if (UseTextWidth == false)
				{
					MyTextLetter.SetDisplayWidth(MyDisplayWidth);
					if (UpdateEvent != null && MyTextLetter.HasDisplayChanged == true)
						UpdateEvent(false);
				}
				UpdateSize();

				UpdateScroll();
			}

			// <summary>描画が行われました</summary>
			protected override void OnPaint()
			{
				// During a load the frozen snapshot is drawn first and one frame of the wait strip
				// is blended on top; if no snapshot exists nothing is drawn.
				if (MyWaitShow == true)
				{
					if (MyWaitImage == null)
						return;

					DrawImage(MyWaitImage, 0, 0);
					// The source X is the frame width times MyWaitIndex, so with 80-pixel frames
					// index 3 reads from X 240.
					DrawImageAlpha(MyWaitImageLocation.X, MyWaitImageLocation.Y, MyWaitImageStripSize.Width, MyWaitImageStripSize.Height, MyWaitImageStrip, MyWaitImageStripSize.Width * MyWaitIndex, 0);
					return;
				}

				FillBackground(MyBackColor);

				// Subtracting the scroll offsets from the text's document position gives where the
				// text starts on screen; the border and text are both placed from it.
				int DrawDisplayX = MyTextLocation.X - MyScroll.PosX;
				int DrawDisplayY = MyTextLocation.Y - MyScroll.PosY;

				//枠線の描画
				DrawBorder(DrawDisplayX - MyTextPadding.Left - MyTextLetter.BorderSize, MyWidth - DrawDisplayX - MyTextLetter.DisplayWidth - MyTextLetter.BorderSize - MyTextPadding.Right, DrawDisplayY - MyTextPadding.Top, 0, MyBorderColor);

				//文字列の描画
				DrawTextLetter(MyTextLetter, DrawDisplayX, DrawDisplayY, 0, 0, MyWidth, MyHeight);
			}

			// <summary>表面にマウスが移動しました</summary>
			protected override void OnMouseMove(bool Activated)
			{
				// The beam cursor is shown only while the surface is active, and it stays set
				// until something else changes the device cursor.
				if (Activated == false)
					return;

				MyDevice.Cursor = MyBeamCursor;
			}

			// <summary>表面からマウスが離れました</summary>
			protected override void OnMouseLeave()
			{
			}

			// <summary>表面上でマウスが移動しました</summary>
			protected override void OnMouseMoveDown()
			{
				// Turns the mouse position into text coordinates and extends the drag. Auto
				// scrolling and repainting follow only while the text reports a mouse selection.
				MyTextLetter.MouseMove(MyMouseLocation.X + MyScroll.PosX - MyTextLocation.X, MyMouseLocation.Y + MyScroll.PosY - MyTextLocation.Y, 2);
				if (MyTextLetter.UseMouseSelect == false)
					return;

				// Auto scrolling starts when the pointer leaves the control's bounds during a
				// drag; each step arrives in OnAutoScroll, which repeats this MouseMove.
				MyScroll.AutoRun(0, 0, MyWidth, MyHeight, MyMouseLocation, 1, 30);
				if (UpdateEvent != null && MyTextLetter.HasFlags == true)
					UpdateEvent(true);
				UpdatePaint(false);
			}

			// <summary>マウスのボタンを下ろしました</summary>
			protected override void OnMouseDown(MouseButtons Button)
			{
				// Only the left button is handled. The current selection is saved before MouseDown
				// changes it, so a following double click can work from it, and the blink timer
				// stays off for the whole drag.
				if (Button != MouseButtons.Left)
					return;
	
				MySelectIndex = MyTextLetter.SelectIndex;
				MySelectCount = MyTextLetter.SelectCount;
				MyTimer.Enabled = false;
	
				MyTextLetter.MouseDown(MyMouseLocation.X + MyScroll.PosX - MyTextLocation.X, MyMouseLocation.Y + MyScroll.PosY - MyTextLocation.Y);
				MyTextLetter.ShowCaret = false;
				if (UpdateEvent != null && MyTextLetter.HasFlags == true)
					UpdateEvent(true);
				UpdatePaint(false);
			}

			// <summary>マウスのボタンを上げました</summary>
			protected override void OnMouseUp(MouseButtons Button)
			{
				if (Button != MouseButtons.Left)
					return;

				// Ending auto scroll first stops further OnAutoScroll steps. MouseUp is told
				// whether focus was elsewhere before focus is taken on the next line, so that
				// order matters.
				MyScroll.AutoStop();
				MyTextLetter.MouseUp(MyDevice.FocusControl != this, MyMouseLocation.X + MyScroll.PosX - MyTextLocation.X, MyMouseLocation.Y + MyScroll.PosY - MyTextLocation.Y);
				MyDevice.FocusControl = this;
				MyTextLetter.ShowCaret = true;
				if (UpdateEvent != null && MyTextLetter.HasFlags == true)
					UpdateEvent(true);
				UpdatePaint(false);
				MyTimer.Enabled = true;
			}

			// <summary>マウスのダブルクリックを下ろしました</summary>
			protected override void OnMouseDoubleClick()
			{
				// Passes the selection saved by the preceding OnMouseDown, not the one the first
				// click produced.
				MyTextLetter.MouseDoubleClick(MyMouseLocation.X + MyScroll.PosX - MyTextLocation.X, MyMouseLocation.Y + MyScroll.PosY - MyTextLocation.Y, MySelectIndex, MySelectCount);
				if (UpdateEvent != null && MyTextLetter.HasFlags == true)
					UpdateEvent(true);
				UpdatePaint(false);
			}

			// <summary>マウスのホイールが横回転しました</summary>
			protected override void OnMouseWheelX()
			{
				// The wheel delta is multiplied by one notch's pixel size, so a delta of -2 moves
				// the view left by twice MyScrollSize.
				MyScroll.PosX += MyMouseWheelXDelta * MyScrollSize;
				UpdatePaint(false);
			}

			// <summary>マウスのホイールが縦回転しました</summary>
			protected override void OnMouseWheelY()
			{
				MyScroll.PosY += MyMouseWheelYDelta * MyScrollSize;
				UpdatePaint(false);
			}

			// <summary>自動スクロールが行われました</summary>
			protected override void OnAutoScroll()
			{
				// Each auto scroll step moves the view, so the drag point is recomputed against
				// the new scroll position to keep the selection growing.
				MyTextLetter.MouseMove(MyMouseLocation.X + MyScroll.PosX - MyTextLocation.X, MyMouseLocation.Y + MyScroll.PosY - MyTextLocation.Y, 2);
				if (UpdateEvent != null && MyTextLetter.HasFlags == true)
					UpdateEvent(true);
				UpdatePaint(false);
			}

			// <summary>キーボードの入力が使えます</summary>
			protected override void OnFocus()
			{
				// Shows the caret at once rather than waiting for the first tick.
				MyTextLetter.ShowCaret = true;
				UpdatePaint(false);
				MyTimer.Enabled = true;
			}

			// <summary>キーボードの入力が使えなくなりました</summary>
			protected override void OnLostFocus(TDDrawMessageLostFocus Type)
			{
				// A Change loss hides both caret and selection; a Show loss hides only the caret
				// and keeps the selection visible. Any other value leaves everything as it is.
				switch (Type)
				{
					case TDDrawMessageLostFocus.Change:
					{
						MyTimer.Enabled = false;
						MyTextLetter.ShowCaret = false;
						MyTextLetter.ShowSelect = false;
						UpdatePaint(false);
						break;
					}
					case TDDrawMessageLostFocus.Show:
					{
						MyTimer.Enabled = false;
						MyTextLetter.ShowCaret = false;
						UpdatePaint(false);
						break;
					}
				}
			}

			// <summary>クリップボードが変更されました</summary>
			protected override void OnClipboardChanged()
			{
				// Listeners learn only whether text is on the clipboard, which is checked on each
				// change.
				if (ClipboardEvent == null)
					return;

				if (Clipboard.ContainsText() == true)
					ClipboardEvent(true);
				else
					ClipboardEvent(false);
			}

			// <summary>キーボードの下ろしました</summary>
			protected override void OnKeyDown(KeyEventArgs Args)
			{
				// Blinking stays off while a key is held; OnKeyUp restarts it.
				MyTimer.Enabled = false;
				switch (Args.KeyCode)
				{
					// Home first tries LastLeft without a sound; only if the caret did not move
					// does it try FirstLeft, which beeps when that too fails. End works the same
					// toward the right.
					case Keys.Home: { SetCaretKey(false, TDDrawTextLetterCaretKey.LastLeft); if (MyTextLetter.IsCaretPositionChanged == false) SetCaretKey(true, TDDrawTextLetterCaretKey.FirstLeft); break; }
					case Keys.End: { SetCaretKey(false, TDDrawTextLetterCaretKey.LastRight); if (MyTextLetter.IsCaretPositionChanged == false) SetCaretKey(true, TDDrawTextLetterCaretKey.FirstRight); break; }
					case Keys.Left: { SetCaretKey(true, TDDrawTextLetterCaretKey.MoveLeft); break; }
					case Keys.Right: { SetCaretKey(true, TDDrawTextLetterCaretKey.MoveRight); break; }
					case Keys.Up: { SetCaretKey(true, TDDrawTextLetterCaretKey.MoveUp); break; }
					case Keys.Down: { SetCaretKey(true, TDDrawTextLetterCaretKey.MoveDown); break; }
					case Keys.Prior: { SetPageUp(); break; }
					case Keys.Next: { SetPageDown(); break; }
					// Copy, cut and paste run only with Control held, and Handled is set so the
					// key is not passed on.
					case Keys.C: { if (MyKeyControlDown == false) break; Args.Handled = true; CopyToClipboard(); break; }
					case Keys.X: { if (MyKeyControlDown == false) break; Args.Handled = true; SetCaretKeyCopyDelete(); break; }
					case Keys.V: { if (MyKeyControlDown == false) break; Args.Handled = true; InsertFromClipboard(); break; }
					// Because MyKeyLast is recorded on every key down, a held Control plus minus
					// inserts only one separator until another key arrives in between.
					case Keys.OemMinus: { if (MyKeyControlDown == false || MyKeyLast == Keys.OemMinus) break; Args.Handled = true; SetCaretKeySeparator(); break; }
				}

				// Recorded after the switch so the minus check compares against the previous key,
				// not this one.
				MyKeyLast = Args.KeyCode;
			}

			// <summary>キーボードの上げました</summary>
			protected override void OnKeyUp(KeyEventArgs Args)
			{
				MyTimer.Enabled = true;
			}

			protected override void OnKeyPress(KeyPressEventArgs Args)
			{
				// Control without Alt means a shortcut already handled in OnKeyDown, so its
				// character is not inserted; Control together with Alt passes through and is
				// typed.
				if (MyKeyControlDown == true && MyKeyAltDown == false)
					return;

				MyTimer.Enabled = false;

				char Letter = Args.KeyChar;
				switch (Letter)
				{
					// Character 8 deletes backward, 13 inserts a line break, and every other
					// character is inserted as typed.
					case KeyBack: MyTextLetter.SetCaretKey(TDDrawTextLetterCaretKey.DeleteBackward); break;
					case KeyEnter: MyTextLetter.SetCaretKey(TDDrawTextLetterCaretKey.InsertNewLine); break;
					default: MyTextLetter.InsertLetter(Letter); break;
				}
				// The insert still runs its normal refresh below; a beep marks that the letter
				// limit stopped it.
				if (MyTextLetter.IsErrorLetterMax == true)
					System.Media.SystemSounds.Exclamation.Play();

				MyTextLetter.ShowCaret = true;
				if (MyTextLetter.HasDisplayChanged == true)
					UpdateSize();
				UpdateScroll();
				if (UpdateEvent != null && MyTextLetter.Flags != TDDrawTextLetterFlags.None)
					UpdateEvent(true);
				UpdatePaint(false);

				MyTimer.Enabled = true;
			}

			// <summary>ロードの更新を指定します Count=0 開始 Count=-1 終了 Count>0 続行</summary>
			public void UpdateLetter(int Count)
			{
				// Count 0 starts the wait display: input is made modal, the wait cursor shown and
				// the current display frozen as a snapshot for OnPaint.
				if (Count == 0)
				{
					MyDevice.UseModal = true;
					MyDevice.UpdateMouseMove();

					MyDevice.Cursor = Cursors.WaitCursor;
					MyWaitShow = true;
					MyWaitIndex = 0;
					MyWaitImage = GetDisplayImage();
					// The strip is centred in the control; a width of 800 with an 80-pixel frame
					// places it at X 360.
					MyWaitImageLocation.X = (MyWidth - MyWaitImageStripSize.Width) / 2;
					MyWaitImageLocation.Y = (MyHeight - MyWaitImageStripSize.Height) / 2;
					// Lets pending messages run so the wait display can appear before loading
					// continues.
					Application.DoEvents();
					return;
				}

				if (Count == -1)
				{
					// Count -1 drops the snapshot so OnPaint resumes normal drawing, and releases
					// modal input.
					MyWaitShow = false;
					MyWaitImage = null;

					MyDevice.UseModal = false;
					MyDevice.UpdateMouseMove();
					return;
				}

				// Any other count redraws the current frame and advances to the next; the index
				// wraps after 7, giving eight frames.
				if (MyWaitImage != null)
				{
					DrawControl();
					MyWaitIndex++;
					if (MyWaitIndex == 8)
						MyWaitIndex = 0;
				}
				Application.DoEvents();
			}

			// <summary>文字列と設定を読み込みます</summary>
			public RalmeMexLoad LoadFile(string FilePath)
			{
				// A load error from the file is returned without touching the current text.
				RalmeMexLoad Load = RalmeMexLoad.Load(FilePath);
				if (Load.HasError == true)
					return Load;

				//初期設定
				if (MyArgs == null)
				{
					// Settings come from the file only when no arguments were installed; the
					// separator and text width are taken only when the file enables them,
					// otherwise earlier values stay.
					MyAlignment = Load.Alignment;
					MyDocumentFactor = Load.DocumentFactor;
					MyUseTextWidth = Load.UseTextWidth;
					MyUseSeparator = Load.UseSeparator;
					if (Load.UseSeparator == true)
						MySeparator = Load.Separator;
					if (Load.UseTextWidth == true)
						MyTextWidth = Load.TextWidth;
				}

				//文字列を表示
				if (Load.Memory != null)
				{
					// Limits are checked before anything is installed, so a rejected document
					// leaves the current text as it was and returns with only the error code set.
					if (Load.Memory.FontArray.Length > MyFontCountMax)
					{
						Load.Error = RalmeMexLoad.Error_FontMax;
						return Load;
					}
					if (Load.Memory.ColorArray.Length > MyColorCountMax)
					{
						Load.Error = RalmeMexLoad.Error_ColorMax;
						return Load;
					}
					if (Load.Memory.LetterCount > MyLetterCountMax)
					{
						Load.Error = RalmeMexLoad.Error_LetterMax;
						return Load;
					}
					// A styled memory takes precedence over plain text, and a file with neither
					// starts a new empty document.
					InstallMemory(Load.Memory);
				}
				else if (Load.Text != null)
				{
					if (Load.Text.Length > MyLetterCountMax)
					{
						Load.Error = RalmeMexLoad.Error_LetterMax;
						return Load;
					}
					InstallText(Load.Text);
				}
				else
				{
					InstallNew();
				}

				return Load;
			}

			// <summary>新規作成をインストールします</summary>
			public void InstallNew()
			{
				// Without installed arguments, each new document resets the document factor to the
				// global zoom.
				MyTimer.Enabled = false;

				if (MyArgs == null)
					MyDocumentFactor = TDGlobalSetting.ZoomFactor;
				// The first argument is true when wrapping follows the control width; the width
				// passed is the fixed text width or the current display width to match.
				MyTextLetter.Install(MyUseTextWidth == false, MyUseSeparator, MyAlignment, MyDefaultFont, MyFontCountMax, MyDefaultColor, MyColorCountMax, MyLetterCountMax, MySeparator, (MyUseTextWidth == true ? MyTextWidth : MyDisplayWidth), MyDocumentFactor, MyDisplayFactor);
				MyTextLetter.ShowCaret = true;
				UpdateSize();
				UpdateScroll();
				// Taking focus here lets typing begin without a click.
				MyDevice.FocusControl = this;
				if (UpdateEvent != null && MyTextLetter.HasFlags == true)
					UpdateEvent(true);
				UpdatePaint(false);
				MyTimer.Enabled = true;
			}

			// <summary>文字列をインストールします</summary>
			public void InstallText(string Text)
			{
				// Same sequence as InstallNew but seeded with the given text, using the default
				// font and color.
				MyTimer.Enabled = false;

				if (MyArgs == null)
					MyDocumentFactor = TDGlobalSetting.ZoomFactor;
				MyTextLetter.Install(MyUseTextWidth == false, MyUseSeparator, MyAlignment, Text, MyDefaultFont, MyFontCountMax, MyDefaultColor, MyColorCountMax, MyLetterCountMax, MySeparator, (MyUseTextWidth == true ? MyTextWidth : MyDisplayWidth), MyDocumentFactor, MyDisplayFactor);
				MyTextLetter.ShowCaret = true;
				UpdateSize();
				UpdateScroll();
				MyDevice.FocusControl = this;
				if (UpdateEvent != null && MyTextLetter.HasFlags == true)
					UpdateEvent(true);
				UpdatePaint(false);
				MyTimer.Enabled = true;
			}

			// <summary>文字列をインストールします</summary>
			public void InstallMemory(TDDrawTextLetterMemory Memory)
			{
				// Unlike InstallNew and InstallText, this keeps the current document factor and
				// passes no default font or color.
				MyTimer.Enabled = false;

				MyTextLetter.Install(MyUseTextWidth == false, MyUseSeparator, MyAlignment, Memory, MyFontCountMax, MyColorCountMax, MyLetterCountMax, MySeparator, (MyUseTextWidth == true ? MyTextWidth : MyDisplayWidth), MyDocumentFactor, MyDisplayFactor);
				MyTextLetter.ShowCaret = true;
				UpdateSize();
				UpdateScroll();
				MyDevice.FocusControl = this;
				if (UpdateEvent != null && MyTextLetter.HasFlags == true)
					UpdateEvent(true);
				UpdatePaint(false);
				MyTimer.Enabled = true;
			}

			// <summary>設定変更の引数をインストールします</summary>
			public void InstallArgs(TDFontTextLetterArgs Args)
			{
				// Copies every setting from the arguments first, because both install paths below
				// read these fields.
				MyTimer.Enabled = false;

				MyArgs = Args;
				MyAlignment = Args.TextAlignment;
				MyDisplayFactor = Args.DisplayFactor;
				MyDocumentFactor = Args.DocumentFactor;
				MyUseTextWidth = Args.UseTextWidth;
				MyUseSeparator = Args.UseSeparator;
				MyFontCountMax = Args.FontMax;
				MyColorCountMax = Args.ColorMax;
				MyLetterCountMax = Args.LetterMax;
				if (Args.UseSeparator == true)
					MySeparator = Args.Separator;
				if (Args.UseTextWidth == true)
					MyTextWidth = Args.TextWidth;

				// A background is accepted only when its top byte is FF; for example 0x80FFFFFF
				// falls back to white.
				if (Args.BackColor >= 0xFF000000)
					MyBackColor = Args.BackColor;
				else
					MyBackColor = 0xFFFFFFFF;

				// Without memory, the default font and color may be replaced before a new document
				// is created, and InstallNew restarts the timer itself. With memory, the text is
				// installed together with the argument's restore list.
				if (Args.Memory == null)
				{
					if (Args.FontArgs != null && Args.FontArgs.DefaultFont != null)
						MyDefaultFont = Args.FontArgs.DefaultFont;

					if (Args.ColorArgs != null && Args.ColorArgs.DefaultColor >= 0xFF000000)
						MyDefaultColor = Args.ColorArgs.DefaultColor;

					InstallNew();
				}
				else
				{
					MyTextLetter.Install(MyUseTextWidth == false, MyUseSeparator, MyAlignment, Args.Memory, Args.RestoreList, MyFontCountMax, MyColorCountMax, MyLetterCountMax, MySeparator, (MyUseTextWidth == true ? MyTextWidth : MyDisplayWidth), MyDocumentFactor, MyDisplayFactor);
					MyTextLetter.ShowCaret = true;
					UpdateSize();
					UpdateScroll();
					MyDevice.FocusControl = this;
					if (UpdateEvent != null && MyTextLetter.HasFlags == true)
						UpdateEvent(true);
					UpdatePaint(false);
					MyTimer.Enabled = true;
				}
			}

			// <summary>選択の色表示を切り替えます</summary>
			public void ShowSelect(bool Select)
			{
				// Shows or hides the selection highlight only; text, layout and scrolling are left
				// unchanged.
				MyTimer.Enabled = false;

				MyTextLetter.ShowSelect = Select;
				MyTextLetter.ShowCaret = true;
				MyDevice.FocusControl = this;
				UpdatePaint(false);
				MyTimer.Enabled = true;
			}

			// <summary>記号の表示を切り替えます</summary>
			public void ShowMarkup(bool Markup)
			{
				// Sets the same four symbol flags as the UseMarkup setter, but also repaints and
				// takes focus.
				MyTimer.Enabled = false;

				MyTextLetter.ShowLines = Markup;
				MyTextLetter.ShowNewLine = Markup;
				MyTextLetter.ShowSpace = Markup;
				MyTextLetter.ShowSeparator = Markup;
				MyTextLetter.ShowCaret = true;
				MyDevice.FocusControl = this;
				UpdatePaint(false);
				MyTimer.Enabled = true;
			}

			// <summary>フォントの設定ダイアログを表示します</summary>
			public void EditFont(TDDrawTextLetterFont FontItem)
			{
				// A null item returns before the timer is touched, so blinking continues.
				if (FontItem == null)
					return;

				MyTimer.Enabled = false;

				TDFontArgs FontArgs = new TDFontArgs();
				// The dialog previews at display zoom relative to document zoom; a display factor
				// of 2.0 over a document factor of 1.0 gives 2.0.
				FontArgs.ZoomFactor = MyDisplayFactor / MyDocumentFactor;
				foreach (TDDrawTextLetterFont Font in MyTextLetter.FontList)
					FontArgs.AddFont(Font.Font);
				// The dialog offers the fonts already in the text plus any from the installed
				// arguments' font dictionary.
				if (MyArgs != null && MyArgs.FontArgs != null)
					FontArgs.AddFontRange(MyArgs.FontArgs.FontDictionary);
				FontArgs.Font = FontItem.Font;
				// On cancel the timer must be restarted here; on success AddFont restarts it.
				if (TDFontWindow.ShowDialog(FontArgs) == false)
				{
					MyTimer.Enabled = true;
					return;
				}

				AddFont(FontArgs.Font);
			}

			// <summary>色の設定ダイアログを表示します</summary>
			public void EditColor(TDDrawTextLetterColor ColorItem)
			{
				// Mirrors EditFont for colors, including the null check before the timer is
				// touched.
				if (ColorItem == null)
					return;

				MyTimer.Enabled = false;

				TDColorArgs ColorArgs = new TDColorArgs();
				foreach (TDDrawTextLetterColor Color in MyTextLetter.ColorList)
					ColorArgs.AddColor(Color.Color);
				if (MyArgs != null && MyArgs.ColorArgs != null)
					ColorArgs.AddColorRange(MyArgs.ColorArgs.ColorDictionary);
				ColorArgs.Color = ColorItem.Color;
				// On cancel the timer is restarted here; on success AddColor restarts it.
				if (TDColorWindow.ShowDialog(ColorArgs) == false)
				{
					MyTimer.Enabled = true;
					return;
				}

				AddColor(ColorArgs.Color);
			}

			// <summary>フォントを置き換えて検索します</summary>
			public void FindFont(TDDrawTextLetterFont FontItem)
			{
				if (FontItem == null)
					return;

				MyTimer.Enabled = false;

				// Finding moves the caret and selection but not the layout, so only scrolling is
				// refreshed.
				MyTextLetter.FindFont(FontItem);
				MyTextLetter.ShowCaret = true;
				UpdateScroll();
				MyDevice.FocusControl = this;
				if (UpdateEvent != null && MyTextLetter.HasFlags == true)
					UpdateEvent(true);
				UpdatePaint(false);
				MyTimer.Enabled = true;
			}

			// <summary>色を置き換えて検索します</summary>
			public void FindColor(TDDrawTextLetterColor ColorItem)
			{
				if (ColorItem == null)
					return;

				MyTimer.Enabled = false;

				// As with FindFont, only scrolling is refreshed because finding does not change
				// the layout.
				MyTextLetter.FindColor(ColorItem);
				MyTextLetter.ShowCaret = true;
				UpdateScroll();
				MyDevice.FocusControl = this;
				if (UpdateEvent != null && MyTextLetter.HasFlags == true)
					UpdateEvent(true);
				UpdatePaint(false);
				MyTimer.Enabled = true;
			}

			// <summary>フォントを追加します</summary>
			public void AddFont(TDDrawFont Font)
			{
				MyTimer.Enabled = false;

				// A new font can change line heights and wrapping, so extents are recomputed when
				// the text reports a display change.
				MyTextLetter.AddFont(Font);
				MyTextLetter.ShowCaret = true;
				if (MyTextLetter.HasDisplayChanged == true)
					UpdateSize();
				UpdateScroll();
				MyDevice.FocusControl = this;
				if (UpdateEvent != null && MyTextLetter.HasFlags == true)
					UpdateEvent(true);
				UpdatePaint(false);
				MyTimer.Enabled = true;
			}

			// <summary>色を追加します</summary>
			public void AddColor(uint Color)
			{
				MyTimer.Enabled = false;

				// Color changes call neither UpdateSize nor UpdateScroll; only events and repaint
				// follow.
				MyTextLetter.AddColor(Color);
				MyTextLetter.ShowCaret = true;
				MyDevice.FocusControl = this;
				if (UpdateEvent != null && MyTextLetter.HasFlags == true)
					UpdateEvent(true);
				UpdatePaint(false);
				MyTimer.Enabled = true;
			}

			// <summary>フォントを削除します</summary>
			public void DeleteFont(TDDrawTextLetterFont FontItem)
			{
				if (FontItem == null)
					return;

				MyTimer.Enabled = false;

				// Removing a font can reflow text that used it, hence the display change check.
				MyTextLetter.DeleteFont(FontItem);
				MyTextLetter.ShowCaret = true;
				if (MyTextLetter.HasDisplayChanged == true)
					UpdateSize();
				UpdateScroll();
				MyDevice.FocusControl = this;
				if (UpdateEvent != null && MyTextLetter.HasFlags == true)
					UpdateEvent(true);
				UpdatePaint(false);
				MyTimer.Enabled = true;
			}

			// <summary>色を削除します</summary>
			public void DeleteColor(TDDrawTextLetterColor ColorItem)
			{
				if (ColorItem == null)
					return;

				MyTimer.Enabled = false;

				// Like AddColor, deleting a color refreshes neither extents nor scrolling.
				MyTextLetter.DeleteColor(ColorItem);
				MyTextLetter.ShowCaret = true;
				MyDevice.FocusControl = this;
				if (UpdateEvent != null && MyTextLetter.HasFlags == true)
					UpdateEvent(true);
				UpdatePaint(false);
				MyTimer.Enabled = true;
			}

			// <summary>フォントを差し替えます</summary>
			public void ChangedFont(TDDrawTextLetterFont FontItem)
			{
				if (FontItem == null)
					return;

				MyTimer.Enabled = false;

				// Replacing a font may reflow text, so extents follow the display change flag.
				MyTextLetter.ChangedFont(FontItem);
				MyTextLetter.ShowCaret = true;
				if (MyTextLetter.HasDisplayChanged == true)
					UpdateSize();
				UpdateScroll();
				MyDevice.FocusControl = this;
				if (UpdateEvent != null && MyTextLetter.HasFlags == true)
					UpdateEvent(true);
				UpdatePaint(false);
				MyTimer.Enabled = true;
			}

			// <summary>色を差し替えます</summary>
			public void ChangedColor(TDDrawTextLetterColor ColorItem)
			{
				if (ColorItem == null)
					return;

				MyTimer.Enabled = false;

				// Replacing a color leaves layout alone; only events and repaint follow.
				MyTextLetter.ChangedColor(ColorItem);
				MyTextLetter.ShowCaret = true;
				MyDevice.FocusControl = this;
				if (UpdateEvent != null && MyTextLetter.HasFlags == true)
					UpdateEvent(true);
				UpdatePaint(false);
				MyTimer.Enabled = true;
			}

			// <summary>区切りを取得、設定します</summary>
			public void ChangedSeparator(bool UseSeparator, char Letter)
			{
				MyTimer.Enabled = false;

				// The letter is stored even when separators are turned off, so a later Install
				// call still has it. UpdateSize runs without any flag check because either branch
				// can reflow the text.
				MyUseSeparator = UseSeparator;
				MySeparator = Letter;
				if (UseSeparator == true)
				{
					MyTextLetter.UseSeparator = true;
					MyTextLetter.SetSeparatorLetter(Letter);
				}
				else
				{
					MyTextLetter.UseSeparator = false;
				}

				MyTextLetter.ShowCaret = true;
				UpdateSize();
				UpdateScroll();
				MyDevice.FocusControl = this;
				if (UpdateEvent != null && MyTextLetter.HasFlags == true)
					UpdateEvent(true);
				UpdatePaint(false);
				MyTimer.Enabled = true;
			}

			// <summary>折り返し幅を取得、設定します</summary>
			public void ChangedTextWidth(bool UseTextWidth, int TextWidth)
			{
				MyTimer.Enabled = false;

				// Both values are stored for later Install calls; the text then wraps either at
				// the fixed width or at the current display width.
				MyUseTextWidth = UseTextWidth;
				MyTextWidth = TextWidth;

				if (UseTextWidth == true)
					MyTextLetter.SetTextWidth(TextWidth);
				else
					MyTextLetter.SetDisplayWidth(MyDisplayWidth);
				MyTextLetter.ShowCaret = true;
				UpdateSize();
				UpdateScroll();
				MyDevice.FocusControl = this;
				if (UpdateEvent != null && MyTextLetter.HasFlags == true)
					UpdateEvent(true);
				UpdatePaint(false);
				MyTimer.Enabled = true;
			}

			// <summary>文字の配置を取得、設定します</summary>
			public void ChangedAlignment(TDDrawTextAlignment Alignment)
			{
				MyTimer.Enabled = false;

				// Alignment changes go straight to the text object; no extents are recomputed and
				// no UpdateEvent is raised.
				MyAlignment = Alignment;
				MyTextLetter.Alignment = Alignment;

				MyTextLetter.ShowCaret = true;
				UpdateScroll();
				MyDevice.FocusControl = this;
				UpdatePaint(false);
				MyTimer.Enabled = true;
			}

			// <summary>選択しているコピーをします</summary>
			public void CopyToClipboard()
			{
				// Same copy as the first half of SetCaretKeyCopyDelete but with no deletion, caret
				// or timer handling.
				TDDrawTextLetterRestore RestoreSelect = MyTextLetter.GetMemorySelect();
				if (RestoreSelect == null)
				{
					System.Media.SystemSounds.Exclamation.Play();
					return;
				}

				try
				{
					DataObject Data = new DataObject();
					Data.SetText(new string(RestoreSelect.LetterArray));
					Data.SetData("TDFontTextLetterRestore", RestoreSelect);		//文書復帰用テキストをクリップボードに追加
					Clipboard.SetDataObject(Data);
				}
				catch (Exception)
				{
					System.Media.SystemSounds.Exclamation.Play();
				}
			}

			// <summary>クリップボードの文字を取得します</summary>
			public void InsertFromClipboard()
			{
				MyTimer.Enabled = false;

				// This local flag shares the Clipboard class's name, which is why the class is
				// written with its namespace below; it is true only when something was inserted.
				bool Clipboard = false;
				try
				{
					// Formats are tried richest first: the restore object this control writes,
					// then the binary styled format, then plain text.
					if (System.Windows.Forms.Clipboard.ContainsData("TDFontTextLetterRestore") == true)
					{
						TDDrawTextLetterRestore Data = (TDDrawTextLetterRestore)System.Windows.Forms.Clipboard.GetData("TDFontTextLetterRestore");
						if (Data == null)
							System.Media.SystemSounds.Exclamation.Play();
						else
						{
							MyTextLetter.SetCaretMemory(Data);
							Clipboard = true;
						}
					}
					else if (System.Windows.Forms.Clipboard.ContainsData("TDFontTextLetter") == true)
					{
						TDDrawTextLetterRestore Data = GetClipboardToRestore();
						if (Data == null)
							System.Media.SystemSounds.Exclamation.Play();
						else
						{
							MyTextLetter.SetCaretMemory(Data);
							Clipboard = true;
						}
					}
					else if (System.Windows.Forms.Clipboard.ContainsText() == true)
					{
						MyTextLetter.InsertText(System.Windows.Forms.Clipboard.GetText());
						Clipboard = true;
					}
					else
						System.Media.SystemSounds.Exclamation.Play();
				}
				catch (Exception)
				{
					System.Media.SystemSounds.Exclamation.Play();
				}

				// The caret is shown and repainted whatever happened; extents, scrolling and
				// UpdateEvent follow only after a successful insert.
				MyTextLetter.ShowCaret = true;
				MyDevice.FocusControl = this;
				if (Clipboard == true)
				{
					UpdateSize();
					UpdateScroll();
					if (UpdateEvent != null && MyTextLetter.HasFlags == true)
						UpdateEvent(true);
				}
				UpdatePaint(false);
				MyTimer.Enabled = true;
			}

			// <summary>文字列表示の操作を戻します</summary>
			public void RestoreBackward()
			{
				MyTimer.Enabled = false;

				// Undo can change any amount of text, so extents and scrolling are recomputed as
				// after an edit.
				MyTextLetter.RestoreBackward();
				MyTextLetter.ShowCaret = true;
				if (MyTextLetter.HasDisplayChanged == true)
					UpdateSize();
				UpdateScroll();
				MyDevice.FocusControl = this;
				if (UpdateEvent != null && MyTextLetter.HasFlags == true)
					UpdateEvent(true);
				UpdatePaint(false);
				MyTimer.Enabled = true;
			}

			// <summary>文字列表示の操作をやり直します</summary>
			public void RestoreForward()
			{
				MyTimer.Enabled = false;

				// Redo follows the same refresh sequence as undo.
				MyTextLetter.RestoreForward();
				MyTextLetter.ShowCaret = true;
				if (MyTextLetter.HasDisplayChanged == true)
					UpdateSize();
				UpdateScroll();
				MyDevice.FocusControl = this;
				if (UpdateEvent != null && MyTextLetter.HasFlags == true)
					UpdateEvent(true);
				UpdatePaint(false);
				MyTimer.Enabled = true;
			}

			// <summary>編集表示が大きく変更されたときに見た目のサイズを更新します</summary>
			public void UpdateSize()
			{
				// The scroll extent is the text's display size plus both paddings, and on the X
				// axis twice the border size as well.
				int SetMaxX = MyTextLetter.DisplayWidth + MyBorderPadding.Horizontal + MyTextPadding.Horizontal + MyTextLetter.BorderSize * 2;
				int SetMaxY = MyTextLetter.DisplayHeight + MyBorderPadding.Vertical + MyTextPadding.Vertical;

				if (MyScroll.MaxX != SetMaxX)
					MyScroll.MaxX = SetMaxX;
				if (MyScroll.MaxY != SetMaxY)
					MyScroll.MaxY = SetMaxY;

				//文字列X座標を更新します
				int SetLeft = MyBorderPadding.Left + MyTextPadding.Left + MyTextLetter.BorderSize;

				//文字列の表示を更新します
				MyTextLocation.X = (MyWidth - MyTextLetter.DisplayWidth) / 2;
				// The text is centred horizontally but never starts left of the paddings: with a
				// width of 800 and text 600 wide it starts at 100, and with text 790 wide the
				// computed 5 is raised to SetLeft.
				if (MyTextLocation.X < SetLeft)
					MyTextLocation.X = SetLeft;
			}

			// <summary>文字読みの表示を更新します</summary>
			public void UpdateScroll()
			{
				//表示の移動量を算出します
				int SetCaretDisplayX = MyTextLetter.CaretX - MyScroll.PosX;
				// Caret positions are made relative to the view to test whether the caret is
				// visible.
				int SetCaretDisplayY = MyTextLetter.CaretY - MyScroll.PosY;

				int SetPosX = MyScroll.PosX;
				int SetPosY = MyScroll.PosY;
				// SetSubX and SetSubY are the space taken by paddings, border and caret, so a
				// caret within the remaining width and height counts as visible.
				int SetSubX = MyBorderPadding.Horizontal + MyTextPadding.Horizontal + MyTextLetter.CaretWidth + MyTextLetter.BorderSize * 2;
				int SetSubY = MyBorderPadding.Vertical + MyTextPadding.Vertical + MyTextLetter.CaretHeight;

				// When the view is narrower than that space, the caret is centred instead; with a
				// width of 30 and SetSubX of 40 the view starts at CaretX plus 5.
				if (MyWidth <= SetSubX)
					SetPosX = MyTextLetter.CaretX - (MyWidth - SetSubX) / 2;
				else
				{
					// Otherwise the view moves only as far as needed: left to the caret when it is
					// left of the view, or right until the caret sits SetSubX from the right edge.
					if (SetCaretDisplayX < 0)
						SetPosX = MyTextLetter.CaretX;
					if (SetCaretDisplayX > MyWidth - SetSubX)
						SetPosX = MyTextLetter.CaretX + SetSubX - MyWidth;
				}

				// The vertical rule mirrors the horizontal one, using SetSubY and the control
				// height.
				if (MyHeight <= SetSubY)
					SetPosY = MyTextLetter.CaretY - (MyHeight - SetSubY) / 2;
				else
				{
					if (SetCaretDisplayY < 0)
						SetPosY = MyTextLetter.CaretY;
					if (SetCaretDisplayY > MyHeight - SetSubY)
						SetPosY = MyTextLetter.CaretY + SetSubY - MyHeight;
				}

				// The result is clamped to the range 0 to the scroll maximum on both axes.
				if (SetPosX < 0)
					SetPosX = 0;
				if (SetPosX > MyScroll.MaxX)
					SetPosX = MyScroll.MaxX;
				if (SetPosY < 0)
					SetPosY = 0;
				if (SetPosY > MyScroll.MaxY)
					SetPosY = MyScroll.MaxY;

				//スクロールを更新
				if (MyScroll.PosX != SetPosX)
					MyScroll.PosX = SetPosX;
				// Positions are written only when they change.
				if (MyScroll.PosY != SetPosY)
					MyScroll.PosY = SetPosY;
			}

			// <summary>表示倍率を更新します</summary>
			public void UpdateDisplay(double Factor)
			{
				// Only the display zoom changes; the document factor stays, and the new layout
				// requires extents and scrolling to be redone.
				MyTimer.Enabled = false;

				MyDisplayFactor = Factor;
				MyTextLetter.SetDisplayFactor(Factor);
				MyTextLetter.ShowCaret = true;
				UpdateSize();
				UpdateScroll();
				MyDevice.FocusControl = this;
				if (UpdateEvent != null && MyTextLetter.HasFlags == true)
					UpdateEvent(true);
				UpdatePaint(false);
				MyTimer.Enabled = true;
			}

			// <summary>文字列表示を操作するメモリを作成します</summary>
			public TDDrawTextLetterMemory CreateTextMemory(int FontCount, int FontSizeMin, int FontSizeMax, int ColorCount, int LetterLength)
			{
				// Builds a randomly generated styled document: distinct random fonts, distinct
				// random colors, and random character data of the requested length.
				TDDrawTextLetterMemory Memory = new TDDrawTextLetterMemory();
				System.Drawing.FontFamily[] Family = System.Drawing.FontFamily.Families;
				Random Rand = new Random();

				//フォント情報を初期化
				Memory.FontArray = new TDDrawFont[FontCount];
				Memory.FontLetterArray = new char[FontCount][];
				// Each font's character set is the two line-break characters followed by
				// characters 0x20 through 0x7A, which is 91 more, giving 93 entries; all fonts
				// share this one array.
				char[] LetterArray = new char[93];
				LetterArray[0] = System.Environment.NewLine[0];
				LetterArray[1] = System.Environment.NewLine[1];
				//From Basic Latin
				for (ushort Loop = 0x20; Loop <= 0x7A; Loop++)
					LetterArray[Loop - 0x20 + 2] = (char)Loop;
				for (int Loop = 0; Loop < Memory.FontArray.Length; Loop++)
				{
					TDDrawFont SetFont = null;
					// A font is redrawn until it matches none made so far; the size is at most
					// FontSizeMax minus 1 and the style is any flag combination from 0 to 14.
					while (SetFont == null)
					{
						//フォントを作成
						SetFont = new TDDrawFont(Family[Rand.Next(Family.Length)], Rand.Next(FontSizeMin, FontSizeMax), (FontStyle)Rand.Next(15), GraphicsUnit.Pixel);
						//作成したフォントが既存のフォントと被っていないかを確認します
						for (int Sub = 0; Sub < Loop; Sub++)
						{
							// Stops comparing at the first match and discards the candidate so the
							// while loop makes a new one.
							if (Memory.FontArray[Sub].IsEqual(SetFont) == true)
							{
								//既存のフォントと被っているのでフォントの作り直し
								SetFont = null;
								break;
							}
						}
					}
					//作成したフォントとフォント文字列を覚えます
					Memory.FontArray[Loop] = SetFont;
					Memory.FontLetterArray[Loop] = LetterArray;
				}

				//色情報を初期化
				Memory.ColorArray = new uint[ColorCount];
				for (int Loop = 0; Loop < Memory.ColorArray.Length; Loop++)
				{
					// Zero marks "no color yet", so a candidate is retried until it is nonzero and
					// unlike every earlier one; each channel lies in 0 to 199.
					uint SetColor = 0;
					while (SetColor == 0)
					{
						//色を作成
						SetColor = TDDrawSurface.GetColorU(Rand.Next(0, 200), Rand.Next(0, 200), Rand.Next(0, 200));
						//作成した色が既存の色と被っていないかを確認します
						for (int Sub = 0; Sub < Loop; Sub++)
						{
							if (Memory.ColorArray[Sub] == SetColor)
							{
								//既存の色と被っているので色の作り直し
								SetColor = 0;
								break;
							}
						}
					}
					//作成した色を覚えます
					Memory.ColorArray[Loop] = SetColor;
				}

				Memory.LetterCount = LetterLength;
				// Sizes the per-character data for the letter count, then fills it randomly using
				// the given numeric parameters.
				Memory.MakeInfoMemory(Memory.LetterCount);
				Memory.AddInfoRand(Rand, 5, 10, 5, 30, 10, 20, 40, 50);
				return Memory;
			}

			// <summary>文字列表示のプレビュー画像を返します</summary>
			public byte[] CreatePreviewImage()
			{
				// Encodes the current display as PNG bytes, or returns null when no display image
				// is available.
				TDDrawImage PreviewImage = GetDisplayImage();
				if (PreviewImage == null)
					return null;

				return PreviewImage.ToArrayImage(ImageFormat.Png);
			}

			// <summary>文字列をクリア</summary>
			public void Clear()
			{
				// Stops blinking, drops focus, scrolls to the origin and resets the text object;
				// nothing is repainted here.
				MyTimer.Enabled = false;

				MyDevice.FocusControl = null;

				MyScroll.PosX = 0;
				MyScroll.PosY = 0;
				MyTextLetter.Reset();
			}

			// <summary>メッセージを処理を終了してリソースを開放します</summary>
			public void Close()
			{
				// Stops and disposes the timer so no tick runs afterward, and disposes the beam
				// cursor.
				MyTimer.Enabled = false;
				MyTimer.Dispose();
				MyBeamCursor.Dispose();
			}
	}
}
