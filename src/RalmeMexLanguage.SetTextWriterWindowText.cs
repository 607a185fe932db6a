/*
 * Fills the cached string table for the text writer window with German or English captions,
 * tooltips, column headers and messages, chosen by the stored two-letter language code. It reuses
 * the existing array when one is cached, and otherwise allocates a new one and stores it in
 * MyTextWriterWindowText before writing any entry. Each string goes to the slot named by one of
 * the class's index constants, so a constant and its text stay tied by position. The
 * TextWriterWindowText getter calls this when the cache is null, and assigning
 * TwoLetterISOLanguageName clears the cache so the next read rebuilds the table.
 */
using System;

namespace RalmeMex
{
    public partial class RalmeMexLanguage
    {

        #region Internal Methods

        /// <summary>
        /// Each branch assigns every index from 0 through 59 exactly once, so both branches must
        /// list the same set of constants. A constant assigned in only one branch would read as
        /// null whenever the other language is active.
        /// </summary>
        private static void SetTextWriterWindowText()
        {

            // Local alias for the cached array, so every write below lands in the same array
            // object that the field holds.
            String[] Text;

            // When an array is already cached, its entries are overwritten in place, so any caller
            // still holding that array sees the new strings.
            Text = MyTextWriterWindowText;

            if (Text == null)
            {
                // The array has 65 slots but the highest constant is 59, so slots 60 to 64 are not
                // assigned here and stay null. A new constant must stay below 65, or its
                // assignment throws IndexOutOfRangeException.
                Text = new String[65];
                // The array is stored before it is filled, so the field already points at it while
                // the entries below are still being written.
                MyTextWriterWindowText = Text;
            }



            #region Language

            #region GERMAN

            // Matching is exact and case-sensitive. "de" selects German, while "DE", "en", "fr" or
            // a null code all fall through to the default branch.
            switch (MyTwoLetterISOLanguageName)
            {
                case "de":
                    {
                        Text[TextWriterWindowTitel] = "Textverarbeitung";

                        Text[TextWriterWindowFileTextInfo] = "Dateiformat für einen einfachen Text";
                        Text[TextWriterWindowFileFormatInfo] = "Dateiformat für einen formatierten Text";
                        Text[TextWriterWindowFileCompressInfo] = "Dateiformat für einen komprimierten Text";

                        // Indices 4 to 17 are toolbar tooltips, and 18 and 19 are the caption and
                        // tooltip of the apply command.
                        Text[TextWriterWindowToolTipEmpty] = "Neuer Text";
                        Text[TextWriterWindowToolTipOpen] = "Text laden";
                        Text[TextWriterWindowToolTipSave] = "Text speichern";
                        Text[TextWriterWindowToolTipPreview] = "Ein Vorschaubild mit speichern";
                        Text[TextWriterWindowToolTipMarkup] = "Textmarkierungen anzeigen";
                        Text[TextWriterWindowToolTipSelectAll] = "Text markieren oder Markierung entfernen";
                        Text[TextWriterWindowToolTipCopy] = "Text in die Zwischenablage kopieren";
                        Text[TextWriterWindowToolTipInsert] = "Text aus der Zwischenablage einfügen";
                        Text[TextWriterWindowToolTipAlignmentLeft] = "Textausrichtung links";
                        Text[TextWriterWindowToolTipAlignmentCenter] = "Textausrichtung mittig";
                        Text[TextWriterWindowToolTipAlignmentRight] = "Textausrichtung rechts";
                        Text[TextWriterWindowToolTipAlignmentJustified] = "Text als Blocksatz";
                        Text[TextWriterWindowToolTipRestoreBackward] = "Text wiederherstellen";
                        Text[TextWriterWindowToolTipRestoreForward] = "Wiederherstellung rückgängig machen";

                        Text[TextWriterWindowToolApply] = "Übernehmen";
                        Text[TextWriterWindowToolTipApply] = "Text übernehmen und Fenster schließen";

                        // Indices 20 to 40 are the group captions, the check box captions with
                        // their tooltips, the font and color buttons, and the list column headers.
                        Text[TextWriterWindowGroupSeparator] = "Trennzeichen";
                        Text[TextWriterWindowGroupFont] = "Schriften";
                        Text[TextWriterWindowGroupTextWidth] = "Textbreite";
                        Text[TextWriterWindowGroupColor] = "Farben";

                        Text[TextWriterWindowCheckedSeparator] = "benutzen";
                        // This tooltip names a keyboard shortcut as literal text, so a change to
                        // that shortcut must be copied into the matching English entry as well.
                        Text[TextWriterWindowCheckedTipSeparator] = "Das Trennzeichen wird mit STRG + ' - ' gesetzt oder gelöscht.";
                        Text[TextWriterWindowCheckedTextWidth] = "benutzen";
                        Text[TextWriterWindowCheckedTipTextWidth] = "Die Textbreite wird festgelegt.";

                        Text[TextWriterWindowButtonFontFind] = "Schrift suchen";
                        Text[TextWriterWindowButtonFontEdit] = "Schrift ändern";
                        Text[TextWriterWindowButtonFontDelete] = "Schrift löschen";
                        Text[TextWriterWindowButtonColorFind] = "Farbe suchen";
                        Text[TextWriterWindowButtonColorEdit] = "Farbe ändern";
                        Text[TextWriterWindowButtonColorDelete] = "Farbe löschen";
                        Text[TextWriterWindowColumnFontName] = "Name";
                        Text[TextWriterWindowColumnFontSize] = "Größe";
                        Text[TextWriterWindowColumnFontBold] = "Fett";
                        Text[TextWriterWindowColumnFontItalic] = "Kursiv";
                        Text[TextWriterWindowColumnFontTipSelect] = "Die Schrift wird verwendet";
                        Text[TextWriterWindowColumnColorName] = "Farbe";
                        Text[TextWriterWindowColumnColorTipSelect] = "Die Farbe wird verwendet";

                        // These messages are shown when the user tries to delete the only
                        // remaining font or color.
                        Text[TextWriterWindowMessageLastFont] = "Die letzte vorhandene Schrift kann nicht gelöscht werden.";
                        Text[TextWriterWindowMessageLastColor] = "Die letzte vorhandene Farbe kann nicht gelöscht werden.";

                        // Indices 43 to 54 are the error texts for saving and loading files, and
                        // 55 to 59 are the error texts raised while editing.
                        Text[TextWriterWindowFileSaveErrorCreate] = "Die Datei konnte zum Schreiben nicht angelegt werden.";
                        Text[TextWriterWindowFileSaveErrorWrite] = "Die Datei konnte nicht vollständig geschrieben werden.";
                        Text[TextWriterWindowFileReadErrorOpen] = "Die Datei konnte zum Lesen nicht geöffnet werden.";
                        Text[TextWriterWindowFileReadErrorNoText] = "Die Datei enthält keinen Text zum Lesen.";
                        Text[TextWriterWindowFileReadErrorRead] = "Die Datei konnte nicht vollständig gelesen werden.";
                        Text[TextWriterWindowFileReadErrorVersion] = "Die Dateiversion ist höher als für das Programm zulässig.";
                        Text[TextWriterWindowFileReadErrorFont] = "Die Datei enthält eine Schriftart, die nicht erzeugt werden konnte.";
                        Text[TextWriterWindowFileReadErrorFormat] = "Die Datei konnte nicht gelesen werden, weil das Format nicht stimmt.";
                        Text[TextWriterWindowFileReadErrorFontMax] = "Die Datei enthält zu viele Schriftarten als für die Anwendung vorgegeben.";
                        Text[TextWriterWindowFileReadErrorColorMax] = "Die Datei enthält zu viele Farben als für die Anwendung vorgegeben.";
                        Text[TextWriterWindowFileReadErrorLetterMax] = "Die Datei enthält zu viele Buchstaben als für die Anwendung vorgegeben.";
                        // Same meaning as the English text at this index. Keep both branches saying
                        // the same thing when one is reworded.
                        Text[TextWriterWindowFileReadErrorDocumentFactor] = "Die Darstellungsgröße für das Dokument stimmt nicht mit der für die Anwendung angegebenen Größe überein.";
                        Text[TextWriterWindowErrorFontMax] = "Der Text enthält zu viele neue Schriftarten. Entfernen Sie nicht benötigte Schriften aus der Liste.";
                        Text[TextWriterWindowErrorColorMax] = "Der Text enthält zu viele neue Farben. Entfernen Sie nicht benötigte Farben aus der Liste.";
                        Text[TextWriterWindowErrorLetterMax] = "Die maximale Anzahl von Schriftzeichen wurde erreicht.";
                        Text[TextWriterWindowErrorMemory] = "Der Arbeitsspeicher ist zu gering. Schließen Sie geöffnete Anwendungen um Speicher freizugeben.";
                        Text[TextWriterWindowErrorSystem] = "Es ist ein Systemfehler aufgetreten. Speichern Sie den erstellten Text und benachrichtigen Sie den Hersteller.";
                    }
                    break;

                // Any code other than "de" reaches this branch, so English is the fallback for
                // every unsupported language.
                default: /* english */
                    {
                        // Entries follow the same order as the German branch, so the two branches
                        // can be compared line by line when an index is added or renamed.
                        Text[TextWriterWindowTitel] = "Text edit";

                        Text[TextWriterWindowFileTextInfo] = "File format for easy text";
                        Text[TextWriterWindowFileFormatInfo] = "File format for formatted text";
                        Text[TextWriterWindowFileCompressInfo] = "File format for compressed text";

                        Text[TextWriterWindowToolTipEmpty] = "New text";
                        Text[TextWriterWindowToolTipOpen] = "Load text";
                        Text[TextWriterWindowToolTipSave] = "Save text";
                        Text[TextWriterWindowToolTipPreview] = "Save a preview with";
                        Text[TextWriterWindowToolTipMarkup] = "Show text labels";
                        Text[TextWriterWindowToolTipSelectAll] = "Select text or remove select";
                        Text[TextWriterWindowToolTipCopy] = "Copy text to the clipboard";
                        Text[TextWriterWindowToolTipInsert] = "Insert text from the clipboard";
                        Text[TextWriterWindowToolTipAlignmentLeft] = "Text alignment left";
                        Text[TextWriterWindowToolTipAlignmentCenter] = "Text alignment center";
                        Text[TextWriterWindowToolTipAlignmentRight] = "Text alignment right";
                        Text[TextWriterWindowToolTipAlignmentJustified] = "Text as justified";
                        Text[TextWriterWindowToolTipRestoreBackward] = "Recover Text";
                        Text[TextWriterWindowToolTipRestoreForward] = "Make recovery reversed";

                        Text[TextWriterWindowToolApply] = "Apply";
                        Text[TextWriterWindowToolTipApply] = "Accept text and close window";

                        Text[TextWriterWindowGroupSeparator] = "Separator";
                        Text[TextWriterWindowGroupFont] = "Fonts";
                        Text[TextWriterWindowGroupTextWidth] = "Text width";
                        Text[TextWriterWindowGroupColor] = "Colors";

                        Text[TextWriterWindowCheckedSeparator] = "use";
                        // This is the English form of the shortcut tooltip, and it must change
                        // together with its German counterpart.
                        Text[TextWriterWindowCheckedTipSeparator] = "The separator is with CTRL ' - ' set or cleared.";
                        Text[TextWriterWindowCheckedTextWidth] = "use";
                        Text[TextWriterWindowCheckedTipTextWidth] = "The text width is fixed.";

                        Text[TextWriterWindowButtonFontFind] = "Search font";
                        Text[TextWriterWindowButtonFontEdit] = "Change font";
                        Text[TextWriterWindowButtonFontDelete] = "Delete font";
                        Text[TextWriterWindowButtonColorFind] = "Search color";
                        Text[TextWriterWindowButtonColorEdit] = "Change color";
                        Text[TextWriterWindowButtonColorDelete] = "Delete color";
                        Text[TextWriterWindowColumnFontName] = "Name";
                        Text[TextWriterWindowColumnFontSize] = "Size";
                        Text[TextWriterWindowColumnFontBold] = "Bold";
                        Text[TextWriterWindowColumnFontItalic] = "Italic";
                        Text[TextWriterWindowColumnFontTipSelect] = "The font is used";
                        Text[TextWriterWindowColumnColorName] = "Color";
                        Text[TextWriterWindowColumnColorTipSelect] = "The color is used";

                        Text[TextWriterWindowMessageLastFont] = "The last existing font can not be deleted.";
                        Text[TextWriterWindowMessageLastColor] = "The last existing color can not be deleted.";

                        Text[TextWriterWindowFileSaveErrorCreate] = "The file could not be created for writing.";
                        Text[TextWriterWindowFileSaveErrorWrite] = "The file could not be written completely.";
                        Text[TextWriterWindowFileReadErrorOpen] = "The file could not be opened for reading.";
                        Text[TextWriterWindowFileReadErrorNoText] = "The file contains no text to read.";
                        Text[TextWriterWindowFileReadErrorRead] = "The file could not be read completely.";
                        Text[TextWriterWindowFileReadErrorVersion] = "The file version is higher than for the program allowed.";
                        Text[TextWriterWindowFileReadErrorFont] = "The file contains a font that could not be created.";
                        Text[TextWriterWindowFileReadErrorFormat] = "The file could not be read because the format is wrong.";
                        Text[TextWriterWindowFileReadErrorFontMax] = "The file contains too many fonts as specified for the application.";
                        Text[TextWriterWindowFileReadErrorColorMax] = "The file contains too many colors as specified for the application.";
                        Text[TextWriterWindowFileReadErrorLetterMax] = "The file contains too many letters for the application.";
                        Text[TextWriterWindowFileReadErrorDocumentFactor] = "The display size for the document does not match the size specified for the application.";
                        Text[TextWriterWindowErrorFontMax] = "The text contains too many new fonts. Remove unnecessary fonts from the list.";
                        Text[TextWriterWindowErrorColorMax] = "The text contains too many new colors. Remove unneeded colors from the list.";
                        Text[TextWriterWindowErrorLetterMax] = "The maximum number of characters has been reached.";
                        Text[TextWriterWindowErrorMemory] = "The memory is too low. Close open applications to free up memory.";
                        // This is the last index (59) written in either branch. Any constant added
                        // after it must be assigned in both branches and stay below the array
                        // length of 65.
                        Text[TextWriterWindowErrorSystem] = "A system error has occurred. Save the created text and notify the manufacturer.";
                    }
                    // Once the switch ends, every index from 0 through 59 holds a non-null string,
                    // whichever branch ran.
                    break;
            }
            #endregion

            #endregion

        }

        #endregion Internal Methods

    }
}
