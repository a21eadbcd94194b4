/*
 * Colours a DataGrid's rows from their data by reaching into private fields of the grid and its
 * renderer through reflection. HookGrid caches those field handles and the renderer's shared cell
 * brushes, then subscribes to scrolling, painting and current-cell changes. Each of those handlers
 * ends in ForceRepaintGridRow, which sets the brush colours for the GridType, narrows the
 * renderer's draw range to one row and invokes its private cell-drawing method. The paint and
 * scroll handlers swallow their exceptions, and Dispose detaches them.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Data;

using ShareDB = bravaNia.DB;

namespace bravaNia.Utils
{
    /// <summary>
    /// Summary description for GridHandler.
    /// </summary>
    public class GridHandler : IDisposable
    {
        /// <summary>
        /// Selects which branch of ForceRepaintGridRow picks the colours; None, and any type
        /// without a branch, draws rows with white background and black text.
        /// </summary>
        public enum GridType { Product, Cart, Route, Customer, Document, OpenedPayments, Instore, None };        
        /// <summary>
        /// Colour table for Product and Instore grids, looked up by ProductId; column 4 holds a
        /// dot-separated red.green.blue text. Those two types need it set: when it is null the
        /// lookup throws, ForceRepaintGridRow's catch returns, and the row is not redrawn.
        /// </summary>
        public DataTable customerProductInfo;
        private DataGrid m_grid;
        /// <summary>
        /// The grid's private renderer; it stays null when the grid has no such field, and
        /// UnhookGrid uses that to skip detaching.
        /// </summary>
        private object m_r;
        /// <summary>
        /// The renderer's own brush objects rather than copies, so setting their Color changes what
        /// _DrawCells and the grid's own painting use; the paint handlers therefore save and
        /// restore these colours.
        /// </summary>
        private SolidBrush brCell;
        private SolidBrush brCellFore;

        /// <summary>
        /// Index 0 holds the even-row colour and index 1 the odd-row colour through the properties
        /// below; arrClrText pairs the text colours the same way.
        /// </summary>
        Color[] arrClr = new Color[] { Color.Cyan, Color.LightYellow };
        Color[] arrClrText = new Color[] { Color.Black, Color.Black };

        /// <summary>
        /// Handles to private fields of the grid (visible rows and columns, row list) and of the
        /// renderer (draw range), looked up once in HookGrid and read or written on each repaint.
        /// </summary>
        FieldInfo m_fiRowVisibleFirst;
        FieldInfo m_fiRowVisibleLast;
        FieldInfo m_fiColVisibleFirst;
        FieldInfo m_fiColVisibleLast;
        FieldInfo m_fiRowDrawFirst;
        FieldInfo m_fiRowDrawLast;
        FieldInfo m_fiColDrawFirst;
        FieldInfo m_fiColDrawLast;
        FieldInfo m_fiRows;
        /// <summary>
        /// ForceRepaintGridRow sets both draw-range fields to the same row before invoking this, so
        /// that only that row is drawn.
        /// </summary>
        MethodInfo m_miDrawCells;
        DataGridCell currentCell;
        /// <summary>
        /// Row last redrawn as current by grid_CurrentCellChanged; it is -1 until the first change,
        /// so no earlier row is redrawn then.
        /// </summary>
        int RowIndex = -1;
        Font m_CellFont;

        /// <summary>
        /// Visible range as last seen, first filled by HookGrid; vsb_ValueChanged updates the row
        /// pair and compares it with the new range to find which rows scrolled in.
        /// </summary>
        int iRowVisibleFirst;
        int iRowVisibleLast;
        int iColVisibleFirst;
        int iColVisibleLast;
        GridType type;

        #region +Setters and Getters+
        public Color OddRowColor
        {
            set { arrClr[1] = value; }
            get { return arrClr[1]; }
        }
        public Color EvenRowColor
        {
            set { arrClr[0] = value; }
            get { return arrClr[0]; }
        }
        public Color OddRowTextColor
        {
            set { arrClrText[1] = value; }
            get { return arrClrText[1]; }
        }
        public Color EvenRowTextColor
        {
            set { arrClrText[0] = value; }
            get { return arrClrText[0]; }
        }
        #endregion
        #region +Constructor+
        /// <summary>
        /// Use this overload for Product and Instore grids, which read their colours from
        /// dataTable.
        /// </summary>
        public GridHandler(DataGrid grid, GridType type, DataTable dataTable)
        {
            this.type = type;
            m_grid = grid;
            customerProductInfo = dataTable;
            HookGrid();
        }
        /// <summary>
        /// Leaves customerProductInfo null, so it suits only the grid types that do not read it.
        /// </summary>
        public GridHandler(DataGrid grid, GridType type)
        {
            this.type = type;
            m_grid = grid;
            
            HookGrid();
        }
        #endregion
        #region +HookGrid+ 
        /// <summary>
        /// The field and method names read here are those of the Compact Framework's DataGrid and
        /// renderer. A DataGrid without that renderer (Mono's) is left unhooked and keeps its own
        /// row colours. The grid takes no edits, as the Compact Framework's DataGrid takes none, and
        /// keeps no edit box over its current cell (Mono's), so a tap on that cell reaches the grid.
        /// </summary>
        private void HookGrid()
        {
            FieldInfo fi;

            m_grid.ReadOnly = true;
            m_grid.ControlAdded += new ControlEventHandler(grid_ControlAdded);
            // Runs backwards because grid_ControlAdded may remove the control at i; going down
            // keeps the lower indexes valid. This also clears edit boxes that were added before
            // the handler was attached.
            for (int i = m_grid.Controls.Count - 1; i >= 0; i--)
                grid_ControlAdded(m_grid, new ControlEventArgs(m_grid.Controls[i]));

            // Get the DataGridRenderer from the grid
            fi = typeof(DataGrid).GetField("m_renderer", BindingFlags.NonPublic | BindingFlags.Instance);
            if (fi == null)
                return;
            m_r = fi.GetValue(m_grid);
            // Get fields from the DataGrid, DataGridRenderer, and DataGridTableStyle classes that we need
            // so we can mess with them using reflection
            m_fiRowDrawFirst = m_r.GetType().GetField("m_irowDrawFirst", BindingFlags.NonPublic | BindingFlags.Instance);
            m_fiRowDrawLast = m_r.GetType().GetField("m_irowDrawLast", BindingFlags.NonPublic | BindingFlags.Instance);
            m_fiColDrawFirst = m_r.GetType().GetField("m_icolDrawFirst", BindingFlags.NonPublic | BindingFlags.Instance);
            m_fiColDrawLast = m_r.GetType().GetField("m_icolDrawLast", BindingFlags.NonPublic | BindingFlags.Instance);
            /////////////////
            m_fiRowVisibleFirst = typeof(DataGrid).GetField("m_irowVisibleFirst", BindingFlags.NonPublic | BindingFlags.Instance);
            m_fiRowVisibleLast = typeof(DataGrid).GetField("m_irowVisibleLast", BindingFlags.NonPublic | BindingFlags.Instance);
            m_fiColVisibleFirst = typeof(DataGrid).GetField("m_icolVisibleFirst", BindingFlags.NonPublic | BindingFlags.Instance);
            m_fiColVisibleLast = typeof(DataGrid).GetField("m_icolVisibleLast", BindingFlags.NonPublic | BindingFlags.Instance);
            m_fiRows = typeof(DataGrid).GetField("m_rlrow", BindingFlags.NonPublic | BindingFlags.Instance);
            ///////////////////
            m_miDrawCells = m_r.GetType().GetMethod("_DrawCells", BindingFlags.Instance | BindingFlags.NonPublic);
            m_CellFont = (Font)(m_r.GetType().GetField("m_fntCell", BindingFlags.NonPublic | BindingFlags.Instance)).GetValue(m_r);
            brCell = (SolidBrush)m_r.GetType().GetField("m_brushCellBack", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_r);
            brCellFore = (SolidBrush)m_r.GetType().GetField("m_brushCellFore", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_r);

            // The vertical scrollbar redraws only the rows that scroll in, and the horizontal one
            // redraws every visible row, because the grid repaints them on its own.
            VScrollBar m_sbVert = (VScrollBar)typeof(DataGrid).GetField("m_sbVert", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_grid);
            HScrollBar m_sbHorz = (HScrollBar)typeof(DataGrid).GetField("m_sbHorz", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_grid);
            m_sbVert.ValueChanged += new EventHandler(vsb_ValueChanged);
            m_sbHorz.ValueChanged += new EventHandler(hsb_ValueChanged);
            m_grid.Paint += new PaintEventHandler(grid_Paint);
            m_grid.CurrentCellChanged += new EventHandler(grid_CurrentCellChanged);
            // Starting snapshot, so the first scroll has a previous range to compare against.
            currentCell = m_grid.CurrentCell;
            iRowVisibleFirst = (int)m_fiRowVisibleFirst.GetValue(m_grid);
            iRowVisibleLast = (int)m_fiRowVisibleLast.GetValue(m_grid);
            iColVisibleFirst = (int)m_fiColVisibleFirst.GetValue(m_grid);
            iColVisibleLast = (int)m_fiColVisibleLast.GetValue(m_grid);
        }

        /// <summary>
        /// Widens each column of the first table style to fit its widest cell text, measured with
        /// the grid's font over every row of the table's default view, and never narrows a column.
        /// If DataSource is not a DataTable or the grid has no table style, the outer catch returns
        /// before any width changes.
        /// </summary>
        public void AutoSizeCol()
        {
            try
            {
                float largest = 0;
                int rowCount = ((DataTable)m_grid.DataSource).DefaultView.Count;

                Graphics gfx = m_grid.CreateGraphics();
                for (int i = 0; i < m_grid.TableStyles[0].GridColumnStyles.Count; i++)
                {
                    largest = 0;
                    for (int j = 0; j < rowCount; j++)
                    {
                        try
                        {
                            SizeF fsize = gfx.MeasureString(m_grid[j, i].ToString(), m_grid.Font);

                            if (fsize.Width > largest)
                            {
                                // A later cell must beat the padded value. Widths 40 then 42 leave
                                // largest at 43, while 42 then 40 leave it at 45.
                                largest = fsize.Width + 3;
                            }
                        }
                        catch
                        {
                            // A cell that cannot be read or measured sets a floor of 10, but only
                            // while nothing has been measured in that column yet.
                            if (largest == 0)
                            {
                                largest = 10;
                            }
                        }
                    }
                    // Negative widths are kept as they are; any other width becomes the larger of
                    // itself and largest + 5. For example, width 50 with largest 60.4 gives 65,
                    // and width 80 stays 80.
                    m_grid.TableStyles[0].GridColumnStyles[i].Width = m_grid.TableStyles[0].GridColumnStyles[i].Width < 0 ? m_grid.TableStyles[0].GridColumnStyles[i].Width : m_grid.TableStyles[0].GridColumnStyles[i].Width >= (int)largest + 5 ? m_grid.TableStyles[0].GridColumnStyles[i].Width : (int)largest + 5;
                }
                gfx.Dispose();
            }
            catch
            {
                return;
            }
        }
        #endregion
        #region +UnhookGrid+
        /// <summary>
        /// Detaches the handlers HookGrid added and does nothing when no renderer was found.
        /// Removing a new delegate works because delegates to the same method on the same instance
        /// compare equal.
        /// </summary>
        private void UnhookGrid()
        {
            if (m_grid == null || m_r == null)
                return;
            VScrollBar m_sbVert = (VScrollBar)typeof(DataGrid).GetField("m_sbVert", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_grid);
            HScrollBar m_sbHorz = (HScrollBar)typeof(DataGrid).GetField("m_sbHorz", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_grid);
            m_sbVert.ValueChanged -= new EventHandler(vsb_ValueChanged);
            m_sbHorz.ValueChanged -= new EventHandler(hsb_ValueChanged);
            m_grid.Paint -= new PaintEventHandler(grid_Paint);
            m_grid.CurrentCellChanged -= new EventHandler(grid_CurrentCellChanged);
        }
        #endregion

        #region +ForceRepaintGridRow+
        /// <summary>
        /// Draws one row in colours taken from its data. The brushes are first reset to a white
        /// background and black text, then the GridType branch adjusts them, and the row is drawn
        /// by pointing the renderer's draw range at it and invoking _DrawCells.
        /// </summary>
        private void ForceRepaintGridRow(Graphics g, int row)
        {
            try
            {
                brCellFore.Color = Color.Black;
                brCell.Color = Color.White;
                DataView dv = ((DataTable)m_grid.DataSource).DefaultView;
                // Indexes are positions in the table's default view; -1 and indexes past its end
                // return without drawing.
                if (row <= -1 || row >= dv.Count)
                    return;

                // A row whose Amount exceeds ClosedAmount stays white; other rows, including those
                // where either value is null, turn pale green. For example, 100 against 40 stays
                // white and 100 against 100 is green. Both columns must hold boxed doubles, or the
                // cast throws and the row is not redrawn.
                if (type == GridType.OpenedPayments)
                {
                    object amount = dv[row]["Amount"];
                    object closedAmount = dv[row]["ClosedAmount"];
                    if (amount != DBNull.Value && closedAmount != DBNull.Value &&
                        (double)amount > (double)closedAmount)
                        brCell.Color = Color.White;
                    else brCell.Color = Color.PaleGreen;
                }

                // When the product has an entry, the row is drawn in that entry's colour at once.
                // This skips the later branches and the brush reset at the end, so callers that
                // saved the brushes restore them.
                if (type == GridType.Instore && customerProductInfo.Rows.Count > 0)
                {
                    // The filter is built from the row's ID value, and only the first matching row
                    // is used.
                    DataRow[] row_s = customerProductInfo.Select("ProductId="+ dv[row]["ID"]);
                    if (row_s.Length > 0)
                    {
                        DataRow p_row = (DataRow)row_s[0];

                        try
                        {
                            // Column 4 is split on '.' into red, green and blue, so "255.200.0"
                            // gives FromArgb(255, 200, 0). A malformed value or a part outside 0
                            // to 255 throws, is ignored, and leaves the row white.
                            brCell.Color = Color.FromArgb(Convert.ToInt32(p_row[4].ToString().Split('.').GetValue(0)), Convert.ToInt32(p_row[4].ToString().Split('.').GetValue(1)), Convert.ToInt32(p_row[4].ToString().Split('.').GetValue(2)));
                        }
                        catch
                        {
                            
                        }
                        m_fiRowDrawFirst.SetValue(m_r, row);
                        m_fiRowDrawLast.SetValue(m_r, row);
                        m_miDrawCells.Invoke(m_r, new object[] { g });

                        return;
                    }
                }
                
                // The integer TYPE code picks the background colour, and null or a code with no
                // case stays white. TYPE must be boxed as an int, or the cast throws and the row
                // is not redrawn.
                if (type == GridType.Cart)
                {
                    object type = dv[row]["TYPE"];
                    if (type != DBNull.Value)
                    {
                        int iType = (int)type;
                        if (iType == 10)
                            brCell.Color = Color.LemonChiffon;
                        else if (iType == 11)
                            brCell.Color = Color.LightSteelBlue;
                        else if (iType == 12)
                            brCell.Color = Color.LightGreen;
                        else if (iType == 13)
                            brCell.Color = Color.LightSkyBlue;
                        else if (iType == 20)
                            brCell.Color = Color.LightPink;
                        else if (iType == 21)
                            brCell.Color = Color.LightBlue;

                    }
                }

                // Product rows first look for a colour entry, as Instore rows do. Without one, the
                // checks below overwrite each other, so the last check that applies sets the
                // background colour.
                if (GridType.Product == type)
                {
                    ShareDB.clsDB DB = ShareDB.clsDB.self;
                    
                    if (customerProductInfo.Rows.Count > 0)
                    {
                        DataRow[] c_row_s = customerProductInfo.Select("ProductId=" + dv[row]["ID"]);
                        if (c_row_s.Length > 0)
                        {
                            DataRow p_row = (DataRow)c_row_s[0];

                            try
                            {
                                brCell.Color = Color.FromArgb(Convert.ToInt32(p_row[4].ToString().Split('.').GetValue(0)), Convert.ToInt32(p_row[4].ToString().Split('.').GetValue(1)), Convert.ToInt32(p_row[4].ToString().Split('.').GetValue(2)));
                            }
                            catch
                            {
                            }
                            m_fiRowDrawFirst.SetValue(m_r, row);
                            m_fiRowDrawLast.SetValue(m_r, row);
                            m_miDrawCells.Invoke(m_r, new object[] { g });

                            return;
                        }
                    }
                    
                    // A value in either left-over column gives Thistle.
                    if (DB.NotNull(dv[row]["QUANTITY_LEFT"]) ||
                        DB.NotNull(dv[row]["COST_LEFT"]))
                    {
                        brCell.Color = Color.Thistle;
                    }

                    object obj = dv[row]["STOCK_ALERT"];
                    // A stock alert changes only the text colour, so it combines with any
                    // background colour chosen below.
                    if (obj != DBNull.Value && 1 == (int)obj)
                    {
                        brCellFore.Color = Color.OrangeRed;
                    }

                    obj = dv[row]["IS_HIGHLIGHT"];
                    if (obj != DBNull.Value && 1 == (int)obj)
                    {
                        obj = dv[row]["SOLD_THIS_MONTH"];
                        if (obj != DBNull.Value && 1 == (int)obj)
                            brCell.Color = Color.Yellow;
                        else
                            brCell.Color = Color.Lime;
                    }

                    obj = dv[row]["COUNT"];
                    // A non-zero COUNT overrides the highlight colours. It gives LemonChiffon, or
                    // LightPink when COST is null or zero; for example, COUNT 2 with COST 0 gives
                    // LightPink.
                    if (obj != DBNull.Value && 0 != (double)obj)
                    {
                        brCell.Color = Color.LemonChiffon;

                        object cost = dv[row]["COST"];
                        if (cost == DBNull.Value || 0 == (double)cost)
                            brCell.Color = Color.LightPink;
                    }

                    // Checked last, so it overrides every colour above. With COUNT above zero, the
                    // row turns Fuchsia when COUNT exceeds QUANTITY_LEFT or COST exceeds
                    // COST_LEFT; for example, COUNT 5 with QUANTITY_LEFT 3 turns Fuchsia.
                    if (DB.NotNull(dv[row]["COUNT"]) && (double)dv[row]["COUNT"] > 0)
                        if (DB.NotNull(dv[row]["QUANTITY_LEFT"]) && (double)dv[row]["COUNT"] > (double)dv[row]["QUANTITY_LEFT"] || DB.NotNull(dv[row]["COST_LEFT"]) && DB.NotNull(dv[row]["COST"]) && (double)dv[row]["COST"] > (double)dv[row]["COST_LEFT"])
                            brCell.Color = Color.Fuchsia;
                }

                // Turns LightPink the row at frmRoute's static today index and any row that
                // frmRoute reports as locked.
                if (type == GridType.Route)
                {
                    if (row == bravaNia.GUI.frmRoute.todayIndex ||
                        bravaNia.GUI.frmRoute.IsLockedRow(row))
                    {
                        brCell.Color = Color.LightPink;
                    }
                }

                // Visited rows get a PaleTurquoise background. Text is green for a signing phone
                // when a mobile sign service address is set, and Firebrick when BALANCE parses
                // above zero, which replaces the green.
                if (type == GridType.Customer)
                {
                    object obj = dv[row]["VISITED"];
                    if (obj != DBNull.Value && 1 == (int)obj)
                        brCell.Color = Color.PaleTurquoise;

                    obj = dv[row]["HAS_SIGNING_PHONE"];
                    if (obj != DBNull.Value && (bool)obj && Settings.MobileSignServiceAddress != null)
                    {
                        brCellFore.Color = Color.Green;
                    }
                    obj = dv[row]["BALANCE"];
                    if (obj != DBNull.Value && Common.ParseDouble(obj.ToString()) > 0)
                    {
                        brCellFore.Color = Color.Firebrick;
                    }
                }

                // TYPE is compared as text: Sent, Saved and Cancelled get green, orange and red,
                // and null or other values stay white. dv.Table.DefaultView is the same view as
                // dv.
                if (type == GridType.Document)
                {
                    object type = dv.Table.DefaultView[row]["TYPE"];
                    if (type != DBNull.Value && type.ToString() == "Sent")
                        brCell.Color = Color.LightGreen;
                    else if (type != DBNull.Value && type.ToString() == "Saved")
                        brCell.Color = Color.Orange;
                    else if (type != DBNull.Value && type.ToString() == "Cancelled")
                        brCell.Color = Color.Red;
                }
                
                // Each branch that did not return draws here, with the draw range narrowed to this
                // one row.
                m_fiRowDrawFirst.SetValue(m_r, row);
                m_fiRowDrawLast.SetValue(m_r, row);
                m_miDrawCells.Invoke(m_r, new object[] { g });

                // Resets the shared brushes so that the grid's own painting afterwards is not
                // tinted with this row's colours.
                brCellFore.Color = Color.Black;
                brCell.Color = Color.White;

            }
            catch
            {
                return;
            }
        }
        #endregion
        #region +ForceRepaintGridRows+
        /// <summary>
        /// The range includes both ends; when rowStart is greater than rowEnd nothing is drawn.
        /// Rows outside the view are dropped by ForceRepaintGridRow.
        /// </summary>
        private void ForceRepaintGridRows(Graphics g, int rowStart, int rowEnd)
        {
            try
            {
                for (int i = rowStart; i <= rowEnd; i++)
                {
                    ForceRepaintGridRow(g, i);
                }
            }
            catch
            {
                return;
            }
        }
        /// <summary>
        /// Draws the listed rows in order, and draws a row once for each time it is listed.
        /// </summary>
        private void ForceRepaintGridRows(Graphics g, int[] range)
        {
            try
            {
                foreach (int i in range)
                {
                    ForceRepaintGridRow(g, i);
                }
            }
            catch
            {
                return;
            }
        }
        #endregion

        /// <summary>
        /// Redraws only the rows that scrolled in. Scrolling up draws from the new first row to the
        /// old first row, and scrolling down draws from the old last row to the new last row. For
        /// example, rows 10 to 20 moving to 13 to 23 draw 20 to 23, and moving to 7 to 17 draw 7 to
        /// 10.
        /// </summary>
        private void vsb_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                int irowVisibleFirst = (int)m_fiRowVisibleFirst.GetValue(m_grid);
                int irowVisibleLast = (int)m_fiRowVisibleLast.GetValue(m_grid);

                using (Graphics gfx = m_grid.CreateGraphics())
                {
                    if (iRowVisibleFirst > irowVisibleFirst)
                    {
                        ForceRepaintGridRows(gfx, irowVisibleFirst, iRowVisibleFirst);
                    }
                    else
                    {
                        ForceRepaintGridRows(gfx, iRowVisibleLast, irowVisibleLast);
                    }
                }

                //Increment our last values to our new visible values
                iRowVisibleFirst = irowVisibleFirst;
                iRowVisibleLast = irowVisibleLast;
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Horizontal scrolling moves the cells of every visible row, so all of them are redrawn.
        /// grid_Paint uses neither argument, so passing null is accepted.
        /// </summary>
        private void hsb_ValueChanged(object sender, EventArgs e)
        {
            grid_Paint(null, null);
        }

        #region IDisposable Members

        /// <summary>
        /// Only detaches the event handlers; neither the grid nor its renderer is disposed.
        /// </summary>
        public void Dispose()
        {
            this.UnhookGrid();
        }

        #endregion

        #region +Handling on Paint+
        /// <summary>
        /// Draws every visible row again in its data colours, using its own Graphics so that the
        /// null arguments from hsb_ValueChanged work. Negative visible indexes, as in an empty
        /// grid, are clamped to 0, and on an empty view row 0 then fails ForceRepaintGridRow's
        /// range check.
        /// </summary>
        private void grid_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                int irowVisibleFirst = (int)m_fiRowVisibleFirst.GetValue(m_grid);
                int irowVisibleLast = (int)m_fiRowVisibleLast.GetValue(m_grid);
                irowVisibleFirst = irowVisibleFirst < 0 ? 0 : irowVisibleFirst;
                irowVisibleLast = irowVisibleLast < 0 ? 0 : irowVisibleLast;

                // Saved and restored because the Product and Instore early returns leave the
                // brushes tinted.
                System.Drawing.Color oldBrCellClr = brCell.Color;
                System.Drawing.Color oldBrCellForeClr = brCellFore.Color;

                using (Graphics gfx = m_grid.CreateGraphics())
                    ForceRepaintGridRows(gfx, irowVisibleFirst, irowVisibleLast);
                
                brCell.Color = oldBrCellClr;
                brCellFore.Color = oldBrCellForeClr;
            }
            catch
            {
                return;
            }
        }
        #endregion

        #region +Handling CurrentCell+
        private void grid_ControlAdded(object sender, ControlEventArgs e)
        {
            if (e.Control is TextBox)
                m_grid.Controls.Remove(e.Control);
        }

        /// <summary>
        /// Redraws both the previously current row and the new one, so the colouring follows the
        /// selection. A row the grid marks as selected is only invalidated, so the grid paints its
        /// own highlight; an unselected row gets its data colours drawn directly.
        /// </summary>
        private void grid_CurrentCellChanged(object sender, EventArgs e)
        {
            try
            {
                System.Drawing.Color oldBrCellClr = brCell.Color;
                System.Drawing.Color oldBrCellForeClr = brCellFore.Color;

                using (Graphics gfx = m_grid.CreateGraphics())
                {
                    int irowVisibleFirst = (int)m_fiRowVisibleFirst.GetValue(m_grid);

                    ArrayList m_rows = (ArrayList)m_fiRows.GetValue(m_grid);
                    // The selection flag field is read from the first row object, so an empty row
                    // list throws here and the handler returns without drawing.
                    FieldInfo fieldInfo = m_rows[0].GetType().GetField("m_fSelected", BindingFlags.NonPublic | BindingFlags.Instance);
                    
                    if (RowIndex > -1)
                    {
                        // RowIndex still holds the previous current row at this point.
                        object a = m_rows[RowIndex];
                        if ((bool)fieldInfo.GetValue(a) == true)
                        {
                            m_grid.Invalidate(_GetRowBounds(RowIndex));
                        }
                        else
                            ForceRepaintGridRow(gfx, RowIndex);
                    }

                    currentCell = m_grid.CurrentCell;
                    // Moves to the new current row before the second redraw. If the grid reports
                    // -1, nothing is drawn, and the next change skips the first block.
                    RowIndex = m_grid.CurrentRowIndex;

                    if (RowIndex > -1)
                    {
                        object a = m_rows[RowIndex];
                        if ((bool)fieldInfo.GetValue(a) == true)
                        {
                            m_grid.Invalidate(_GetRowBounds(RowIndex));
                        }
                        else
                            ForceRepaintGridRow(gfx, RowIndex);
                    }
                }
                
                brCell.Color = oldBrCellClr;
                brCellFore.Color = oldBrCellForeClr;
            }
            catch
            {
                return;
            }
        }

        private Rectangle _GetRowBounds(int iRow)
        {
            try
            {
                // Since the DataGrid has no GetRowBounds method, we calculate the Rowbounds by 
                // taking the union of all visible cells in the row
                // Using reflection. Array may be changed in future versions CF.
                int icolVisibleFirst = (int)m_fiColVisibleFirst.GetValue(m_grid);
                int icolVisibleLast = (int)m_fiColVisibleLast.GetValue(m_grid);

                // Starts from the first visible cell so that the union has a real origin instead
                // of an empty rectangle at 0,0.
                Rectangle rc = m_grid.GetCellBounds(iRow, icolVisibleFirst);

                for (int icol = icolVisibleFirst; icol <= icolVisibleLast; icol++)
                {
                    Rectangle rcCell = m_grid.GetCellBounds(iRow, icol);

                    // To fill the entire row, we need to extend the selection rectangle to
                    // both the right and the left of the visible cells.
                    rc.X = Math.Min(rc.X, rcCell.X);
                    // The width uses rc's left edge, which was already moved. For example, rc at X
                    // 40 with width 60 and a cell at X 100 with width 50 give X 40 and width 150 -
                    // 40 = 110.
                    rc.Width = Math.Max(rc.Right, rcCell.Right) - Math.Min(rc.X, rcCell.X);
                }
                return rc;
            }
            catch
            {
            }
            // Reached only after an exception; it falls back to the bounds of the last visible
            // column, and if that throws too, the caller's catch handles it.
            return m_grid.GetCellBounds(iRow, (int)m_fiColVisibleLast.GetValue(m_grid));
        }
        #endregion
    }
}
