/*
 * Implements an editable rich-text box on a custom drawing surface. Every letter carries a font
 * index and a color index, and the text, its layout and its selection live in a TDDrawFontLetter
 * engine that this control drives. Mouse and key handlers move the caret, build selections and
 * edit the text. Each edit is first recorded in MyRestore so that RestoreBackward and
 * RestoreForward can undo and redo it. After a change that affects width, UpdateWordMaxWidth,
 * UpdateSize and then the caret or paint update must run in that order. MyTimer.Enabled serves
 * both as the caret blink switch and as the flag that this control is actively editing. Clipboard
 * copy and paste use a private binary format, and the document can be saved, loaded and exported.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Media;
using System.Windows.Forms;
using TDDraw;
using TDDrawUser;

namespace RalmeMex
{
    // 글자 컨트롤
    public class TDFontTextLetterControl : TDDrawControl
    {
        public delegate void CaretHandle(int FontIndex, int ColorIndex);
        public delegate void SelectHandle(bool Select);
        public delegate void ClipboardHandle(bool Insert);
        public delegate void InsertHandle(TDDrawFont[] FontArray, int NewFontCount, uint[] ColorArray, int NewColorCount);
        public delegate void DefaultHandle();
        public delegate void NewHandle(int Index);

        /// <summary>
        /// CaretEvent reports the caret's font and color indices after the caret moves. SelectEvent
        /// reports only changes between an empty and a non-empty selection. ClipboardEvent tells
        /// whether plain text can be pasted. InsertEvent hands over the 256-slot font and color
        /// tables built by a formatted paste, together with the number of newly assigned slots in
        /// each.
        /// </summary>
        public event CaretHandle CaretEvent;
        public event SelectHandle SelectEvent;
        public event ClipboardHandle ClipboardEvent;
        public event InsertHandle InsertEvent;

        /// <summary>
        /// RestoreEvent fires after each undo record is added, and RemoveEvent after text is
        /// deleted. ResizeEvent fires from OnResize only in free-width mode. NewFontEvent and
        /// NewColorEvent fire once, after the first letter typed while MyNewFont or MyNewColor is
        /// set.
        /// </summary>
        public event DefaultHandle RestoreEvent;
        public event DefaultHandle RemoveEvent;
        public event DefaultHandle ResizeEvent;
        public event NewHandle NewFontEvent;
        public event NewHandle NewColorEvent;

        /// <summary>
        /// These are the ASCII backspace and carriage-return codes, compared against
        /// KeyPressEventArgs.KeyChar in OnKeyPress.
        /// </summary>
        const char KeyBack = (char)8;
        const char KeyEnter = (char)13;

        uint MyBackColor;
        /// <summary>
        /// Derived from the back color in the BackColor setter and used for the border and the
        /// markup guide lines in OnPaint.
        /// </summary>
        uint MyBorderColor;
        uint MySelectTextColor;
        uint MySelectBackColor;
        /// <summary>
        /// Set by a left press and cleared on release. Drag selection in OnMouseMoveDown works only
        /// while it is set.
        /// </summary>
        bool MyMouseDown;
        /// <summary>
        /// When set, the next letter typed raises NewFontEvent or NewColorEvent with the caret's
        /// index. They are set when clicking into empty text, by ChangedFont/ChangedColor, or when
        /// typing empties the text.
        /// </summary>
        bool MyNewFont;
        bool MyNewColor;
        bool MyUseTextWidth;
        bool MyUsePreview;
        /// <summary>
        /// True when the press landed inside the selection that was already there. A double-click
        /// then selects the line instead of a word.
        /// </summary>
        bool MyUseLastSelect;
        Padding MyBorderPadding;
        Padding MyTextPadding;
        TDDrawFontLetter MyDrawFontLetter;
        TDFontTextLetterRestore MyRestore;
        TDDrawFont[] MyFontArray;
        uint[] MyColorArray;
        /// <summary>
        /// Width of the widest word. Neither a fixed nor a free text width may be narrower than
        /// this.
        /// </summary>
        int MyWordMaxWidth;
        /// <summary>
        /// These hold the drag anchor and the letter currently under the mouse. The end value -2
        /// means the drag has not yet moved off the pressed letter.
        /// </summary>
        int MySelectBeginIndex;
        int MySelectEndIndex;
        /// <summary>
        /// Mouse x at the press, used for a 2-pixel dead zone before dragging starts a selection.
        /// </summary>
        int MySelectX;
        /// <summary>
        /// Laid-out text size. Width equals MyTextWidth, and height comes from the engine for that
        /// wrap width.
        /// </summary>
        Size MyTextSize;
        int MyTextWidth;
        /// <summary>
        /// Caret rectangle in text coordinates, meaning the px/py offsets used for hit-testing have
        /// been subtracted out.
        /// </summary>
        Rectangle MyCaretRect;
        /// <summary>
        /// Blinks the caret every 500 ms. Its Enabled flag also marks focus: many methods treat
        /// Enabled as "this control is editing".
        /// </summary>
        Timer MyTimer;
        TDMainScroll MyScroll;
        int MyWidth;
        int MyHeight;
        /// <summary>
        /// The previous key code. It lets repeated Up/Down keep one column and stops Ctrl+minus
        /// from repeating.
        /// </summary>
        Keys MyKeyLast;
        /// <summary>
        /// Preferred x column for Up/Down. It is kept across consecutive vertical moves so that
        /// passing through a short line does not pull the caret left.
        /// </summary>
        int MyCaretPosX;
        /// <summary>
        /// Localized message strings, indexed 0 to 9 by the paste and file error paths.
        /// </summary>
        string[] MyLanguage;
        Cursor MyBeamCursor;

        // Value

        public bool ShowMarkup
        {
            // Reports only ShowNewLine; the setter keeps the three markup flags equal.
            get
            {
                return MyDrawFontLetter.ShowNewLine;
            }

            set
            {
                // Returning early here avoids a repaint when the value is unchanged.
                if (MyDrawFontLetter.ShowNewLine == value)
                    return;

                MyDrawFontLetter.ShowNewLine = value;
                MyDrawFontLetter.ShowSeparator = value;
                MyDrawFontLetter.ShowSpace = value;

                UpdatePaint(false);
            }
        }

        public bool ShowCaret
        {
            get
            {
                // Reports whether editing is active, not whether the caret is drawn in the current
                // blink phase.
                return MyTimer.Enabled;
            }
        }

        public bool UseTextWidth
        {
            get
            {
                return MyUseTextWidth;
            }
            // Only stores the flag. SetTextWidth is the path that also clamps the width and
            // recomputes the layout.
            set
            {
                MyUseTextWidth = value;
            }
        }

        public bool UseSeparator
        {
            get
            {
                return MyDrawFontLetter.UseSeparator;
            }
        }

        public bool UsePreview
        {
            get
            {
                return MyUsePreview;
            }
            set
            {
                MyUsePreview = value;
            }
        }

        public Padding BorderPadding
        {
            get
            {
                return MyBorderPadding;
            }
            set
            {
                MyBorderPadding = value;
            }
        }

        public uint BackColor
        {
            get
            {
                return MyBackColor;
            }

            set
            {
                // Zero is replaced by 0xFFFFFFFF (opaque white in ARGB), so the control never gets
                // a zero background.
                if (value == 0)
                    value = uint.MaxValue;

                // 테두리 색상 추가
                MyBackColor = value;
                MyBorderColor = GetColorReference(value, 96, 32);
            }
        }

        public TDDrawFont[] FontArray
        {
            get
            {
                return MyFontArray;
            }

            set
            {
                // The letter engine keeps its own copy of the fonts. InsertText reads null slots
                // here as free, and CopyText writes used entries from here.
                MyFontArray = value;
            }
        }

        public uint[] ColorArray
        {
            get
            {
                return MyColorArray;
            }

            set
            {
                // A zero entry is treated as a free slot by InsertText and is what RemoveColor
                // writes.
                MyColorArray = value;
            }
        }

        public TDFontTextLetterRestore Restore
        {
            get
            {
                return MyRestore;
            }

            set
            {
                MyRestore = value;
            }
        }

        public TDDrawTextAlignment TextAlignment
        {
            get
            {
                return MyDrawFontLetter.Alignment;
            }
        }

        public int TextWidth
        {
            get
            {
                return MyTextWidth;
            }

            set
            {
                MyTextWidth = value;
            }
        }

        public char Separator
        {
            get
            {
                return MyDrawFontLetter.Separator;
            }
        }

        public TDFontTextLetterControl(bool UseSeparator, TDMainScroll Scroll, string Separator)
        {
            MyLanguage = RalmeMexLanguage.TextWriterControlText;

            MyScroll = Scroll;

            char Sep = '-';
            // Only the first character of the string is used. A null or empty string keeps the
            // default '-'.
            if (Separator != null && Separator != String.Empty)
                Sep = Separator[0];

            InstallCursor();
            // InstallColor must run before InstallText, because InstallText copies the selection
            // colors into the engine. If the order were swapped, the engine would receive zeros.
            InstallColor();
            InstallText(UseSeparator, Sep);
            InstallTimer();
        }

        #region 초기화
        void InstallCursor()
        {
            // Builds the I-beam mouse cursor by filling a drawing surface over a TDDrawCursor with
            // opaque black and converting the result into a Forms cursor. OnMouseMove shows it.
            var cursor = new TDDrawCursor(1, 20, 0, 10, true, true);
            var surface = new TDDrawSurface(cursor);
            surface.FillBackground(0xFF000000);
            MyBeamCursor = cursor.GetFormCursor();
        }

        void InstallColor()
        {
            BackColor = 0xFFFFFFFF;
            MySelectTextColor = 0xFFFFFFFF;
            MySelectBackColor = 0xFF7F9FFF;
        }

        void InstallTimer()
        {
            // The timer is created stopped. Edits and focus changes start and stop it.
            MyTimer = new Timer();
            MyTimer.Tick += Timer_Tick;
            MyTimer.Interval = 500;
        }

        void InstallText(bool UseSeparator, char Separator)
        {
            // A 10-pixel border on every side. The text padding is 5 on top and bottom and 0 on
            // the sides; SetTextBorder changes the sides later.
            MyBorderPadding = new Padding(10);
            MyTextPadding = new Padding(0, 5, 0, 5);
            MyRestore = new TDFontTextLetterRestore();
            MyDrawFontLetter = new TDDrawFontLetter();
            // Load applies this same value again, because the engine it loads is a new object.
            MyDrawFontLetter.LetterMemoryExtra = 1000000;

            // 구분선 글꼴
            MyDrawFontLetter.UseSeparator = UseSeparator;
            MyDrawFontLetter.Separator = Separator;

            // 선택 글꼴
            MyDrawFontLetter.SelectTextColor = MySelectTextColor;
            MyDrawFontLetter.SelectBackColor = MySelectBackColor;
        }
        #endregion

        #region 복구
        void RestoreRemoveText(int Index, int Count)
        {
            // Must run before the deletion, because it captures the string, the per-letter info
            // and the sizes of the range. Undo re-inserts exactly these.
            string PrevString = MyDrawFontLetter.GetLetterString(Index, Count);
            byte[] PrevArray = MyDrawFontLetter.GetLetterInfo(Index, Count);
            short[] PrevSizeArray = MyDrawFontLetter.GetLetterSize(Index, Count);
            MyRestore.AddRemoveText(Index, PrevString, PrevArray, PrevSizeArray);

            if (RestoreEvent != null)
                RestoreEvent();
        }

        void RestoreInsertText(int Index, int Count)
        {
            // Called after an insertion, so the range read here holds the letters just inserted.
            // Redo inserts them again from this record.
            string PrevString = MyDrawFontLetter.GetLetterString(Index, Count);
            byte[] PrevArray = MyDrawFontLetter.GetLetterInfo(Index, Count);
            short[] PrevSizeArray = MyDrawFontLetter.GetLetterSize(Index, Count);
            MyRestore.AddInsertText(Index, PrevString, PrevArray, PrevSizeArray);

            if (RestoreEvent != null)
                RestoreEvent();
        }

        void RestoreChangedFont(int FontIndex, int Index, int Count)
        {
            // Captures info and sizes before the font change. Undo writes them back with
            // SetLetterInfo and SetLetterSize; redo re-applies FontIndex.
            byte[] PrevArray = MyDrawFontLetter.GetLetterInfo(Index, Count);
            short[] PrevSizeArray = MyDrawFontLetter.GetLetterSize(Index, Count);
            MyRestore.AddChangedFont(FontIndex, Index, Count, PrevArray, PrevSizeArray);

            if (RestoreEvent != null)
                RestoreEvent();
        }

        void RestoreChangedColor(int ColorIndex, int Index, int Count)
        {
            // Only the info bytes are saved. A color change does not alter letter sizes, so undo
            // restores info alone.
            byte[] PrevArray = MyDrawFontLetter.GetLetterInfo(Index, Count);
            MyRestore.AddChangedColor(ColorIndex, Index, Count, PrevArray);

            if (RestoreEvent != null)
                RestoreEvent();
        }
        #endregion

        #region 이벤트
        void SetSelectEmpty(bool Paint)
        {
            // Does nothing when there is no selection, so SelectEvent(false) fires only on a real
            // change from selected to empty.
            if (MyDrawFontLetter.SelectCount == 0)
                return;

            MyDrawFontLetter.SetSelect(0, 0);

            // 선택 변경 이벤트
            if (SelectEvent != null)
                SelectEvent(false);

            if (Paint)
                UpdatePaint(false);
        }

        void SetSelectEvent(int Index, int Count)
        {
            // Fires SelectEvent(true) only when an empty selection becomes non-empty, and
            // SelectEvent(false) only when a non-empty one becomes empty. Replacing one non-empty
            // selection with another fires nothing.
            if (MyDrawFontLetter.SelectCount == 0)
            {
                MyDrawFontLetter.SetSelect(Index, Count);

                if (MyDrawFontLetter.SelectCount == 0)
                    return;

                if (SelectEvent != null)
                    SelectEvent(true);

                return;
            }

            MyDrawFontLetter.SetSelect(Index, Count);

            if (MyDrawFontLetter.SelectCount == 0 && SelectEvent != null)
                SelectEvent(false);
        }

        void SetSelectText(bool UseAutoScroll)
        {
            // 내부 위치 설정
            int px = MyTextPadding.Left - MyScroll.PosX;
            int py = MyBorderPadding.Top + MyTextPadding.Top - MyScroll.PosY;

            // 정렬 설정
            if (MyUseTextWidth && MyWidth >= MyScroll.MaxX)
                px += (MyWidth - MyTextSize.Width - MyTextPadding.Horizontal) / 2;
            else
                px += MyBorderPadding.Left;

            // 글자 위치 찾기
            var Rectangle = new Rectangle(MyMouseLocation, new Size(1, 0));
            // Hit-tests a 1x0 rectangle at the mouse and returns the letter index under it. The
            // rectangle is passed by ref and may be updated by the engine.
            int Index = GetFontLetterTextIndex(MyDrawFontLetter, px, py, MyTextSize.Width, ref Rectangle);

            // 마우스 자동 이동
            if (UseAutoScroll)
                MyScroll.AutoRun(0, 0, MyWidth, MyHeight, MyMouseLocation, 1, 30);

            // 정상 마우스 위치
            if (MySelectEndIndex == Index)
                return;

            MySelectEndIndex = Index;

            int Begin = MySelectBeginIndex;
            // The selection is inclusive of both the anchor and the current letter. For example,
            // anchor 2 and index 5 select 2..5 (count 4) with the caret at 5. Anchor 5 and index 2
            // select the same range with the caret at 1, that is, before letter 2.
            if (Begin <= Index)
            {
                MyDrawFontLetter.SetCaretIndex(Index);
                MyDrawFontLetter.SetSelect(Begin, Index - Begin + 1);
            }
            else
            {
                MyDrawFontLetter.SetCaretIndex(Index - 1);
                MyDrawFontLetter.SetSelect(Index, Begin - Index + 1);
            }

            // The engine's selection is set directly without SelectEvent. OnMouseUp sends the
            // event once the drag ends.
            UpdatePaint(false);
        }

        /// <summary>
        /// Scrolls just far enough that MyCaretRect is visible, leaving a horizontal margin of
        /// 'space'. It does not repaint; callers repaint afterwards.
        /// </summary>
        void CaretVisible()
        {
            // 스크롤 위치
            int sx = MyScroll.PosX;
            int sy = MyScroll.PosY;

            // 보기 위치
            int px = sx - MyBorderPadding.Left - MyTextPadding.Left;
            int py = sy - MyBorderPadding.Top - MyTextPadding.Top;
            int space = MyTextPadding.Left;

            // 보기 크기 여유폭
            if (MyTextPadding.Horizontal > MyWidth)
                space = MyWidth / 2;

            // 여백이 잠길 때
            if (MyCaretRect.X < px + space)
                sx = MyCaretRect.X + MyBorderPadding.Left + MyTextPadding.Left - space;

            if (MyCaretRect.Y < py)
                sy = MyCaretRect.Y + MyBorderPadding.Top + MyTextPadding.Top;

            // 여백이 잠길 때
            if (MyCaretRect.Right > px + MyWidth - space)
                sx = MyCaretRect.Right + MyBorderPadding.Left + MyTextPadding.Left + space - MyWidth;

            if (MyCaretRect.Bottom > py + MyHeight)
                sy = MyCaretRect.Bottom + MyBorderPadding.Top + MyTextPadding.Top - MyHeight;

            // 변화가 없을 때
            if (MyScroll.PosX == sx && MyScroll.PosY == sy)
                return;

            // 스크롤 표시
            MyScroll.PosX = sx;
            MyScroll.PosY = sy;
        }

        /// <summary>
        /// Re-shows the caret after a move and clears the pending new-font and new-color flags.
        /// UpdateRect is false when KeyUp or KeyDown has already taken the rectangle from their hit
        /// test. Call it after UpdateSize so that the scroll bounds are current.
        /// </summary>
        void UpdateCaret(bool UpdateRect)
        {
            MyNewFont = false;
            MyNewColor = false;
            MyDrawFontLetter.ShowCaret = true;

            // 글자 커서 평균 크기
            if (UpdateRect)
            {
                MyCaretRect = GetFontLetterTextRectangle(MyDrawFontLetter, MyTextWidth, MyDrawFontLetter.CaretIndex);
            }

            // 커서 변경 이벤트
            if (CaretEvent != null)
                CaretEvent(MyDrawFontLetter.CaretFont, MyDrawFontLetter.CaretColor);

            // 스크롤 표시
            CaretVisible();
        }

        /// <summary>
        /// Also clamps a fixed width so that it is never narrower than the widest word. For
        /// example, a fixed width of 100 with a widest word of 140 becomes 140.
        /// </summary>
        void UpdateWordMaxWidth()
        {
            // 최대 단어 회피 크기 수정
            MyWordMaxWidth = MyDrawFontLetter.GetWordMaxWidth();

            if (!MyUseTextWidth)
                return;

            // 고정은 자유 크기보다 클 수 없기 때문
            if (MyTextWidth < MyWordMaxWidth)
                MyTextWidth = MyWordMaxWidth;
        }

        void KeyHome()
        {
            // A caret index of -1 is before the first letter. If the caret is already there, only
            // the selection is cleared.
            if (MyDrawFontLetter.CaretIndex < 0)
            {
                SetSelectEmpty(true);
                return;
            }

            // The timer is stopped during the update so that no tick toggles ShowCaret halfway
            // through. Re-enabling it restarts the 500 ms interval, so the caret stays visible for
            // a full period.
            MyTimer.Enabled = false;
            MyDrawFontLetter.SetCaretIndex(-1);
            SetSelectEmpty(false);
            UpdateCaret(true);
            UpdatePaint(false);
            MyTimer.Enabled = true;
        }

        void KeyEnd()
        {
            if (MyDrawFontLetter.CaretIndex >= MyDrawFontLetter.LetterLength)
            {
                SetSelectEmpty(true);
                return;
            }

            MyTimer.Enabled = false;
            // Home and End jump to the start and end of the whole text, not of the current line.
            MyDrawFontLetter.SetCaretIndex(MyDrawFontLetter.LetterLength);
            SetSelectEmpty(false);
            UpdateCaret(true);
            UpdatePaint(false);
            MyTimer.Enabled = true;
        }

        void KeyLeft()
        {
            // SetCaretLeft returns false when the caret cannot move, and then only the selection
            // is dropped.
            if (!MyDrawFontLetter.SetCaretLeft())
            {
                SetSelectEmpty(true);
                return;
            }

            MyTimer.Enabled = false;
            SetSelectEmpty(false);
            UpdateCaret(true);
            UpdatePaint(false);
            MyTimer.Enabled = true;
        }

        void KeyRight()
        {
            if (!MyDrawFontLetter.SetCaretRight())
            {
                SetSelectEmpty(true);
                return;
            }

            MyTimer.Enabled = false;
            SetSelectEmpty(false);
            UpdateCaret(true);
            UpdatePaint(false);
            MyTimer.Enabled = true;
        }

        void KeyUp()
        {
            // 내부 위치 설정
            int px = MyTextPadding.Left - MyScroll.PosX;
            int py = MyBorderPadding.Top + MyTextPadding.Top - MyScroll.PosY;

            // 정렬 설정
            if (MyUseTextWidth && MyWidth >= MyScroll.MaxX)
                px += (MyWidth - MyTextSize.Width - MyTextPadding.Horizontal) / 2;
            else
                px += MyBorderPadding.Left;

            // A new column is taken from the caret's right edge minus one pixel, unless the
            // previous key was also Up or Down.
            if (MyKeyLast != Keys.Up && MyKeyLast != Keys.Down)
                MyCaretPosX = MyCaretRect.Right - 1;

            // Probes one pixel above the caret's top in view coordinates. If the same letter is
            // hit, the caret is on the first line and nothing moves.
            var Rectangle = new Rectangle(MyCaretPosX + px, MyCaretRect.Y - 1 + py, 0, 0);
            int Index = GetFontLetterTextIndex(MyDrawFontLetter, px, py, MyTextSize.Width, ref Rectangle);
            if (MyDrawFontLetter.CaretIndex == Index)
            {
                SetSelectEmpty(true);
                return;
            }

            // 방향키 설정
            MyTimer.Enabled = false;
            // The hit-test rectangle becomes the caret rectangle once converted back to text
            // coordinates. That is why UpdateCaret(false) skips recomputing it.
            MyCaretRect = Rectangle;
            MyCaretRect.X -= px;
            MyCaretRect.Y -= py;

            MyDrawFontLetter.SetCaretIndex(Index);
            SetSelectEmpty(false);
            UpdateCaret(false);
            UpdatePaint(false);
            MyTimer.Enabled = true;
        }

        void KeyDown()
        {
            // 내부 위치 설정
            int px = MyTextPadding.Left - MyScroll.PosX;
            int py = MyBorderPadding.Top + MyTextPadding.Top - MyScroll.PosY;

            // 정렬 설정
            if (MyUseTextWidth && MyWidth >= MyScroll.MaxX)
                px += (MyWidth - MyTextSize.Width - MyTextPadding.Horizontal) / 2;
            else
                px += MyBorderPadding.Left;

            if (MyKeyLast != Keys.Up && MyKeyLast != Keys.Down)
                MyCaretPosX = MyCaretRect.Right - 1;

            // Probes at the caret's bottom edge, which lies on the next line down.
            var Rectangle = new Rectangle(MyCaretPosX + px, MyCaretRect.Bottom + py, 0, 0);
            int Index = GetFontLetterTextIndex(MyDrawFontLetter, px, py, MyTextSize.Width, ref Rectangle);
            if (MyDrawFontLetter.CaretIndex == Index)
            {
                SetSelectEmpty(true);
                return;
            }

            // 방향키 설정
            MyTimer.Enabled = false;
            MyCaretRect = Rectangle;
            MyCaretRect.X -= px;
            MyCaretRect.Y -= py;

            MyDrawFontLetter.SetCaretIndex(Index);
            SetSelectEmpty(false);
            UpdateCaret(false);
            UpdatePaint(false);
            MyTimer.Enabled = true;
        }

        void KeyCut()
        {
            // 잘라내기
            bool Selected = MyDrawFontLetter.SetSelectNormalize();
            if (!Selected)
            {
                SystemSounds.Exclamation.Play();
                return;
            }

            MyTimer.Enabled = false;

            // 선택 복사
            if (!CopyText())
            {
                SystemSounds.Exclamation.Play();
                MyTimer.Enabled = true;
                return;
            }

            // 선택 지우기
            RestoreRemoveText(MyDrawFontLetter.SelectIndex, MyDrawFontLetter.SelectCount);

            MyDrawFontLetter.DeleteCaretSelectLetter();

            // 선택 변경 이벤트
            if (SelectEvent != null)
                SelectEvent(false);

            // 최대 단어 회피 크기 수정
            UpdateWordMaxWidth();

            // 크기 변경
            UpdateSize();

            // 글자 커서 평균 크기
            MyCaretRect = GetFontLetterTextRectangle(MyDrawFontLetter, MyTextWidth, MyDrawFontLetter.CaretIndex);
            MyDrawFontLetter.ShowCaret = true;

            // 제거 이벤트
            if (RemoveEvent != null)
                RemoveEvent();

            // 커서 변경 이벤트
            if (CaretEvent != null)
                CaretEvent(MyDrawFontLetter.CaretFont, MyDrawFontLetter.CaretColor);

            // 스크롤 표시
            CaretVisible();
            UpdatePaint(false);
            MyTimer.Enabled = true;
        }

        void KeyCopy()
        {
            if (!CopyText())
                SystemSounds.Exclamation.Play();
        }

        /// <summary>
        /// Needs plain text on the clipboard. The private "TDFontTextLetter" byte data is optional,
        /// and when it is missing, the text is pasted with the caret's font and color.
        /// </summary>
        void KeyInsert()
        {
            if (!Clipboard.ContainsText())
            {
                SystemSounds.Exclamation.Play();
                return;
            }

            MemoryStream Stream = null;
            BinaryReader Reader = null;
            if (Clipboard.ContainsData("TDFontTextLetter"))
            {
                byte[] Array = (byte[])Clipboard.GetData("TDFontTextLetter");
                Stream = new MemoryStream(Array, false);
                Reader = new BinaryReader(Stream);
            }

            // A null reader selects the plain-text path in InsertText; otherwise the formatted
            // path is used.
            InsertText(Clipboard.GetText(), Reader);

            if (Reader != null)
            {
                Reader.Close();
                Reader = null;
                Stream.Close();
                Stream = null;
            }

            GC.Collect();
        }

        void KeySeparator()
        {
            // SetCaretSeparator returns false when no separator can be placed at the caret.
            // Inserting one changes widths, so the layout is recomputed before the caret is
            // placed.
            if (!MyDrawFontLetter.SetCaretSeparator())
            {
                SystemSounds.Exclamation.Play();
                return;
            }

            // 최대 단어 회피 크기 수정
            UpdateWordMaxWidth();

            // 크기 변경
            UpdateSize();

            MyTimer.Enabled = false;
            SetSelectEmpty(false);
            UpdateCaret(true);
            UpdatePaint(false);
            MyTimer.Enabled = true;
        }
        #endregion
        #region 타이머
        private void Timer_Tick(object sender, EventArgs e)
        {
            // Each tick flips caret visibility and redraws through DrawControl.
            MyDrawFontLetter.ShowCaret = !MyDrawFontLetter.ShowCaret;
            DrawControl();
        }
        #endregion

        #region 기능
        protected override void OnResize()
        {
            // 크기 변경
            MyWidth = MyDisplayRect.Width;
            MyHeight = MyDisplayRect.Height;

            // 글자 출력 영역
            UpdateSize();

            // 크기 변경 이벤트
            if (!MyUseTextWidth && ResizeEvent != null)
                ResizeEvent();

            // 커서 검사
            if (MyTimer.Enabled)
                MyCaretRect = GetFontLetterTextRectangle(MyDrawFontLetter, MyTextWidth, MyDrawFontLetter.CaretIndex);
        }

        protected override void OnPaint()
        {
            // 배경 색상
            FillBackground(MyBackColor);

            // 보기 크기
            int w = MyWidth;
            int h = MyHeight;

            // 보일 여백의 크기
            int BorderLeft = w - MyTextSize.Width - MyTextPadding.Horizontal;

            // 시작 위치
            int x = MyBorderPadding.Left - MyScroll.PosX;
            int y = MyBorderPadding.Top - MyScroll.PosY;

            // 텍스트 꼬리 크기
            int TextTail = (BorderLeft - x);

            // 중앙 정렬 조정
            if (MyUseTextWidth && w >= MyScroll.MaxX)
            {
                x = BorderLeft / 2;
                TextTail = BorderLeft - x;
            }

            // 줄바꿈 표시
            if (MyDrawFontLetter.ShowNewLine)
            {
                DrawLineY(x + MyTextPadding.Left, 0, h, MyBorderColor);
                // The two guide lines mark the left and right edges of the wrap area. The right
                // one works out to x + TextPadding.Left + MyTextSize.Width.
                DrawLineY(w - TextTail - MyTextPadding.Right, 0, h, MyBorderColor);
            }

            // 테두리 표시
            DrawBorder(x, TextTail, y, 0, MyBorderColor);

            // 글자 표시
            DrawFontLetterText(MyDrawFontLetter, x + MyTextPadding.Left, y + MyTextPadding.Top, MyTextSize.Width, x, y, MyTextSize.Width + MyTextPadding.Horizontal, MyTextSize.Height + MyTextPadding.Vertical);
        }

        protected override void OnMouseMove(bool Activated)
        {
            if (Activated)
                MyDevice.Cursor = MyBeamCursor;
        }

        protected override void OnMouseLeave()
        {
        }

        protected override void OnMouseMoveDown()
        {
            if (!MyMouseDown)
                return;

            // The first move must leave a 5-pixel-wide band (press x ± 2) before selection begins,
            // so a slightly shaky click does not select. Only x is tested.
            if (MySelectEndIndex == -2 && MyMouseLocation.X <= MySelectX + 2 && MyMouseLocation.X >= MySelectX - 2)
                return;

            SetSelectText(true);
        }

        protected override void OnMouseDown(MouseButtons Button)
        {
            if (Button != MouseButtons.Left)
                return;

            MyMouseDown = true;

            // 내부 위치 설정
            int px = MyTextPadding.Left - MyScroll.PosX;
            int py = MyBorderPadding.Top + MyTextPadding.Top - MyScroll.PosY;

            // 정렬 설정
            if (MyUseTextWidth && MyWidth >= MyScroll.MaxX)
                px += (MyWidth - MyTextSize.Width - MyTextPadding.Horizontal) / 2;
            else
                px += MyBorderPadding.Left;

            // 글자 위치 찾기
            var Rectangle = new Rectangle(MyMouseLocation, new Size(1, 0));
            int Index = GetFontLetterTextIndex(MyDrawFontLetter, px, py, MyTextSize.Width, ref Rectangle);

            // 입력 포커스 설정
            if (MyDevice.FocusControl == this)
            {
                // 단락 선택은 글자 선택후 중앙을 더블 클릭 => 단락을 이미 선택한 상태를 유지
                if (MyDrawFontLetter.SelectCount != 0)
                {
                    if (Index >= MyDrawFontLetter.SelectIndex && Index < MyDrawFontLetter.SelectIndex + MyDrawFontLetter.SelectCount)
                        MyUseLastSelect = true;
                    else
                        MyUseLastSelect = false;
                }
                else
                {
                    MyUseLastSelect = false;
                }
            }
            else
            {
                // A press on an unfocused control takes focus and always starts a word
                // double-click.
                MyDevice.FocusControl = this;
                MyUseLastSelect = false;
            }

            // 방향키 초기화
            MyCaretRect = Rectangle;
            MyCaretRect.X -= px;
            MyCaretRect.Y -= py;
            // Keys.Cancel makes the next Up or Down read a fresh column from MyCaretRect.
            MyKeyLast = Keys.Cancel;

            // 선택 시작
            MySelectX = MyMouseLocation.X;
            MySelectBeginIndex = Index;
            // -2 cannot be a real index, so the first SetSelectText always applies.
            MySelectEndIndex = -2;

            // The caret stays hidden and the blink timer stopped until the mouse is released.
            MyDrawFontLetter.ShowCaret = false;

            MyTimer.Enabled = false;
            MyDrawFontLetter.SetCaretIndex(Index);

            // In empty text the first typed letter reports its font and color through the new-font
            // and new-color events.
            if (MyDrawFontLetter.LetterLength == 0)
            {
                MyNewFont = true;
                MyNewColor = true;
            }
            else
            {
                MyNewFont = false;
                MyNewColor = false;
            }

            SetSelectEmpty(false);

            // 커서 변경 이벤트
            if (CaretEvent != null)
                CaretEvent(MyDrawFontLetter.CaretFont, MyDrawFontLetter.CaretColor);

            UpdatePaint(false);
        }

        protected override void OnMouseUp(MouseButtons Button)
        {
            if (!MyMouseDown || Button != MouseButtons.Left)
                return;

            // Stops any auto-scroll that was started while dragging.
            MyScroll.AutoStop();
            MyMouseDown = false;

            // 글자 커서 평균 크기
            MyCaretRect = GetFontLetterTextRectangle(MyDrawFontLetter, MyTextWidth, MyDrawFontLetter.CaretIndex);

            MyDrawFontLetter.ShowCaret = true;
            MyTimer.Enabled = true;

            // 선택 변경 이벤트
            if (MyDrawFontLetter.SelectCount != 0 && SelectEvent != null)
                SelectEvent(true);

            UpdatePaint(false);
        }

        protected override void OnMouseDoubleClick()
        {
            // 클릭 실패시 사라짐
            if (MyUseLastSelect)
            {
                // SetSelectLine and SetSelectWord return false when nothing could be selected, and
                // then nothing is repainted.
                if (!MyDrawFontLetter.SetSelectLine(MyDrawFontLetter.CaretIndex))
                    return;
            }
            else
            {
                if (!MyDrawFontLetter.SetSelectWord(MyDrawFontLetter.CaretIndex))
                    return;
            }

            // 선택 변경 이벤트
            if (SelectEvent != null)
                SelectEvent(true);

            UpdatePaint(false);
        }

        protected override void OnMouseWheelX()
        {
            // Each wheel delta unit scrolls 20 pixels.
            MyScroll.PosX += MyMouseWheelXDelta * 20;
            UpdatePaint(false);
        }

        protected override void OnMouseWheelY()
        {
            MyScroll.PosY += MyMouseWheelYDelta * 20;
            UpdatePaint(false);
        }

        protected override void OnAutoScroll()
        {
            // Auto-scroll moves the text under a stationary mouse, so the letter under it is
            // looked up again.
            SetSelectText(false);
        }

        protected override void OnLostFocus()
        {
            // While MyDevice.MouseControl is set, losing focus is ignored and the control keeps
            // its caret and selection.
            if (MyDevice.MouseControl != null)
                return;

            MyDevice.FocusControl = null;
            MyTimer.Enabled = false;
            SetSelectEmpty(false);

            MyDrawFontLetter.ShowCaret = false;
            UpdatePaint(false);
        }

        protected override void OnClipboardChanged()
        {
            if (ClipboardEvent == null)
                return;

            // The flag tells the owner whether a paste is possible.
            if (Clipboard.ContainsText())
                ClipboardEvent(true);
            else
                ClipboardEvent(false);
        }

        protected override void OnKeyDown(KeyEventArgs Args)
        {
            switch (Args.KeyCode)
            {
                case Keys.Home:
                    KeyHome();
                    break;
                case Keys.End:
                    KeyEnd();
                    break;
                case Keys.Left:
                    KeyLeft();
                    break;
                case Keys.Right:
                    KeyRight();
                    break;
                case Keys.Up:
                    KeyUp();
                    break;
                case Keys.Down:
                    KeyDown();
                    break;
                // C, X and V act only with Ctrl held; without it they fall through to key-press
                // typing.
                case Keys.C:
                    // ctrl + C
                    if (!MyKeyControlDown)
                        break;

                    Args.Handled = true;
                    KeyCopy();
                    break;

                case Keys.X:
                    // ctrl + X
                    if (!MyKeyControlDown)
                        break;

                    Args.Handled = true;
                    KeyCut();
                    break;

                case Keys.V:
                    // ctrl + V
                    if (!MyKeyControlDown)
                        break;

                    KeyInsert();
                    break;

                case Keys.OemMinus:
                    // ctrl + -
                    if (MyKeyControlDown && MyKeyLast != Keys.OemMinus)
                    {
                        Args.Handled = true;
                        KeySeparator();
                    }
                    break;
            }
            // 이전 입력 기록
            MyKeyLast = Args.KeyCode;
        }

        protected override void OnKeyUp(KeyEventArgs Args)
        {
            // Any key release re-enables blinking.
            MyTimer.Enabled = true;
        }

        protected override void OnKeyPress(KeyPressEventArgs Args)
        {
            // 조합키 검사
            if (MyKeyControlDown && !MyKeyAltDown)
                return;

            MyTimer.Enabled = false;

            // 잘라내기
            bool Selected = MyDrawFontLetter.SetSelectNormalize();
            if (Selected)
            {
                RestoreRemoveText(MyDrawFontLetter.SelectIndex, MyDrawFontLetter.SelectCount);

                MyDrawFontLetter.DeleteCaretSelectLetter();

                // 선택 변경 이벤트
                if (SelectEvent != null)
                    SelectEvent(false);
            }

            char Letter = Args.KeyChar;
            switch (Letter)
            {
                case KeyBack:
                    // Backspace does nothing more after a selection was removed, or when the caret
                    // is before the first letter.
                    if (!Selected && MyDrawFontLetter.CaretIndex >= 0)
                    {
                        // A line break is two letters (see the Enter case), so a caret that
                        // follows one records the two letters ending at the caret. Otherwise only
                        // the single letter at the caret is recorded.
                        if (MyDrawFontLetter.IsCaretNewLine)
                            RestoreRemoveText(MyDrawFontLetter.CaretIndex - 1, 2);
                        else
                            RestoreRemoveText(MyDrawFontLetter.CaretIndex, 1);

                        MyDrawFontLetter.DeleteCaretLetter();
                        // Setting the caret again at its own index refreshes the engine's caret
                        // state after the deletion.
                        MyDrawFontLetter.SetCaretIndex(MyDrawFontLetter.CaretIndex);

                        Selected = true;
                    }
                    break;

                case KeyEnter:
                    // 줄바꿈 문자 입력
                    MyDrawFontLetter.InsertCaretNewLine();
                    // After the insert, the caret sits on the second of the two new letters, so
                    // the record starts one before it.
                    RestoreInsertText(MyDrawFontLetter.CaretIndex - 1, 2);
                    break;

                default:
                    // 글자 입력
                    MyDrawFontLetter.InsertCaretChar(Letter);
                    // After InsertCaretChar the caret index is the new letter, which is the single
                    // letter recorded.
                    RestoreInsertText(MyDrawFontLetter.CaretIndex, 1);
                    break;
            }

            // 최대 단어 회피 크기 수정
            UpdateWordMaxWidth();

            // 크기 변경
            UpdateSize();

            // 글자 커서 평균 크기
            MyCaretRect = GetFontLetterTextRectangle(MyDrawFontLetter, MyTextWidth, MyDrawFontLetter.CaretIndex);
            MyDrawFontLetter.ShowCaret = true;

            // 커서 입력 이벤트
            if (MyNewFont)
            {
                MyNewFont = false;
                if (NewFontEvent != null)
                    NewFontEvent(MyDrawFontLetter.CaretFont);
            }

            // 커서 입력 이벤트
            if (MyNewColor)
            {
                MyNewColor = false;
                if (NewColorEvent != null)
                    NewColorEvent(MyDrawFontLetter.CaretColor);
            }

            if (Selected)
            {
                // 제거 이벤트
                if (RemoveEvent != null)
                    RemoveEvent();

                // 커서 변경 이벤트
                if (CaretEvent != null)
                    CaretEvent(MyDrawFontLetter.CaretFont, MyDrawFontLetter.CaretColor);

                // If the edit emptied the text, the next typed letter reports its font and color
                // again.
                if (MyDrawFontLetter.LetterLength == 0)
                {
                    MyNewFont = true;
                    MyNewColor = true;
                }
            }

            CaretVisible();
            UpdatePaint(false);
            MyTimer.Enabled = true;
        }
        #endregion

        #region 기능
        /// <summary>
        /// Fills the control with random demonstration content: fonts from the first 16 installed
        /// families at 20 to 59 pixels in italics, random colors with components from 0 to 199, and
        /// 32 lines of letters and digits. It needs at least 16 installed font families.
        /// </summary>
        public void InstallTest()
        {
            MyDrawFontLetter.ShowNewLine = true;
            MyDrawFontLetter.ShowSeparator = true;
            MyDrawFontLetter.ShowSpace = true;

            MyDrawFontLetter.SelectTextColor = MySelectTextColor;
            MyDrawFontLetter.SelectBackColor = MySelectBackColor;

            // 폰트 설정
            var Random = new Random();
            var Array = FontFamily.Families;
            MyFontArray = new TDDrawFont[16];
            for (int i = 0; i < MyFontArray.Length; i++)
            {
                if (i != 46)
                    MyFontArray[i] = new TDDrawFont(Array[i], Random.Next(20, 60), FontStyle.Italic, GraphicsUnit.Pixel);
                else
                    MyFontArray[i] = MyFontArray[i - 1];
            }

            MyDrawFontLetter.SetFont(MyFontArray);

            // 색상 설정
            MyColorArray = new uint[16];
            for (int i = 0; i < 16; i++)
            {
                MyColorArray[i] = GetColorU(Random.Next(0, 200), Random.Next(0, 200), Random.Next(0, 200));
            }

            MyDrawFontLetter.SetColor(MyColorArray);

            // 글자 설정
            string AlpabetContents = "abcdefghij  klmnopqrs tuvwxyz ";
            string NumberContents = "1234567890 ";
            string AlpabetUpperContents = "ABCDEFG HIJKLMNOPQR  STUVWXYZ ";
            string Contents = AlpabetContents + NumberContents + AlpabetUpperContents;
            MyDrawFontLetter.InsertChar(Random.Next(0, 16), Random.Next(0, 16), ' ', -1);
            for (var i = 0; i < 32; i++)
            {
                // Each line starts with a line break, and each letter gets random font and color
                // indices from 0 to 15.
                MyDrawFontLetter.InsertString(Random.Next(0, 16), Random.Next(0, 16), 0, Environment.NewLine, -1, -1);
                foreach (var x in Contents)
                    MyDrawFontLetter.InsertChar(Random.Next(0, 16), Random.Next(0, 16), x, -1);
            }

            MyDrawFontLetter.SetSeparator('-');
            MyDrawFontLetter.InsertSeparator(0x0A);
            MyDrawFontLetter.InsertSeparator(0x23);
            MyDrawFontLetter.InsertSeparator(0x2D);

            UpdateWordMaxWidth();
        }

        /// <summary>
        /// Rebuilds the document from the compressed form produced by Argument. The font and color
        /// tables are set first, then the letter count, the per-letter info and the per-font size
        /// tables.
        /// </summary>
        public void Install(TDFontTextLetterArgs Args)
        {
            // 폰트 설정
            MyDrawFontLetter.SetFont(Args.FontList.ToArray());
            MyDrawFontLetter.SetColor(Args.ColorList.ToArray());
            if (Args.UseSeparator)
                MyDrawFontLetter.SetSeparator(Args.Separator);

            MyDrawFontLetter.SetLetterLength(Args.TextLength);

            // 폰트 설정 압축
            MyDrawFontLetter.SetInfoTypeCompress(Args.InfoTypeArray);
            // The per-letter font and color index arrays exist only when there is more than one
            // font or color; with a single entry every letter uses index 0. This mirrors Argument.
            if (Args.InfoFontArray != null && Args.FontList.Count > 1)
                MyDrawFontLetter.SetInfoFontCompress(Args.InfoFontArray, Args.FontList.Count);
            if (Args.InfoColorArray != null && Args.ColorList.Count > 1)
                MyDrawFontLetter.SetInfoColorCompress(Args.InfoColorArray, Args.ColorList.Count);

            // 글자 크기 설정
            if (Args.InfoIndexArray != null && Args.InfoIndexCount > 1)
                MyDrawFontLetter.SetLetterIndexCompress(Args.InfoIndexArray, Args.InfoIndexCount);

            for (int i = 0; i < Args.FontList.Count; i++)
            {
                // LetterList[i] and LetterSizeList[i] give the letters measured for font i and
                // their sizes.
                MyDrawFontLetter.SetFontLetterSize(i, Args.LetterList[i], Args.LetterSizeList[i]);
            }

            // 글자 맞춤
            if (Args.UseTextWidth)
            {
                MyUseTextWidth = true;
                MyTextWidth = Args.TextWidth;
            }
            else
            {
                MyUseTextWidth = false;
                MyTextWidth = 0;
            }

            // 표식 표시
            ShowMarkup = Args.ShowMarkup;

            // 배경 색상
            BackColor = Args.BackColor;

            // 텍스트 정렬 기능
            MyDrawFontLetter.Alignment = Args.TextAlignment;

            // 최대 단어 회피 크기 수정
            UpdateWordMaxWidth();
        }

        public byte[] MakePreview()
        {
            // Returns null when the view is 1 pixel or smaller in either direction.
            if (MyWidth <= 1 || MyHeight <= 1)
                return null;

            TDDrawImage Image = new TDDrawImage(MyWidth, MyHeight, false);
            // Renders the current view into an image and returns it encoded as PNG bytes.
            CopyToImage(Image, 0, 0);

            Image.ChangedAlpha(0x00, 0xFF);

            return Image.ToArrayImage(ImageFormat.Png);
        }

        // 텍스트 정렬
        public void SetTextAlignment(TDDrawTextAlignment Alignment)
        {
            // Changing alignment drops focus, the caret and the selection, then repaints.
            MyTimer.Enabled = false;
            MyDevice.FocusControl = null;
            MyDrawFontLetter.ShowCaret = false;

            MyDrawFontLetter.Alignment = Alignment;

            SetSelectEmpty(false);
            UpdatePaint(false);
        }

        // 고정된 박스
        public void SetTextWidth(bool Used, int TextWidth)
        {
            // In free-width mode MyTextWidth is not set here; UpdateSize derives it from the
            // control width.
            MyUseTextWidth = Used;
            if (Used)
            {
                MyTextWidth = TextWidth;

                // 고정은 자유 크기보다 클 수 없기 때문
                if (MyTextWidth < MyWordMaxWidth)
                    MyTextWidth = MyWordMaxWidth;
            }

            // 박스 크기
            UpdateSize();

            MyTimer.Enabled = false;
            MyDevice.FocusControl = null;
            MyDrawFontLetter.ShowCaret = false;
            SetSelectEmpty(false);

            UpdatePaint(false);
        }

        // 여백 크기
        public bool SetTextBorder(int Size)
        {
            // Sets equal left and right text padding and returns false when the size is unchanged
            // (only the left side is compared). Relayout and repaint are left to the caller.
            if (MyTextPadding.Left == Size)
                return false;

            MyTextPadding.Left = Size;
            MyTextPadding.Right = Size;

            return true;
        }

        // 폰트 설정
        public void SetFont(TDDrawFont Font, int Index)
        {
            // These update only the engine's font and color tables; MyFontArray and MyColorArray
            // are not touched.
            MyDrawFontLetter.SetFont(Font, Index);
        }

        public void SetColor(uint Color, int Index)
        {
            MyDrawFontLetter.SetColor(Color, Index);
        }

        public void SetSeparator(bool Used, char Letter)
        {
            // Switching the separator character only needs a repaint. Removing separators changes
            // word widths, so the layout is recomputed and focus is dropped.
            if (Used)
            {
                MyDrawFontLetter.SetSeparator(Letter);
                UpdatePaint(false);
            }
            else
            {
                MyDrawFontLetter.RemoveSeparator();

                UpdateWordMaxWidth();

                // 크기 변경
                UpdateSize();

                MyTimer.Enabled = false;
                MyDevice.FocusControl = null;
                MyDrawFontLetter.ShowCaret = false;
                SetSelectEmpty(false);

                UpdatePaint(false);
            }
        }

        public bool SetFontUsedArray(int[] FontUsedArray, int UsedValue, int NoUsedValue)
        {
            // Passes the call through to the engine, which fills the array using the given used
            // and not-used marker values.
            return MyDrawFontLetter.SetFontUsedArray(FontUsedArray, UsedValue, NoUsedValue);
        }

        public bool SetColorUsedArray(int[] ColorUsedArray, int UsedValue, int NoUsedValue)
        {
            return MyDrawFontLetter.SetColorUsedArray(ColorUsedArray, UsedValue, NoUsedValue);
        }

        public void RemoveFont(int Index)
        {
            // 폰트 정보는 그대로 두고 체크만 제거
            MyDrawFontLetter.SetFont((TDDrawFont)null, Index);

            // 컨트롤러가 아니라면 끝냄
            if (MyDevice.FocusControl != this)
                return;

            // 커서 폰트 인덱스가 제거된 폰트면 범위를 벗어나므로 재설정
            if (MyDrawFontLetter.CaretFont == Index)
            {
                MyTimer.Enabled = false;
                MyDrawFontLetter.SetCaretIndex(MyDrawFontLetter.CaretIndex);
                MyDrawFontLetter.ShowCaret = true;

                MyCaretRect = GetFontLetterTextRectangle(MyDrawFontLetter, MyTextWidth, MyDrawFontLetter.CaretIndex);
                CaretVisible();
                UpdatePaint(false);
                MyTimer.Enabled = true;
            }
        }

        public void RemoveColor(int Index)
        {
            // Zero marks a free color slot, the same value InsertText looks for.
            MyDrawFontLetter.SetColor(0, Index);
        }

        /// <summary>
        /// Returns true only when selected text was restyled. Without focus nothing happens.
        /// Without a selection only the caret's font changes for the next typed letters, and
        /// NewFont decides whether that letter raises NewFontEvent.
        /// </summary>
        public bool ChangedFont(bool NewFont, int FontIndex)
        {
            if (MyDevice.FocusControl != this)
                return false;

            // 블럭 선택을 하지 않음
            if (MyDrawFontLetter.SelectCount == 0)
            {
                //입력이 변할 때만
                MyNewFont = NewFont;

                // 커서의 글꼴 변경
                MyTimer.Enabled = false;
                MyDrawFontLetter.SetCaretFont(FontIndex);
                MyDrawFontLetter.ShowCaret = true;

                // 글자 커서 평균 크기
                MyCaretRect = GetFontLetterTextRectangle(MyDrawFontLetter, MyTextWidth, MyDrawFontLetter.CaretIndex);
                CaretVisible();
                UpdatePaint(false);
                MyTimer.Enabled = true;

                return false;
            }

            int Index = MyDrawFontLetter.SelectIndex;
            int Count = MyDrawFontLetter.SelectCount;

            MyTimer.Enabled = false;
            // The undo record is taken before the change. A font change alters letter widths, so
            // the layout, the widest word and the caret position all need refreshing.
            RestoreChangedFont(FontIndex, Index, Count);
            MyDrawFontLetter.ChangedFont(FontIndex, Index, Count);
            MyDrawFontLetter.ShowCaret = true;

            UpdateWordMaxWidth();
            UpdateSize();

            MyDrawFontLetter.SetCaretIndex(MyDrawFontLetter.CaretIndex);
            MyCaretRect = GetFontLetterTextRectangle(MyDrawFontLetter, MyTextWidth, MyDrawFontLetter.CaretIndex);

            CaretVisible();
            UpdatePaint(false);
            MyTimer.Enabled = true;

            return true;
        }

        public bool ChangedColor(bool NewColor, int ColorIndex)
        {
            if (MyDevice.FocusControl != this)
                return false;

            // 블럭 선택을 하지 않음
            if (MyDrawFontLetter.SelectCount == 0)
            {
                //입력이 변할 때만
                MyNewColor = NewColor;

                // 커서의 색상 변경
                MyTimer.Enabled = false;
                MyDrawFontLetter.SetCaretColor(ColorIndex);
                MyDrawFontLetter.ShowCaret = true;

                // 글자 커서 평균 크기
                MyCaretRect = GetFontLetterTextRectangle(MyDrawFontLetter, MyTextWidth, MyDrawFontLetter.CaretIndex);
                CaretVisible();
                UpdatePaint(false);
                MyTimer.Enabled = true;

                return false;
            }

            int Index = MyDrawFontLetter.SelectIndex;
            int Count = MyDrawFontLetter.SelectCount;

            // A color change leaves the layout intact, so recording and repainting are enough; the
            // caret and timer are not touched.
            RestoreChangedColor(ColorIndex, Index, Count);
            MyDrawFontLetter.ChangedColor(ColorIndex, Index, Count);

            UpdatePaint(false);

            return true;
        }

        public void FindFont(int FontIndex)
        {
            // 시작 위치
            int Index = 0;
            // While editing, the search starts after the caret so that repeated calls step to the
            // next run. Otherwise it starts at the first letter.
            if (MyTimer.Enabled)
                Index = MyDrawFontLetter.CaretIndex + 1;

            // 찾기
            int SelectCount = 0;
            int SelectIndex = MyDrawFontLetter.FindFont(FontIndex, Index, ref SelectCount);
            // With no match ahead, the search wraps once to the start. If that also finds nothing,
            // the control is left unchanged.
            if (SelectCount == 0)
            {
                SelectIndex = MyDrawFontLetter.FindFont(FontIndex, 0, ref SelectCount);
                if (SelectCount == 0)
                    return;
            }

            // 커서 위치
            Index = SelectIndex + SelectCount - 1;

            MyTimer.Enabled = false;
            MyDevice.FocusControl = this;
            SetSelectEvent(SelectIndex, SelectCount);

            MyDrawFontLetter.SetCaretIndex(Index);
            UpdateCaret(true);

            UpdatePaint(false);
            MyTimer.Enabled = true;
        }

        public void FindColor(int ColorIndex)
        {
            // 시작 위치
            int Index = 0;
            if (MyTimer.Enabled)
                Index = MyDrawFontLetter.CaretIndex + 1;

            // 찾기
            int SelectCount = 0;
            int SelectIndex = MyDrawFontLetter.FindColor(ColorIndex, Index, ref SelectCount);
            if (SelectCount == 0)
            {
                SelectIndex = MyDrawFontLetter.FindColor(ColorIndex, 0, ref SelectCount);
                if (SelectCount == 0)
                    return;
            }

            // 커서 위치
            Index = SelectIndex + SelectCount - 1;

            MyTimer.Enabled = false;
            MyDevice.FocusControl = this;
            SetSelectEvent(SelectIndex, SelectCount);

            MyDrawFontLetter.SetCaretIndex(Index);
            UpdateCaret(true);

            UpdatePaint(false);
            MyTimer.Enabled = true;
        }

        /// <summary>
        /// Undoes one recorded step and puts the caret at the end of the affected range. For
        /// example, undoing an insert of "abc" at 5 deletes letters 5 to 7 and leaves the caret at
        /// 4, before the removed range.
        /// </summary>
        public void RestoreBackward(ITDFontTextLetterRestore Item)
        {
            if (Item == null)
                return;

            int Index = 0;
            switch (Item.Type)
            {
                case TDFontTextLetterRestoreType.InsertText:
                    TDFontTextLetterRestoreInsertText InsertText = (TDFontTextLetterRestoreInsertText)Item;
                    MyDrawFontLetter.DeleteLetter(InsertText.Index, InsertText.Text.Length);
                    Index = InsertText.Index - 1;
                    break;

                case TDFontTextLetterRestoreType.RemoveText:
                    TDFontTextLetterRestoreRemoveText RemoveText = (TDFontTextLetterRestoreRemoveText)Item;
                    // Re-inserts the deleted letters with their saved info and sizes, so the
                    // original fonts and colors come back unchanged.
                    MyDrawFontLetter.InsertLetter(RemoveText.Index, RemoveText.Text, RemoveText.InfoArray, RemoveText.SizeArray);
                    Index = RemoveText.Index + RemoveText.Text.Length - 1;
                    break;

                case TDFontTextLetterRestoreType.ChangedFont:
                    TDFontTextLetterRestoreChangedFont ChangedFontText = (TDFontTextLetterRestoreChangedFont)Item;
                    // Writes back the info and sizes captured before the font change.
                    MyDrawFontLetter.SetLetterInfo(ChangedFontText.Index, ChangedFontText.InfoArray);
                    MyDrawFontLetter.SetLetterSize(ChangedFontText.Index, ChangedFontText.SizeArray);
                    Index = ChangedFontText.Index + ChangedFontText.Count - 1;
                    break;

                case TDFontTextLetterRestoreType.ChangedColor:
                    TDFontTextLetterRestoreChangedColor ChangedColorText = (TDFontTextLetterRestoreChangedColor)Item;
                    MyDrawFontLetter.SetLetterInfo(ChangedColorText.Index, ChangedColorText.InfoArray);
                    Index = ChangedColorText.Index + ChangedColorText.Count - 1;
                    break;
            }

            // Any of these steps can change widths, so the layout is recomputed before the caret
            // is shown.
            UpdateWordMaxWidth();
            UpdateSize();

            MyTimer.Enabled = false;
            MyDevice.FocusControl = this;

            MyDrawFontLetter.SetCaretIndex(Index);
            SetSelectEmpty(false);
            UpdateCaret(true);

            UpdatePaint(false);
            MyTimer.Enabled = true;
        }

        /// <summary>
        /// Redoes one recorded step by replaying it with the stored index, font index or color
        /// index. The caret ends at the same positions as after the original edit.
        /// </summary>
        public void RestoreForward(ITDFontTextLetterRestore Item)
        {
            if (Item == null)
                return;

            int Index = 0;
            switch (Item.Type)
            {
                case TDFontTextLetterRestoreType.InsertText:
                    TDFontTextLetterRestoreInsertText InsertText = (TDFontTextLetterRestoreInsertText)Item;
                    MyDrawFontLetter.InsertLetter(InsertText.Index, InsertText.Text, InsertText.InfoArray, InsertText.SizeArray);
                    Index = InsertText.Index + InsertText.Text.Length - 1;
                    break;

                case TDFontTextLetterRestoreType.RemoveText:
                    TDFontTextLetterRestoreRemoveText RemoveText = (TDFontTextLetterRestoreRemoveText)Item;
                    MyDrawFontLetter.DeleteLetter(RemoveText.Index, RemoveText.Text.Length);
                    Index = RemoveText.Index - 1;
                    break;

                case TDFontTextLetterRestoreType.ChangedFont:
                    TDFontTextLetterRestoreChangedFont ChangedFontText = (TDFontTextLetterRestoreChangedFont)Item;
                    MyDrawFontLetter.ChangedFont(ChangedFontText.FontIndex, ChangedFontText.Index, ChangedFontText.Count);
                    Index = ChangedFontText.Index + ChangedFontText.Count - 1;
                    break;

                case TDFontTextLetterRestoreType.ChangedColor:
                    TDFontTextLetterRestoreChangedColor ChangedColorText = (TDFontTextLetterRestoreChangedColor)Item;
                    MyDrawFontLetter.ChangedColor(ChangedColorText.ColorIndex, ChangedColorText.Index, ChangedColorText.Count);
                    Index = ChangedColorText.Index + ChangedColorText.Count - 1;
                    break;
            }

            UpdateWordMaxWidth();
            UpdateSize();

            MyTimer.Enabled = false;
            MyDevice.FocusControl = this;

            MyDrawFontLetter.SetCaretIndex(Index);
            SetSelectEmpty(false);
            UpdateCaret(true);

            UpdatePaint(false);
            MyTimer.Enabled = true;
        }

        // 늘어나는 범위
        public void UpdateSize()
        {
            if (!MyUseTextWidth)
            {
                // In free-width mode the text wraps at the view width minus all padding, but never
                // narrower than the widest word. For example, a width of 500 with a border of 10
                // and no side padding wraps at 480.
                MyTextWidth = MyWidth - MyBorderPadding.Horizontal - MyTextPadding.Horizontal;
                if (MyTextWidth < MyWordMaxWidth)
                    MyTextWidth = MyWordMaxWidth;
            }

            MyTextSize.Width = MyTextWidth;
            MyTextSize.Height = GetFontLetterTextHeight(MyDrawFontLetter, MyTextWidth);

            // The scroll extent uses the fixed width in fixed mode, but only the widest word in
            // free mode. Free-width text therefore scrolls sideways only when a word is wider than
            // the view.
            int w = MyBorderPadding.Horizontal + MyTextPadding.Horizontal;
            if (MyUseTextWidth)
                w += MyTextWidth;
            else
                w += MyWordMaxWidth;

            int h = MyTextSize.Height + MyBorderPadding.Vertical + MyTextPadding.Vertical;

            // 변화가 없을 때
            if (MyScroll.MaxX == w && MyScroll.MaxY == h)
                return;

            // 스크롤 표시
            MyScroll.MaxX = w;
            MyScroll.MaxY = h;
        }

        /// <summary>
        /// Returns false for empty text and drops focus if it was held. Select=true focuses the
        /// control, moves the caret to the end and selects everything. Select=false clears the
        /// selection without SelectEvent and drops focus if it was held; it also returns true.
        /// </summary>
        public bool SelectAll(bool Select)
        {
            // 길이가 0이면 선택을 할 수 없음
            if (MyDrawFontLetter.LetterLength == 0)
            {
                // 포커스를 잃음
                if (MyTimer.Enabled)
                {
                    // 포커스 날림
                    MyTimer.Enabled = false;
                    MyDevice.FocusControl = null;
                    MyDrawFontLetter.ShowCaret = false;
                    UpdatePaint(false);
                }
                return false;
            }

            if (Select)
            {
                // 선택창으로 인식하여 포커스를 받음
                MyTimer.Enabled = false;
                MyDevice.FocusControl = this;
                MyDrawFontLetter.SetCaretIndex(MyDrawFontLetter.LetterLength);
                SetSelectEvent(0, MyDrawFontLetter.LetterLength);
                UpdateCaret(true);
                UpdatePaint(false);
                MyTimer.Enabled = true;
                return true;
            }

            MyDrawFontLetter.SetSelect(0, 0);
            if (MyTimer.Enabled)
            {
                // 포커스 날림
                MyTimer.Enabled = false;
                MyDevice.FocusControl = null;
                MyDrawFontLetter.ShowCaret = false;
            }
            UpdatePaint(false);
            return true;
        }

        // 복사
        public bool CopyText()
        {
            // The per-slot flags are filled by GetFontColorUsed, with 1 marking a font or color
            // that the copied range uses.
            byte[] FontUsedArray = new byte[MyFontArray.Length];
            byte[] ColorUsedArray = new byte[MyColorArray.Length];
            TDIndexCount DrawSelect = MyDrawFontLetter.GetSelectNormalize();
            // With no selection the whole text is copied; empty text returns false.
            if (DrawSelect.IsEmpty)
            {
                DrawSelect.Index = 0;
                DrawSelect.Count = MyDrawFontLetter.LetterLength;
                if (DrawSelect.IsEmpty)
                    return false;
            }

            int FontCount = 0;
            int ColorCount = 0;

            MyDrawFontLetter.GetFontColorUsed(DrawSelect.Index, DrawSelect.Count, FontUsedArray, ref FontCount, ColorUsedArray, ref ColorCount);

            try
            {
                // 폰트 정보를 복사정보에 포함 (외부 프로그램 지원)
                // 인덱스 복구만 하는 시스템에서는 이런 문제가 없지만 다른 프로그램과의 연동에서는 중요한 문제
                MemoryStream Stream = new MemoryStream();
                // The format is: an int32 font count, then for each used font its name, a style
                // byte, a unit byte, a float size and its slot as a byte; an int32 color count,
                // then each used color as a uint32 plus a slot byte; then the length-prefixed info
                // bytes and the size bytes. InsertText reads it in this order.
                BinaryWriter Binary = new BinaryWriter(Stream);

                Binary.Write(FontCount);
                for (int i = 0; i < MyFontArray.Length; i++)
                {
                    if (FontUsedArray[i] == 1)
                    {
                        var Font = MyFontArray[i];

                        Binary.Write(Font.Name);
                        Binary.Write((byte)Font.Style);
                        Binary.Write((byte)Font.Unit);
                        Binary.Write(Font.Size);
                        Binary.Write((byte)i);
                    }
                }

                Binary.Write(ColorCount);
                for (int i = 0; i < MyColorArray.Length; i++)
                {
                    if (ColorUsedArray[i] == 1)
                    {
                        Binary.Write(MyColorArray[i]);
                        Binary.Write((byte)i);
                    }
                }

                byte[] Array = MyDrawFontLetter.GetLetterInfo(DrawSelect.Index, DrawSelect.Count);
                Binary.Write(Array.Length);
                Binary.Write(Array);

                byte[] SizeArray = MyDrawFontLetter.GetLetterSizeToByteArray(DrawSelect.Index, DrawSelect.Count);
                Binary.Write(SizeArray.Length);
                Binary.Write(SizeArray);

                // 다중 텍스트 복사
                DataObject Object = new DataObject();
                // Plain text is stored alongside the private format, so other programs can still
                // paste the text.
                Object.SetText(MyDrawFontLetter.GetLetterString(DrawSelect.Index, DrawSelect.Count));
                Object.SetData("TDFontTextLetter", Stream.ToArray());

                // The true argument asks Windows Forms to keep the data on the clipboard after the
                // program exits. Any exception while building or setting it returns false.
                Clipboard.SetDataObject(Object, true);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        // 붙여넣기
        public void InsertText(string Text, BinaryReader Reader)
        {
            int InsertIndex;

            // 문자열 입력
            if (Reader == null)
            {
                // Not editing means appending: the caret moves to the last position and the
                // selection is not deleted.
                if (!MyTimer.Enabled)
                    MyDrawFontLetter.SetCaretIndex(MyDrawFontLetter.LetterLength);
                else
                {
                    // 선택 삭제
                    MyTimer.Enabled = false;
                    if (MyDrawFontLetter.SetSelectNormalize())
                    {
                        RestoreRemoveText(MyDrawFontLetter.SelectIndex, MyDrawFontLetter.SelectCount);

                        MyDrawFontLetter.DeleteCaretSelectLetter();

                        // 제거 이벤트
                        if (RemoveEvent != null)
                            RemoveEvent();
                    }
                }

                // The caret index is the letter before the caret, so insertion starts one later.
                // For example, a caret at 9 and "xyz" insert at 10 and leave the caret at 12.
                InsertIndex = MyDrawFontLetter.CaretIndex + 1;

                MyDrawFontLetter.InsertString(MyDrawFontLetter.CaretFont, MyDrawFontLetter.CaretColor, 0, Text, InsertIndex, Text.Length);
                RestoreInsertText(InsertIndex, Text.Length);

                MyDrawFontLetter.SetCaretIndex(InsertIndex + Text.Length - 1);

                // 최대 단어 회피 크기 수정
                UpdateWordMaxWidth();

                // 크기 설정
                UpdateSize();

                MyDevice.FocusControl = this;

                // 스크롤 표시
                UpdateCaret(true);

                UpdatePaint(false);
                MyTimer.Enabled = true;
                return;
            }

            // 복사 정보 입력
            TDDrawFont[] FontArray = new TDDrawFont[256];
            uint[] ColorArray = new uint[256];
            byte[] FontIndexArray = new byte[256];
            byte[] ColorIndexArray = new byte[256];

            // 무시할 폰트와 색상
            Dictionary<string, byte> FontDic = new Dictionary<string, byte>();
            int FontFirst = MyFontArray.Length;
            int FontLast = FontFirst;
            int FontAddCount = 0;
            for (int i = 0; i < MyFontArray.Length; i++)
            {
                if (MyFontArray[i] != null)
                    FontDic[MyFontArray[i].EqualString] = (byte)i;
                else if (FontLast == FontFirst)
                    FontLast = i;
            }

            // The same setup for colors, where a zero entry is a free slot.
            Dictionary<uint, byte> ColorDic = new Dictionary<uint, byte>();
            int ColorFirst = MyColorArray.Length;
            int ColorLast = ColorFirst;
            int ColorAddCount = 0;
            for (int i = 0; i < MyColorArray.Length; i++)
            {
                if (MyColorArray[i] != 0)
                    ColorDic[MyColorArray[i]] = (byte)i;
                else if (ColorLast == ColorFirst)
                    ColorLast = i;
            }
            try
            {
                // 폰트 읽기
                int Count = Reader.ReadInt32();
                for (int i = 0; i < Count; i++)
                {
                    string Name = Reader.ReadString();
                    FontStyle Style = (FontStyle)Reader.ReadByte();
                    GraphicsUnit Unit = (GraphicsUnit)Reader.ReadByte();
                    float Size = Reader.ReadSingle();
                    byte Index = Reader.ReadByte();

                    TDDrawFont DrawFont = new TDDrawFont(Name, Size, Style, Unit);

                    string DrawString = DrawFont.EqualString;
                    // A font already present maps the source slot onto the existing local slot.
                    // For example, a source slot 3 equal to local slot 1 sets FontIndexArray[3] to
                    // 1.
                    if (FontDic.ContainsKey(DrawString))
                    {
                        byte DrawIndex = FontDic[DrawString];
                        FontIndexArray[Index] = DrawIndex;
                        FontArray[DrawIndex] = DrawFont;
                    }
                    else
                    {
                        // 폰트 대치
                        if (FontLast == FontFirst)
                        {
                            TDMessageLineWindow.ShowError(MyLanguage[0], "");
                            return;
                        }

                        FontIndexArray[Index] = (byte)FontLast;
                        FontArray[FontLast] = DrawFont;

                        // The new font takes the free slot. The scan for the next null slot starts
                        // just after it, and if none is found FontLast again equals FontFirst,
                        // meaning the table is full.
                        int rt = FontLast + 1;
                        FontLast = FontFirst;
                        FontAddCount++;
                        for (int j = rt; j < FontFirst; j++)
                        {
                            if (MyFontArray[j] == null)
                            {
                                FontLast = j;
                                break;
                            }
                        }
                    }
                }

                // 색상 읽기
                Count = Reader.ReadInt32();
                for (int i = 0; i < Count; i++)
                {
                    uint Color = Reader.ReadUInt32();
                    byte Index = Reader.ReadByte();

                    // Colors are matched by their exact uint value and are otherwise placed in
                    // free slots, following the same rules as fonts.
                    if (ColorDic.ContainsKey(Color))
                    {
                        byte DrawIndex = ColorDic[Color];
                        ColorIndexArray[Index] = DrawIndex;
                        ColorArray[DrawIndex] = Color;
                    }
                    else
                    {
                        // 색상 대치
                        if (ColorLast == ColorFirst)
                        {
                            TDMessageLineWindow.ShowError(MyLanguage[1], "");
                            return;
                        }

                        ColorIndexArray[Index] = (byte)ColorLast;
                        ColorArray[ColorLast] = Color;

                        int rt = ColorLast + 1;
                        ColorLast = ColorFirst;
                        ColorAddCount++;
                        for (int j = rt; j < ColorFirst; j++)
                        {
                            if (MyColorArray[j] == 0)
                            {
                                ColorLast = j;
                                break;
                            }
                        }
                    }
                }

                // 속성 배열 읽기
                Count = Reader.ReadInt32();
                byte[] Array = new byte[Count];
                Reader.Read(Array, 0, Count);

                // 크기 배열 읽기
                Count = Reader.ReadInt32();
                byte[] SizeArray = new byte[Count];
                Reader.Read(SizeArray, 0, Count);

                // 선택 문자 삭제
                if (!MyTimer.Enabled)
                    MyDrawFontLetter.SetCaretIndex(MyDrawFontLetter.LetterLength);
                else
                {
                    // 선택 삭제
                    MyTimer.Enabled = false;
                    if (MyDrawFontLetter.SetSelectNormalize())
                    {
                        RestoreRemoveText(MyDrawFontLetter.SelectIndex, MyDrawFontLetter.SelectCount);

                        MyDrawFontLetter.DeleteCaretSelectLetter();

                        // 제거 이벤트
                        if (RemoveEvent != null)
                            RemoveEvent();
                    }
                }

                // 삽입 글자 대치
                InsertIndex = MyDrawFontLetter.CaretIndex + 1;

                // Inserts the letters with their original info and sizes. UpdateInfo then rewrites
                // each letter's font and color indices through the source-to-local tables.
                MyDrawFontLetter.InsertFormatText(InsertIndex, Text, Array, SizeArray);
                MyDrawFontLetter.UpdateInfo(InsertIndex, Text.Length, FontIndexArray, ColorIndexArray);

                // The owner receives the new fonts and colors at their assigned slots and can
                // install them into its tables. MyFontArray and MyColorArray are not updated here.
                if (InsertEvent != null)
                    InsertEvent(FontArray, FontAddCount, ColorArray, ColorAddCount);

                RestoreInsertText(InsertIndex, Text.Length);

                MyDrawFontLetter.SetCaretIndex(InsertIndex + Text.Length - 1);

                // 최대 단어 회피 크기 수정
                UpdateWordMaxWidth();

                // 크기 설정
                UpdateSize();

                MyDevice.FocusControl = this;

                // UpdateSize 이후에 호출해야함 (MyScroll.MaxX, Y)
                UpdateCaret(true);

                UpdatePaint(false);
                MyTimer.Enabled = true;
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region 파일
        /// <summary>
        /// Writes the document with its separator, width settings, font and color tables and an
        /// optional preview. On success it returns Save.FileSize. When UseFileSize is set, failure
        /// returns 0 without a message; otherwise a create error and other errors show different
        /// messages.
        /// </summary>
        public long Save(bool UseFileSize, string FilePath, int Type, byte[] PreviewArray)
        {
            TDFontTextLetterSave Save = new TDFontTextLetterSave(MyDrawFontLetter.UseSeparator, MyUseTextWidth, MyDrawFontLetter.Separator, MyTextWidth, MyFontArray, MyColorArray, PreviewArray);
            if (Save.Save(UseFileSize, FilePath, Type, MyDrawFontLetter))
                return Save.FileSize;

            if (UseFileSize)
                return 0;

            switch (Save.Error)
            {
                case TDFontTextLetterSave.Error_Create:
                    TDMessageLineWindow.ShowError(MyLanguage[2], FilePath);
                    break;
                default:
                    TDMessageLineWindow.ShowError(MyLanguage[3], FilePath);
                    break;
            }
            return 0;
        }

        public bool Load(string FilePath, TDDrawFont DefaultFont, uint DefaultColor)
        {
            var Load = TDFontTextLetterLoad.Load(FilePath, DefaultFont, DefaultColor);
            // Each load error code maps to its own message. The current document is left in place
            // and false is returned.
            if (Load.HasError)
            {
                switch (Load.Error)
                {
                    case TDFontTextLetterLoad.Error_Open:
                        TDMessageLineWindow.ShowError(MyLanguage[4], FilePath);
                        break;
                    case TDFontTextLetterLoad.Error_NoText:
                        TDMessageLineWindow.ShowError(MyLanguage[5], FilePath);
                        break;
                    case TDFontTextLetterLoad.Error_Read:
                        TDMessageLineWindow.ShowError(MyLanguage[6], FilePath);
                        break;
                    case TDFontTextLetterLoad.Error_Version:
                        TDMessageLineWindow.ShowError(MyLanguage[7], FilePath);
                        break;
                    case TDFontTextLetterLoad.Error_Font:
                        TDMessageLineWindow.ShowError(MyLanguage[8], FilePath);
                        break;
                    default:
                        TDMessageLineWindow.ShowError(MyLanguage[9], FilePath);
                        break;
                }
                return false;
            }

            // The loaded engine takes over the current markup flags, then replaces the old engine,
            // which is released.
            Load.FontLetter.ShowNewLine = MyDrawFontLetter.ShowNewLine;
            Load.FontLetter.ShowSeparator = MyDrawFontLetter.ShowSeparator;
            Load.FontLetter.ShowSpace = MyDrawFontLetter.ShowSpace;

            MyDrawFontLetter.Release();
            MyDrawFontLetter = Load.FontLetter;

            // The selection colors and memory reserve must be applied again, because the loaded
            // engine is a new object.
            MyDrawFontLetter.SelectTextColor = MySelectTextColor;
            MyDrawFontLetter.SelectBackColor = MySelectBackColor;
            MyDrawFontLetter.LetterMemoryExtra = 1000000;

            MyUsePreview = Load.UsePreview;

            // Fixed width comes from the file; otherwise free mode starts with width 0 until the
            // next UpdateSize.
            if (Load.UseTextWidth)
            {
                MyUseTextWidth = Load.UseTextWidth;
                MyTextWidth = Load.TextWidth;
            }
            else
            {
                MyUseTextWidth = false;
                MyTextWidth = 0;
            }

            MyFontArray = Load.FontArray;
            MyColorArray = Load.ColorArray;

            // 스크롤 위치 초기화
            MyScroll.PosX = 0;
            MyScroll.PosY = 0;

            // 최대 단어 회피 크기 수정
            UpdateWordMaxWidth();

            // 입력 포커스 상실
            MyTimer.Enabled = false;
            MyDevice.FocusControl = null;
            MyDrawFontLetter.ShowCaret = false;
            return true;
        }
        #endregion

        #region 예제
        /// <summary>
        /// Exports the document in compressed form for Install. It calls MakeSort and
        /// MakeIndexMemory on the live engine first, so fonts and colors appear in Args in sorted
        /// used order rather than by their slots here.
        /// </summary>
        public void Argument(TDFontTextLetterArgs Args)
        {
            if (Args == null)
                return;

            Args.ClearList();

            // Empty text leaves Args cleared, with only ClearList applied.
            if (MyDrawFontLetter.LetterLength == 0)
                return;

            Args.TextString = MyDrawFontLetter.GetLetterString();

            int FontUsedCount = 0;
            byte[] FontUsedArray = new byte[256];
            int ColorUsedCount = 0;
            byte[] ColorUsedArray = new byte[256];

            // 폰트 정렬 및 중복 검사 (새로 등록되는 폰트 개수)
            MyDrawFontLetter.MakeSort(FontUsedArray, ref FontUsedCount, ColorUsedArray, ref ColorUsedCount);

            // 글자 크기 인덱스 구분 조정
            MyDrawFontLetter.MakeIndexMemory();

            // 구분선 포맷형식 추가
            short[] SeparatorSizeArray = null;
            if (MyDrawFontLetter.UseSeparator)
                SeparatorSizeArray = new short[FontUsedCount * 3];

            int LetterSizeCount = 0;
            for (int i = 0; i < FontUsedCount; i++)
            {
                // 포맷 된 글자 크기
                short[] FormatSizeArray = new short[0];
                char[] SizeArray = MyDrawFontLetter.GetFontLetterSize(i, ref FormatSizeArray);
                // LetterSizeCount ends as the longest size table of any used font and is exported
                // as InfoIndexCount.
                if (LetterSizeCount < SizeArray.Length)
                    LetterSizeCount = SizeArray.Length;

                Args.AddFont(MyFontArray[FontUsedArray[i]], SizeArray, FormatSizeArray);

                // 인덱스 그룹 설정
                MyDrawFontLetter.SetIndexMemory(i, SizeArray);

                // 구분 폰트 포맷 크기
                MyDrawFontLetter.MakeSortSeparatorSize(FontUsedArray[i], SeparatorSizeArray, i);
            }

            // 구분문자 포맷 설정
            Args.SeparatorSizeArray = SeparatorSizeArray;

            for (int i = 0; i < ColorUsedCount; i++)
            {
                Args.AddColor(MyColorArray[ColorUsedArray[i]]);
            }

            Args.InfoTypeArray = MyDrawFontLetter.GetInfoTypeCompress();
            // As in Install, the per-letter font, color and size-index arrays are written only
            // when there is more than one entry to choose from.
            if (FontUsedCount > 1)
                Args.InfoFontArray = MyDrawFontLetter.GetInfoFontCompress(FontUsedCount);
            if (ColorUsedCount > 1)
                Args.InfoColorArray = MyDrawFontLetter.GetInfoColorCompress(ColorUsedCount);

            Args.InfoIndexCount = LetterSizeCount;
            if (LetterSizeCount > 1)
                Args.InfoIndexArray = MyDrawFontLetter.GetIndexMemoryCompress(LetterSizeCount);

            Args.ShowMarkup = MyDrawFontLetter.ShowNewLine;
            Args.TextAlignment = MyDrawFontLetter.Alignment;
            Args.UseSeparator = MyDrawFontLetter.UseSeparator;
            Args.Separator = MyDrawFontLetter.Separator;
            Args.UseTextWidth = MyUseTextWidth;
            Args.TextWidth = MyTextWidth;
            Args.TextHeight = MyTextSize.Height;
            Args.TextLength = MyDrawFontLetter.LetterLength;
            Args.WordMaxWidth = MyWordMaxWidth;
        }

        public bool LostFocus()
        {
            // Returns true only when the caret or selection was visible and a repaint was done.
            // Returns false when the control was not editing, or had nothing visible to hide.
            if (!MyTimer.Enabled)
                return false;

            // 문서 포커스 지우기
            MyTimer.Enabled = false;
            MyDevice.FocusControl = null;

            if (!MyDrawFontLetter.ShowCaret && MyDrawFontLetter.SelectCount == 0)
                return false;

            MyDrawFontLetter.ShowCaret = false;
            SetSelectEmpty(false);

            UpdatePaint(false);
            return true;
        }

        public void Clear()
        {
            MyTimer.Enabled = false;
            MyDevice.FocusControl = null;

            // 스크롤 위치 초기화
            MyScroll.PosX = 0;
            MyScroll.PosY = 0;

            // 폰트 초기화
            MyDrawFontLetter.Reset();
        }

        public void Close()
        {
            // Stops the caret blink timer.
            MyTimer.Enabled = false;
        }
        #endregion
    }
}
