/*
 * Fills the order grid form's selection combo boxes from database tables and provides small
 * helpers for the rest of the form. Most combos get the same treatment: the table is loaded, a
 * placeholder row with ID -1 is inserted at index 0, and the table is bound with "Name" shown and
 * the ID as value, so index 0 means "no choice". The group-code part maps up to ten configured
 * group codes of category 6 onto the label and combo pairs lblGK1..10 and cbgk1..10, and can
 * restore the saved order list's choices. Other methods read and write form fields: customer,
 * dtPayterms and selectedPaytermID. They compute a default ship date, find grid columns by mapping
 * name, turn a detail type into display text, read the chosen unit radio button, and build an
 * empty instore detail table.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using bravaNia.Utils;
using bravaNia.DB;
using bravaNia.DTO;

namespace bravaNia.GUI
{
    public partial class frmOrderGrid : System.Windows.Forms.Form
    {
        /// <summary>
        /// Puts every group-code label back to its generic text and unbinds every combo, so any
        /// slot that gets no configured group code in the next fill shows up empty instead of
        /// keeping stale data.
        /// </summary>
        private void ResetGroupCodeComboBoxes()
        {
            lblGK1.Text = "Grup Kod1:";
            cbgk1.DataSource = null;
            lblGK2.Text = "Grup Kod2:";
            cbgk2.DataSource = null;
            lblGK3.Text = "Grup Kod3:";
            cbgk3.DataSource = null;
            lblGK4.Text = "Grup Kod4:";
            cbgk4.DataSource = null;
            lblGK5.Text = "Grup Kod5:";
            cbgk5.DataSource = null;
            lblGK6.Text = "Grup Kod6:";
            cbgk6.DataSource = null;
            lblGK7.Text = "Grup Kod7:";
            cbgk7.DataSource = null;
            lblGK8.Text = "Grup Kod8:";
            cbgk8.DataSource = null;
            lblGK9.Text = "Grup Kod9:";
            cbgk9.DataSource = null;
            lblGK10.Text = "Grup Kod10:";
            cbgk10.DataSource = null;
        }

        /// <summary>
        /// When fromVisit is true, orderList stays null. With Settings.ShowExtraInfoInOrderGrid on,
        /// reading orderList.GroupCodeN then throws inside each slot's try, the empty catch
        /// swallows it, and the placeholder stays selected.
        /// </summary>
        private void populateGroupCodeCombos(bool fromVisit)
        {
            clsOrderList orderList =null;
            if (!fromVisit)
            {
                orderList = DB.getOrderList(OrderListId, false);
            }
            // Resetting before the loop matters because only the slots whose IND value appears in
            // the category rows are rebound below.
            ResetGroupCodeComboBoxes();

            // Link rows between category 6 and group codes whose Passive column equals -1; each
            // row's IND column picks the on-screen slot.
            DataTable dtCategoryGroupCode = DB.getDataTable("SELECT * FROM tblCategoryGroupCode WHERE CategoryId = 6 AND Passive = -1");
            // Group codes are loaded once, limited to those the category links point at, so the
            // loop can match them with in-memory Select calls and make no extra query.
            DataTable dtGroupCode = DB.getDataTable("SELECT * FROM tblGroupCode WHERE Passive = -1 AND ID IN (SELECT GroupCodeId FROM tblCategoryGroupCode WHERE CategoryId = 6 AND Passive = -1)");

            foreach (DataRow dr in dtCategoryGroupCode.Rows)
            {
                // DataTable.Select filter on the group code ID; an empty result means the linked
                // group code is not among the loaded rows, and that link is skipped.
                DataRow[] drw = dtGroupCode.Select("ID = " + (int)dr["GroupCodeId"]);

                if (drw.Length > 0)
                {
                    // IND 0 through 9 fill slots 1 through 10; any other value is ignored. If two
                    // link rows share an IND, the later one overwrites the earlier slot.
                    if ((int)dr["IND"] == 0)
                    {
                        // The label takes the group code's own name plus a colon, replacing the
                        // generic text set by ResetGroupCodeComboBoxes.
                        lblGK1.Text = drw[0]["Name"].ToString() + ":";
                        // Detail values of this group code whose CurrentStateId is -1 become the
                        // combo's items; this runs one query per filled slot.
                        DataTable dt = DB.getDataTable("SELECT * FROM tblGroupCodeDetail WHERE CurrentStateId = -1 AND GroupCodeId = " + drw[0]["ID"]);
                        DataRow dRow = dt.NewRow();
                        // Positional indexes assume the detail table's column 0 is the ID and
                        // column 2 is the name shown through DisplayMember.
                        dRow[0] = System.Convert.ToInt32(-1);
                        dRow[2] = System.Convert.ToString(" - Seçiniz -");
                        // Putting the placeholder at row 0 makes combo index 0 carry the value -1.
                        dt.Rows.InsertAt(dRow, 0);
                        cbgk1.DataSource = dt;
                        cbgk1.DisplayMember = "Name";
                        cbgk1.ValueMember = "Id";
                        try
                        {
                            // Selecting index 0 first leaves the placeholder chosen if the saved
                            // value is absent or the lookup below throws.
                            cbgk1.SelectedIndex = 0;
                            if (Settings.ShowExtraInfoInOrderGrid && orderList.GroupCode1 > 0)
                            {
                                // If the saved code is not among the loaded details, selrow is
                                // empty and selrow[0] throws; the catch keeps the placeholder. For
                                // example, details 7, 15 and 22 give rows [-1, 7, 15, 22], and a
                                // saved GroupCode1 of 15 gives index 2.
                                DataRow[] selrow = dt.Select("ID = " + orderList.GroupCode1);
                                cbgk1.SelectedIndex = dt.Rows.IndexOf(selrow[0]);
                            }
                        }
                        catch
                        {
                        }
                    }
                    else if ((int)dr["IND"] == 1)
                    {
                        // Same steps as the first slot, applied to lblGK2, cbgk2 and
                        // orderList.GroupCode2.
                        lblGK2.Text = drw[0]["Name"].ToString() + ":";
                        DataTable dt = DB.getDataTable("SELECT * FROM tblGroupCodeDetail WHERE CurrentStateId = -1 AND GroupCodeId = " + drw[0]["ID"]);
                        DataRow dRow = dt.NewRow();
                        dRow[0] = System.Convert.ToInt32(-1);
                        dRow[2] = System.Convert.ToString(" - Seçiniz -");
                        dt.Rows.InsertAt(dRow, 0);
                        cbgk2.DataSource = dt;
                        cbgk2.DisplayMember = "Name";
                        cbgk2.ValueMember = "Id";
                        try
                        {
                            cbgk2.SelectedIndex = 0;
                            if (Settings.ShowExtraInfoInOrderGrid && orderList.GroupCode2 > 0)
                            {
                                DataRow[] selrow = dt.Select("ID = " + orderList.GroupCode2);
                                cbgk2.SelectedIndex = dt.Rows.IndexOf(selrow[0]); 
                            }
                        }
                        catch
                        {
                        }
                    }
                    else if ((int)dr["IND"] == 2)
                    {
                        // Same steps for the third slot, using GroupCode3.
                        lblGK3.Text = drw[0]["Name"].ToString() + ":";
                        DataTable dt = DB.getDataTable("SELECT * FROM tblGroupCodeDetail WHERE CurrentStateId = -1 AND GroupCodeId = " + drw[0]["ID"]);
                        DataRow dRow = dt.NewRow();
                        dRow[0] = System.Convert.ToInt32(-1);
                        dRow[2] = System.Convert.ToString(" - Seçiniz -");
                        dt.Rows.InsertAt(dRow, 0);
                        cbgk3.DataSource = dt;
                        cbgk3.DisplayMember = "Name";
                        cbgk3.ValueMember = "Id";
                        try
                        {
                            cbgk3.SelectedIndex = 0;
                            if (Settings.ShowExtraInfoInOrderGrid && orderList.GroupCode3 > 0)
                            {
                                DataRow[] selrow = dt.Select("ID = " + orderList.GroupCode3);
                                cbgk3.SelectedIndex = dt.Rows.IndexOf(selrow[0]); 
                            }
                        }
                        catch
                        {
                        }
                    }
                    else if ((int)dr["IND"] == 3)
                    {
                        // Same steps for the fourth slot, using GroupCode4.
                        lblGK4.Text = drw[0]["Name"].ToString() + ":";
                        DataTable dt = DB.getDataTable("SELECT * FROM tblGroupCodeDetail WHERE CurrentStateId = -1 AND GroupCodeId = " + drw[0]["ID"]);
                        DataRow dRow = dt.NewRow();
                        dRow[0] = System.Convert.ToInt32(-1);
                        dRow[2] = System.Convert.ToString(" - Seçiniz -");
                        dt.Rows.InsertAt(dRow, 0);
                        cbgk4.DataSource = dt;
                        cbgk4.DisplayMember = "Name";
                        cbgk4.ValueMember = "Id";
                        try
                        {
                            cbgk4.SelectedIndex = 0;
                            if (Settings.ShowExtraInfoInOrderGrid && orderList.GroupCode4 > 0)
                            {
                                DataRow[] selrow = dt.Select("ID = " + orderList.GroupCode4);
                                cbgk4.SelectedIndex = dt.Rows.IndexOf(selrow[0]); 
                            }
                        }
                        catch
                        {
                        }
                    }
                    else if ((int)dr["IND"] == 4)
                    {
                        // Same steps for the fifth slot, using GroupCode5.
                        lblGK5.Text = drw[0]["Name"].ToString() + ":";
                        DataTable dt = DB.getDataTable("SELECT * FROM tblGroupCodeDetail WHERE CurrentStateId = -1 AND GroupCodeId = " + drw[0]["ID"]);
                        DataRow dRow = dt.NewRow();
                        dRow[0] = System.Convert.ToInt32(-1);
                        dRow[2] = System.Convert.ToString(" - Seçiniz -");
                        dt.Rows.InsertAt(dRow, 0);
                        cbgk5.DataSource = dt;
                        cbgk5.DisplayMember = "Name";
                        cbgk5.ValueMember = "Id";
                        try
                        {
                            cbgk5.SelectedIndex = 0;
                            if (Settings.ShowExtraInfoInOrderGrid && orderList.GroupCode5 > 0)
                            {
                                DataRow[] selrow = dt.Select("ID = " + orderList.GroupCode5);
                                cbgk5.SelectedIndex = dt.Rows.IndexOf(selrow[0]); 
                            }
                        }
                        catch
                        {
                        }
                    }
                    else if ((int)dr["IND"] == 5)
                    {
                        // Same steps for the sixth slot, using GroupCode6.
                        lblGK6.Text = drw[0]["Name"].ToString() + ":";
                        DataTable dt = DB.getDataTable("SELECT * FROM tblGroupCodeDetail WHERE CurrentStateId = -1 AND GroupCodeId = " + drw[0]["ID"]);
                        DataRow dRow = dt.NewRow();
                        dRow[0] = System.Convert.ToInt32(-1);
                        dRow[2] = System.Convert.ToString(" - Seçiniz -");
                        dt.Rows.InsertAt(dRow, 0);
                        cbgk6.DataSource = dt;
                        cbgk6.DisplayMember = "Name";
                        cbgk6.ValueMember = "Id";
                        try
                        {
                            cbgk6.SelectedIndex = 0;
                            if (Settings.ShowExtraInfoInOrderGrid && orderList.GroupCode6 > 0)
                            {
                                DataRow[] selrow = dt.Select("ID = " + orderList.GroupCode6);
                                cbgk6.SelectedIndex = dt.Rows.IndexOf(selrow[0]); 
                            }
                        }
                        catch
                        {
                        }
                    }
                    else if ((int)dr["IND"] == 6)
                    {
                        // Same steps for the seventh slot, using GroupCode7.
                        lblGK7.Text = drw[0]["Name"].ToString() + ":";
                        DataTable dt = DB.getDataTable("SELECT * FROM tblGroupCodeDetail WHERE CurrentStateId = -1 AND GroupCodeId = " + drw[0]["ID"]);
                        DataRow dRow = dt.NewRow();
                        dRow[0] = System.Convert.ToInt32(-1);
                        dRow[2] = System.Convert.ToString(" - Seçiniz -");
                        dt.Rows.InsertAt(dRow, 0);
                        cbgk7.DataSource = dt;
                        cbgk7.DisplayMember = "Name";
                        cbgk7.ValueMember = "Id";
                        try
                        {
                            cbgk7.SelectedIndex = 0;
                            if (Settings.ShowExtraInfoInOrderGrid && orderList.GroupCode7 > 0)
                            {
                                DataRow[] selrow = dt.Select("ID = " + orderList.GroupCode7);
                                cbgk7.SelectedIndex = dt.Rows.IndexOf(selrow[0]);
                            }
                        }
                        catch
                        {
                        }
                    }
                    else if ((int)dr["IND"] == 7)
                    {
                        // Same steps for the eighth slot, using GroupCode8.
                        lblGK8.Text = drw[0]["Name"].ToString() + ":";
                        DataTable dt = DB.getDataTable("SELECT * FROM tblGroupCodeDetail WHERE CurrentStateId = -1 AND GroupCodeId = " + drw[0]["ID"]);
                        DataRow dRow = dt.NewRow();
                        dRow[0] = System.Convert.ToInt32(-1);
                        dRow[2] = System.Convert.ToString(" - Seçiniz -");
                        dt.Rows.InsertAt(dRow, 0);
                        cbgk8.DataSource = dt;
                        cbgk8.DisplayMember = "Name";
                        cbgk8.ValueMember = "Id";
                        try
                        {
                            cbgk8.SelectedIndex = 0;
                            if (Settings.ShowExtraInfoInOrderGrid && orderList.GroupCode8 > 0)
                            {
                                DataRow[] selrow = dt.Select("ID = " + orderList.GroupCode8);
                                cbgk8.SelectedIndex = dt.Rows.IndexOf(selrow[0]); 
                            }
                        }
                        catch
                        {
                        }
                    }
                    else if ((int)dr["IND"] == 8)
                    {
                        // Same steps for the ninth slot, using GroupCode9.
                        lblGK9.Text = drw[0]["Name"].ToString() + ":";
                        DataTable dt = DB.getDataTable("SELECT * FROM tblGroupCodeDetail WHERE CurrentStateId = -1 AND GroupCodeId = " + drw[0]["ID"]);
                        DataRow dRow = dt.NewRow();
                        dRow[0] = System.Convert.ToInt32(-1);
                        dRow[2] = System.Convert.ToString(" - Seçiniz -");
                        dt.Rows.InsertAt(dRow, 0);
                        cbgk9.DataSource = dt;
                        cbgk9.DisplayMember = "Name";
                        cbgk9.ValueMember = "Id";
                        try
                        {
                            cbgk9.SelectedIndex = 0;
                            if (Settings.ShowExtraInfoInOrderGrid && orderList.GroupCode9 > 0)
                            {
                                DataRow[] selrow = dt.Select("ID = " + orderList.GroupCode9);
                                cbgk9.SelectedIndex = dt.Rows.IndexOf(selrow[0]);
                            }
                        }
                        catch
                        {
                        }
                    }
                    else if ((int)dr["IND"] == 9)
                    {
                        // Same steps for the tenth slot, which IND 9 maps to, using GroupCode10.
                        lblGK10.Text = drw[0]["Name"].ToString() + ":";
                        DataTable dt = DB.getDataTable("SELECT * FROM tblGroupCodeDetail WHERE CurrentStateId = -1 AND GroupCodeId = " + drw[0]["ID"]);
                        DataRow dRow = dt.NewRow();
                        dRow[0] = System.Convert.ToInt32(-1);
                        dRow[2] = System.Convert.ToString(" - Seçiniz -");
                        dt.Rows.InsertAt(dRow, 0);
                        cbgk10.DataSource = dt;
                        cbgk10.DisplayMember = "Name";
                        cbgk10.ValueMember = "Id";
                        try
                        {
                            cbgk10.SelectedIndex = 0;
                            if (Settings.ShowExtraInfoInOrderGrid && orderList.GroupCode10 > 0)
                            {
                                DataRow[] selrow = dt.Select("ID = " + orderList.GroupCode10);
                                cbgk10.SelectedIndex = dt.Rows.IndexOf(selrow[0]); 
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The argument only filters the company query; the selection always ends on the
        /// placeholder at index 0.
        /// </summary>
        private void populateCompanyListCombo(int finalComboNdx)
        {
            DataTable tmpdtCustomer = DB.getCompanyTable(finalComboNdx);
            DataRow dRow = tmpdtCustomer.NewRow();
            dRow[0] = System.Convert.ToInt32(-1);
            // Column 1 is taken as the name column; the placeholder text comes from the resource
            // key, not from a literal.
            dRow[1] = System.Convert.ToString(Resource.Get("frmOrderGrid.pickcombo"));
            tmpdtCustomer.Rows.InsertAt(dRow, 0);
            cbCompany.DataSource = tmpdtCustomer;
            cbCompany.DisplayMember = "Name";
            cbCompany.ValueMember = "ID";
            try
            {
                cbCompany.SelectedIndex = 0;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads companies for subCompanyId and then selects the row whose ID equals finalComboNdx.
        /// For example, IDs [-1, 4, 9] with finalComboNdx 9 select index 2; no match leaves index
        /// 0.
        /// </summary>
        private void populateCompanyListCombo(int finalComboNdx, int subCompanyId)
        {
            DataTable tmpdtCustomer = DB.getCompanyTable(subCompanyId);
            DataRow dRow = tmpdtCustomer.NewRow();
            dRow[0] = System.Convert.ToInt32(-1);
            dRow[1] = System.Convert.ToString(Resource.Get("frmOrderGrid.pickcombo"));
            tmpdtCustomer.Rows.InsertAt(dRow, 0);
            cbCompany.DataSource = tmpdtCustomer;
            cbCompany.DisplayMember = "Name";
            cbCompany.ValueMember = "ID";
            int SelectDataIndex = 0;
            // The loop does not break, so if several rows carry the same ID the last one wins; a
            // finalComboNdx of -1 matches the placeholder and gives 0.
            foreach (DataRow dr in ((DataTable)cbCompany.DataSource).Rows)
            {
                if (System.Convert.ToInt32(dr[0]) == finalComboNdx)
                {
                    SelectDataIndex = ((DataTable)cbCompany.DataSource).Rows.IndexOf(dr);
                }
            }
            try
            {
                cbCompany.SelectedIndex = SelectDataIndex;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads the sub-companies of CompanyId and selects the one whose ID equals finalComboNdx,
        /// falling back to the placeholder at index 0, the same way as the company overload above.
        /// </summary>
        private void populateSubCompanyListCombo(int finalComboNdx, int CompanyId)
        {
            DataTable tmpdtCustomer = DB.getSubCompanyTable(CompanyId);
            DataRow dRow = tmpdtCustomer.NewRow();
            dRow[0] = System.Convert.ToInt32(-1);
            dRow[1] = System.Convert.ToString(Resource.Get("frmOrderGrid.pickcombo"));
            tmpdtCustomer.Rows.InsertAt(dRow, 0);
            cbSubCompany.DataSource = tmpdtCustomer;
            cbSubCompany.DisplayMember = "Name";
            cbSubCompany.ValueMember = "ID";
            int SelectDataIndex = 0;
            foreach (DataRow dr in ((DataTable)cbSubCompany.DataSource).Rows)
            {
                if (System.Convert.ToInt32(dr[0]) == finalComboNdx)
                {
                    SelectDataIndex = ((DataTable)cbSubCompany.DataSource).Rows.IndexOf(dr);
                }
            }
            try
            {
                cbSubCompany.SelectedIndex = SelectDataIndex;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Binds sub-companies of the given ID with a placeholder but sets no explicit selection,
        /// unlike the two-argument overload.
        /// </summary>
        private void populateSubCompanyListCombo(int finalComboNdx)
        {
            DataTable tmpdtCustomer = DB.getSubCompanyTable(finalComboNdx);
            DataRow dRow = tmpdtCustomer.NewRow();
            dRow[0] = System.Convert.ToInt32(-1);
            dRow[1] = System.Convert.ToString(Resource.Get("frmOrderGrid.pickcombo"));
            tmpdtCustomer.Rows.InsertAt(dRow, 0);
            cbSubCompany.DataSource = tmpdtCustomer;
            cbSubCompany.DisplayMember = "Name";
            cbSubCompany.ValueMember = "ID";
        }
        /// <summary>
        /// Product groups for the customer's GroupIDs, with an "all" entry at index 0 carrying ID
        /// -1.
        /// </summary>
        private void populateProductGroupCombo(int finalComboNdx)
        {
            DataTable tmpdtCustomer = DB.getOrderProductGroupTable(customer.GroupIDs);
            DataRow dRow = tmpdtCustomer.NewRow();
            dRow[0] = System.Convert.ToInt32(-1);
            dRow[1] = System.Convert.ToString(Resource.Get("frmOrderGrid.allcombo"));
            tmpdtCustomer.Rows.InsertAt(dRow, 0);
            cbProductGroup.DataSource = tmpdtCustomer;
            cbProductGroup.DisplayMember = "Name";
            cbProductGroup.ValueMember = "ID";
            try
            {
                // finalComboNdx is a row position, not an ID; an out-of-range position throws, and
                // the empty catch swallows it.
                cbProductGroup.SelectedIndex = finalComboNdx;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same as the one-argument overload, but filtered by BrandId; the source query depends on
        /// the ShowBrandFilter setting.
        /// </summary>
        private void populateProductGroupCombo(int finalComboNdx, int BrandId)
        {
            DataTable tmpdtCustomer;
            // The setting value "2" selects the query by brand group, and any other value selects
            // the query by brand.
            if ( Settings.ShowBrandFilter == "2")
                tmpdtCustomer = DB.getOrderProductBrandGroupAndProductGroupComboBoxDataTable(customer.GroupIDs, BrandId);
            else
                tmpdtCustomer = DB.getOrderProductBrandAndProductGroupComboBoxDataTable(customer.GroupIDs, BrandId);
            DataRow dRow = tmpdtCustomer.NewRow();
            dRow[0] = System.Convert.ToInt32(-1);
            dRow[1] = System.Convert.ToString(Resource.Get("frmOrderGrid.allcombo"));
            tmpdtCustomer.Rows.InsertAt(dRow, 0);
            cbProductGroup.DataSource = tmpdtCustomer;
            cbProductGroup.DisplayMember = "Name";
            cbProductGroup.ValueMember = "ID";
            try
            {
                cbProductGroup.SelectedIndex = finalComboNdx;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills cbProductBrand with brands for the customer's groups;
        /// populateProductBrandGroupCombo binds the same combo, so whichever runs last decides its
        /// contents.
        /// </summary>
        private void populateProductBrandCombo(int finalComboNdx)
        {
            DataTable tmpdtCustomer = DB.getOrderProductBrandTable(customer.GroupIDs);
            DataRow dRow = tmpdtCustomer.NewRow();
            dRow[0] = System.Convert.ToInt32(-1);
            dRow[1] = System.Convert.ToString(Resource.Get("frmOrderGrid.allcombo"));
            tmpdtCustomer.Rows.InsertAt(dRow, 0);
            cbProductBrand.DataSource = tmpdtCustomer;
            cbProductBrand.DisplayMember = "Name";
            cbProductBrand.ValueMember = "ID";
            try
            {
                cbProductBrand.SelectedIndex = finalComboNdx;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills cbProductBrand with brand groups instead of brands, with the same "all"
        /// placeholder and index-based selection.
        /// </summary>
        private void populateProductBrandGroupCombo(int finalComboNdx)
        {
            DataTable tmpdtCustomer = DB.getOrderProductBrandGroupTable(customer.GroupIDs);
            DataRow dRow = tmpdtCustomer.NewRow();
            dRow[0] = System.Convert.ToInt32(-1);
            dRow[1] = System.Convert.ToString(Resource.Get("frmOrderGrid.allcombo"));
            tmpdtCustomer.Rows.InsertAt(dRow, 0);
            cbProductBrand.DataSource = tmpdtCustomer;
            cbProductBrand.DisplayMember = "Name";
            cbProductBrand.ValueMember = "ID";
            try
            {
                cbProductBrand.SelectedIndex = finalComboNdx;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads the customer's pay terms into the shared dtPayterms field and selects the term
        /// with ID paytermID, storing its ID in selectedPaytermID. No placeholder is added, so
        /// every row is a real term.
        /// </summary>
        private void populateTermCombo(int paytermID)
        {
            dtPayterms = DB.getPayTermsTable(customer.MainID, customer.ExtCode, customer.SpeCode, customer.TradingGroup);
            cbPayTerms.DataSource = dtPayterms;
            cbPayTerms.DisplayMember = "Name";
            cbPayTerms.ValueMember = "ID";

            // A null or empty table only shows a message; the code below then throws inside the
            // try, and selectedPaytermID keeps its previous value.
            if (dtPayterms == null || dtPayterms.Rows.Count == 0)
            {
                MessageBox.Show(Resource.Get("frmOrderGrid.paytermsmissing"));
            }
            else
            {
                cbPayTerms.SelectedIndex = 0;
            }
            try
            {
                // Search by ID; for example IDs [3, 5, 8] with paytermID 5 select index 1, while
                // paytermID 4 finds nothing and leaves index 0.
                for (int i = 0; i < dtPayterms.Rows.Count; i++)
                {
                    if ((int)dtPayterms.Rows[i]["ID"] == paytermID)
                    {
                        cbPayTerms.SelectedIndex = i;
                        break;
                    }
                }
                // The stored ID is read back from the selected row, so an unmatched paytermID
                // yields the first term's ID, 3 in the example above.
                selectedPaytermID = (int)dtPayterms.Rows[cbPayTerms.SelectedIndex]["ID"];
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets dtShipDate to a default ship date built from the current time, so the time of day
        /// is kept.
        /// </summary>
        private void setShipDays()
        {
            DateTime shipDate = DateTime.Now;
            // ShipDays holds one character per weekday, Monday first; a '1' marks a ship day, and
            // the loop below reads up to seven positions.
            char[] shipArray = customer.ShipDays.ToCharArray();
            // With no ship day marked, the delay rule applies: the customer's ShipmentDelay if it
            // is 0 or more, otherwise Settings.DefaultShipmentDate if it is 0 or more, otherwise
            // two days.
            if (customer.ShipDays.IndexOf("1") == -1)
            {
                if(customer.ShipmentDelay < 0)
                {
                    if(Settings.DefaultShipmentDate < 0)
                        shipDate = shipDate.AddDays(2);
                    else
                        shipDate = shipDate.AddDays(Settings.DefaultShipmentDate);
                }
                else
                    shipDate = shipDate.AddDays(customer.ShipmentDelay);
            }
            else
	        {
                // Steps forward one day at a time, so today is never chosen and the result is 1 to
                // 7 days ahead.
                for (int i = 0; i < 7; i++)
                {
                    shipDate = shipDate.AddDays(1);
                    // DayOfWeek counts from Sunday as 0; adding 6 and taking mod 7 turns Monday
                    // into 0 and Sunday into 6. For example, from a Friday with "1000000",
                    // Saturday maps to 5 and Sunday to 6, and Monday maps to 0 and is picked.
                    int dayofweek = ((int)shipDate.DayOfWeek + 6) % 7;
                    if (shipArray[dayofweek] == '1')
                    {
                        break;
                    }
                }
            }
            dtShipDate.Value = shipDate;
        }

        /// <summary>
        /// Linear search of the products grid's first table style for a column whose MappingName
        /// matches exactly, case-sensitive; returns its position, or -1 when there is none.
        /// </summary>
        private int findProductGridColumnIndex(string mappingName)
        {
            for (int i = 0; i < dgProducts.TableStyles[0].GridColumnStyles.Count; i++)
            {
                if (mappingName.Equals(dgProducts.TableStyles[0].GridColumnStyles[i].MappingName))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Same search over the cart grid's first table style.
        /// </summary>
        private int findCartGridColumnIndex(string mappingName)
        {
            for (int i = 0; i < dgCart.TableStyles[0].GridColumnStyles.Count; i++)
            {
                if (mappingName.Equals(dgCart.TableStyles[0].GridColumnStyles[i].MappingName))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Turns a detail type into its localized resource text; any type not listed here shows as
        /// "-".
        /// </summary>
        private string getDetailTypeName(DetailType type)
        {
            if (type == DetailType.Item)
            {
                return Resource.Get("frmOrderGrid.DetailType.Item");
            }
            if (type == DetailType.CampaignDiscountOverall)
            {
                return Resource.Get("frmOrderGrid.DetailType.CampaignDiscountOverall");
            }
            if (type == DetailType.CampaignDiscountOveritem)
            {
                return Resource.Get("frmOrderGrid.DetailType.CampaignDiscountOveritem");
            }
            if (type == DetailType.SalesmanPromotion)
            {
                return Resource.Get("frmOrderGrid.DetailType.SalesmanPromotion");
            }
            if (type == DetailType.CampaignPromotion)
            {
                return Resource.Get("frmOrderGrid.DetailType.CampaignPromotion");
            }
            if (type == DetailType.SalesmanDiscountOverall)
            {
                return Resource.Get("frmOrderGrid.DetailType.SalesmanDiscountOverall");
            }
            if (type == DetailType.SalesmanDiscountOveritem)
            {
                return Resource.Get("frmOrderGrid.DetailType.SalesmanDiscountOveritem");
            }

            return "-";
        }

        /// <summary>
        /// Maps the checked radio button 1 to 5 to the same number, checking them in order so the
        /// first checked one wins; 0 means none is checked.
        /// </summary>
        private int getSelectedUnitIndex()
        {
            int unitIndex = 0;

            if (radioButton1.Checked)
            {
                unitIndex = 1;
            }
            else if (radioButton2.Checked)
            {
                unitIndex = 2;
            }
            else if (radioButton3.Checked)
            {
                unitIndex = 3;
            }
            else if (radioButton4.Checked)
            {
                unitIndex = 4;
            }
            else if (radioButton5.Checked)
            {
                unitIndex = 5;
            }

            return unitIndex;
        }

        /// <summary>
        /// Builds an empty table with an integer Id key and two free-text heading columns.
        /// </summary>
        private DataTable CreateInstoreDetailDataTable()
        {
            DataTable table = new DataTable("InstoreTable");
            DataColumn column;

            // id
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "Id";
            // Read-only lets a value be given when a row is created but blocks later edits, and
            // Unique rejects duplicate IDs.
            column.ReadOnly = true;
            column.Unique = true;
            table.Columns.Add(column);

            // ORDER_INSTORE_HEADING1
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "ORDER_INSTORE_HEADING1";
            column.AutoIncrement = false;
            column.Caption = "ORDER_INSTORE_HEADING1";
            column.ReadOnly = false;
            column.Unique = false;
            table.Columns.Add(column);

            // ORDER_INSTORE_HEADING2
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "ORDER_INSTORE_HEADING2";
            column.AutoIncrement = false;
            column.Caption = "ORDER_INSTORE_HEADING2";
            column.ReadOnly = false;
            column.Unique = false;
            table.Columns.Add(column);

            // Create an array for DataColumn objects.
            DataColumn[] keys = new DataColumn[1];
            // The lookup is written "id", but it finds the Id column because the column collection
            // falls back to case-insensitive names when there is no exact match.
            keys[0] = table.Columns["id"];
            table.PrimaryKey = keys;

            return table;
        }
    }
}
