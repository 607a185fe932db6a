/*
 * Side panel that shows and edits the fonts and colours of a TDDrawTextLetter through a
 * RalmeMexControl. It builds two column lists, one row per entry of the letter's FontList and
 * ColorList. Each row keeps its font or colour object in its Tag, and the handlers cast it back.
 * It also builds checkbox-and-value lines for the separator character and the text width. User
 * actions are passed on to the text control, and the panel follows the letter back through the
 * control's UpdateEvent. There, Text_UpdateEvent reads the letter's change flags and decides
 * whether to rebuild, re-mark, re-sort or reselect rows.
 */
using System;
using TDDraw;
using TDDrawUser;
using System.Drawing;
using System.Windows.Forms;

namespace RalmeMex
{
  public class TDFontTextLetterPanel : TDDisplayControl
  {
    /// <summary>
    /// Indices into the SymbolImage strip used by row cells and image buttons; an ImageIndex of -1
    /// in a cell shows no image.
    /// </summary>
    private const int Symbol_Select = 0;
    private const int Symbol_Remove = 1;
    private const int Symbol_Find = 2;
    private const int Symbol_AlignmentLeft = 3;
    private const int Symbol_AlignmentCenter = 4;
    private const int Symbol_AlignmentRight = 5;
    private const int Symbol_AlignmentJustified = 6;
    private const int Symbol_Empty = 7;
    private const int Symbol_Open = 8;
    private const int Symbol_Save = 9;
    private const int Symbol_Copy = 10;
    private const int Symbol_Insert = 11;
    private const int Symbol_RestoreBackward = 12;
    private const int Symbol_RestoreForward = 13;
    private const int Symbol_Markup = 14;
    private const int Symbol_SelectAll = 15;
    private const int Symbol_Preview = 16;
    private const int Symbol_Apply = 17;
    private const int Symbol_Edit = 18;

    /// <summary>
    /// Positions of the cells in a font row, in the order AddFontRow adds them: used mark, name,
    /// size, bold mark, italic mark.
    /// </summary>
    private const int ColumnFont_Used = 0;
    private const int ColumnFont_Name = 1;
    private const int ColumnFont_Size = 2;
    private const int ColumnFont_Bold = 3;
    private const int ColumnFont_Italic = 4;

    /// <summary>
    /// Positions of the cells in a colour row, in AddColorRow's order: used mark, colour swatch,
    /// empty cell.
    /// </summary>
    private const int ColumnColor_Used = 0;
    private const int ColumnColor_Value = 1;
    private const int ColumnColor_Empty = 2;

    /// <summary>
    /// The Value_, Checked_, Button_ and Slider_ indices pick controls in the arrays the
    /// constructor sizes with the matching Count constant, and the overridden handlers switch on
    /// Sender.Index against them.
    /// </summary>
    private const int Value_Separator = 0;
    private const int Value_Width = 1;
    private const int Value_Count = 2;

    private const int Checked_Separator = 0;
    private const int Checked_Width = 1;
    private const int Checked_Count = 2;

    private const int Button_FontFind = 0;
    private const int Button_FontEdit = 1;
    private const int Button_FontDelete = 2;
    private const int Button_ColorFind = 3;
    private const int Button_ColorEdit = 4;
    private const int Button_ColorDelete = 5;
    private const int Button_Count = 6;

    /// <summary>
    /// Group indices, matched in Group_ClickEvent to choose a help topic.
    /// </summary>
    private const int Group_Separator = 0;
    private const int Group_Font = 1;
    private const int Group_TextWidth = 2;
    private const int Group_Color = 3;

    private const int Slider_Zoom = 0;
    private const int Slider_Count = 1;

    /// <summary>
    /// Each list holds one row per font or colour of MyTextLetter, with that object in the row's
    /// Tag.
    /// </summary>
    private TDColumnControl MyFontColumn;
    private TDColumnControl MyColorColumn;

    /// <summary>
    /// The letter is only read here, for its lists and change flags; edits go through
    /// MyTextControl.
    /// </summary>
    private TDDrawTextLetter MyTextLetter;
    private RalmeMexControl MyTextControl;

    /// <summary>
    /// InstallFont and InstallColor must run before InstallPanel, which reads the two columns'
    /// ColumnHeight and RowHeight and places the columns into the layout.
    /// </summary>
    public TDFontTextLetterPanel(RalmeMexControl TextControl, TDDrawTextLetter TextLetter) : base()
    {
      Language = RalmeMexLanguage.TextWriterWindowText;

      MyTextLetter = TextLetter;

      MyTextControl = TextControl;
      // From here on, every UpdateEvent the control raises reaches Text_UpdateEvent, which keeps
      // this panel in step with the letter.
      MyTextControl.UpdateEvent += new RalmeMexControl.UpdateHandle(Text_UpdateEvent);

      ControlPadding = TDGlobalSetting.ZoomPadding(10, 5, 10, 5);
      Padding = TDGlobalSetting.ZoomPadding(0, 5, 5, 0);

      SymbolImage = TDGlobalSetting.ZoomImage(Properties.Resources.ImageTextWriterWindowSmall, Properties.Resources.ImageTextWriterWindowMiddle, Properties.Resources.ImageTextWriterWindowLarge, 20, 20);
      SymbolSize = TDGlobalSetting.ZoomSize(20, 20);

      // The arrays are sized by the Count constants before InstallPanel adds controls at those
      // indices.
      ValueArray = new TDValueControl[Value_Count];

      ButtonArray = new TDButtonControl[Button_Count];
      CheckedArray = new TDCheckedControl[Checked_Count];
      SliderArray = new TDSliderBarControl[Slider_Count];

      InstallFont();
      InstallColor();
      InstallPanel();

      // Initial sync from the control's settings, passing false as the repaint flag, the same
      // argument position Text_UpdateEvent fills with UsePaint.
      SetCheckedState(false, Checked_Separator, MyTextControl.UseSeparator);
      SetCheckedState(false, Checked_Width, MyTextControl.UseTextWidth);

      SetValueEnabled(false, Value_Separator, MyTextControl.UseSeparator, MyTextControl.Separator.ToString());
      SetValueEnabled(false, Value_Width, MyTextControl.UseTextWidth, MyTextControl.TextWidth);

      // Edit stays disabled until the list is filled, and Find and Delete until a caret row is
      // selected, because all three act on the selected row.
      SetButtonEnabled(false, Button_FontEdit, false);
      SetButtonEnabled(false, Button_FontDelete, false);
      SetButtonEnabled(false, Button_FontFind, false);
      SetButtonEnabled(false, Button_ColorEdit, false);
      SetButtonEnabled(false, Button_ColorDelete, false);
      SetButtonEnabled(false, Button_ColorFind, false);
    }

    private void InstallPanel()
    {
      // Both gaps are 5 pixels scaled by the global zoom.
      int GroupSpace = TDGlobalSetting.ZoomInt32(5);
      int ButtonSpace = TDGlobalSetting.ZoomInt32(5);

      // Separator group: a checkbox that turns the separator on, and a text value that holds the
      // separator character.
      AddGroup(false, Group_Separator, null, null, RalmeMexLanguage.TextWriterWindowGroupSeparator, -1);
      AddLine(0);
      AddCheckedLine(0, Checked_Separator, null, null, RalmeMexLanguage.TextWriterWindowCheckedSeparator, RalmeMexLanguage.TextWriterWindowCheckedTipSeparator);
      AddValueTextLine(false, false, 0, Value_Separator, "W", 1);
      AddLineEnd(false, true);
      AddGroupEnd(GroupSpace);

      // Font group: a line of Find, Edit and Delete buttons, then the font list below it.
      AddGroup(false, Group_Font, null, null, RalmeMexLanguage.TextWriterWindowGroupFont, -1);
      AddLine(0);
      AddButtonImageLine(0, Button_FontFind, Symbol_Find, null, RalmeMexLanguage.TextWriterWindowButtonFontFind);
      AddButtonImageLine(ButtonSpace, Button_FontEdit, Symbol_Edit, null, RalmeMexLanguage.TextWriterWindowButtonFontEdit);
      AddButtonImageLine(0, Button_FontDelete, Symbol_Remove, null, RalmeMexLanguage.TextWriterWindowButtonFontDelete);
      AddLineEnd(false, true);
      // The height is the header plus five rows. The colour list below also shows five.
      AddControlCenter(true, true, true, false, false, 0, 0, -GroupSpace, MyFontColumn, new Size(0, MyFontColumn.ColumnHeight + (MyFontColumn.RowHeight * 5)));
      AddGroupCenterEnd(false, false, GroupSpace);

      // Text width group: a checkbox and an Int32 value for the width.
      AddGroupCenter(false, Group_TextWidth, null, null, RalmeMexLanguage.TextWriterWindowGroupTextWidth, -1);
      AddLineCenter(0);
      AddCheckedLine(0, Checked_Width, null, null, RalmeMexLanguage.TextWriterWindowCheckedTextWidth, RalmeMexLanguage.TextWriterWindowCheckedTipTextWidth);
      AddValueInt32Line(false, false, 0, Value_Width, 100000, 1, 100000);
      AddLineCenterEnd(false, true);
      AddGroupCenterEnd(true, false, GroupSpace);

      // Colour group, laid out like the font group: button line, then the colour list.
      AddGroupCenter(false, Group_Color, null, null, RalmeMexLanguage.TextWriterWindowGroupColor, -1);
      AddLineCenter(0);
      AddButtonImageLine(0, Button_ColorFind, Symbol_Find, null, RalmeMexLanguage.TextWriterWindowButtonColorFind);
      AddButtonImageLine(ButtonSpace, Button_ColorEdit, Symbol_Edit, null, RalmeMexLanguage.TextWriterWindowButtonColorEdit);
      AddButtonImageLine(0, Button_ColorDelete, Symbol_Remove, null, RalmeMexLanguage.TextWriterWindowButtonColorDelete);
      AddLineCenterEnd(false, true);
      AddControlCenter(true, true, true, true, true, 0, 0, GroupSpace, MyColorColumn, new Size(0, MyColorColumn.ColumnHeight + (MyColorColumn.RowHeight * 5)));
      AddGroupCenterEnd(true, true, GroupSpace);
    }

    private void InstallFont()
    {
      MyFontColumn = new TDColumnControl();
      MyFontColumn.UseNoUnselected = true;
      MyFontColumn.SelectEvent += new TDColumnControl.ClickHandler(Font_SelectEvent);

      // The column shares the panel's symbol strip, so the Symbol_ indices set on row cells pick
      // images from it.
      MyFontColumn.ImageStrip = SymbolImage;
      MyFontColumn.ImageStripMode = TDDrawMode.Bottom;
      MyFontColumn.ImageStripRect = TDGlobalSetting.ZoomRectangle(10, 0, 20, 20);

      // The mark column's content width is 40 zoomed pixels less the horizontal text padding; for
      // example, padding of 4 on each side at zoom 1 leaves 32.
      int LetterWidth = TDGlobalSetting.ZoomInt32(40) - MyFontColumn.TextPadding.Horizontal;

      TDColumnItem UsedItem = new TDColumnItem(LetterWidth, null);
      UsedItem.TipText = Language[RalmeMexLanguage.TextWriterWindowColumnFontTipSelect];
      MyFontColumn.AddColumnItem(UsedItem);
      MyFontColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.AlignHorizontalCenter, Language[RalmeMexLanguage.TextWriterWindowColumnFontName], null));
      MyFontColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.AlignHorizontalCenter, Language[RalmeMexLanguage.TextWriterWindowColumnFontSize], null));
      MyFontColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.AlignHorizontalCenter, Language[RalmeMexLanguage.TextWriterWindowColumnFontBold], null));
      MyFontColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.AlignHorizontalCenter, Language[RalmeMexLanguage.TextWriterWindowColumnFontItalic], null));
      // Sizing and refresh run here with no rows, and again in UpdateFontList each time the rows
      // are rebuilt.
      MyFontColumn.ColumnAutoSize();
      MyFontColumn.UpdateAutoSize();
      MyFontColumn.UpdateList();
    }

    private void InstallColor()
    {
      MyColorColumn = new TDColumnControl();
      MyColorColumn.UseNoUnselected = true;
      MyColorColumn.SelectEvent += new TDColumnControl.ClickHandler(Color_SelectEvent);

      MyColorColumn.ImageStrip = SymbolImage;
      MyColorColumn.ImageStripMode = TDDrawMode.Bottom;
      MyColorColumn.ImageStripRect = TDGlobalSetting.ZoomRectangle(10, 0, 20, 20);

      int LetterWidth = TDGlobalSetting.ZoomInt32(40) - MyColorColumn.TextPadding.Horizontal;

      TDColumnItem UsedItem = new TDColumnItem(LetterWidth, null);
      UsedItem.TipText = Language[RalmeMexLanguage.TextWriterWindowColumnColorTipSelect];
      MyColorColumn.AddColumnItem(UsedItem);
      // Five spaces on each side widen the header text that ColumnAutoSize measures.
      MyColorColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.AlignHorizontalCenter, String.Concat("     ", Language[RalmeMexLanguage.TextWriterWindowColumnColorName], "     "), null));      
      // Third column with an empty header; every colour row fills it with an empty selectable
      // cell.
      MyColorColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.None, "", null));
      MyColorColumn.ColumnAutoSize();
      MyColorColumn.UpdateAutoSize();
      MyColorColumn.UpdateList();
    }

    private void AddFontRow(TDDrawTextLetterFont FontItem)
    {
      // The font object becomes the Tag, which sorting, marking and the button handlers read back.
      TDRowItem Row = new TDRowItem(FontItem);

      // First cell: the select symbol when the font is in use, otherwise no image.
      if (FontItem.HasFontUsed)
        Row.AddRowSelectableImage(null, Symbol_Select);
      else
        Row.AddRowSelectableImage(null, -1);

      // The name is drawn in the font's own family and style, at a fixed zoomed pixel size.
      Row.AddRowSelectableFontText(new TDDrawFont(FontItem.Font.Family, TDGlobalSetting.ZoomInt32(12), FontItem.Font.Style, GraphicsUnit.Pixel), FontItem.Font.Name);
      // Size column: the font size as text.
      Row.AddRowSelectableText(FontItem.Font.Size.ToString());

      // Bold and italic are tested as separate style bits, so a Bold|Italic font shows both marks.
      if ((FontItem.Font.Style & FontStyle.Bold) == FontStyle.Bold)
        Row.AddRowSelectableImage(null, Symbol_Select);
      else
        Row.AddRowSelectableImage(null, -1);

      if ((FontItem.Font.Style & FontStyle.Italic) == FontStyle.Italic)
        Row.AddRowSelectableImage(null, Symbol_Select);
      else
        Row.AddRowSelectableImage(null, -1);

      MyFontColumn.AddRowItem(Row);
    }

    private void UpdateFontList()
    {
      // Full rebuild: rows are recreated in FontList order, so marks and order come fresh from the
      // letter.
      MyFontColumn.ClearRowList();

      foreach (TDDrawTextLetterFont Item in MyTextLetter.FontList)
        AddFontRow(Item);

      MyFontColumn.ColumnAutoSize();
      MyFontColumn.UpdateAutoSize();
      MyFontColumn.UpdateList();

      // Edit is enabled only while the letter reports CanAddFont.
      SetButtonEnabled(true, Button_FontEdit, MyTextLetter.CanAddFont);
    }

    /// <summary>
    /// Incremental patch: only rows whose font is flagged IsFontUsed get the mark, and all other
    /// rows keep their current image.
    /// </summary>
    private void UpdateFontUsed()
    {
      TDDrawTextLetterFont Item;

      foreach (TDRowItem Row in MyFontColumn)
      {
        Item = (TDDrawTextLetterFont)Row.Tag;

        if (Item.IsFontUsed)
          Row.ItemList[ColumnFont_Used].ImageIndex = Symbol_Select;
      }
    }

    /// <summary>
    /// Counterpart of UpdateFontUsed: only fonts flagged IsFontUnused lose the mark.
    /// </summary>
    private void UpdateFontUnused()
    {
      TDDrawTextLetterFont Item;

      foreach (TDRowItem Row in MyFontColumn)
      {
        Item = (TDDrawTextLetterFont)Row.Tag;

        if (Item.IsFontUnused)
          Row.ItemList[ColumnFont_Used].ImageIndex = -1;
      }
    }

    private void UpdateFontID()
    {
      // Reorders rows by font ID in place, without rebuilding them.
      MyFontColumn.SortRowList(SortFontComparison);
    }

    private void UpdateFontIDCaret()
    {
      // Selection is cleared first so only the caret font's row stays selected; RowSelectItem is
      // then read, so the select call must leave a selected row.
      MyFontColumn.ClearSelectList();
      MyFontColumn.SelectRow(true, MyTextLetter.CaretFontID);

      TDDrawTextLetterFont Item = (TDDrawTextLetterFont)MyFontColumn.RowSelectItem.Tag;
      
      // Delete and Find are mutually exclusive: a font that is in use can be found but not
      // deleted, and an unused one the reverse.
      SetButtonEnabled(true, Button_FontDelete, Item.HasFontUsed == false);
      SetButtonEnabled(true, Button_FontFind, Item.HasFontUsed);
    }

    private int SortFontComparison(TDRowItem ItemA, TDRowItem ItemB)
    {
      // Ascending by ID: for IDs 3 and 1, CompareTo returns a positive value, so the row with ID 1
      // comes first.
      return ((TDDrawTextLetterFont)ItemA.Tag).ID.CompareTo(((TDDrawTextLetterFont)ItemB.Tag).ID);
    }

    private void AddColorRow(TDDrawTextLetterColor ColorItem)
    {
      TDRowItem Row = new TDRowItem(ColorItem);

      if (ColorItem.HasColorUsed)
        Row.AddRowSelectableImage(null, Symbol_Select);
      else
        Row.AddRowSelectableImage(null, -1);

      // The swatch is an image-type cell that shows the colour as its BackColor.
      TDRowSubItem SubRow = new TDRowSubItem(TDColumnActionType.Image);
      SubRow.BackColor = ColorItem.Color;

      Row.ItemList.Add(SubRow);

      // Fills the third, headerless column.
      Row.AddRowSelectableEmpty();

      MyColorColumn.AddRowItem(Row);
    }

    private void UpdateColorList()
    {
      MyColorColumn.ClearRowList();

      foreach (TDDrawTextLetterColor Item in MyTextLetter.ColorList)
        AddColorRow(Item);

      MyColorColumn.ColumnAutoSize();
      MyColorColumn.UpdateAutoSize();
      MyColorColumn.UpdateList();

      // Edit is enabled only while the letter reports CanAddColor.
      SetButtonEnabled(true, Button_ColorEdit, MyTextLetter.CanAddColor);
    }

    /// <summary>
    /// Incremental patch: only colours flagged IsColorUsed get the mark.
    /// </summary>
    private void UpdateColorUsed()
    {
      TDDrawTextLetterColor Item;

      foreach (TDRowItem Row in MyColorColumn)
      {
        Item = (TDDrawTextLetterColor)Row.Tag;

        if (Item.IsColorUsed)
          Row.ItemList[ColumnColor_Used].ImageIndex = Symbol_Select;
      }
    }

    /// <summary>
    /// Only colours flagged IsColorUnused lose the mark.
    /// </summary>
    private void UpdateColorUnused()
    {
      TDDrawTextLetterColor Item;

      foreach (TDRowItem Row in MyColorColumn)
      {
        Item = (TDDrawTextLetterColor)Row.Tag;

        if (Item.IsColorUnused)
          Row.ItemList[ColumnColor_Used].ImageIndex = -1;
      }
    }

    private void UpdateColorID()
    {
      MyColorColumn.SortRowList(SortColorComparison);
    }

    private void UpdateColorIDCaret()
    {
      // Same sequence as UpdateFontIDCaret: clear, select the caret colour's row, then set Delete
      // and Find from whether that colour is in use.
      MyColorColumn.ClearSelectList();
      MyColorColumn.SelectRow(true, MyTextLetter.CaretColorID);

      TDDrawTextLetterColor Item = (TDDrawTextLetterColor)MyColorColumn.RowSelectItem.Tag;

      SetButtonEnabled(true, Button_ColorDelete, Item.HasColorUsed == false);
      SetButtonEnabled(true, Button_ColorFind, Item.HasColorUsed);
    }

    private int SortColorComparison(TDRowItem ItemA, TDRowItem ItemB)
    {
      return ((TDDrawTextLetterColor)ItemA.Tag).ID.CompareTo(((TDDrawTextLetterColor)ItemB.Tag).ID);
    }

    private void Font_SelectEvent(TDColumnControl Control, bool Down, MouseButtons Button, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem)
    {
      // Acts only on the release; the press event returns at once.
      if (Down) return;

      TDDrawTextLetterFont Item = (TDDrawTextLetterFont)RowItem.Tag;

      // The control applies the chosen font, and the Delete and Find states then follow that
      // font's use, as in UpdateFontIDCaret.
      MyTextControl.ChangedFont(Item);

      SetButtonEnabled(true, Button_FontDelete, Item.HasFontUsed == false);
      SetButtonEnabled(true, Button_FontFind, Item.HasFontUsed);
    }

    private void Color_SelectEvent(TDColumnControl Control, bool Down, MouseButtons Button, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem)
    {
      if (Down) return;

      TDDrawTextLetterColor Item = (TDDrawTextLetterColor)RowItem.Tag;

      // Same flow as Font_SelectEvent, for the colour list.
      MyTextControl.ChangedColor(Item);

      SetButtonEnabled(true, Button_ColorDelete, Item.HasColorUsed == false);
      SetButtonEnabled(true, Button_ColorFind, Item.HasColorUsed);
    }

    private void Text_UpdateEvent(bool UsePaint)
    {
      // Adding or removing a font rebuilds the whole list and reselects the caret. Otherwise the
      // used and unused marks are patched, and an ID change re-sorts before reselecting, which
      // also covers a caret change in the same update.
      if (MyTextLetter.IsFontAdd || MyTextLetter.IsFontRemove)
      {
        UpdateFontList();
        UpdateFontIDCaret();
      }
      else
      {
        if (MyTextLetter.IsFontUsed)
        {
          UpdateFontUsed();
        }

        if (MyTextLetter.IsFontUnused)
        {
          UpdateFontUnused();
        }

        if (MyTextLetter.IsFontIDChanged)
        {
          UpdateFontID();
          UpdateFontIDCaret();
        }
        else
        {
          if (MyTextLetter.IsFontIDCaretChanged)
          {
            UpdateFontIDCaret();
          }
        }
      }

      // Colours follow the same decision tree as fonts, independently of it.
      if (MyTextLetter.IsColorAdd || MyTextLetter.IsColorRemove)
      {
        UpdateColorList();
        UpdateColorIDCaret();
      }
      else
      {
        if (MyTextLetter.IsColorUsed)
        {
          UpdateColorUsed();
        }

        if (MyTextLetter.IsColorUnused)
        {
          UpdateColorUnused();
        }

        if (MyTextLetter.IsColorIDChanged)
        {
          UpdateColorID();
          UpdateColorIDCaret();
        }
        else
        {
          if (MyTextLetter.IsColorIDCaretChanged)
          {
            UpdateColorIDCaret();
          }
        }
      }

      // Repaint happens only when the caller asks for it, and only for a list whose contents the
      // letter reports as changed.
      if (UsePaint)
      {
        if (MyTextLetter.HasFontChanged)
          MyFontColumn.UpdatePaint(false);

        if (MyTextLetter.HasColorChanged)
          MyColorColumn.UpdatePaint(false);
      }

      // The control's UseSeparator is copied from the letter first, so the checkbox and the
      // value's enabled state are set from the same setting.
      if (MyTextLetter.IsSeparatorChanged)
      {
        MyTextControl.UseSeparator = MyTextLetter.UseSeparator;

        SetCheckedState(UsePaint, Checked_Separator, MyTextControl.UseSeparator);
        SetValueEnabled(UsePaint, Value_Separator, MyTextControl.UseSeparator);
      }

      if (MyTextLetter.IsDisplayWidthChanged)
      {
        // Only the shown width is refreshed; the width checkbox is left unchanged.
        SetValueObject(UsePaint, Value_Width, MyTextLetter.TextWidth);
      }
    }

    protected override void Value_ValueEvent(TDValueControl Sender, object Value)
    {
      switch (Sender.Index)
      {
        default:
          return;

        case Value_Separator:
          // Only the first character of the text value is used as the separator.
          MyTextControl.ChangedSeparator(true, GetValueString(Value_Separator)[0]);
          break;

        case Value_Width:
          MyTextControl.ChangedTextWidth(true, GetValueInt32(Value_Width));
          break;
      }
    }

    protected override void Checked_Changed(TDCheckedControl Sender, bool Checked)
    {
      switch (Sender.Index)
      {
        default:
          return;

        case Checked_Separator:
          // The value control follows the checkbox, and the current value is passed to the control
          // even when the checkbox is cleared.
          SetValueEnabled(true, Value_Separator, Checked);
          MyTextControl.ChangedSeparator(Checked, GetValueString(Value_Separator)[0]);
          break;

        case Checked_Width:
          SetValueEnabled(true, Value_Width, Checked);
          MyTextControl.ChangedTextWidth(Checked, GetValueInt32(Value_Width));
          break;
      }
    }

    protected override void Button_ClickEvent(TDButtonControl Sender)
    {
      switch (Sender.Index)
      {
        default:
          return;

        case Button_FontFind:
          // Find, Edit and Delete all act on the object in the selected row's Tag.
          MyTextControl.FindFont((TDDrawTextLetterFont)MyFontColumn.RowSelectItem.Tag);
          break;

        case Button_FontEdit:
          MyTextControl.EditFont((TDDrawTextLetterFont)MyFontColumn.RowSelectItem.Tag);
          break;

        case Button_FontDelete:
          // To must left 1 font to draw text

          if (MyTextLetter.FontList.Count == 1)
          {
            // With only one font left, Delete shows a message and leaves the list unchanged.
            TDMessageLineWindow.ShowInformation(RalmeMexLanguage.TextWriterWindowText[RalmeMexLanguage.TextWriterWindowMessageLastFont], null);
          }
          else
          {
            MyTextControl.DeleteFont((TDDrawTextLetterFont)MyFontColumn.RowSelectItem.Tag);
          }

          break;

        case Button_ColorFind:
          MyTextControl.FindColor((TDDrawTextLetterColor)MyColorColumn.RowSelectItem.Tag);
          break;

        case Button_ColorEdit:
          MyTextControl.EditColor((TDDrawTextLetterColor)MyColorColumn.RowSelectItem.Tag);
          break;

        case Button_ColorDelete:
          // To must left 1 color to separator text

          if (MyTextLetter.ColorList.Count == 1)
          {
            // Same rule for colours: with only one colour left, Delete shows a message and leaves
            // the list unchanged.
            TDMessageLineWindow.ShowInformation(RalmeMexLanguage.TextWriterWindowText[RalmeMexLanguage.TextWriterWindowMessageLastColor], null);
          }
          else
          {
            MyTextControl.DeleteColor((TDDrawTextLetterColor)MyColorColumn.RowSelectItem.Tag);
          }

          break;
      }
    }

    protected override void SliderBar_ChangedEvent(TDSliderBarControl Sender, int Value)
    {
      switch (Sender.Index)
      {
        default:
          return;

        case Slider_Zoom:
          // The slider value is a percentage: 150 becomes a display factor of 1.5.
          MyTextControl.UpdateDisplay(Value / 100d);
          break;
      }
    }

    protected override void Group_ClickEvent(TDGroupControl Sender)
    {
      switch (Sender.Index)
      {
        default:
          return;

        case Group_Separator:
          // Each group opens its own topic in the TextWriter.tdhr help file.
          TDHelpReaderWindow.ShowDialog("FontTextLetterPanel", "TextWriter.tdhr", "Seperator");
          break;

        case Group_Font:
          TDHelpReaderWindow.ShowDialog("FontTextLetterPanel", "TextWriter.tdhr", "FontList");
          break;

        case Group_TextWidth:
          TDHelpReaderWindow.ShowDialog("FontTextLetterPanel", "TextWriter.tdhr", "TextWidth");
          break;

        case Group_Color:
          TDHelpReaderWindow.ShowDialog("FontTextLetterPanel", "TextWriter.tdhr", "ColorList");
          break;
      }
    }

    /// <summary>
    /// Re-reads the control's separator and width settings into the checkboxes and values without
    /// repainting, the same sync the constructor performs.
    /// </summary>
    public void UpdateControl()
    {
      SetCheckedState(false, Checked_Separator, MyTextControl.UseSeparator);
      SetCheckedState(false, Checked_Width, MyTextControl.UseTextWidth);

      SetValueEnabled(false, Value_Separator, MyTextControl.UseSeparator, MyTextControl.Separator.ToString());
      SetValueEnabled(false, Value_Width, MyTextControl.UseTextWidth, MyTextControl.TextWidth);
    }
  }
}
