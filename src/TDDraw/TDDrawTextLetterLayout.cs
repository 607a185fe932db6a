/*
 * Turns the letter list into positioned lines and maps between letter indexes and points on
 * screen. UpdateLayout first measures every letter and the widest unbreakable run. It then breaks
 * the letters into lines at whitespace or at separator points inside the wrap width, and places
 * each letter's X for the alignment. MyLineList, MyLetterX and MyLetterWidth are rebuilt together
 * there, and the caret, hit-test, selection and Draw code all read them. Layout works in document
 * units, and Scale (display factor over document factor) converts to display pixels on the way out
 * and back on the way in. Public operations are wrapped in Begin/End, and AddFlags records what
 * changed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace TDDraw
{
	// <summary>文字列表示の行の配置、キャレット、マウスと描画です</summary>
	public partial class TDDrawTextLetter
	{
		// <summary>1 行です</summary>
		private struct TDLine
		{
			// <summary>最初の文字の位置です</summary>
			public int Start;
			// <summary>文字の数です、行末の空白と改行を含みます</summary>
			public int Count;
			// <summary>行の上の Y 座標です</summary>
			public float Y;
			// <summary>行の高さです</summary>
			public float Height;
			// <summary>行の上からベースラインまでの高さです</summary>
			public float Ascent;
			// <summary>配置の後の行の始めの X 座標です</summary>
			public float StartX;
			// <summary>最後の文字の後の X 座標です</summary>
			public float EndX;
			// <summary>改行で終わるかです</summary>
			public bool IsNewLine;
			// <summary>区切りで折り返して区切り文字を描くかです</summary>
			public bool IsSeparator;
		}

		// <summary>フォントの大きさです</summary>
		private class TDFontMetric
		{
			// <summary>ベースラインの上の高さです</summary>
			public float Ascent;
			// <summary>行の高さです</summary>
			public float Height;
			// <summary>文字の幅です</summary>
			public Dictionary<char, float> WidthList = new Dictionary<char, float>();
		}

		// <summary>文字の幅を測る描画です</summary>
		private static Graphics MyMeasure = Graphics.FromImage(new Bitmap(1, 1));

		// <summary>文字を測り描画する書式です</summary>
		private static StringFormat MyFormat = GetFormat();

		// <summary>フォントごとの大きさです</summary>
		private static Dictionary<string, TDFontMetric> MyMetricList = new Dictionary<string, TDFontMetric>();

		// <summary>行です</summary>
		private List<TDLine> MyLineList = new List<TDLine>();

		// <summary>文字の X 座標です</summary>
		private float[] MyLetterX = new float[0];

		// <summary>文字の幅です、両端揃えの空白は広がります</summary>
		private float[] MyLetterWidth = new float[0];

		// <summary>折り返し幅です</summary>
		private float MyWrapWidth;

		// <summary>一番広い単語の幅です</summary>
		private float MyWordMaxWidth;

		// <summary>表示の幅で折り返すかです</summary>
		private bool MyUseDisplayWidth;

		// <summary>表示の幅です</summary>
		private int MyDisplayWidthValue;

		// <summary>固定の折り返し幅です</summary>
		private int MyTextWidth;

		// <summary>キャレットが折り返した行の終わりにあるかです</summary>
		private bool MyCaretLineEnd;

		// <summary>上下の移動で保つ X 座標です</summary>
		private float MyColumnX;

		// <summary>前の操作が上下の移動かです</summary>
		private bool MyColumnKeep;

		// <summary>マウスのボタンが下りているかです</summary>
		private bool MyMouseDown;

		// <summary>マウスのボタンを下ろした位置です</summary>
		private Point MyMouseDownPoint;

		// <summary>マウスの選択の起点です</summary>
		private int MyMouseAnchor;

		// <summary>文書上の倍率です</summary>
		public double DocumentFactor = 1;

		// <summary>表示上の倍率です</summary>
		public double DisplayFactor = 1;

		// <summary>マウスで選択しているかを取得します</summary>
		public bool UseMouseSelect { get; private set; }

		// <summary>空の文書を配置して作ります、インストールの前も大きさとキャレットは空の文字列と同じです</summary>
		public TDDrawTextLetter()
		{
			// Laying out at construction leaves at least one line in MyLineList, so DisplayHeight,
			// the caret and hit tests have a line to read before any text is installed.
			UpdateLayout();
		}

		// <summary>文字を測り描画する書式を返します</summary>
		private static StringFormat GetFormat()
		{
			// The shared GenericTypographic instance is cloned so that adding flags does not
			// change it for other users. MeasureTrailingSpaces makes a lone space measure its real
			// width instead of zero. NoWrap keeps a single measured letter on one line.
			StringFormat Format = (StringFormat)StringFormat.GenericTypographic.Clone();
			Format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
			return Format;
		}

		// <summary>表示の倍率を取得します</summary>
		private float Scale
		{
			// Falls back to 1 when either factor is zero or negative, so nothing divides by zero.
			// For example, DisplayFactor 2 and DocumentFactor 1 give 2, and a 100-unit line shows
			// 200 pixels wide.
			get { return DocumentFactor > 0 && DisplayFactor > 0 ? (float)(DisplayFactor / DocumentFactor) : 1; }
		}

		// <summary>折り返し幅を取得、設定します、表示の幅で折り返すときは表示の幅を文書の大きさにした幅です</summary>
		public int TextWidth
		{
			// In display-width mode the pixel width is turned into document units, so 400 pixels
			// at Scale 2 give 200. The setter only stores the fixed width; it neither switches
			// mode nor lays out again.
			get { return MyUseDisplayWidth ? (int)(MyDisplayWidthValue / Scale) : MyTextWidth; }
			set { MyTextWidth = value; }
		}

		// <summary>一番広い単語の幅を取得します</summary>
		public int WordMaxWidth
		{
			// Rounded up so that a wrap width taken from this value still fits the widest word.
			get { return (int)Math.Ceiling(MyWordMaxWidth); }
		}

		// <summary>表示の幅を取得します</summary>
		public int DisplayWidth
		{
			// MyWrapWidth can be larger than TextWidth when one word is wider, so this reports the
			// width the layout really uses.
			get { return (int)Math.Ceiling(MyWrapWidth * Scale); }
		}

		// <summary>表示の高さを取得します</summary>
		public int DisplayHeight
		{
			get
			{
				// UpdateLayout's do-while always adds a line, so the last line exists even for
				// empty text, and its bottom is the text height.
				TDLine Line = MyLineList[MyLineList.Count - 1];
				return (int)Math.Ceiling((Line.Y + Line.Height) * Scale);
			}
		}

		// <summary>キャレットの X 座標を取得します</summary>
		public int CaretX
		{
			get { return (int)(GetCaretX() * Scale); }
		}

		// <summary>キャレットの Y 座標を取得します</summary>
		public int CaretY
		{
			get { return (int)(MyLineList[GetCaretLine()].Y * Scale); }
		}

		// <summary>キャレットの高さを取得します</summary>
		public int CaretHeight
		{
			get { return (int)Math.Ceiling(MyLineList[GetCaretLine()].Height * Scale); }
		}

		// <summary>フォントの大きさを返します</summary>
		private static TDFontMetric GetMetric(TDDrawFont Font)
		{
			TDFontMetric Metric;
			// Metrics are cached by InfoString and never removed, so fonts with equal InfoString
			// share one height, ascent and width table.
			if (MyMetricList.TryGetValue(Font.InfoString, out Metric))
				return Metric;
			Metric = new TDFontMetric();
			FontFamily Family = Font.Family;
			Metric.Height = Font.Font.GetHeight(MyMeasure);
			// Scales the family's design-unit ascent to the font's line height. For example,
			// height 20, cell ascent 1800 and line spacing 2400 give an ascent of 15.
			Metric.Ascent = Metric.Height * Family.GetCellAscent(Font.Style) / Family.GetLineSpacing(Font.Style);
			MyMetricList.Add(Font.InfoString, Metric);
			return Metric;
		}

		// <summary>フォントの文字の幅を返します</summary>
		private static float GetLetterWidth(TDDrawFont Font, char Letter)
		{
			// A newline takes no width, so it never pushes its line past the wrap width; it is
			// also kept out of the width cache.
			if (Letter == '\n')
				return 0;
			TDFontMetric Metric = GetMetric(Font);
			float Width;
			if (Metric.WidthList.TryGetValue(Letter, out Width) == false)
			{
				// Each letter is measured alone, once per font and character, so pairs of letters
				// are not measured together.
				Width = MyMeasure.MeasureString(Letter.ToString(), Font.Font, PointF.Empty, MyFormat).Width;
				Metric.WidthList.Add(Letter, Width);
			}
			return Width;
		}

		// <summary>単語の文字かを返します</summary>
		private static bool IsWordLetter(char Letter)
		{
			// Any whitespace, including '\n', ends a word; every other character counts as a word
			// letter.
			return Char.IsWhiteSpace(Letter) == false;
		}

		// <summary>文字の後で区切りで折り返せるかを返します</summary>
		private bool IsSeparatorAt(int Index)
		{
			// A separator break needs separators enabled, the letter's separator flag, a following
			// letter, and word letters on both sides. So there is never a break at the end of the
			// text or next to a space.
			return MyUseSeparator && (MyLetterList[Index].Flag & Flag_Separator) != 0 && Index + 1 < MyLetterList.Count && IsWordLetter(MyLetterList[Index].Value) && IsWordLetter(MyLetterList[Index + 1].Value);
		}

		// <summary>文字のフォントの区切り文字の幅を返します</summary>
		private float GetSeparatorWidth(int Index)
		{
			return GetLetterWidth(MyFontList[MyLetterList[Index].Font].Font, MySeparatorLetter);
		}

		// <summary>固定の折り返し幅で折り返します</summary>
		public void SetTextWidth(int Width)
		{
			Begin();
			MyUseDisplayWidth = false;
			MyTextWidth = Width;
			AddFlags(TDDrawTextLetterFlags.DisplayWidth);
			UpdateLayout();
			End();
		}

		// <summary>表示の幅で折り返します</summary>
		public void SetDisplayWidth(int Width)
		{
			Begin();
			if (MyUseDisplayWidth == false || MyDisplayWidthValue != Width)
				AddFlags(TDDrawTextLetterFlags.DisplayWidth);
			MyUseDisplayWidth = true;
			MyDisplayWidthValue = Width;
			UpdateLayout();
			End();
		}

		// <summary>表示上の倍率を設定します</summary>
		public void SetDisplayFactor(double Factor)
		{
			Begin();
			DisplayFactor = Factor;
			AddFlags(TDDrawTextLetterFlags.DisplayWidth);
			UpdateLayout();
			End();
		}

		// <summary>文字の幅を測り、行に分けて配置します、長くかかると MessageControl に伝えます</summary>
		private void UpdateLayout()
		{
			int Count = MyLetterList.Count;
			Stopwatch Watch = Stopwatch.StartNew();
			bool UseMessage = false;
			float[] WidthArray = new float[Count];
			MyWordMaxWidth = 0;
			float Word = 0;
			for (int Index = 0; Index < Count; Index++)
			{
				// Every 10000 letters, once more than MessageSecond elapsed milliseconds have
				// passed, progress is reported. The first report passes 0 and later ones pass the
				// index; the -1 after the loop ends it.
				if (MessageControl != null && Index % 10000 == 9999 && Watch.ElapsedMilliseconds > MessageSecond)
				{
					MessageControl.UpdateLetter(UseMessage ? Index : 0);
					UseMessage = true;
				}
				TDLetter Letter = MyLetterList[Index];
				// First pass: the width of every letter goes into WidthArray, while Word tracks
				// the width of the current unbreakable run.
				WidthArray[Index] = GetLetterWidth(MyFontList[Letter.Font].Font, Letter.Value);
				if (IsWordLetter(Letter.Value) == false)
				{
					Word = 0;
					continue;
				}
				Word += WidthArray[Index];
				// A run ending at a separator point counts the separator glyph, because that glyph
				// is drawn at the line end when the line wraps there. Then the run restarts. For
				// example, three letters of width 5 plus a separator of width 3 give 18.
				MyWordMaxWidth = Math.Max(MyWordMaxWidth, Word + (IsSeparatorAt(Index) ? GetSeparatorWidth(Index) : 0));
				if (IsSeparatorAt(Index))
					Word = 0;
			}
			// The wrap width is never below the widest run, so every word fits on some line, and
			// never below 1.
			MyWrapWidth = Math.Max(Math.Max(TextWidth, MyWordMaxWidth), 1);

			MyLetterX = new float[Count];
			// MyLetterWidth shares this array. SetLinePosition adds justification space only to
			// letters of the line just placed, so GetLine still reads plain widths for the letters
			// after it. A fresh array on each layout keeps the extra from adding up.
			MyLetterWidth = WidthArray;
			MyLineList.Clear();
			int Start = 0;
			float Y = 0;
			do
			{
				TDLine Line = GetLine(Start, WidthArray);
				Line.Y = Y;
				SetLineMetric(ref Line);
				// IsLast tells SetLinePosition that this line reaches the end of the text, so
				// justification leaves it unstretched.
				SetLinePosition(ref Line, Line.Start + Line.Count == Count);
				MyLineList.Add(Line);
				Y += Line.Height;
				Start += Line.Count;
			}
			while (Start < Count || (Count > 0 && MyLetterList[Count - 1].Value == '\n' && MyLineList[MyLineList.Count - 1].IsNewLine));
			if (UseMessage)
				MessageControl.UpdateLetter(-1);
			AddFlags(TDDrawTextLetterFlags.Display);
		}

		// <summary>Start から 1 行に入る文字を決めます、空白の後か区切りで折り返します</summary>
		private TDLine GetLine(int Start, float[] WidthArray)
		{
			// Break holds the index just after the last place the line may end: after whitespace,
			// or after a separator letter whose glyph still fits.
			TDLine Line = new TDLine();
			Line.Start = Start;
			float X = 0;
			int Break = -1;
			bool BreakSeparator = false;
			int Index = Start;
			while (Index < MyLetterList.Count)
			{
				char Letter = MyLetterList[Index].Value;
				// The newline belongs to the line it ends, and it is counted in Line.Count.
				if (Letter == '\n')
				{
					Index++;
					Line.IsNewLine = true;
					break;
				}
				// Whitespace is added even past the wrap width, so trailing spaces hang beyond the
				// edge instead of starting the next line.
				if (IsWordLetter(Letter) == false)
				{
					X += WidthArray[Index++];
					Break = Index;
					BreakSeparator = false;
					continue;
				}
				// Index > Start makes every line take at least one letter, even one wider than the
				// wrap width, so the layout always moves forward.
				if (X + WidthArray[Index] > MyWrapWidth && Index > Start)
				{
					// With no break point on the line, the word is cut just before the letter that
					// overflows. Otherwise the line goes back to the last break, and IsSeparator
					// records whether that break was a separator.
					if (Break > Start)
					{
						Index = Break;
						Line.IsSeparator = BreakSeparator;
					}
					break;
				}
				X += WidthArray[Index++];
				// A separator break counts only if the letter plus the separator glyph still fit,
				// because the glyph is drawn after the letter.
				if (IsSeparatorAt(Index - 1) && X + GetSeparatorWidth(Index - 1) <= MyWrapWidth)
				{
					Break = Index;
					BreakSeparator = true;
				}
			}
			Line.Count = Index - Start;
			return Line;
		}

		// <summary>行の高さとベースラインを文字のフォントから決めます、空の行は前の文字のフォントです</summary>
		private void SetLineMetric(ref TDLine Line)
		{
			// An empty line takes its height from the letter before it, which is the final
			// newline. Only for empty text does the index reach the list end, and then CaretFontID
			// is used. A negative font is skipped, which leaves the height at the minimum of 1.
			int First = Line.Count == 0 ? Math.Max(Line.Start - 1, 0) : Line.Start;
			int Last = Line.Count == 0 ? First + 1 : Line.Start + Line.Count;
			float Descent = 0;
			for (int Index = First; Index < Last; Index++)
			{
				int Font = Index < MyLetterList.Count ? MyLetterList[Index].Font : CaretFontID;
				if (Font < 0)
					continue;
				TDFontMetric Metric = GetMetric(MyFontList[Font].Font);
				Line.Ascent = Math.Max(Line.Ascent, Metric.Ascent);
				// Ascent and descent are maxed separately so that mixed fonts share one baseline.
				// Fonts with (ascent 15, height 20) and (ascent 10, height 18) give a line height
				// of 15 + 8 = 23.
				Descent = Math.Max(Descent, Metric.Height - Metric.Ascent);
			}
			Line.Height = Math.Max(Line.Ascent + Descent, 1);
		}

		// <summary>行の文字の X 座標を配置に合わせて決めます</summary>
		private void SetLinePosition(ref TDLine Line, bool IsLast)
		{
			// ContentEnd stops before trailing whitespace and the newline, so alignment ignores
			// them.
			int End = Line.Start + Line.Count;
			int ContentEnd = End;
			while (ContentEnd > Line.Start && IsWordLetter(MyLetterList[ContentEnd - 1].Value) == false)
				ContentEnd--;
			// When the line wraps at a separator, the last content letter is the separator letter,
			// and the glyph's width counts toward the line width.
			float Width = Line.IsSeparator ? GetSeparatorWidth(ContentEnd - 1) : 0;
			int SpaceCount = 0;
			for (int Index = Line.Start; Index < ContentEnd; Index++)
			{
				Width += MyLetterWidth[Index];
				if (IsWordLetter(MyLetterList[Index].Value) == false)
					SpaceCount++;
			}
			// Free is the space left on the line, clamped at 0. Left alignment keeps StartX at 0.
			float Free = Math.Max(MyWrapWidth - Width, 0);
			float Extra = 0;
			switch (MyAlignment)
			{
				case TDDrawTextAlignment.Center: Line.StartX = Free / 2; break;
				case TDDrawTextAlignment.Right: Line.StartX = Free; break;
				// Only wrapped lines with inner spaces are justified, and the free space is shared
				// equally. For example, 30 free units over 3 spaces add 10 to each space.
				case TDDrawTextAlignment.Justified: if (Line.IsNewLine == false && IsLast == false && SpaceCount > 0) Extra = Free / SpaceCount; break;
			}
			float X = Line.StartX;
			for (int Index = Line.Start; Index < End; Index++)
			{
				if (Index < ContentEnd && IsWordLetter(MyLetterList[Index].Value) == false)
					MyLetterWidth[Index] += Extra;
				MyLetterX[Index] = X;
				X += MyLetterWidth[Index];
				// EndX is the right edge of the last content letter; trailing spaces are placed
				// beyond it.
				if (Index < ContentEnd)
					Line.EndX = X;
			}
			// A line with only whitespace, or no letters at all, ends where it starts.
			if (ContentEnd == Line.Start)
				Line.EndX = Line.StartX;
		}

		// <summary>位置を含む行の番号を返します</summary>
		private int GetLineIndex(int Index)
		{
			int Low = 0, High = MyLineList.Count - 1;
			while (Low < High)
			{
				int Middle = (Low + High + 1) / 2;
				if (MyLineList[Middle].Start <= Index)
					Low = Middle;
				else
					High = Middle - 1;
			}
			return Low;
		}

		// <summary>キャレットの行の番号を返します、折り返した行の終わりなら前の行です</summary>
		private int GetCaretLine()
		{
			int Line = GetLineIndex(MyCaretIndex);
			// A caret at the start of a wrapped line shows at the end of the line before it when
			// MyCaretLineEnd is set. This never happens after a newline.
			if (MyCaretLineEnd && Line > 0 && MyLineList[Line].Start == MyCaretIndex && MyLineList[Line - 1].IsNewLine == false)
				Line--;
			return Line;
		}

		// <summary>キャレットの文書上の X 座標を返します</summary>
		private float GetCaretX()
		{
			TDLine Line = MyLineList[GetCaretLine()];
			// Inside the line the caret sits at its letter's X. After the last letter, or at the
			// end of the previous wrapped line, it sits at EndX, which comes before any trailing
			// spaces.
			if (MyCaretIndex < Line.Start + Line.Count && MyCaretIndex < MyLetterX.Length)
				return MyLetterX[MyCaretIndex];
			return Line.EndX;
		}

		// <summary>行の中で X 座標に近い位置と、それが折り返した行の終わりかを返します</summary>
		private int GetLinePosition(int LineIndex, float X, out bool IsLineEnd)
		{
			TDLine Line = MyLineList[LineIndex];
			// The newline is left out, so a click or key cannot put the caret after it on the same
			// line.
			int End = Line.Start + Line.Count - (Line.IsNewLine ? 1 : 0);
			IsLineEnd = false;
			for (int Index = Line.Start; Index < End; Index++)
			{
				// A point left of a letter's midpoint puts the caret before that letter. For a
				// letter at 10 with width 8, X 13 gives that letter and X 15 gives the next one.
				if (X < MyLetterX[Index] + MyLetterWidth[Index] / 2)
					return Index;
			}
			// Past the end of a wrapped line that is not the last, the position is the next line's
			// start. It is flagged so the caret stays drawn on this line.
			IsLineEnd = Line.IsNewLine == false && LineIndex < MyLineList.Count - 1;
			return End;
		}

		// <summary>表示上の座標に近い位置を返します</summary>
		private int GetPosition(int X, int Y, out bool IsLineEnd)
		{
			// Picks the last line whose top is at or above the point. Points above the text fall
			// on the first line, and points below it fall on the last.
			float DocumentY = Y / Scale;
			int LineIndex = 0;
			while (LineIndex < MyLineList.Count - 1 && MyLineList[LineIndex + 1].Y <= DocumentY)
				LineIndex++;
			return GetLinePosition(LineIndex, X / Scale, out IsLineEnd);
		}

		// <summary>キャレットを移し、選択を無くします</summary>
		private void MoveCaret(TDDrawTextLetterCaretKey Key)
		{
			// The remembered column survives only across consecutive up and down moves; any other
			// key clears it.
			bool IsColumn = MyColumnKeep;
			MyColumnKeep = false;
			int Index = MyCaretIndex;
			bool IsLineEnd = false;
			int LineIndex = GetCaretLine();
			TDLine Line = MyLineList[LineIndex];
			switch (Key)
			{
				// With a selection, Left and Right collapse it to its start or end instead of
				// moving one letter.
				case TDDrawTextLetterCaretKey.MoveLeft: Index = MySelectCount > 0 ? MySelectIndex : Math.Max(Index - 1, 0); break;
				case TDDrawTextLetterCaretKey.MoveRight: Index = MySelectCount > 0 ? MySelectIndex + MySelectCount : Math.Min(Index + 1, MyLetterList.Count); break;
				case TDDrawTextLetterCaretKey.FirstLeft: Index = 0; break;
				case TDDrawTextLetterCaretKey.FirstRight: Index = MyLetterList.Count; break;
				case TDDrawTextLetterCaretKey.LastLeft: Index = Line.Start; break;
				// float.MaxValue is past every midpoint, so this gives the end of the line,
				// flagged as a line end when the line wraps.
				case TDDrawTextLetterCaretKey.LastRight: Index = GetLinePosition(LineIndex, float.MaxValue, out IsLineEnd); break;
				case TDDrawTextLetterCaretKey.MoveUp:
				case TDDrawTextLetterCaretKey.MoveDown:
					// The column is taken only on the first vertical move. Moving down from X 80
					// through a short line and on to a long one lands back near 80.
					if (IsColumn == false)
						MyColumnX = GetCaretX();
					MyColumnKeep = true;
					LineIndex += Key == TDDrawTextLetterCaretKey.MoveUp ? -1 : 1;
					// Above the first line or below the last, the index stays put and the line-end
					// state is kept.
					if (LineIndex >= 0 && LineIndex < MyLineList.Count)
						Index = GetLinePosition(LineIndex, MyColumnX, out IsLineEnd);
					else
						IsLineEnd = MyCaretLineEnd;
					break;
			}
			// Every caret move clears the selection to an empty one at the new position.
			SetSelect(Index, 0, Index);
			SetCaret(Index, IsLineEnd);
		}

		// <summary>マウスのボタンを下ろした位置にキャレットを置きます</summary>
		public void MouseDown(int X, int Y)
		{
			Begin();
			bool IsLineEnd;
			int Index = GetPosition(X, Y, out IsLineEnd);
			SetSelect(Index, 0, Index);
			SetCaret(Index, IsLineEnd);
			// The anchor is the fixed end for a later drag selection.
			MyMouseAnchor = Index;
			MyMouseDown = true;
			MyMouseDownPoint = new Point(X, Y);
			// Selection starts only once MouseMove passes the distance threshold, so a small
			// jitter after the press stays a click.
			UseMouseSelect = false;
			End();
		}

		// <summary>ボタンを下ろしたまま Distance より動くと、下ろした位置からマウスの位置までを選択します</summary>
		public void MouseMove(int X, int Y, int Distance)
		{
			Begin();
			// The threshold is checked on each axis separately, and once selection has started,
			// every further move updates it.
			if (MyMouseDown && (UseMouseSelect || Math.Abs(X - MyMouseDownPoint.X) > Distance || Math.Abs(Y - MyMouseDownPoint.Y) > Distance))
			{
				UseMouseSelect = true;
				bool IsLineEnd;
				int Index = GetPosition(X, Y, out IsLineEnd);
				// The selection runs from the smaller of the anchor and the mouse index for their
				// distance, and the caret follows the mouse end.
				SetSelect(Math.Min(Index, MyMouseAnchor), Math.Abs(Index - MyMouseAnchor), Index);
				SetCaret(Index, IsLineEnd);
			}
			End();
		}

		// <summary>マウスのボタンを上げて選択を終えます</summary>
		public void MouseUp(bool IsFocusChanged, int X, int Y)
		{
			Begin();
			MyMouseDown = false;
			UseMouseSelect = false;
			End();
		}

		// <summary>ダブルクリックの位置の単語を選択します、前の選択の中なら行を選択します</summary>
		public void MouseDoubleClick(int X, int Y, int SelectIndex, int SelectCount)
		{
			Begin();
			MyMouseDown = false;
			bool IsLineEnd;
			int Index = GetPosition(X, Y, out IsLineEnd);
			int First = Index, Last = Index;
			// The end is inclusive, so a double click just after the previous selection also
			// selects the whole line, without its newline.
			if (SelectCount > 0 && Index >= SelectIndex && Index <= SelectIndex + SelectCount)
			{
				TDLine Line = MyLineList[GetLineIndex(Index)];
				First = Line.Start;
				Last = Line.Start + Line.Count - (Line.IsNewLine ? 1 : 0);
			}
			else
			{
				// At the text end or on a newline, the letter before is used. If that letter is
				// also a newline, or there is none, the selection stays empty at the clicked
				// position.
				if (Index == MyLetterList.Count || MyLetterList[Index].Value == '\n')
					Index--;
				if (Index >= 0 && MyLetterList[Index].Value != '\n')
				{
					// Grows over letters of the same kind, either word letters or whitespace, and
					// stops at newlines. In "ab  cd", a click on a space selects both spaces.
					bool IsWord = IsWordLetter(MyLetterList[Index].Value);
					First = Index;
					Last = Index + 1;
					while (First > 0 && MyLetterList[First - 1].Value != '\n' && IsWordLetter(MyLetterList[First - 1].Value) == IsWord)
						First--;
					while (Last < MyLetterList.Count && MyLetterList[Last].Value != '\n' && IsWordLetter(MyLetterList[Last].Value) == IsWord)
						Last++;
				}
			}
			SetSelect(First, Last - First, Last);
			End();
		}

		// <summary>文字列を描画します、Clip は文字列の表示上の座標での描画の範囲です</summary>
		public void Draw(Graphics Draw, int X, int Y, Rectangle Clip)
		{
			// The scale applies only inside Save/Restore. The clip is turned into document Y so
			// that lines fully outside it are skipped.
			GraphicsState State = Draw.Save();
			Draw.TranslateTransform(X, Y);
			Draw.ScaleTransform(Scale, Scale);
			Draw.TextRenderingHint = TextRenderingHint.AntiAlias;
			float Top = Clip.Top / Scale, Bottom = Clip.Bottom / Scale;
			// The pen width is divided by Scale, so after scaling it draws LineSize display pixels
			// wide.
			using (Pen Line = new Pen(Color.FromArgb((int)LineColor), LineSize / Scale))
			using (SolidBrush Mark = new SolidBrush(Color.FromArgb((int)LineColor)))
			using (SolidBrush Select = new SolidBrush(Color.FromArgb(unchecked((int)0xFFADD6FF))))
			{
				foreach (TDLine Item in MyLineList)
				{
					if (Item.Y + Item.Height < Top || Item.Y > Bottom)
						continue;
					DrawLine(Draw, Item, Line, Mark, Select);
				}
			}
			Draw.Restore(State);
			// The caret is drawn after Restore because CaretX, CaretY and CaretHeight are already
			// in display pixels.
			if (ShowCaret)
				Draw.FillRectangle(Brushes.Black, X + CaretX, Y + CaretY, CaretWidth, CaretHeight);
		}

		// <summary>1 行を描画します</summary>
		private void DrawLine(Graphics Draw, TDLine Line, Pen LinePen, Brush Mark, Brush Select)
		{
			// Each letter is drawn at the line's baseline minus its own font's ascent, so mixed
			// fonts sit on one baseline.
			float Baseline = Line.Y + Line.Ascent;
			if (ShowLines)
				Draw.DrawLine(LinePen, 0, Baseline, MyWrapWidth, Baseline);
			int End = Line.Start + Line.Count;
			for (int Index = Line.Start; Index < End; Index++)
			{
				TDLetter Letter = MyLetterList[Index];
				TDDrawFont Font = MyFontList[Letter.Font].Font;
				float LetterY = Baseline - GetMetric(Font).Ascent;
				if (Index >= MySelectIndex && Index < MySelectIndex + MySelectCount)
					Draw.FillRectangle(Select, MyLetterX[Index], Line.Y, Math.Max(MyLetterWidth[Index], 1 / Scale * 4), Line.Height);
				if (Letter.Value == '\n')
				{
					if (ShowNewLine)
						Draw.DrawString("\u00B6", Font.Font, Mark, MyLetterX[Index], LetterY, MyFormat);
				}
				else if (IsWordLetter(Letter.Value) == false)
				{
					if (ShowSpace)
						Draw.FillEllipse(Mark, MyLetterX[Index] + MyLetterWidth[Index] / 2 - LineSize, Baseline - GetMetric(Font).Ascent / 3, LineSize * 2, LineSize * 2);
				}
				else
				{
					using (SolidBrush Brush = new SolidBrush(Color.FromArgb((int)MyColorList[Letter.Color].Color)))
						Draw.DrawString(Letter.Value.ToString(), Font.Font, Brush, MyLetterX[Index], LetterY, MyFormat);
				}
				// A separator point is marked by a tick at the letter's right edge, half the
				// ascent tall.
				if (ShowSeparator && IsSeparatorAt(Index))
					Draw.DrawLine(LinePen, MyLetterX[Index] + MyLetterWidth[Index], Baseline, MyLetterX[Index] + MyLetterWidth[Index], Baseline - GetMetric(Font).Ascent / 2);
			}
			// The separator glyph goes at EndX, in the font and color of the line's last letter.
			if (Line.IsSeparator)
			{
				TDLetter Last = MyLetterList[End - 1];
				TDDrawFont Font = MyFontList[Last.Font].Font;
				using (SolidBrush Brush = new SolidBrush(Color.FromArgb((int)MyColorList[Last.Color].Color)))
					Draw.DrawString(MySeparatorLetter.ToString(), Font.Font, Brush, Line.EndX, Baseline - GetMetric(Font).Ascent, MyFormat);
			}
		}
	}
}
