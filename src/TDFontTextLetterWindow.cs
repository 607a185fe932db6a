/*
 * Hosts a text-letter editor either as a reusable modal dialog that edits a TDFontTextLetterArgs,
 * or as a standalone program window started by Run. The constructor reads persisted settings and
 * registers the save formats, then InstallMain builds the frame and toolbar and calls InstallText
 * and InstallPanel to create the editing control and its side panel. The Install overloads either
 * load content at once or defer it to the frame's OpenEvent. Tool clicks are dispatched to the
 * text control, and Text_UpdateEvent keeps tool enable and select states in step with the letter
 * model. InstallSetting writes options back to settings when the dialog is applied or closed.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;
using TDDrawUser;

namespace RalmeMex
{
    public class TDFontTextLetterWindow
    {
        /// <summary>
        /// Cached dialog instance that ShowDialog reuses across calls; RemoveDialog clears it so
        /// the next call builds a new window.
        /// </summary>
        static private TDFontTextLetterWindow MyLetterWindow;

        private TDWindowUser MyWindow;
        private TDMainFrameControl MyMainControl;
        private RalmeMexControl MyTextControl;
        private TDFontTextLetterPanel MyPanel;

        /// <summary>
        /// These values serve as image indices and tool IDs.
        /// </summary>
        const int Symbol_Select = 0;
        const int Symbol_Remove = 1;
        const int Symbol_Find = 2;
        const int Symbol_AlignmentLeft = 3;
        const int Symbol_AlignmentCenter = 4;
        const int Symbol_AlignmentRight = 5;
        const int Symbol_AlignmentJustified = 6;
        const int Symbol_Empty = 7;
        const int Symbol_Open = 8;
        const int Symbol_Save = 9;
        const int Symbol_Copy = 10;
        const int Symbol_Insert = 11;
        const int Symbol_RestoreBackward = 12;
        const int Symbol_RestoreForward = 13;
        const int Symbol_Markup = 14;
        const int Symbol_SelectAll = 15;
        const int Symbol_Preview = 16;
        const int Symbol_Apply = 17;
        const int Symbol_Edit = 18;

        const int Value_Separator = 0;
        const int Value_Width = 1;

        const int Checked_Separator = 0;
        const int Checked_Width = 1;

        const int Button_FontFind = 0;
        const int Button_FontEdit = 1;
        const int Button_FontDelete = 2;
        const int Button_ColorFind = 3;
        const int Button_ColorEdit = 4;
        const int Button_ColorDelete = 5;

        /// <summary>
        /// One group ID shared by the four alignment buttons so they act as a single radio group;
        /// InstallAlignment selects within it.
        /// </summary>
        const int GroupID_Alignment = 1;

        /// <summary>
        /// Read in InstallPanel and used in InstallMain as the splitter minimum and scroll maximum,
        /// so InstallPanel has to run before those assignments.
        /// </summary>
        private Size MyPanelMinimumSize;
        /// <summary>
        /// Computed in InstallMain from stored settings and applied by the constructor through
        /// ResizeWindow.
        /// </summary>
        private Size MyWindowSize;
        private Size MyWindowMinimumSize;

        private TDDrawImage MySymbolImage;
        private Size MySymbolSize;

        /// <summary>
        /// Tool items kept so their Select or Enabled state can be changed as the text changes;
        /// other tools are only reached by ID in MainControl_ToolClickEvent.
        /// </summary>
        private TDMainToolItem MyToolRestoreBackward;
        private TDMainToolItem MyToolRestoreForward;
        private TDMainToolItem MyToolMarkup;
        private TDMainToolItem MyToolSelectAll;
        private TDMainToolItem MyToolCopy;
        private TDMainToolItem MyToolInsert;
        private TDMainToolItem MyToolPreview;

        /// <summary>
        /// Taken from the text control in InstallText; the panel, apply, save and update handlers
        /// all work on this same instance.
        /// </summary>
        private TDDrawTextLetter MyTextLetter;
        /// <summary>
        /// Save dialog configuration built once in the constructor; its FilePath and backup choice
        /// are read back after each save and when settings are stored.
        /// </summary>
        private TDThumbnailSaveArgs MySaveArgs;
        /// <summary>
        /// Set in ToolSave before the save dialog opens so SaveArgs_UpdateEvent can ask it for file
        /// sizes; set to null again after a save attempt.
        /// </summary>
        private RalmeMexSave MySaveText;
        private TDSetting MySetting;

        /// <summary>
        /// Last used file path, persisted under FilePath and used as the start location of the open
        /// and save dialogs.
        /// </summary>
        private string MyFilePath;
        /// <summary>
        /// Holds a command-line path until MainControl_OpenEvent moves it into MyFilePath and opens
        /// it.
        /// </summary>
        private string MyFileOpen;

        /// <summary>
        /// Localized strings indexed by RalmeMexLanguage constants.
        /// </summary>
        private string[] MyLanguage;

        public TDWindowUser WindowUser
        {
            get { return MyWindow; }
        }

        /// <summary>
        /// Non-null only while a dialog edit is in progress; ToolApply and the Close button reset
        /// it, and MainControl_OpenEvent treats non-null as the dialog case.
        /// </summary>
        public TDFontTextLetterArgs Arguments { get; set; }

        /// <summary>
        /// UseDialog true builds the dialog variant with an Apply tool and no icon or taskbar
        /// entry; false builds the standalone window with a minimize button and program info.
        /// MySymbolImage and MySymbolSize must exist before InstallMain hands them to the toolbar,
        /// and InstallMain must run before the window reads MyMainControl and the computed sizes.
        /// </summary>
        public TDFontTextLetterWindow(bool UseDialog)
        {
            MyLanguage = RalmeMexLanguage.TextWriterWindowText;

            MySetting = TDSetting.GetModuleAlways("TDFontTextLetterWindow");
            MyFilePath = MySetting.GetString("FilePath", null);

            // The tool image strip and the tool size both derive from a 20 by 20 base passed
            // through the global zoom helpers.
            MySymbolImage = TDGlobalSetting.ZoomImage(RalmeMex.Properties.Resources.ImageTextWriterWindowSmall, RalmeMex.Properties.Resources.ImageTextWriterWindowMiddle,
                RalmeMex.Properties.Resources.ImageTextWriterWindowLarge, 20, 20);
            MySymbolSize = TDGlobalSetting.ZoomSize(20, 20);

            MySaveArgs = new TDThumbnailSaveArgs();
            MySaveArgs.UpdateEvent += new TDThumbnailSaveArgs.UpdateHandle(SaveArgs_UpdateEvent);
            MySaveArgs.AddFormat("Simple Text", ".txt", MyLanguage[RalmeMexLanguage.TextWriterWindowFileTextInfo]);
            MySaveArgs.AddFormat("Two Dimensional Format Text", ".tdft", MyLanguage[RalmeMexLanguage.TextWriterWindowFileFormatInfo]);
            MySaveArgs.AddFormat("Two Dimensional Compress Text", ".tdct", MyLanguage[RalmeMexLanguage.TextWriterWindowFileCompressInfo]);
            // The backup choice and backup text come from settings and are stored back by
            // InstallSetting.
            MySaveArgs.Install(false, true, MySetting.GetBoolean("BackupSelect", true), MySetting.GetString("BackupText", null),
                TDThumbnailSaveDefault.None, null, 0, MyFilePath);

            InstallMain(UseDialog);

            MyWindow = new TDWindowUser("TextWriter");
            MyWindow.ShowIcon = !UseDialog;
            MyWindow.ShowInTaskbar = !UseDialog;
            if (!UseDialog)
            {
                MyWindow.Icon = RalmeMex.Properties.Resources.IconTextWriterWindow;
            }
            MyWindow.Device.UseClipboardViewer = true;
            MyWindow.Device.MainControl = MyMainControl;
            MyWindow.Device.MinimumSize = MyWindowMinimumSize;
            // The window takes its region from the frame control and is sized to MyWindowSize as
            // computed in InstallMain.
            MyWindow.Device.Region = MyMainControl.Region;
            MyWindow.Device.ResizeWindow(0, 0, MyWindowSize.Width, MyWindowSize.Height);
        }
        /// <summary>
        /// Creates the frame, adds the tools in toolbar order, derives window sizes, then builds
        /// the text control and panel and places them in the main and splitter areas. MyToolMarkup
        /// and MyToolPreview get their Select state here before InstallText copies it into the
        /// control.
        /// </summary>
        private void InstallMain(bool UseDialog)
        {
            MyMainControl = new TDMainFrameControl(true, true, true, true, 200);
            MyMainControl.ClickEvent += new TDMainFrameControl.ClickHandle(MainControl_ClickEvent);
            MyMainControl.ToolClickEvent += new TDMainFrameControl.ToolClickHandle(MainControl_ToolClickEvent);

            MyMainControl.UseButtonApply = false;
            MyMainControl.UseButtonMinimum = !UseDialog;
            MyMainControl.ToolImage = MySymbolImage;
            MyMainControl.ToolImageSize = MySymbolSize;

            if (UseDialog)
            {
                // In dialog mode Apply comes first, followed by a spacer.
                MyMainControl.AddToolImageTextButton(true, false, Symbol_Apply, Symbol_Apply, MyLanguage[RalmeMexLanguage.TextWriterWindowToolApply],
                    0xFFD45714u, MyLanguage[RalmeMexLanguage.TextWriterWindowToolTipApply]);
                MyMainControl.AddToolEmpty();
            }
            else
            {
                // Standalone mode shows the program image and registers program info and the two
                // native file extensions for the info window; plain text is not registered there.
                MyMainControl.MainImage = TDGlobalSetting.ZoomImage(RalmeMex.Properties.Resources.ImageSoftwareSmall, RalmeMex.Properties.Resources.ImageSoftwareMiddle,
                    RalmeMex.Properties.Resources.ImageSoftwareLarge, 120, 29);
                MyMainControl.MainImageMode = TDDrawMode.Center;
                MyMainControl.InfoArgs.AddProgramInfo("RalmeMex", "2f59b2db-5169-4d28-83b4-2222da4eaf66");
                MyMainControl.InfoArgs.AddFileExtension("Two Dimensional Format Text", ".tdft", MyLanguage[RalmeMexLanguage.TextWriterWindowFileFormatInfo]);
                MyMainControl.InfoArgs.AddFileExtension("Two Dimensional Compress Text", ".tdct", MyLanguage[RalmeMexLanguage.TextWriterWindowFileCompressInfo]);
            }
            MyMainControl.AddToolImageButton(true, false, Symbol_Empty, Symbol_Empty, MyLanguage[RalmeMexLanguage.TextWriterWindowToolTipEmpty]);
            MyMainControl.AddToolImageButton(true, false, Symbol_Open, Symbol_Open, MyLanguage[RalmeMexLanguage.TextWriterWindowToolTipOpen]);
            MyMainControl.AddToolImageButton(true, false, Symbol_Save, Symbol_Save, MyLanguage[RalmeMexLanguage.TextWriterWindowToolTipSave]);
            // The second flag is true only for Preview, Markup and SelectAll, the three tools
            // whose Select state the handlers read.
            MyToolPreview = MyMainControl.AddToolImageButton(true, true, Symbol_Preview, Symbol_Preview, MyLanguage[RalmeMexLanguage.TextWriterWindowToolTipPreview]);
            MyMainControl.AddToolEmpty();
            MyToolMarkup = MyMainControl.AddToolImageButton(true, true, Symbol_Markup, Symbol_Markup, MyLanguage[RalmeMexLanguage.TextWriterWindowToolTipMarkup]);
            MyToolSelectAll = MyMainControl.AddToolImageButton(true, true, Symbol_SelectAll, Symbol_SelectAll, MyLanguage[RalmeMexLanguage.TextWriterWindowToolTipSelectAll]);
            MyToolCopy = MyMainControl.AddToolImageButton(true, false, Symbol_Copy, Symbol_Copy, MyLanguage[RalmeMexLanguage.TextWriterWindowToolTipCopy]);
            MyToolInsert = MyMainControl.AddToolImageButton(true, false, Symbol_Insert, Symbol_Insert, MyLanguage[RalmeMexLanguage.TextWriterWindowToolTipInsert]);
            MyMainControl.AddToolEmpty();
            MyMainControl.AddToolImageGroupButton(Symbol_AlignmentLeft, Symbol_AlignmentLeft, GroupID_Alignment, MyLanguage[RalmeMexLanguage.TextWriterWindowToolTipAlignmentLeft]);
            MyMainControl.AddToolImageGroupButton(Symbol_AlignmentCenter, Symbol_AlignmentCenter, GroupID_Alignment, MyLanguage[RalmeMexLanguage.TextWriterWindowToolTipAlignmentCenter]);
            MyMainControl.AddToolImageGroupButton(Symbol_AlignmentRight, Symbol_AlignmentRight, GroupID_Alignment, MyLanguage[RalmeMexLanguage.TextWriterWindowToolTipAlignmentRight]);
            MyMainControl.AddToolImageGroupButton(Symbol_AlignmentJustified, Symbol_AlignmentJustified, GroupID_Alignment, MyLanguage[RalmeMexLanguage.TextWriterWindowToolTipAlignmentJustified]);
            MyMainControl.AddToolEmpty();
            MyToolRestoreBackward = MyMainControl.AddToolImageButton(true, false, Symbol_RestoreBackward, Symbol_RestoreBackward, MyLanguage[RalmeMexLanguage.TextWriterWindowToolTipRestoreBackward]);
            MyToolRestoreForward = MyMainControl.AddToolImageButton(true, false, Symbol_RestoreForward, Symbol_RestoreForward, MyLanguage[RalmeMexLanguage.TextWriterWindowToolTipRestoreForward]);

            MyToolMarkup.Select = MySetting.GetBoolean("ShowMarkup", true);
            MyToolPreview.Select = MySetting.GetBoolean("UsePreview", true);
            // SelectAll, Copy and both restore tools start off; Text_UpdateEvent and ToolOpen
            // switch them on when the letter allows it.
            MyToolSelectAll.Select = false;
            MyToolCopy.Enabled = false;
            MyToolRestoreBackward.Enabled = false;
            MyToolRestoreForward.Enabled = false;

            // Taken after all tools are added, so the minimum reflects the full toolbar.
            MyWindowMinimumSize = MyMainControl.MinimumSize;
            // The default size is a reference size with a 150 by 50 padding on each side, never
            // below the minimum.
            Size DefaultSize = TDWindowUser.GetReferenceWindowSize(new Padding(150, 50, 150, 50), MyWindowMinimumSize);
            // The stored value is kept between the minimum width and 16000, falling back to
            // DefaultSize.
            int WindowWidth = MySetting.GetInt32("WindowWidth", MyWindowMinimumSize.Width, 16000, DefaultSize.Width);
            int WindowHeight = MySetting.GetInt32("WindowHeight", MyWindowMinimumSize.Height, 16000, DefaultSize.Height);
            MyWindowSize = new Size(WindowWidth, WindowHeight);
            MyWindowSize = TDWindowUser.GetReferenceWindowSize(MyWindowSize, MyWindowMinimumSize, 50);

            // InstallText must come before InstallPanel because the panel is built on
            // MyTextControl and MyTextLetter.
            InstallText();
            InstallPanel();

            MyMainControl.SpliterMinimumSize = MyPanelMinimumSize;
            // Splitter factors are stored fractions clamped to 0..1, defaulting to 0.3.
            MyMainControl.SpliterFactor = MySetting.GetDouble("SpliterFactor", 0, 1, 0.3);
            MyMainControl.SpliterFactorLast = MySetting.GetDouble("SpliterFactorLast", 0, 1, 0.3);
            MyMainControl.ScrollSpliterMaxX = MyPanelMinimumSize.Width;
            MyMainControl.ScrollSpliterMaxY = MyPanelMinimumSize.Height;
            MyMainControl.MainControl = MyTextControl;
            MyMainControl.SpliterControl = MyPanel;
        }
        /// <summary>
        /// Connects the text control to the frame's scroller, subscribes to its update and
        /// clipboard events and applies persisted options. TextWidth is clamped to 1..100000 with a
        /// default of 500 scaled by zoom. Alignment is stored as a byte clamped to 0..3 and cast to
        /// TDDrawTextAlignment, then mirrored onto the alignment group.
        /// </summary>
        private void InstallText()
        {
            MyTextControl = new RalmeMexControl(new TDMainScroll(MyMainControl));
            MyTextControl.UpdateEvent += new RalmeMexControl.UpdateHandle(Text_UpdateEvent);
            MyTextControl.ClipboardEvent += new RalmeMexControl.ClipboardHandle(Text_ClipboardEvent);
            MyTextControl.UseMarkup = MyToolMarkup.Select;
            MyTextControl.UsePreview = MyToolPreview.Select;
            MyTextControl.UseSeparator = MySetting.GetBoolean("UseSeparator", true);
            MyTextControl.UseTextWidth = MySetting.GetBoolean("UseTextWidth", false);
            MyTextControl.Separator = MySetting.GetChar("Separator", '-');
            MyTextControl.TextWidth = MySetting.GetInt32("TextWidth", 1, 100000, TDGlobalSetting.ZoomInt32(500));
            MyTextControl.Alignment = (TDDrawTextAlignment)MySetting.GetByte("Alignment", 0, 3, 0);
            InstallAlignment(MyTextControl.Alignment);
            // MyTextLetter can only be read once the control exists.
            MyTextLetter = MyTextControl.TextLetter;
        }
        private void InstallPanel()
        {
            MyPanel = new TDFontTextLetterPanel(MyTextControl, MyTextLetter);
            MyPanelMinimumSize = MyPanel.MinimumSize;
        }
        /// <summary>
        /// Selects the group button for the given alignment; any value outside the four cases
        /// leaves the group as it is.
        /// </summary>
        private void InstallAlignment(TDDrawTextAlignment Alignment)
        {
            switch (Alignment)
            {
                case TDDrawTextAlignment.Left: MyMainControl.SelectGroupButton(Symbol_AlignmentLeft, GroupID_Alignment); break;
                case TDDrawTextAlignment.Center: MyMainControl.SelectGroupButton(Symbol_AlignmentCenter, GroupID_Alignment); break;
                case TDDrawTextAlignment.Right: MyMainControl.SelectGroupButton(Symbol_AlignmentRight, GroupID_Alignment); break;
                case TDDrawTextAlignment.Justified: MyMainControl.SelectGroupButton(Symbol_AlignmentJustified, GroupID_Alignment); break;
            }
        }
        /// <summary>
        /// Prepares a dialog edit: stores the arguments and syncs the alignment and markup tools to
        /// them. When Args.Memory holds existing text, loading waits for MainControl_OpenEvent;
        /// otherwise the arguments are installed at once and the panel and frame redrawn.
        /// </summary>
        private void Install(TDFontTextLetterArgs Args)
        {
            Arguments = Args;
            InstallAlignment(Args.TextAlignment);

            MyToolMarkup.Select = Args.ShowMarkup;
            MyTextControl.UseMarkup = Args.ShowMarkup;
            if (Args.Memory != null)
            {
                MyMainControl.OpenEvent += new TDMainFrameControl.OpenHandle(MainControl_OpenEvent);
            }
            else
            {
                MyTextControl.InstallArgs(Args);
                MyPanel.UpdateControl();
            }
            MyMainControl.DrawControl();
        }
        /// <summary>
        /// Standalone start. A command-line path is stored in MyFileOpen and opened from
        /// MainControl_OpenEvent. Without a path a new text is started, and only when
        /// TDGlobalSetting.ShowWindow is set does OpenEvent get attached and the window become
        /// modal.
        /// </summary>
        private void Install(TDCommandLine Command)
        {
            if (Command.FilePath != null)
            {
                MyFileOpen = Command.FilePath;
                MyMainControl.OpenEvent += new TDMainFrameControl.OpenHandle(MainControl_OpenEvent);
            }
            else
            {
                MyTextControl.InstallNew();
                if (TDGlobalSetting.ShowWindow)
                {
                    MyMainControl.OpenEvent += new TDMainFrameControl.OpenHandle(MainControl_OpenEvent);
                    MyWindow.Device.UseModal = true;
                }
            }
        }
        /// <summary>
        /// Writes the editor options, file path, backup choice and splitter factors to the module
        /// settings. The window size is skipped while minimized, so the stored size is not replaced
        /// by the minimized one.
        /// </summary>
        private void InstallSetting()
        {
            MySetting.SetBoolean("ShowMarkup", MyTextControl.UseMarkup);
            MySetting.SetBoolean("UseSeparator", MyTextControl.UseSeparator);
            MySetting.SetBoolean("UseTextWidth", MyTextControl.UseTextWidth);
            MySetting.SetBoolean("UsePreview", MyTextControl.UsePreview);
            MySetting.SetChar("Separator", MyTextControl.Separator);
            MySetting.SetInt32("TextWidth", MyTextLetter.TextWidth);
            MySetting.SetByte("Alignment", (byte)MyTextControl.Alignment);
            MySetting.SetString("FilePath", MyFilePath);
            MySetting.SetBoolean("BackupSelect", MySaveArgs.UseBackup);
            MySetting.SetString("BackupText", MySaveArgs.BackupText);
            MySetting.SetDouble("SpliterFactor", MyMainControl.SpliterFactor);
            MySetting.SetDouble("SpliterFactorLast", MyMainControl.SpliterFactorLast);
            if (MyWindow.Device.WindowState != FormWindowState.Minimized)
            {
                MySetting.SetInt32("WindowWidth", MyWindow.Width);
                MySetting.SetInt32("WindowHeight", MyWindow.Height);
            }
        }
        /// <summary>
        /// Copies the editor options and content back into Arguments, saves settings, then detaches
        /// the window from the edit so a later ShowDialog starts fresh. An empty text (LetterLength
        /// 0) clears Memory, RestoreList and TextString and sets WordMaxWidth to 0. Otherwise the
        /// memory is compressed or not as UseCompressMemory asks. The caller keeps its own
        /// reference to the args, so setting Arguments to null only ends this window's link, and
        /// DialogResult OK makes ShowDialog return true.
        /// </summary>
        private void ToolApply()
        {
            Arguments.ShowMarkup = MyTextControl.UseMarkup;
            Arguments.UseTextWidth = MyTextControl.UseTextWidth;
            Arguments.UseSeparator = MyTextControl.UseSeparator;
            Arguments.TextWidth = MyTextControl.TextWidth;
            Arguments.Separator = MyTextControl.Separator;
            Arguments.TextAlignment = MyTextControl.Alignment;
            if (MyTextLetter.LetterLength == 0)
            {
                Arguments.Memory = null;
                Arguments.RestoreList = null;
                Arguments.TextString = null;
                Arguments.WordMaxWidth = 0;
            }
            else
            {
                if (Arguments.UseCompressMemory)
                {
                    Arguments.Memory = MyTextLetter.GetMemoryCompress();
                }
                else
                {
                    Arguments.Memory = MyTextLetter.GetMemory(true);
                }
                Arguments.RestoreList = MyTextLetter.GetRestoreList();
                Arguments.WordMaxWidth = MyTextLetter.WordMaxWidth;
            }
            InstallSetting();
            MyTextControl.Clear();
            // Matches the OpenEvent subscription that Install may add, so the handler does not
            // stay attached for the next dialog edit.
            MyMainControl.OpenEvent -= new TDMainFrameControl.OpenHandle(MainControl_OpenEvent);
            Arguments = null;
            MyWindow.DialogResult = DialogResult.OK;
        }
        private void ToolEmpty()
        {
            MyMainControl.DrawControl();
        }
        /// <summary>
        /// UseDialog true asks the file window for a path and returns on cancel or an empty
        /// selection; false opens MyFilePath as the caller set it. After loading, the restore,
        /// select and copy tools and the alignment group are synced to the new letter state, the
        /// panel and frame are redrawn, and then the load result is reported.
        /// </summary>
        private void ToolOpen(bool UseDialog)
        {
            if (UseDialog)
            {
                string[] NameList = TDFileThumbnailWindow.ShowDialog(TDFileThumbnailAction.OpenFile, MyFilePath);
                if (NameList == null || NameList.Length == 0) return;
                MyFilePath = NameList[0];
            }
            RalmeMexLoad Load = MyTextControl.LoadFile(MyFilePath);
            MyToolRestoreBackward.Enabled = MyTextLetter.CanRestoreBackward;
            MyToolRestoreForward.Enabled = MyTextLetter.CanRestoreForward;
            MyToolSelectAll.Select = MyTextLetter.ShowSelect;
            MyToolCopy.Enabled = MyTextLetter.ShowSelect;
            InstallAlignment(Load.Alignment);
            MyPanel.UpdateControl();
            MyMainControl.DrawControl();

            // The font and limit codes are information only, and the text stays loaded. Open, no
            // text, read, version and format are errors, with version and format sharing one
            // message. Error_Nothing is success, and any other code gets the generic error.
            switch (Load.Error)
            {
                case RalmeMexLoad.Error_Font: TDMessageLineWindow.ShowInformation(MyLanguage[RalmeMexLanguage.TextWriterWindowFileReadErrorFont], Load.FontName); break;
                case RalmeMexLoad.Error_Open: TDMessageLineWindow.ShowError(MyLanguage[RalmeMexLanguage.TextWriterWindowFileReadErrorOpen], MyFilePath); break;
                case RalmeMexLoad.Error_NoText: TDMessageLineWindow.ShowError(MyLanguage[RalmeMexLanguage.TextWriterWindowFileReadErrorNoText], MyFilePath); break;
                case RalmeMexLoad.Error_Read: TDMessageLineWindow.ShowError(MyLanguage[RalmeMexLanguage.TextWriterWindowFileReadErrorRead], MyFilePath); break;
                case RalmeMexLoad.Error_Version: TDMessageLineWindow.ShowError(MyLanguage[RalmeMexLanguage.TextWriterWindowFileReadErrorVersion], MyFilePath); break;
                case RalmeMexLoad.Error_Format: TDMessageLineWindow.ShowError(MyLanguage[RalmeMexLanguage.TextWriterWindowFileReadErrorVersion], MyFilePath); break;
                case RalmeMexLoad.Error_FontMax: TDMessageLineWindow.ShowInformation(MyLanguage[RalmeMexLanguage.TextWriterWindowFileReadErrorFontMax], MyTextControl.FontCountMax.ToString()); break;
                case RalmeMexLoad.Error_ColorMax: TDMessageLineWindow.ShowInformation(MyLanguage[RalmeMexLanguage.TextWriterWindowFileReadErrorColorMax], MyTextControl.ColorCountMax.ToString()); break;
                case RalmeMexLoad.Error_LetterMax: TDMessageLineWindow.ShowInformation(MyLanguage[RalmeMexLanguage.TextWriterWindowFileReadErrorLetterMax], MyTextControl.LetterCountMax.ToString()); break;
                case RalmeMexLoad.Error_Nothing: break;
                default: TDMessageLineWindow.ShowError(MyLanguage[RalmeMexLanguage.TextWriterWindowFileReadErrorFormat], MyFilePath); break;
            }
            // A document factor that differs from the control's is reported as information,
            // showing the control's factor with the format #.#.
            if (Load.DocumentFactor != MyTextControl.DocumentFactor)
            {
                TDMessageLineWindow.ShowInformation(MyLanguage[RalmeMexLanguage.TextWriterWindowFileReadErrorDocumentFactor], MyTextControl.DocumentFactor.ToString("#.#"));
            }
        }
        /// <summary>
        /// Builds a RalmeMexSave first so the save dialog can show file sizes through
        /// SaveArgs_UpdateEvent, then writes the chosen format. A cancelled dialog returns before
        /// any memory is built.
        /// </summary>
        private void ToolSave()
        {
            byte[] PreviewImage = null;
            if (MyToolPreview.Select)
            {
                // The preview image is only built when the Preview toggle is selected; otherwise
                // null is passed.
                PreviewImage = MyTextControl.CreatePreviewImage();
            }
            MySaveText = new RalmeMexSave(MyTextControl.UseSeparator, MyTextControl.UseTextWidth, 
                MyTextLetter, MyTextControl.DocumentFactor, PreviewImage);
            MySaveArgs.FilePath = MyFilePath;
            if (!TDThumbnailSaveWindow.ShowDialog(MySaveArgs))
            {
                return;
            }
            MyFilePath = MySaveArgs.FilePath;

            TDDrawTextLetterMemory Memory = null;
            // Indices follow the AddFormat order in the constructor: .txt, .tdft and .tdct, the
            // save types in their order. Reordering those calls changes which memory is written
            // for each format.
            switch (MySaveArgs.FormatIndex)
            {
                case RalmeMexSave.Type_Text: Memory = MyTextLetter.GetMemoryLetter(); break;
                case RalmeMexSave.Type_TextFormat: Memory = MyTextLetter.GetMemory(false); break;
                case RalmeMexSave.Type_TextCompress: Memory = MyTextLetter.GetMemoryCompress(); break;
            }
            if (MySaveText.Save(MyFilePath, MySaveArgs.FormatIndex, Memory))
            {
                MySaveText = null;
                return;
            }
            // Error_Create gets its own message; every other error is reported as a write failure.
            switch (MySaveText.Error)
            {
                case RalmeMexSave.Error_Create: TDMessageLineWindow.ShowError(MyLanguage[RalmeMexLanguage.TextWriterWindowFileSaveErrorCreate], MyFilePath); break;
                default: TDMessageLineWindow.ShowError(MyLanguage[RalmeMexLanguage.TextWriterWindowFileSaveErrorWrite], MyFilePath); break;
            }
            MySaveText = null;
        }

        /// <summary>
        /// Handles the frame's open notification, checking three cases in order. A pending dialog
        /// edit installs Arguments. A pending command-line path is opened without the file dialog,
        /// with the info window shown only under ShowWindow. Otherwise a new text is started and
        /// the info window is always shown. In the last two cases the window closes after the info
        /// window when UseRestart is set.
        /// </summary>
        private void MainControl_OpenEvent()
        {
            if (Arguments != null)
            {
                MyTextControl.InstallArgs(Arguments);
                MyPanel.UpdateControl();
                MyMainControl.DrawControl();
                return;
            }
            if (MyFileOpen != null)
            {
                MyFilePath = MyFileOpen;
                // Clearing MyFileOpen keeps a later OpenEvent from opening the same path again.
                MyFileOpen = null;
                ToolOpen(false);
                if (TDGlobalSetting.ShowWindow)
                {
                    TDMainInfoWindow.ShowDialog(MyMainControl.InfoArgs);
                    if (TDGlobalSetting.UseRestart)
                    {
                        MyWindow.Device.CloseWindow();
                    }
                }
                return;
            }
            MyTextControl.InstallNew();
            MyMainControl.DrawControl();
            TDMainInfoWindow.ShowDialog(MyMainControl.InfoArgs);
            if (TDGlobalSetting.UseRestart)
            {
                MyWindow.Device.CloseWindow();
            }
        }
        /// <summary>
        /// Reacts to clicks on the frame's window fields; the press is ignored and work happens on
        /// release.
        /// </summary>
        private void MainControl_ClickEvent(bool Down, TDWindowFieldType FieldType)
        {
            if (Down) return;
            // Help opens the help file, and Close saves settings and detaches the text as ToolApply
            // does, but leaves DialogResult unset.
            if (FieldType == TDWindowFieldType.Help)
            {
                TDHelpReaderWindow.ShowDialog("TextWriter", "TextWriter.tdhr", null);
                return;
            }
            if (FieldType == TDWindowFieldType.Close)
            {
                InstallSetting();
                MyTextControl.Clear();
                MyMainControl.OpenEvent -= new TDMainFrameControl.OpenHandle(MainControl_OpenEvent);
                Arguments = null;
            }
        }
        /// <summary>
        /// Dispatches toolbar clicks by the ID given at creation, which is the Symbol constant;
        /// presses are ignored and work happens on release. Toggle tools pass their new Select
        /// state to the control, and the Empty tool calls InstallNew directly.
        /// </summary>
        private void MainControl_ToolClickEvent(bool Down, TDMainToolItem Item, int ID)
        {
            if (Down) return;
            switch (ID)
            {
                case Symbol_Empty: MyTextControl.InstallNew(); break;
                case Symbol_Open: ToolOpen(true); break;
                case Symbol_Save: ToolSave(); break;
                case Symbol_Markup: MyTextControl.ShowMarkup(Item.Select); break;
                case Symbol_SelectAll: MyTextControl.ShowSelect(Item.Select); break;

                case Symbol_AlignmentLeft: MyTextControl.ChangedAlignment(TDDrawTextAlignment.Left); break;
                case Symbol_AlignmentCenter: MyTextControl.ChangedAlignment(TDDrawTextAlignment.Center); break;
                case Symbol_AlignmentRight: MyTextControl.ChangedAlignment(TDDrawTextAlignment.Right); break;
                case Symbol_AlignmentJustified: MyTextControl.ChangedAlignment(TDDrawTextAlignment.Justified); break;
                case Symbol_Copy: MyTextControl.CopyToClipboard(); break;
                case Symbol_Insert: MyTextControl.InsertFromClipboard(); break;
                case Symbol_RestoreBackward: MyTextControl.RestoreBackward(); break;
                case Symbol_RestoreForward: MyTextControl.RestoreForward(); break;

                case Symbol_Apply: ToolApply(); break;
                case Symbol_Preview: MyTextControl.UsePreview = Item.Select; break;
            }
        }
        /// <summary>
        /// Called by the text control after changes. Tool states are only compared when the letter
        /// reports restore or selection changes, and the toolbar is repainted once if any tool
        /// changed and UsePaint is true. For example, after a first edit CanRestoreBackward becomes
        /// true while the backward tool is disabled, so it is enabled and UpdatePaint and
        /// UpdateToolClip run once. Each error flag shows its own message, so one update can show
        /// several.
        /// </summary>
        private void Text_UpdateEvent(bool UsePaint)
        {
            bool UseDraw = false;

            if (MyTextLetter.HasRestoreChanged)
            {
                if (MyTextLetter.CanRestoreBackward != MyToolRestoreBackward.Enabled)
                {
                    MyToolRestoreBackward.Enabled = MyTextLetter.CanRestoreBackward;
                    UseDraw = UsePaint;
                }
                if (MyTextLetter.CanRestoreForward != MyToolRestoreForward.Enabled)
                {
                    MyToolRestoreForward.Enabled = MyTextLetter.CanRestoreForward;
                    UseDraw = UsePaint;
                }
            }
            if (MyTextLetter.IsSelectChanged)
            {
                if (MyToolSelectAll.Select != MyTextLetter.ShowSelect)
                {
                    MyToolSelectAll.Select = MyTextLetter.ShowSelect;
                    UseDraw = UsePaint;
                }
                // Copy is enabled exactly when a selection is shown, matching SelectAll's state.
                if (MyToolCopy.Enabled != MyTextLetter.ShowSelect)
                {
                    MyToolCopy.Enabled = MyTextLetter.ShowSelect;
                    UseDraw = UsePaint;
                }
            }
            if (UseDraw)
            {
                MyMainControl.UpdatePaint(false);
                MyMainControl.UpdateToolClip();
            }
            if (MyTextLetter.HasErrorOccurred)
            {
                if (MyTextLetter.IsErrorFontMax)
                {
                    TDMessageLineWindow.ShowError(MyLanguage[RalmeMexLanguage.TextWriterWindowErrorFontMax], MyTextLetter.FontCountMax.ToString());
                }
                if (MyTextLetter.IsErrorColorMax)
                {
                    TDMessageLineWindow.ShowError(MyLanguage[RalmeMexLanguage.TextWriterWindowErrorColorMax], MyTextLetter.ColorCountMax.ToString());
                }
                if (MyTextLetter.IsErrorLetterMax)
                {
                    TDMessageLineWindow.ShowError(MyLanguage[RalmeMexLanguage.TextWriterWindowErrorLetterMax], MyTextLetter.LetterLengthMax.ToString());
                }
                if (MyTextLetter.IsErrorMemory)
                {
                    TDMessageLineWindow.ShowError(MyLanguage[RalmeMexLanguage.TextWriterWindowErrorMemory], null);
                }
                if (MyTextLetter.IsErrorSystem)
                {
                    TDMessageLineWindow.ShowError(MyLanguage[RalmeMexLanguage.TextWriterWindowErrorSystem], null);
                }
            }
        }
        /// <summary>
        /// Enables Insert when Select is true, and only repaints when the state actually changes.
        /// </summary>
        private void Text_ClipboardEvent(bool Select)
        {
            if (MyToolInsert.Enabled == Select) return;
            MyToolInsert.Enabled = Select;
            MyMainControl.UpdatePaint(false);
            MyMainControl.UpdateToolClip();
        }
        /// <summary>
        /// Asked by the save dialog for a format's file size. A FileSize already set to a nonzero
        /// value is kept; otherwise MySaveText computes it, which relies on ToolSave setting
        /// MySaveText before the dialog opens.
        /// </summary>
        private void SaveArgs_UpdateEvent(TDThumbnailSaveUpdate Args)
        {
            Args.UseFileSize = true;
            if (Args.FileSize != 0) return;
            Args.FileSize = MySaveText.GetFileSize(Args.FormatIndex);
        }

        /// <summary>
        /// Drops the cached instance so the next ShowDialog builds a new window.
        /// </summary>
        static public void RemoveDialog()
        {
            MyLetterWindow = null;
        }
        /// <summary>
        /// Reuses the cached window when there is one, with a manual start position so it keeps its
        /// current location; otherwise creates a dialog-mode window with KeepAlive set. Returns
        /// true only when ToolApply set DialogResult OK, and the edited values are then in Args.
        /// </summary>
        static public bool ShowDialog(TDFontTextLetterArgs Args)
        {
            if (MyLetterWindow != null)
            {
                MyLetterWindow.MyWindow.StartPosition = FormStartPosition.Manual;
                MyLetterWindow.Install(Args);
            }
            else
            {
                MyLetterWindow = new TDFontTextLetterWindow(true);
                MyLetterWindow.MyWindow.KeepAlive = true;
                MyLetterWindow.Install(Args);
            }
            if (MyLetterWindow.MyWindow.ShowDialog() == DialogResult.OK)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Standalone entry path: loads global settings, handles the MultiLanguage command-line
        /// value, shows a help message when Help is given, and otherwise runs the editor window and
        /// saves global settings after the message loop ends.
        /// </summary>
        static public void Run()
        {
            TDGlobalSetting.LoadValues();

            TDCommandLine Command = new TDCommandLine();

            // The value Save exports the three language modules as XML and returns without opening
            // a window or saving global settings.
            if (Command.GetValueString("MultiLanguage", null) == "Save")
            {
                TDMultiLanguage.SaveBeginXml("de,en", "en");
                TDMultiLanguage.SaveModule(typeof(TDDrawUser.TDDrawControlLanguage));
                TDMultiLanguage.SaveModule(typeof(TDDrawUser.TDFileThumbnailLanguage));
                TDMultiLanguage.SaveModule(typeof(RalmeMex.RalmeMexLanguage));
                TDMultiLanguage.SaveEndXml();
                return;
            }
            else
            {
                // If the language XML loads, each module is loaded in the chosen language, which
                // is the command-line value or else the display language; otherwise each module
                // only gets the two-letter code.
                if (TDMultiLanguage.LoadBeginXml())
                {
                    string Language = Command.GetValueString("MultiLanguage", TDGlobalSetting.DisplayISOLanguage);
                    TDMultiLanguage.LoadModule(typeof(TDDrawUser.TDDrawControlLanguage), Language);
                    TDMultiLanguage.LoadModule(typeof(TDDrawUser.TDFileThumbnailLanguage), Language);
                    TDMultiLanguage.LoadModule(typeof(RalmeMex.RalmeMexLanguage), Language);
                    TDMultiLanguage.LoadEndXml();
                }
                else
                {
                    string Language = Command.GetValueString("MultiLanguage", TDGlobalSetting.DisplayISOLanguage);
                    TDDrawUser.TDDrawControlLanguage.TwoLetterISOLanguageName = Language;
                    TDDrawUser.TDFileThumbnailLanguage.TwoLetterISOLanguageName = Language;
                    RalmeMex.RalmeMexLanguage.TwoLetterISOLanguageName = Language;
                }
            }

            // Help shows a message window about the accepted file types and returns without
            // running the editor or saving global settings.
            if (Command.ContainsValue("Help"))
            {
                TDHelpMessageWindow Window = new TDHelpMessageWindow();
                Window.UseFilePath = true;
                Window.FileExtension = ".tdft .tdct .txt";
                Window.FileName = "Text.tdft";
                Window.Install();
                Window.Show();
                return;
            }
            TDFontTextLetterWindow LetterWindow = new TDFontTextLetterWindow(false);
            LetterWindow.Install(Command);
            // Application.Run blocks until the window closes, so global settings are saved only
            // after that.
            Application.Run(LetterWindow.MyWindow);

            TDGlobalSetting.SaveValues();
        }
    }
}
