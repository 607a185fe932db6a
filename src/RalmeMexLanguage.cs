/*
 * Holds the language selection and the lazily built text table for the text writer window. The
 * static constructor takes the language code from the current culture. Reading
 * TextWriterWindowText builds the table on first use, and assigning TwoLetterISOLanguageName drops
 * the table so the next read rebuilds it in the new language. The public integer constants are
 * positions in that table.
 */
using System;

namespace RalmeMex
{
    public partial class RalmeMexLanguage
    {

        #region Public Definitions



        /// <summary>
        /// Each constant is an index into the array returned by TextWriterWindowText. The values
        /// run from 0 to 59 without gaps, and the table has 65 slots, so a new constant above 64
        /// would make the fill throw.
        /// </summary>
        public const int TextWriterWindowTitel = 0;

        public const int TextWriterWindowFileTextInfo = 1;
        public const int TextWriterWindowFileFormatInfo = 2;
        public const int TextWriterWindowFileCompressInfo = 3;

        public const int TextWriterWindowToolTipEmpty = 4;
        public const int TextWriterWindowToolTipOpen = 5;
        public const int TextWriterWindowToolTipSave = 6;
        public const int TextWriterWindowToolTipPreview = 7;
        public const int TextWriterWindowToolTipMarkup = 8;
        public const int TextWriterWindowToolTipSelectAll = 9;
        public const int TextWriterWindowToolTipCopy = 10;
        public const int TextWriterWindowToolTipInsert = 11;
        public const int TextWriterWindowToolTipAlignmentLeft = 12;
        public const int TextWriterWindowToolTipAlignmentCenter = 13;
        public const int TextWriterWindowToolTipAlignmentRight = 14;
        public const int TextWriterWindowToolTipAlignmentJustified = 15;
        public const int TextWriterWindowToolTipRestoreBackward = 16;
        public const int TextWriterWindowToolTipRestoreForward = 17;

        public const int TextWriterWindowToolApply = 18;
        public const int TextWriterWindowToolTipApply = 19;

        public const int TextWriterWindowGroupSeparator = 20;
        public const int TextWriterWindowGroupFont = 21;
        public const int TextWriterWindowGroupTextWidth = 22;
        public const int TextWriterWindowGroupColor = 23;
        public const int TextWriterWindowCheckedSeparator = 24;
        public const int TextWriterWindowCheckedTipSeparator = 25;
        public const int TextWriterWindowCheckedTextWidth = 26;
        public const int TextWriterWindowCheckedTipTextWidth = 27;
        public const int TextWriterWindowButtonFontFind = 28;
        public const int TextWriterWindowButtonFontEdit = 29;
        public const int TextWriterWindowButtonFontDelete = 30;
        public const int TextWriterWindowButtonColorFind = 31;
        public const int TextWriterWindowButtonColorEdit = 32;
        public const int TextWriterWindowButtonColorDelete = 33;
        public const int TextWriterWindowColumnFontName = 34;
        public const int TextWriterWindowColumnFontSize = 35;
        public const int TextWriterWindowColumnFontBold = 36;
        public const int TextWriterWindowColumnFontItalic = 37;
        public const int TextWriterWindowColumnFontTipSelect = 38;
        public const int TextWriterWindowColumnColorName = 39;
        public const int TextWriterWindowColumnColorTipSelect = 40;

        public const int TextWriterWindowMessageLastFont = 41;
        public const int TextWriterWindowMessageLastColor = 42;

        public const int TextWriterWindowFileSaveErrorCreate = 43;
        public const int TextWriterWindowFileSaveErrorWrite = 44;
        public const int TextWriterWindowFileReadErrorOpen = 45;
        public const int TextWriterWindowFileReadErrorNoText = 46;
        public const int TextWriterWindowFileReadErrorRead = 47;
        public const int TextWriterWindowFileReadErrorVersion = 48;
        public const int TextWriterWindowFileReadErrorFont = 49;
        public const int TextWriterWindowFileReadErrorFormat = 50;
        public const int TextWriterWindowFileReadErrorFontMax = 51;
        public const int TextWriterWindowFileReadErrorColorMax = 52;
        public const int TextWriterWindowFileReadErrorLetterMax = 53;
        public const int TextWriterWindowFileReadErrorDocumentFactor = 54;
        public const int TextWriterWindowErrorFontMax = 55;
        public const int TextWriterWindowErrorColorMax = 56;
        public const int TextWriterWindowErrorLetterMax = 57;
        public const int TextWriterWindowErrorMemory = 58;
        public const int TextWriterWindowErrorSystem = 59;

        #endregion



        #region Internal Definitions

        /// <summary>
        /// Compared against "de" when the table is built. Any other value, including null, selects
        /// the English strings.
        /// </summary>
        static string MyTwoLetterISOLanguageName;

        /// <summary>
        /// Null means the table has to be rebuilt. A non-null value is the table for the current
        /// language.
        /// </summary>
        static string[] MyTextWriterWindowText;


        #endregion



        #region Public Properties

        public static string TwoLetterISOLanguageName
        {
            // Any assignment clears the cache, even one that repeats the current code. For
            // example, set "de" and read the table to get German array A, then set "en": A keeps
            // its German strings, and the next read returns a new English array B.
            set
            {
                MyTwoLetterISOLanguageName = value;
                MyTextWriterWindowText = null;
            }
            get
            {
                return MyTwoLetterISOLanguageName;
            }
        }



        #region RalmeMexWindowLanguage

        public static string[] TextWriterWindowText
        {
            get
            {
                // The table is built on the first read after startup or after a language change.
                // Later reads return that same array object until the language is set again.
                if (MyTextWriterWindowText == null)
                {
                    SetTextWriterWindowText();
                }
                return MyTextWriterWindowText;
            }
        }

        #endregion RalmeMexWindowLanguage


        #endregion Public Properties



        #region Constructor

        /// <summary>
        /// Runs before the first use of any static member of the class. For example, an en-US
        /// culture gives "en" and a de-AT culture gives "de", while the invariant culture gives
        /// "iv", which falls to the English branch.
        /// </summary>
        static RalmeMexLanguage()
        {
            MyTwoLetterISOLanguageName = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        }

        #endregion Constructor

    }
}
