/*
 * Holds the printing state of Printer: an output mode flag, the queued lines (each with its own
 * font and text), a paper type and size that start at "Default" and -1, and the default font.
 */
using System;
using System.Drawing;

namespace bravaNia.Utils {
    partial class Printer {

        bool PrintOrPreview = true;

        System.Collections.Generic.List<PrintLine> PrintLines =
            new System.Collections.Generic.List<PrintLine>();

        String PaperType = "Default";
        int PaperSizeWidth = -1;
        int PaperSizeHeight = -1;
        /// <summary>
        /// Gets/Sets the font to be used in printing
        /// </summary>
        Font PageFont = new Font("Courier New", 8f, FontStyle.Regular);

        class PrintLine {
            public Font Font;
            public String Text;
        }
    }
}
