/*
 * Prints or previews the shared PrintLines list through a PrintEngine, either sending pages to a
 * port or collecting them for preview. Print_ForPocketPc fills PrintLines, then joins entry text
 * into rows. An entry of "\r" writes the current row and moves to the next one. An entry of "@"
 * writes the row, emits the page and resets to row 1. Append adds one font-and-text entry to
 * PrintLines.
 */
using System;
using System.Drawing;

namespace bravaNia.Utils
{
    partial class Printer
    {
        public bool Print_ForPocketPc(string Port, bool PrintOrPreview)
        {
            PrintingService.PrintEngine prnEngine = null;
            // Records whether CommDeviceInit ran, so the catch block closes the port only after it
            // was opened; preview mode never opens it.
            bool deviceOpen = false;
            try
            {
                this.PrintOrPreview = PrintOrPreview;
                // Instantiate the class
                prnEngine = new PrintingService.PrintEngine();
                PrintDocument_FillPrintlines();

                System.GC.Collect();

                // Set the port
                if (PrintOrPreview)
                {
                    prnEngine.Port = Port;
                    // Initialize Device
                    prnEngine.CommDeviceInit();
                    deviceOpen = true;
                }

                // Create a logical page of RowCount rows and ColumnCount columns
                prnEngine.CreatePage(ColumnCount, RowCount);

                string sLine = "";
                int iRow = 1;

                for (int iIndex = 0; iIndex < PrintLines.Count; iIndex++)
                {
                    System.Windows.Forms.Application.DoEvents();
                    // Entries are joined by text alone, and each entry's Font is not used here;
                    // every row is written from column 1.
                    if (PrintLines[iIndex].Text == "\r") // End of line
                    {
                        // Write the completed line
                        prnEngine.WriteToLogicalPage(1, iRow, sLine);
                        sLine = "";
                        iRow++;
                    }
                    else if (PrintLines[iIndex].Text == "@") // End of page
                    {
                        // Write the completed line
                        prnEngine.WriteToLogicalPage(1, iRow, sLine);
                        //Print the page
                        if (PrintOrPreview)
                        {
                            prnEngine.Print();
                        }
                        else
                        {
                            prnEngine.AddToPreview();
                        }
                        prnEngine.NewPage();

                        sLine = "";
                        iRow = 1;
                    }
                    else
                    {
                        sLine += PrintLines[iIndex].Text;
                    }
                }
                // Only rows followed by an "@" reach a page; any text left in sLine after the loop
                // is not written.
                if (!PrintOrPreview)
                {
                    System.Collections.ArrayList pages = new System.Collections.ArrayList();
                    prnEngine.Preview(pages);
                }
                prnEngine.CommDeviceClose();
                return true;
            }
            catch (Exception)
            {
                if (deviceOpen && prnEngine != null)
                {
                    try
                    {
                        prnEngine.CommDeviceClose();
                    }
                    catch (Exception)
                    {
                    }
                }
                // Any exception gives false with no detail, and a failure while closing the port
                // is swallowed so false is still returned.
                return false;
            }
        }

        private void Append(Font Font, string Text)
        {
            PrintLine pl = new PrintLine();
            pl.Font = Font;
            pl.Text = Text;
            PrintLines.Add(pl);
        }
    }
}
