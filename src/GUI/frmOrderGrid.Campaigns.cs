/*
 * Applies the three kinds of campaign to the order cart `dtCart`. Per-product (overitem) campaigns
 * become percentage discount rows placed directly under each matching invoice line. Order-level
 * (overall) campaigns become discount rows appended at the end. Promotion campaigns add goods
 * through `addPromotion`, sometimes after the user picks from chooser dialogs. Each path loads
 * candidate rows from `DB`, drops rows whose rule fails `isCampaignRuleValid`, resolves conflicts
 * and uses up the MaxApply/LeftApply allowance, queueing UPDATE statements in `leftApplyQueries`
 * instead of running them. They share the form's `dtCart`, `dtProducts`, `leftApplyQueries`,
 * `updatedProducts` and `CampaignRuleRatios`.
 */
using System;
using System.Data;

using System.Windows.Forms;
using System.Collections.Generic;

using bravaNia.Utils;
using bravaNia.DB;
using bravaNia.DTO;


namespace bravaNia.GUI {
    public partial class frmOrderGrid : Form {

        #region CAMPAIGN
        /// <summary>
        /// Keeps at most one of the conflicted campaign IDs in `dataTable` and removes the rows of
        /// all the others. It first lists each ID that still has a row in a selection grid, whose
        /// third column holds the ID. If more than one item is listed, the user picks one;
        /// cancelling leaves `onlyCampaignId` at -1, so every conflicted row is removed. If exactly
        /// one is listed, it is kept without a dialog. Example: conflicted {4, 7}, the user picks
        /// 7, so the rows with ID 4 are removed.
        /// </summary>
        private void eliminateConflictedFromCampaignDataTable(DataTable dataTable, List<int> conflicted, string question) {

            // With the setting off, equal-priority conflicts are left alone and every conflicted
            // campaign stays in the table.
            if (!Settings.ChooseEqualPriorityCampaigns) {

                return;

            }

            // One ID or none is not a conflict, so nothing is shown or removed.
            if (conflicted.Count < 2) {

                return;

            }

            frmSelection selectable = new frmSelection(question, false);

            List<int> PaymentOptionError = new List<int>();
            PaymentOptionError.Add((int)MessageIcon.Error);

            foreach (int con in conflicted) {

                // The filter is built from the integer ID. Only the first matching row is used to
                // label the item.
                DataRow[] selectedRow = dataTable.Select("ID = " + con);
                if (selectedRow != null && selectedRow.Length > 0) {

                    // A row with a percentage is labelled by that percentage; otherwise it is
                    // labelled by its fixed value, even if that value is null.
                    string amount;
                    //amount değeri yüzde(DiscountPer) veya tutar(DiscountValue)'dan oluşuyor.
                    if (selectedRow[0]["DiscountPer"] != null && selectedRow[0]["DiscountPer"] != DBNull.Value) {
                        amount = Resource.Get("discountpercentage") + ": %" + selectedRow[0]["DiscountPer"];
                    } else {
                        amount = Resource.Get("discountcost") + ": " + selectedRow[0]["DiscountValue"];
                    }

                    selectable.AddItem(amount, amount, con, PaymentOptionError);

                }
            }

            int onlyCampaignId = -1;
            object selectedId = null;

            // The default cursor is pushed so the modal dialog shows a normal pointer. The
            // `PopCursor` call below restores it, and the two calls must stay paired.
            Common.PushCursor(Cursors.Default);

            // This only changes whether row headers show. The choice is still read from
            // `CurrentRowIndex`, so one ID is kept either way.
            if (!Settings.SelectMultiCampaign) {

                selectable.dataGrid1.RowHeadersVisible = false;

            } else {

                selectable.dataGrid1.RowHeadersVisible = true;

            }

            // `getCount() > 1` is tested first, so the dialog appears only when there is a real
            // choice to make.
            if (selectable.getCount() > 1 && Common.ShowDialog(selectable) == DialogResult.OK) {
                selectedId = selectable.dataGrid1[selectable.dataGrid1.CurrentRowIndex, 2].ToString();
            } else if (selectable.getCount() == 1) {
                selectedId = selectable.dataGrid1[0, 2].ToString();
            }

            Common.PopCursor();

            if (selectedId != null) {

                // The grid cell was turned into a string, so it is parsed back into the campaign
                // ID here.
                onlyCampaignId = Convert.ToInt32(selectedId);

            }

            // Removal happens only after labelling and choosing, because the labelling loop needed
            // every conflicted row still present.
            foreach (int con in conflicted) {

                if (con != onlyCampaignId) {

                    DataRow[] selectedRow = dataTable.Select("ID = " + con);
                    if (selectedRow != null && selectedRow.Length > 0) {

                        foreach (DataRow row in selectedRow) {
                            dataTable.Rows.Remove(row);
                        }
                    }
                }
            }

            selectable.Dispose();
        }

        /// <summary>
        /// Adds per-product campaign discounts for `customer`. First it cleans the campaign table:
        /// rows with an invalid rule are dropped, and a missing percentage is filled from the rule
        /// ratio. A first pass registers every product's matching campaign rows with `DB`. A second
        /// pass then resolves conflicts per product and inserts one discount row under each
        /// matching invoice line in `dtCart`, using up LeftApply as it goes.
        /// </summary>
        private void addCampaignOveritems(clsCustomer customer) {

            // Only product lines with a positive cost take part. COST and COUNT are unboxed as
            // double, so those columns must hold doubles.
            DataRow[] dataRows = dtProducts.Select("COST > 0");
            int count = 0;

            DataTable campaigns = DB.getCampaignOveritemTable(customer);

            // Rows with a null CampaignRuleID are not selected here, so they stay in `campaigns`
            // without any rule check.
            DataRow[] validCampaignOveritemRows = campaigns.Select("CampaignRuleID IS NOT NULL");
            if (validCampaignOveritemRows != null && validCampaignOveritemRows.Length > 0) {

                // `Select` returns a separate array, so removing rows from `campaigns.Rows` inside
                // this loop does not disturb the iteration.
                foreach (DataRow row in validCampaignOveritemRows) {

                    if (!isCampaignRuleValid(row["CampaignRuleID"], CampaingType.Overitem)) {

                        campaigns.Rows.Remove(row);
                        continue;

                    } else {

                        int campaignRuleID = Convert.ToInt32(row["CampaignRuleID"]);
                        // The rule ratio is copied into DiscountPer only when the percentage is
                        // null or zero and DiscountValue is also null. For example, DiscountPer 0
                        // with DiscountValue 5 is left as it is.
                        if (row["DiscountPer"] == null || row["DiscountPer"] == DBNull.Value || Convert.ToInt32(row["DiscountPer"]) == 0) {
                            if (!DB.NotNull(row["DiscountValue"])) {
                                row["DiscountPer"] = getCampaignFactor(campaignRuleID);
                            }
                        }
                    }
                }
            }

            // The selected-overitems table is cleared, then refilled with every product's matches
            // before any conflict table is read in the second pass.
            DB.resetSelectedCampaignOveritemsTable();

            foreach (DataRow row in dataRows) {

                clsProduct product = DB.getProduct((int)row["ID"]);

                DataTable dt = DB.getCampaignOveritemRows(campaigns, product, (double)row["COST"], (double)row["COUNT"], dtProducts);

                if (dt != null && dt.Rows.Count != 0) {
                    DB.setSelectedCampaignOveritemsTable(dt);
                }
            }

            // The second pass walks the same product rows and recomputes each product's matching
            // campaigns.
            foreach (DataRow row in dataRows) {

                // The window title shows progress. `count` is read before it is incremented, so
                // with 4 products the title shows 0, 25, 50 and 75 percent.
                Text = Resource.Get("frmOrderGrid.campaign") + " %" + (int)(((double)count / dataRows.Length) * 100.0);
                count++;

                clsProduct product = DB.getProduct((int)row["ID"]);

                DataTable dt = DB.getCampaignOveritemRows(campaigns, product, (double)row["COST"], (double)row["COUNT"], dtProducts);

                // A product with no matching campaign gets no discount rows.
                if (dt == null || dt.Rows.Count == 0) {
                    continue;
                }

                // The conflict rows are walked as consecutive runs per CampaignConflictGroupID.
                // The first priority seen in a run is the one kept. Rows with another priority are
                // deleted from `dt`, and rows with the same priority are collected for the user to
                // choose from. Example: a run A(p1), B(p1), C(p2) deletes C and offers a choice
                // between A and B.
                DataTable conflicts = DB.getConflictTable(true, true, false);

                int lastGroupId = -1;
                int lastPriority = -1;

                List<int> conflictedIds = new List<int>();

                foreach (DataRow r in conflicts.Rows) {
                    int conflictGroupId = (int)r["CampaignConflictGroupID"];
                    int priority = (int)r["Priority"];

                    if (lastGroupId != conflictGroupId) {

                        // When a new group starts, the previous group's equal-priority IDs are
                        // resolved before the list is reset.
                        if (conflictedIds.Count > 1) {

                            eliminateConflictedFromCampaignDataTable(dt, conflictedIds, product.Name + " ürününe uygulanacak indirimi seçiniz.");
                        }

                        lastGroupId = conflictGroupId;

                        conflictedIds.Clear();

                        if (DB.NotNull(r["CampaignOveritemID"])) {

                            conflictedIds.Add((int)r["CampaignOveritemID"]);

                        }


                        lastPriority = priority;

                    } else if (lastPriority != priority) {

                        if (DB.NotNull(r["CampaignOveritemID"])) {

                            deleteFromCampaignDataTable(dt, "ID = " + r["CampaignOveritemID"]);

                        }

                    } else {

                        if (DB.NotNull(r["CampaignOveritemID"])) {

                            conflictedIds.Add((int)r["CampaignOveritemID"]);

                        }
                    }
                }

                // The last group has no following group change to trigger it, so it is resolved
                // after the loop.
                if (conflictedIds.Count > 1) {

                    eliminateConflictedFromCampaignDataTable(dt, conflictedIds, product.Name + " ürününe uygulanacak indirimi seçiniz.");

                }

                // Maps a cart row index to the position where the next discount row for that line
                // goes.
                Dictionary<int, int> dict = new Dictionary<int, int>();

                if (dt.Rows.Count > 0) {

                    // A second conflict check runs over the campaigns that remain. Within each
                    // GroupID run, any row whose priority differs from the first row's is removed
                    // without asking the user. The code expects that ID to be present in `dt`.
                    DataTable forConflictedTable = DB.getOveritemBasedCampaignConflicts(dt);

                    int groupId = -1;
                    int priorityId = -1;
                    foreach (DataRow conflict in forConflictedTable.Rows) {
                        int conflictGroupId = (int)conflict["GroupID"];
                        int priority = (int)conflict["Priority"];

                        if (groupId != conflictGroupId) {
                            groupId = conflictGroupId;
                            priorityId = priority;

                        } else if (priorityId != priority) {
                            if (DB.NotNull(conflict["OveritemID"])) {
                                DataRow[] dr = dt.Select("ID = " + conflict["OveritemID"]);
                                dt.Rows.Remove(dr[0]);
                            }
                        }
                    }
                }
                // The percentage is DiscountPer when set. Otherwise DiscountValue is taken as a
                // share of the unit price, COST / COUNT. Example: COST 200 and COUNT 4 give a
                // price of 50, so DiscountValue 5 becomes 10 percent. A row with neither value is
                // skipped.
                foreach (DataRow r in dt.Rows) {

                    double percentageDiscount;
                    if (r["DiscountPer"] != null && r["DiscountPer"] != DBNull.Value) {
                        percentageDiscount = (double)r["DiscountPer"];
                    } else {
                        if (r["DiscountValue"] != null && r["DiscountValue"] != DBNull.Value) {

                            double discountValue = (double)r["DiscountValue"];
                            double price = (double)row["COST"] / (double)row["COUNT"];

                            percentageDiscount = 100 * (discountValue / price);

                        } else {
                            continue;
                        }
                    }



                    // Each invoice-type cart line for this product gets its own discount row and
                    // uses up its own share of the allowance.
                    DataRow[] addedRows = dtCart.Select("ID = " + row["ID"] + " AND TYPE = " + ((int)PaymentType.Invoice).ToString());
                    foreach (DataRow addedRow in addedRows) {

                        double addedRowQuantity = (double)addedRow["MULTIPLIED_QUANTITY"];

                        // MaxApply caps how many units the campaign may discount. A LeftApply
                        // above MaxApply is lowered at once: in the database, in `r`, and in
                        // `campaigns`. `Rows.Find` needs `campaigns` to have a primary key.
                        if (DB.NotNull(r["MaxApply"])) {

                            if (DB.NotNull(r["LeftApply"])) {
                                if ((int)r["MaxApply"] < (int)r["LeftApply"]) {
                                    DB.updateOverItemLeftApply((int)r["MaxApply"], (int)r["ID"]);

                                    r["LeftApply"] = (int)r["MaxApply"];
                                    DataRow leftApplyUpdatedRow = campaigns.Rows.Find(r["ID"]);
                                    leftApplyUpdatedRow["LeftApply"] = (int)r["MaxApply"];
                                }
                            }

                            // A null LeftApply means none has been used yet, so the full MaxApply
                            // is available.
                            int unclearedLeftApply = (int)(DB.NotNull(r["LeftApply"]) ? r["LeftApply"] : r["MaxApply"]);

                            // A cart line larger than the remaining allowance gets no discount;
                            // the user is told and the next line is tried.
                            if (addedRowQuantity > unclearedLeftApply) {
                                MessageBox.Show(Resource.Get("frmOrderGrid.NotEnoughLeftApply"), "", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                                continue;
                            }

                            // The line's quantity, truncated to an int, is subtracted. Example:
                            // MaxApply 10, LeftApply null and quantity 3 give LeftApply 7.
                            // `campaigns` is updated to match `dt`.
                            r["LeftApply"] = (unclearedLeftApply - (int)((double)addedRow["MULTIPLIED_QUANTITY"]));
                            DataRow leftApplyUpdatedCampaignRow = campaigns.Rows.Find(r["ID"]);
                            leftApplyUpdatedCampaignRow["LeftApply"] = r["LeftApply"];

                            // The database update is only queued here; `leftApplyQueries` holds it
                            // until it is run elsewhere.
                            leftApplyQueries.Add("UPDATE tblCampaignOveritem SET LeftApply = " + r["LeftApply"] + " WHERE ID = " + r["ID"]);

                        }

                        // The discount row copies the invoice line's product and unit data. PRICE
                        // is that line's cost minus its existing discounts. QUANTITY holds the
                        // percentage as a fraction, so 10 percent gives 0.1.
                        DataRow newRow = dtCart.NewRow();
                        newRow.BeginEdit();

                        newRow["TYPE"] = (int)PaymentType.Promotion;
                        newRow["ID"] = addedRow["ID"];
                        newRow["UNIT_INDEX"] = addedRow["UNIT_INDEX"];
                        newRow["UNIT_ID"] = addedRow["UNIT_ID"];
                        newRow["UNIT_NAME"] = addedRow["UNIT_NAME"];
                        newRow["UNITX"] = 1;
                        newRow["PAYTERM"] = addedRow["PAYTERM"];
                        newRow["PAYTERM_NAME"] = addedRow["PAYTERM_NAME"];
                        newRow["TYPE_NAME"] = getDetailTypeName(DetailType.CampaignDiscountOveritem);
                        newRow["NAME"] = addedRow["NAME"];
                        newRow["VAT_PER"] = addedRow["VAT_PER"];
                        newRow["PAYTERM_EFFECT_PER"] = addedRow["PAYTERM_EFFECT_PER"];
                        newRow["PRICE"] = (double)addedRow["COST"] - (double)addedRow["TOTAL_DISCOUNT"];
                        newRow["QUANTITY"] = percentageDiscount / 100.0;
                        newRow["DISCOUNT_PER"] = percentageDiscount;
                        newRow["AMOUNT"] = "%" + percentageDiscount;
                        newRow["OVERITEM_ID"] = r["ID"];
                        // Records how many units of allowance this row used.
                        newRow["CAMPAIGN_ALLOCATION_USED"] = (int)addedRowQuantity;
                        newRow.EndEdit();

                        // The first discount for the line at index i goes to i+1, and a second one
                        // for the same line goes to i+2, so its discounts stay in order directly
                        // under it. Example: a line at 3 gets discount rows at 4 and 5.
                        int index = dtCart.Rows.IndexOf(addedRow);

                        if (dict.ContainsKey(index)) {
                            int temp = dict[index];
                            dict[index] = ++temp;
                        } else {
                            dict.Add(index, index + 1);
                        }

                        dtCart.Rows.InsertAt(newRow, dict[index]);

                        // Recomputes the invoice line's discounts now that the new row sits under
                        // it, and records the product ID as updated.
                        updateDiscounts(addedRow);

                        updatedProducts.Add((int)addedRow["ID"]);

                    }
                }

                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Loads the order-level campaigns that match the customer and the current totals, drops
        /// rows with an invalid rule, and hands the table to `DB`. Unlike `addCampaignOveralls`, it
        /// fills no percentage and resolves no conflicts.
        /// </summary>
        private void createTmpSelectedCampaignOverallsTable() {

            DataTable overallTable = DB.getCampaignOverallTable(customer, totalCost, totalCount, totalKind);

            DataRow[] validCampaignOverallRows = overallTable.Select("CampaignRuleID IS NOT NULL");
            if (validCampaignOverallRows != null && validCampaignOverallRows.Length > 0) {

                foreach (DataRow row in validCampaignOverallRows) {

                    if (!isCampaignRuleValid(row["CampaignRuleID"], CampaingType.Overall)) {
                        overallTable.Rows.Remove(row);
                        continue;
                    }
                }
            }

            DB.setSelectedCampaignOverallsTable(overallTable);
        }

        /// <summary>
        /// Adds order-level campaign discounts. It cleans the campaign rows, resolves conflicts in
        /// the same two steps as the per-product path, then appends one discount row to the end of
        /// `dtCart` for each remaining campaign that has allowance left.
        /// </summary>
        private void addCampaignOveralls() {

            DataRow[] dataRows = dtProducts.Select("COST > 0");

            DataTable overallTable = DB.getCampaignOverallTable(customer, totalCost, totalCount, totalKind);

            DataRow[] validCampaignOverallRows = overallTable.Select("CampaignRuleID IS NOT NULL");
            if (validCampaignOverallRows != null && validCampaignOverallRows.Length > 0) {

                foreach (DataRow row in validCampaignOverallRows) {

                    if (!isCampaignRuleValid(row["CampaignRuleID"], CampaingType.Overall)) {
                        overallTable.Rows.Remove(row);
                        continue;

                    } else {

                        int campaignRuleID = Convert.ToInt32(row["CampaignRuleID"]);
                        if (row["DiscountPer"] == null || row["DiscountPer"] == DBNull.Value || Convert.ToInt32(row["DiscountPer"]) == 0) {
                            // Unlike the per-product path, an explicit DiscountPer of 0 is also
                            // replaced by the rule ratio even when DiscountValue is set. Example:
                            // DiscountPer 0 with DiscountValue 20 becomes the ratio.
                            if (!DB.NotNull(row["DiscountValue"]) || (DB.NotNull(row["DiscountPer"]) && Convert.ToInt32(row["DiscountPer"]) == 0)) {
                                row["DiscountPer"] = getCampaignFactor(campaignRuleID);
                            }
                        }
                    }
                }
            }

            // This uses the same run-by-group walk as the per-product path: a different priority
            // is deleted, and the same priority is collected for the user to choose from.
            DataTable conflicts = DB.getConflictTable(true, true, false);

            int lastGroupId = -1;
            int lastPriority = -1;
            List<int> conflictedIds = new List<int>();
            foreach (DataRow r in conflicts.Rows) {
                int conflictGroupId = (int)r["CampaignConflictGroupID"];
                int priority = (int)r["Priority"];

                if (lastGroupId != conflictGroupId) {

                    if (conflictedIds.Count > 1) {

                        eliminateConflictedFromCampaignDataTable(overallTable, conflictedIds, Resource.Get("frmOrderGrid.selectinvoicediscount"));
                    }

                    lastGroupId = conflictGroupId;
                    conflictedIds.Clear();

                    if (DB.NotNull(r["CampaignOverallID"])) {

                        conflictedIds.Add((int)r["CampaignOverallID"]);

                    }

                    lastPriority = priority;

                } else if (lastPriority != priority) {

                    if (DB.NotNull(r["CampaignOverallID"])) {

                        deleteFromCampaignDataTable(overallTable, "ID = " + r["CampaignOverallID"]);

                    }

                } else {

                    if (DB.NotNull(r["CampaignOverallID"])) {

                        conflictedIds.Add((int)r["CampaignOverallID"]);

                    }

                }
            }

            // The final group is resolved after the loop.
            if (conflictedIds.Count > 1) {

                eliminateConflictedFromCampaignDataTable(overallTable, conflictedIds, Resource.Get("frmOrderGrid.selectinvoicediscount"));

            }

            if (overallTable.Rows.Count > 0) {

                // Within each GroupID run, rows whose priority differs from the first row's are
                // removed, with no prompt.
                DataTable forConflictedTable = DB.getOverallBasedCampaignConflicts(overallTable);

                int groupId = -1;
                int priorityId = -1;
                foreach (DataRow conflict in forConflictedTable.Rows) {
                    int conflictGroupId = (int)conflict["GroupID"];
                    int priority = (int)conflict["Priority"];

                    if (groupId != conflictGroupId) {
                        groupId = conflictGroupId;
                        priorityId = priority;

                    } else if (priorityId != priority) {
                        if (DB.NotNull(conflict["OverallID"])) {
                            DataRow[] dr = overallTable.Select("ID = " + conflict["OverallID"]);
                            overallTable.Rows.Remove(dr[0]);
                        }
                    }
                }
            }


            // A fixed value is turned into a percentage of the order's `totalCost`. Example: a
            // value of 20 on a total of 400 gives 5 percent.
            foreach (DataRow r in overallTable.Rows) {

                double percentageDiscount;
                if (r["DiscountPer"] != null && r["DiscountPer"] != DBNull.Value) {
                    percentageDiscount = (double)r["DiscountPer"];
                } else {
                    if (r["DiscountValue"] != null && r["DiscountValue"] != DBNull.Value) {

                        double discountValue = (double)r["DiscountValue"];

                        percentageDiscount = 100 * (discountValue / totalCost);

                    } else {
                        continue;
                    }
                }



                // Each order-level campaign uses one application. When none remain, the user is
                // told and the campaign is skipped.
                if (DB.NotNull(r["MaxApply"])) {

                    if (DB.NotNull(r["LeftApply"])) {
                        if ((int)r["MaxApply"] < (int)r["LeftApply"]) {
                            DB.updateOverAllLeftApply((int)r["MaxApply"], (int)r["ID"]);

                            // Only `r` and the database are lowered here; no other table holds
                            // these rows.
                            r["LeftApply"] = (int)r["MaxApply"];

                        }
                    }

                    int unclearedLeftApply = (int)(DB.NotNull(r["LeftApply"]) ? r["LeftApply"] : r["MaxApply"]);
                    if (unclearedLeftApply < 1) {
                        MessageBox.Show(Resource.Get("frmOrderGrid.NotEnoughLeftApply"), "", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                        continue;
                    }

                    r["LeftApply"] = (unclearedLeftApply - 1);

                    leftApplyQueries.Add("UPDATE tblCampaignOverall SET LeftApply = " + r["LeftApply"] + " WHERE ID = " + r["ID"]);

                }

                // The row is not tied to any product: ID, unit and price are zero, and the name is
                // the detail-type name.
                DataRow newRow = dtCart.NewRow();
                newRow.BeginEdit();

                newRow["TYPE"] = 13;
                newRow["ID"] = 0;
                newRow["UNIT_INDEX"] = 0;
                newRow["UNIT_ID"] = 0;
                newRow["UNIT_NAME"] = "";
                newRow["UNITX"] = 1;
                newRow["PAYTERM"] = 0;
                newRow["TYPE_NAME"] = getDetailTypeName(DetailType.CampaignDiscountOverall);
                newRow["NAME"] = getDetailTypeName(DetailType.CampaignDiscountOverall);
                newRow["VAT_PER"] = 0.0;
                newRow["PAYTERM_EFFECT_PER"] = 0.0;
                newRow["PRICE"] = 0;
                newRow["QUANTITY"] = percentageDiscount / 100.0;
                newRow["DISCOUNT_PER"] = percentageDiscount;
                newRow["AMOUNT"] = "%" + percentageDiscount;
                newRow["OVERALL_ID"] = r["ID"];
                newRow["CAMPAIGN_ALLOCATION_USED"] = 1;
                newRow.EndEdit();

                // The row is appended at the end, and totals are refreshed after each one.
                dtCart.Rows.Add(newRow);

                refreshTotals();

            }
        }

        /// <summary>
        /// Applies promotion campaigns for `customer`, in table order. Rows that share an
        /// XorGroupId in a run are collected and offered as one either-or choice through
        /// `processPromotionXorGroup`. Rows without a group are applied directly. The factor is the
        /// rule ratio truncated to an int when CanMultiple is positive or null, and 1 otherwise.
        /// </summary>
        private void addCampaignPromotions(clsCustomer customer) {

            DataTable campaignPromotionTable = DB.getCampaignPromotionTable(customer);

            if (campaignPromotionTable == null || campaignPromotionTable.Rows == null || campaignPromotionTable.Rows.Count == 0) {
                return;
            }

            int lastGroupId = -1;
            int lastCampaignId = -1;
            List<DataRow> addedRows = new List<DataRow>();

            foreach (DataRow row in campaignPromotionTable.Rows) {

                object groupId = row["XorGroupId"];
                object campaignId = row["CampaignId"];
                object campaignRuleId = row["CampaignRuleId"];

                // Rows whose rule is invalid are skipped before any grouping state changes.
                if (!isCampaignRuleValid(campaignRuleId, CampaingType.Promotion))
                    continue;

                // A Product value containing '#' clears the group, so that row is applied on its
                // own instead of joining an either-or set.
                if (row["Product"].ToString().IndexOf('#') >= 0)//return id='0' ise group by lar arka arkaya bakiliyor. $Return#$ ile set edilip, group by lara takilmamasi sagliniyor
                    groupId = null;

                // A new campaign flushes the set collected for the previous campaign and resets
                // the group tracking.
                if (DB.NotNull(campaignId) && lastCampaignId != (int)campaignId && addedRows.Count > 0) {

                    processPromotionXorGroup(addedRows);

                    lastGroupId = -1;

                    if (!isCampaignRuleValid(campaignRuleId, CampaingType.Promotion)) {
                        continue;
                    }
                }

                lastCampaignId = (int)campaignId;

                if (DB.NotNull(groupId)) {

                    int group = (int)groupId;

                    // A change of group ID also flushes the pending set.
                    // `processPromotionXorGroup` empties `addedRows`, so collection starts fresh.
                    if (group != lastGroupId && addedRows.Count > 0) {
                        processPromotionXorGroup(addedRows);
                    }

                    lastGroupId = group;

                    addedRows.Add(row);

                } else {

                    object canMultiple = row["CanMultiple"];

                    if (DB.NotNull(canMultiple) && (int)canMultiple > 0) {
                        processPromotion(row, getCampaignPromotionFactor(campaignRuleId));
                    } else if (!DB.NotNull(canMultiple)) {//CampaignRule kısmı ile yazılan Campaignlarda CanMultiple all tanımlamadığı için 
                        processPromotion(row, getCampaignPromotionFactor(campaignRuleId));
                    } else {
                        processPromotion(row, 1);
                    }

                }
            }

            // Pending rows from the last group are processed only if every one of them has a valid
            // rule; otherwise the method returns and they are not applied.
            if (addedRows.Count > 0) {

                foreach (DataRow row in addedRows) {
                    if (!isCampaignRuleValid(row["CampaignRuleID"], CampaingType.Promotion)) {
                        return;
                    }
                }

                processPromotionXorGroup(addedRows);
            }
        }

        /// <summary>
        /// Shows one either-or set of promotions and applies the one chosen. Each row is labelled
        /// with its free goods, for example "2*name 1*groupname ". The row's list index is stored
        /// as the item value, so a row with an empty label does not throw the indexes off. At the
        /// end it clears `rows`, which empties the caller's list.
        /// </summary>
        private void processPromotionXorGroup(List<DataRow> rows)   // this method is expecting groups and their rules orderered by campaign and rule
        {

            frmSelection seperateCombinationPromotionSelectable = new frmSelection(Resource.Get("frmOrderGrid.selectoneofprotions"), false);

            List<int> PaymentOptionError = new List<int>();
            PaymentOptionError.Add((int)MessageIcon.Error);

            for (int i = 0; i < rows.Count; i++) {

                DataRow r = rows[i];

                object id = r["ID"];
                object product = r["Product"];
                object productQuantity = r["ProductQuantity"];
                object productGroup = r["ProductGroup"];
                object productGroupQuantity = r["ProductGroupQuantity"];
                // Product and ProductQuantity are parallel lists split on '|'. Pairs past the
                // shorter list, empty entries and unparsable entries are left out of the label.
                char[] splitter = "|".ToCharArray();

                string promotionTitle = "";

                if (DB.NotNull(product) && DB.NotNull(productQuantity)) {

                    string[] products = product.ToString().Split(splitter);
                    string[] quantities = productQuantity.ToString().Split(splitter);

                    for (int k = 0; k < products.Length && k < quantities.Length; k++) {

                        if (products[k].Length == 0 || quantities[k].Length == 0) {
                            continue;
                        }

                        int productID = 0;
                        int staticQuantity = 0;
                        try {
                            productID = int.Parse(products[k]);
                            staticQuantity = int.Parse(quantities[k]);
                        } catch {
                            continue;
                        }

                        promotionTitle += staticQuantity + "*" + getProductName(productID) + " ";
                    }
                }

                if (DB.NotNull(productGroup) && DB.NotNull(productGroupQuantity)) {

                    string[] productGroups = productGroup.ToString().Split(splitter);
                    string[] quantities = productGroupQuantity.ToString().Split(splitter);

                    for (int k = 0; k < productGroups.Length && k < quantities.Length; k++) {

                        if (productGroups[k].Length == 0 || quantities[k].Length == 0) {
                            continue;
                        }

                        int productGroupID = 0;
                        int staticQuantity = 0;
                        try {
                            productGroupID = int.Parse(productGroups[k]);
                            staticQuantity = int.Parse(quantities[k]);
                        } catch {
                            continue;
                        }

                        promotionTitle += staticQuantity + "*" + getProductGroupName(productGroupID) + " ";
                    }
                }

                if (promotionTitle.Length > 0) {
                    seperateCombinationPromotionSelectable.AddItem(promotionTitle, promotionTitle, i, PaymentOptionError);
                }

            }

            object selectedId = null;

            seperateCombinationPromotionSelectable.dataGrid1.RowHeadersVisible = false;

            // A single row is chosen without a dialog, even if it got no label.
            if (rows.Count == 1) {
                selectedId = 0;
            } else {
                Common.PushCursor(Cursors.Default);

                // Cancelling leaves `selectedId` null, so nothing from this set is applied.
                if (Common.ShowDialog(seperateCombinationPromotionSelectable) == DialogResult.OK) {
                    selectedId = seperateCombinationPromotionSelectable.dataGrid1[seperateCombinationPromotionSelectable.dataGrid1.CurrentRowIndex, 2].ToString();
                }

                Common.PopCursor();
            }

            seperateCombinationPromotionSelectable.Dispose();
            seperateCombinationPromotionSelectable = null;

            if (selectedId != null) {
                // The factor rule matches the ungrouped path: the ratio when CanMultiple is
                // positive or null, and 1 otherwise.
                object canMultiple = rows[Convert.ToInt32(selectedId)]["CanMultiple"];

                if (DB.NotNull(canMultiple) && (int)canMultiple > 0) {
                    processPromotion(rows[Convert.ToInt32(selectedId)], getCampaignPromotionFactor(rows[Convert.ToInt32(selectedId)]["CampaignRuleId"]));
                } else if (!DB.NotNull(canMultiple)) {//CampaignRule kısmı ile yazılan Campaignlarda CanMultiple all tanımlamadığı için
                    processPromotion(rows[Convert.ToInt32(selectedId)], getCampaignPromotionFactor(rows[Convert.ToInt32(selectedId)]["CampaignRuleId"]));
                } else {
                    processPromotion(rows[Convert.ToInt32(selectedId)], 1);
                }

            }

            rows.Clear();

        }

        /// <summary>
        /// Adds the free goods of one promotion row, `factor` times over. It first uses up
        /// allowance and queues the LeftApply update. Each product entry may list '#'-separated
        /// alternatives: more than one leads to a chooser dialog, a single one is added directly.
        /// Product groups always go through the chooser. If nothing was added, the allowance and
        /// the queued update are taken back.
        /// </summary>
        private void processPromotion(DataRow row, int factor) {

            object id = row["ID"];
            object product = row["Product"];
            object productQuantity = row["ProductQuantity"];
            object productGroup = row["ProductGroup"];
            object productGroupQuantity = row["ProductGroupQuantity"];
            object selectedUnit = row["SelectedUnit"];
            char[] splitter = "|".ToCharArray();
            // The cart row count is noted so the end of the method can tell whether anything was
            // added.
            int cartRowCount = dtCart.Rows.Count;

            if (DB.NotNull(row["MaxApply"])) {
                if (DB.NotNull(row["LeftApply"])) {
                    if ((int)row["MaxApply"] < (int)row["LeftApply"]) {
                        DB.updatePromotionLeftApply((int)row["MaxApply"], (int)row["ID"]);
                        row["LeftApply"] = (int)row["MaxApply"];
                    }
                }

                int unclearedLeftApply = (int)(DB.NotNull(row["LeftApply"]) ? row["LeftApply"] : row["MaxApply"]);

                // The factor is capped at the remaining allowance before the check. Example:
                // MaxApply 5, LeftApply 2 and factor 3 give factor 2 and leave LeftApply 0.
                factor = Math.Min(factor, unclearedLeftApply);

                if (unclearedLeftApply < 1) {
                    MessageBox.Show(Resource.Get("frmOrderGrid.NotEnoughLeftApply"), "", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                    return;
                }

                row["LeftApply"] = (unclearedLeftApply - factor);
                // This is the last query queued before the goods are added, so the final step can
                // remove it with `RemoveAt(Count - 1)`.
                leftApplyQueries.Add("UPDATE tblCampaignPromotion SET LeftApply = " + row["LeftApply"] + " WHERE ID = " + id);

            }


            object reserveUsed = row["ReserveUsed"];
            // A positive ReserveUsed triggers a check of the reserved rules for this
            // CampaignRuleID.
            if (DB.NotNull(reserveUsed) && (int)reserveUsed > 0) {
                verifyReservedCampaignRules((int)row["CampaignRuleID"]);
            }

            if (DB.NotNull(product) && DB.NotNull(productQuantity)) {

                string[] products = product.ToString().Split(splitter);
                string[] quantities = productQuantity.ToString().Split(splitter);
                // SelectedUnit is another parallel list; when it is not null it must have an entry
                // at each index k that is used.
                string[] selectedUnits = selectedUnit.ToString().Split(splitter);
                frmChoosePromotion choosePromotionGUI = new frmChoosePromotion();

                for (int k = 0; k < products.Length && k < quantities.Length; k++) {

                    if (products[k].Length == 0 || quantities[k].Length == 0) {
                        continue;
                    }

                    string cSingle = "";
                    int dMutiple = 0;
                    int sUnit = 1;
                    try {
                        // An entry longer than one character is split on '#' and rejoined with
                        // commas. Example: "12#15#" becomes "12,15", and "12#" becomes "12". A
                        // one-character entry is used as it is.
                        if (products[k].Length > 1) {
                            string[] cProductId = products[k].Split('#');
                            for (int l = 0; l < cProductId.GetLength(0); l++) {
                                if (cProductId[l] != "" && cProductId[l] != null) {
                                    cSingle += cProductId[l] + ",";
                                }
                            }
                            if (cSingle.Length > 0) {
                                cSingle = cSingle.TrimEnd(new char[] { ',' });
                            }

                        } else {
                            cSingle += products[k];
                        }

                        // The quantity offered is the per-application quantity times the factor.
                        // Example: quantity 2 and factor 3 give 6.
                        dMutiple = factor * int.Parse(quantities[k]);
                        if (DB.NotNull(selectedUnit)) {
                            sUnit = int.Parse(selectedUnits[k]);
                        }
                    } catch {
                        continue;
                    }

                    // A comma after the first character means two or more alternatives, so the
                    // user chooses. Otherwise the single ID is added directly.
                    if (cSingle.Length > 1 && cSingle.IndexOf(',') > 0) {
                        choosePromotionGUI.ResetForProduct(dtProducts, cSingle, dMutiple, sUnit);
                        choosePromotionGUI.DialogResult = DialogResult.None;
                        Common.PushCursor(Cursors.Default);

                        if (Common.ShowDialog(choosePromotionGUI) == DialogResult.OK) {
                            if (choosePromotionGUI.promotionList != null && choosePromotionGUI.promotionList.Count > 0) {

                                foreach (frmChoosePromotion.Element element in choosePromotionGUI.promotionList) {
                                    // Each chosen element is added with its own quantity, together
                                    // with the promotion ID and factor.
                                    addPromotion(element.ID, element.Quantity, (int)id, factor, sUnit);
                                }
                            }
                        }
                        Common.PopCursor();

                    } else {
                        addPromotion(int.Parse(cSingle), dMutiple, (int)id, factor, sUnit);
                    }
                }

                choosePromotionGUI.Dispose();
                choosePromotionGUI = null;
            }

            if (DB.NotNull(productGroup) && DB.NotNull(productGroupQuantity)) {

                string[] productGroups = productGroup.ToString().Split(splitter);
                string[] quantities = productGroupQuantity.ToString().Split(splitter);
                string[] selectedUnits = selectedUnit.ToString().Split(splitter);
                frmChoosePromotion choosePromotionGUI = new frmChoosePromotion();

                for (int k = 0; k < productGroups.Length && k < quantities.Length; k++) {

                    if (productGroups[k].Length == 0 || quantities[k].Length == 0) {
                        continue;
                    }

                    string cSingle = "";
                    int dMutiple = 0;
                    int sUnit = 1;
                    try {
                        // Group IDs are turned into comma lists in the same way as product IDs.
                        if (productGroups[k].Length > 1) {
                            string[] cProductGroupId = productGroups[k].Split('#');
                            for (int l = 0; l < cProductGroupId.GetLength(0); l++) {
                                if (cProductGroupId[l] != "" && cProductGroupId[l] != null) {
                                    cSingle += cProductGroupId[l] + ",";
                                }
                            }
                            if (cSingle.Length > 0) {
                                cSingle = cSingle.TrimEnd(new char[] { ',' });
                            }

                        } else {
                            cSingle += productGroups[k];
                        }

                        if (DB.NotNull(selectedUnit)) {
                            sUnit = int.Parse(selectedUnits[k]);
                        }

                        dMutiple = factor * int.Parse(quantities[k]);
                    } catch {
                        continue;
                    }

                    // Groups are always offered through the chooser, even when only one group ID
                    // is given.
                    choosePromotionGUI.ResetForProductGroup(dtProducts, cSingle, dMutiple, sUnit);
                    choosePromotionGUI.DialogResult = DialogResult.None;
                    Common.PushCursor(Cursors.Default);

                    if (Common.ShowDialog(choosePromotionGUI) == DialogResult.OK) {
                        if (choosePromotionGUI.promotionList != null && choosePromotionGUI.promotionList.Count > 0) {

                            foreach (frmChoosePromotion.Element element in choosePromotionGUI.promotionList) {
                                addPromotion(element.ID, element.Quantity, (int)id, factor, sUnit);
                            }
                        }

                    }
                    Common.PopCursor();

                }

                choosePromotionGUI.Dispose();
                choosePromotionGUI = null;
            }

            // When no goods were added (every chooser cancelled), the applications are given back
            // and this promotion's queued update, the last one queued, is dropped.
            if (DB.NotNull(row["MaxApply"]) && dtCart.Rows.Count == cartRowCount) {
                row["LeftApply"] = (int)row["LeftApply"] + factor;
                leftApplyQueries.RemoveAt(leftApplyQueries.Count - 1);
            }
        }
        #endregion

        /// <summary>
        /// A rule is valid only when its ID is not null, it has an entry in `CampaignRuleRatios`,
        /// and its ratio is at least 1. Example: a ratio of 0.5 is invalid.
        /// </summary>
        private bool isCampaignRuleValid(object campaignRuleId, CampaingType campaignType) {

            if (!DB.NotNull(campaignRuleId))
                return false;

            int ruleId = (int)campaignRuleId;

            if (!CampaignRuleRatios.ContainsKey(ruleId))
                return false;

            double ratio = (double)CampaignRuleRatios[ruleId];

            if (ratio < 1)
                return false;

            return true;
        }

        /// <summary>
        /// Returns the rule ratio truncated toward zero, so 2.7 gives 2. A null or unknown rule
        /// gives 0.
        /// </summary>
        private int getCampaignPromotionFactor(object campaignRuleId) {

            if (!DB.NotNull(campaignRuleId))
                return 0;

            int ruleId = (int)campaignRuleId;

            if (!CampaignRuleRatios.ContainsKey(ruleId))
                return 0;

            double ratio = (double)CampaignRuleRatios[ruleId];

            return (int)ratio;
        }

        /// <summary>
        /// Returns the ratio unchanged, or 0 for a null or unknown rule. The callers above store it
        /// as a discount percentage.
        /// </summary>
        private double getCampaignFactor(object campaignRuleId) {

            if (!DB.NotNull(campaignRuleId))
                return 0;

            int ruleId = (int)campaignRuleId;

            if (!CampaignRuleRatios.ContainsKey(ruleId))
                return 0;

            double ratio = (double)CampaignRuleRatios[ruleId];

            return ratio;
        }
    }
}
