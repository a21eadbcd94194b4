/*
 * Saves a sales visit, and optionally its back order, as rows of tblVisit, then records the
 * visit's in-store photo files in tblInstoreFile. saveVisit handles up to two rows in a fixed
 * order. The back order goes first when one is given and flagged. The main visit follows, on one
 * of two branches depending on whether it carries a back dispatch. Each save either updates the
 * row by its ID or inserts it and reads the new ID back with MAX(ID), then passes that ID and the
 * same command to updateSurveyVisit and updateSalesmanIncrementVisit. A caller's command is reused
 * and left open; otherwise the method creates and disposes its own. Photo files are renamed on
 * disk before their rows are inserted.
 */
using System;
using System.Data;
using System.Collections;
using System.Data.SqlTypes;
using System.Windows.Forms;
using bravaNia.Utils;
using bravaNia.SqlCommon;

using bravaNia.GUI;	

namespace bravaNia.DB
{
    public partial class clsDB
    {
        #region// 82 saveVisit
        /// <summary>
        /// Either object may be null. visitbackorder is saved only when it is non-null and has
        /// boolHasBorder set, and saveInstoreFiles affects only the main visit. New IDs and
        /// generated UniqueIds are written back onto the passed objects, so the caller sees them
        /// after the call. When sqlCommonCommand is null, every step uses a command created from
        /// sqlConnection.
        /// </summary>
        public void saveVisit(DTO.clsVisit visit, bool saveInstoreFiles, DTO.clsVisit visitbackorder, SqlCommonCommand sqlCommonCommand)
        {
            // The back order is saved before the main visit. If visit is null, the back order
            // keeps its own StartTime and FinishTime instead of the shifted ones.
            if (visitbackorder != null && visitbackorder.boolHasBorder)
            {
                
                // The times are parsed and re-formatted, so seconds are kept. For example, a visit
                // from 10:15:30 to 10:40:00 gives a back order from 10:16:30 to 10:41:00.
                if (visit != null)// back order starts and finishes one minute after the order
                {visitbackorder.StartTime = Convert.ToDateTime(visit.StartTime).AddMinutes(1).ToString("yyyy-MM-dd HH:mm:ss");
                    visitbackorder.FinishTime = Convert.ToDateTime(visit.FinishTime).AddMinutes(1).ToString("yyyy-MM-dd HH:mm:ss");
                }

                System.Random rRandom = new System.Random();
                int _Counter = rRandom.Next(0, 1000);
                int _Counter2 = (System.DateTime.Now.Millisecond * 100 + _Counter + System.DateTime.Now.Second) % 1000;

                SqlCommonCommand cmd;
                
                // Without a caller command, a new one is created here and disposed in the finally
                // block; a caller's command is used as it stands, along with whatever transaction
                // it carries.
                if (sqlCommonCommand == null)
                    cmd = sqlConnection.CreateCommand(false);
                else
                {
                    cmd = sqlCommonCommand;
                    // The SQL text uses unnamed "?" markers, so values bind in the order
                    // parameters are added. Leftover parameters from an earlier use of a shared
                    // command would shift every value and must be cleared first.
                    cmd.Parameters.Clear();
                }
                
                cmd.CommandType = CommandType.Text;


                try
                {                                   // update if visit ID > 0
                    // An ID of 0 or less marks a row not yet in tblVisit, so it is inserted; any
                    // positive ID is updated in place.
                    if (visitbackorder.ID > 0)
                    {// update
                        // The update binds 25 placeholders and writes SalesmanId as a number in
                        // the text. UniqueId is not part of the update, so an existing row keeps
                        // the one it was inserted with.
                        cmd.CommandText = "UPDATE tblVisit SET OrderListID = ?, BOrderListID = ?, CustomerMainID = ?, StartTime = ?, FinishTime = ?, " +
                            "Reason = ?, CustomerOutOfRoute = ?, CustomerID = ?, isSent = ?, boolHasBorder = ?, boolHasOrder = ?, " +
                            "boolHasCustomerChange = ?, boolHasSurvey = ?, boolRouteChanged = ?, RouteID = ?, OrderReasonsID = ?, RouteType = ?, Latitude = ?, Longitude = ?, GPSTime = ?, HasGPS = ?, IsSigned = ?, SignedData = ?, SignHashCode = ?, SigningPhone = ?, SalesmanId = " + visitbackorder.SalesmanId;
                        cmd.CommandText += " WHERE ID = " + visitbackorder.ID;
                    }
                    else // create
                    {
                        // The insert names 27 columns. The first 25 take bound values, while
                        // SalesmanId and UniqueId are appended as literals in the VALUES text.
                        cmd.CommandText = "INSERT INTO tblVisit( OrderListID, BOrderListID, CustomerMainID, " +
                            "StartTime, FinishTime, Reason, CustomerOutOfRoute, CustomerID, isSent, boolHasBorder, boolHasOrder, boolHasCustomerChange, boolHasSurvey, boolRouteChanged, RouteID, OrderReasonsID, RouteType, Latitude, Longitude, GPSTime, HasGPS, IsSigned, SignedData, SignHashCode, SigningPhone, SalesmanId, UniqueId) ";
                        // A missing UniqueId is replaced by a new GUID string stored on the object
                        // itself, so the same value is both inserted and visible to the caller.
                        if (visitbackorder.UniqueId == "" || visitbackorder.UniqueId == null)
                        {visitbackorder.UniqueId = System.Guid.NewGuid().ToString();

                        }
                        // Single quotes in UniqueId are doubled so the value stays one SQL string
                        // literal.
                        cmd.CommandText += "VALUES ( ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " + visitbackorder.SalesmanId + " , '" + visitbackorder.UniqueId.Replace("'", "''") + "' );";
                    }

                    // A back-order row always has OrderListID 0 and boolHasOrder 0, and carries
                    // its list in BOrderListID. The main visit rows further down do the reverse.
                    // The order of these Add calls must match the column order in both the update
                    // and the insert text.
                    cmd.Parameters.Add(new SqlCommonParameter("OrderListID", SqlDbType.Decimal)).Value = 0;
                    cmd.Parameters.Add(new SqlCommonParameter("BOrderListID", SqlDbType.Decimal)).Value = visitbackorder.BOrderListID;
                    cmd.Parameters.Add(new SqlCommonParameter("CustomerMainID", SqlDbType.Decimal)).Value = visitbackorder.CustomerMainID;

                    // StartTime and FinishTime are passed as the formatted strings set above when
                    // a visit was given, or as the object's own values otherwise.
                    cmd.Parameters.Add(new SqlCommonParameter("StartTime", SqlDbType.DateTime)).Value = visitbackorder.StartTime;
                    cmd.Parameters.Add(new SqlCommonParameter("FinishTime", SqlDbType.DateTime)).Value = visitbackorder.FinishTime;

                    cmd.Parameters.Add(new SqlCommonParameter("Reason", SqlDbType.NVarChar)).Value = visitbackorder.Reason;
                    cmd.Parameters.Add(new SqlCommonParameter("CustomerOutOfRoute", SqlDbType.Decimal)).Value = visitbackorder.CustomerOutOfRoute;
                    cmd.Parameters.Add(new SqlCommonParameter("CustomerID", SqlDbType.Decimal)).Value = visitbackorder.CustomerID;

                    // Each flag is stored as 1 or 0 in a decimal column.
                    cmd.Parameters.Add(new SqlCommonParameter("isSent", SqlDbType.Decimal)).Value = visitbackorder.BoolSent ? 1 : 0;
                   cmd.Parameters.Add(new SqlCommonParameter("boolHasBorder", SqlDbType.Decimal)).Value = visitbackorder.boolHasBorder ? 1 : 0;
                    cmd.Parameters.Add(new SqlCommonParameter("boolHasOrder", SqlDbType.Decimal)).Value = 0;
                    cmd.Parameters.Add(new SqlCommonParameter("boolHasCustomerChange", SqlDbType.Decimal)).Value = visitbackorder.boolHasCustomerChange ? 1 : 0;
                    cmd.Parameters.Add(new SqlCommonParameter("boolHasSurvey", SqlDbType.Decimal)).Value = visitbackorder.boolHasSurvey ? 1 : 0;
                    cmd.Parameters.Add(new SqlCommonParameter("boolRouteChanged", SqlDbType.Decimal)).Value = visitbackorder.boolRouteChanged ? 1 : 0;
                    cmd.Parameters.Add(new SqlCommonParameter("RouteID", SqlDbType.Decimal)).Value = visitbackorder.RouteID;
                    cmd.Parameters.Add(new SqlCommonParameter("OrderReasonsID", SqlDbType.Decimal)).Value = visitbackorder.orderReasonsID;
                    cmd.Parameters.Add(new SqlCommonParameter("RouteType", SqlDbType.Decimal)).Value = visitbackorder.RouteType;
                    cmd.Parameters.Add(new SqlCommonParameter("Latitude", SqlDbType.Float)).Value = visitbackorder.Latitude;
                    cmd.Parameters.Add(new SqlCommonParameter("Longitude", SqlDbType.Float)).Value = visitbackorder.Longitude;
                    // GPSTime is sent in the same "yyyy-MM-dd HH:mm:ss" form as the shifted times,
                    // so any fraction of a second is dropped.
                    cmd.Parameters.Add(new SqlCommonParameter("GPSTime", SqlDbType.DateTime)).Value = visitbackorder.GPSTime.ToString("yyyy-MM-dd HH:mm:ss");
                    cmd.Parameters.Add(new SqlCommonParameter("HasGPS", SqlDbType.Decimal)).Value = visitbackorder.HasGPS ? 1 : 0;
                    cmd.Parameters.Add(new SqlCommonParameter("IsSigned", SqlDbType.Decimal)).Value = visitbackorder.IsSigned ? 1 : 0;
                    // Null signature fields are stored as empty strings, not as database nulls.
                    cmd.Parameters.Add(new SqlCommonParameter("SignedData", SqlDbType.NVarChar)).Value = visitbackorder.SignedData == null ? "" : visitbackorder.SignedData;
                    cmd.Parameters.Add(new SqlCommonParameter("SignHashCode", SqlDbType.NChar)).Value = visitbackorder.SignHashCode == null ? "" : visitbackorder.SignHashCode;
                    cmd.Parameters.Add(new SqlCommonParameter("SigningPhone", SqlDbType.NChar)).Value = visitbackorder.SigningPhone == null ? "" : visitbackorder.SigningPhone;

                    cmd.ExecuteNonQuery(); // save visit

                    // Only an inserted row needs its ID read back. The highest ID in tblVisit is
                    // taken as the new row's ID and parsed as an int; if the scalar is null, ID
                    // keeps its old value.
                    if (visitbackorder.ID <= 0)   // get latest ID if new
                    {
                        cmd.CommandText = "SELECT MAX(ID) FROM tblVisit";
                        object result = cmd.ExecuteScalar();
                        if (result != null)
                            visitbackorder.ID = int.Parse(result.ToString());
                    }

                    // Both follow-up calls run only after the row is saved and its ID is known.
                    // They share the command, so they run inside any transaction the caller's
                    // command holds.
                    updateSurveyVisit(visitbackorder.ID, cmd);
                    updateSalesmanIncrementVisit(cmd);
                }
                catch
                {
                    // The transaction is rolled back and the user is warned only when the command
                    // has a transaction. With or without one, the exception is rethrown.
                    if (cmd._base.Transaction != null)
                    {
                        cmd._base.Transaction.Rollback();
                        // The message box is modal, so the rethrown exception reaches the caller
                        // only after the user closes the warning.
                        MessageBox.Show(Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                        throw;
                    }
                    throw;
                }
                finally
                {
                    // Only a command created by this method is disposed. A caller's command stays
                    // open, so the main visit save below and the caller can keep using it.
                    if (sqlCommonCommand == null)
                        cmd.Dispose();
                }
			    
            }

            // The main visit is saved after the back order, on the same caller command when one
            // was passed; its parameters are cleared again before reuse.
            if (visit != null)
            {
                // A back-dispatch visit is a single tblVisit row. It stores the return's list in
                // BDispatchListId and a forward dispatch's in DispatchListId.
                if (visit.BoolHasBackDispatch)// backdispatch has one datarow in tblvisit
                {
                    // _Counter2 seeds the "_v" number in renamed photo files. For example,
                    // millisecond 437, random 512 and second 21 give (43700 + 512 + 21) % 1000 =
                    // 233. It is then raised by one per file and not wrapped again, so it can pass
                    // 999.
                    System.Random rRandom = new System.Random();
                    int _Counter = rRandom.Next(0, 1000);
                    int _Counter2 = (System.DateTime.Now.Millisecond * 100 + _Counter + System.DateTime.Now.Second) % 1000;

                    SqlCommonCommand cmd;
					
                    if (sqlCommonCommand == null)
                        cmd = sqlConnection.CreateCommand(false);
                    else
                    {
                        cmd = sqlCommonCommand;
                        cmd.Parameters.Clear();
                    }
                    
                    cmd.CommandType = CommandType.Text;

                    try
                    {                       // update if visit ID > 0
                        // The flag is taken before the insert assigns visit.ID. Because of this,
                        // the photo deletes below run only for a visit that was already in
                        // tblVisit when the call began.
                        bool isExistingVisit = visit.ID > 0;
                        if (isExistingVisit)
                        {// update
                            // In this branch BDispatchListId is written as a number in the text,
                            // while DispatchListId is the 26th placeholder, bound last at the end
                            // of the parameter list.
                            cmd.CommandText = "UPDATE tblVisit SET OrderListID = ?, BOrderListID = ?, CustomerMainID = ?, StartTime = ?, FinishTime = ?, " +
                            "Reason = ?, CustomerOutOfRoute = ?, CustomerID = ?, isSent = ?, boolHasBorder = ?, boolHasOrder = ?, " +
                            "boolHasCustomerChange = ?, boolHasSurvey = ?, boolRouteChanged = ?, RouteID = ?, OrderReasonsID = ?, RouteType = ?, Latitude = ?, Longitude = ?, GPSTime = ?, HasGPS = ?, IsSigned = ?, SignedData = ?, SignHashCode = ?, SigningPhone = ?, SalesmanId = " + visit.SalesmanId + ", BDispatchListId = " + visit.BackDispatchListID + ", DispatchListId = ?";
                            // InstoreListId is written only when Orderinstorelistid is 0 or more.
                            // A value of -1 or below leaves the stored column as it is on update
                            // and out of the insert.
                            if (visit.Orderinstorelistid > -1)
                                cmd.CommandText += ",InstoreListId=" + visit.Orderinstorelistid;
                            // The flag is appended only when it is true, so it is always written
                            // as 1. A visit without it leaves the stored flag unchanged.
                            if (visit.boolHasInstore)
                                cmd.CommandText += ",boolHasInstore=" + (visit.boolHasInstore ? 1 : 0);
                            // The WHERE clause is appended after the optional columns so that it
                            // ends the statement.
                            cmd.CommandText += " WHERE ID = " + visit.ID;
                        }
                        else // create
                        {
                            // The insert names 29 columns: the 25 bound ones, then SalesmanId,
                            // UniqueId, BDispatchListId and DispatchListId. InstoreListId may be
                            // added after them.
                            cmd.CommandText = "INSERT INTO tblVisit( OrderListID, BOrderListID, CustomerMainID, " +
                                "StartTime, FinishTime, Reason, CustomerOutOfRoute, CustomerID, isSent, boolHasBorder, boolHasOrder, boolHasCustomerChange, boolHasSurvey, boolRouteChanged, RouteID, OrderReasonsID, RouteType, Latitude, Longitude, GPSTime, HasGPS, IsSigned, SignedData, SignHashCode, SigningPhone, SalesmanId,UniqueId, BDispatchListId, DispatchListId";
                            // This optional column and its value further down are added under the
                            // same test, so the column and value counts stay equal.
                            if (visit.Orderinstorelistid > -1)
                                cmd.CommandText += ",InstoreListId";
                            cmd.CommandText += ") ";

                            // As for the back order, a missing UniqueId gets a new GUID that is
                            // stored on the visit object.
                            if (visit.UniqueId == "" || visit.UniqueId == null)
                            {
                                visit.UniqueId = System.Guid.NewGuid().ToString();

                            }
                            // BackDispatchListID is concatenated as a number, after the 25 bound
                            // placeholders and the quoted UniqueId; DispatchListID is the 26th.
                            cmd.CommandText += "VALUES ( ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " + visit.SalesmanId + " , '" + visit.UniqueId.Replace("'", "''") + "', " + visit.BackDispatchListID + ", ?";
                            // The InstoreListId value is written as a number after the
                            // DispatchListId placeholder, matching the column added above.
                            if (visit.Orderinstorelistid > -1)
                                cmd.CommandText += "," + visit.Orderinstorelistid;
                            cmd.CommandText += ");";
                        }
                        // The main visit fills OrderListID and sets BOrderListID and boolHasBorder
                        // to 0, the reverse of the back-order row. Add calls keep the placeholder
                        // order.
                        cmd.Parameters.Add(new SqlCommonParameter("OrderListID", SqlDbType.Decimal)).Value = visit.OrderListID;
                        cmd.Parameters.Add(new SqlCommonParameter("BOrderListID", SqlDbType.Decimal)).Value = 0;
                        cmd.Parameters.Add(new SqlCommonParameter("CustomerMainID", SqlDbType.Decimal)).Value = visit.CustomerMainID;

                        cmd.Parameters.Add(new SqlCommonParameter("StartTime", SqlDbType.DateTime)).Value = visit.StartTime;
                        cmd.Parameters.Add(new SqlCommonParameter("FinishTime", SqlDbType.DateTime)).Value = visit.FinishTime;

                        cmd.Parameters.Add(new SqlCommonParameter("Reason", SqlDbType.NVarChar)).Value = visit.Reason;
                        cmd.Parameters.Add(new SqlCommonParameter("CustomerOutOfRoute", SqlDbType.Decimal)).Value = visit.CustomerOutOfRoute;
                        cmd.Parameters.Add(new SqlCommonParameter("CustomerID", SqlDbType.Decimal)).Value = visit.CustomerID;

                        cmd.Parameters.Add(new SqlCommonParameter("isSent", SqlDbType.Decimal)).Value = visit.BoolSent ? 1 : 0;
                        // A main visit row never carries the back-order flag, even when a back
                        // order was saved in the same call.
                        cmd.Parameters.Add(new SqlCommonParameter("boolHasBorder", SqlDbType.Decimal)).Value = 0;
                        cmd.Parameters.Add(new SqlCommonParameter("boolHasOrder", SqlDbType.Decimal)).Value = visit.boolHasOrder ? 1 : 0;
                        cmd.Parameters.Add(new SqlCommonParameter("boolHasCustomerChange", SqlDbType.Decimal)).Value = visit.boolHasCustomerChange ? 1 : 0;
                        cmd.Parameters.Add(new SqlCommonParameter("boolHasSurvey", SqlDbType.Decimal)).Value = visit.boolHasSurvey ? 1 : 0;
                        cmd.Parameters.Add(new SqlCommonParameter("boolRouteChanged", SqlDbType.Decimal)).Value = visit.boolRouteChanged ? 1 : 0;
                        cmd.Parameters.Add(new SqlCommonParameter("RouteID", SqlDbType.Decimal)).Value = visit.RouteID;
                        cmd.Parameters.Add(new SqlCommonParameter("OrderReasonsID", SqlDbType.Decimal)).Value = visit.orderReasonsID;
                        cmd.Parameters.Add(new SqlCommonParameter("RouteType", SqlDbType.Decimal)).Value = visit.RouteType;
                        cmd.Parameters.Add(new SqlCommonParameter("Latitude", SqlDbType.Float)).Value = visit.Latitude;
                        cmd.Parameters.Add(new SqlCommonParameter("Longitude", SqlDbType.Float)).Value = visit.Longitude;
                        cmd.Parameters.Add(new SqlCommonParameter("GPSTime", SqlDbType.DateTime)).Value = visit.GPSTime.ToString("yyyy-MM-dd HH:mm:ss");
                        cmd.Parameters.Add(new SqlCommonParameter("HasGPS", SqlDbType.Decimal)).Value = visit.HasGPS ? 1 : 0;
                        cmd.Parameters.Add(new SqlCommonParameter("IsSigned", SqlDbType.Decimal)).Value = visit.IsSigned ? 1 : 0;
                        cmd.Parameters.Add(new SqlCommonParameter("SignedData", SqlDbType.NVarChar)).Value = visit.SignedData == null ? "" : visit.SignedData;
                        cmd.Parameters.Add(new SqlCommonParameter("SignHashCode", SqlDbType.NChar)).Value = visit.SignHashCode == null ? "" : visit.SignHashCode;
                        cmd.Parameters.Add(new SqlCommonParameter("SigningPhone", SqlDbType.NChar)).Value = visit.SigningPhone == null ? "" : visit.SigningPhone;
                        // DispatchListId is added last because its placeholder follows the 25
                        // others in both the update and the insert text.
                        cmd.Parameters.Add(new SqlCommonParameter("DispatchListId", SqlDbType.Decimal)).Value = visit.DispatchListID;

                        cmd.ExecuteNonQuery();              // save visit

                        // A new row's ID is read back before the photos are saved, because the
                        // file names and tblInstoreFile rows both need it.
                        if (visit.ID <= 0) // get ID is new visit
                        {
                            cmd.CommandText = "SELECT MAX(ID) FROM tblVisit";
                            object result = cmd.ExecuteScalar();
                            if (result != null)
                                visit.ID = int.Parse(result.ToString());
                        }

                        // INSTORE PICTURES
                        if (saveInstoreFiles)
                        {
                            // On an existing visit the delete runs on the first pass only, so the
                            // old general photos are removed once, before any file is renamed and
                            // inserted.
                            for (int i = 0; i < visit.filenames.Count; i++)
                            {
                                // If filenames is empty, the loop body never runs, so the stored
                                // category 0 rows of an existing visit are left untouched.
                                if (isExistingVisit && i == 0)
                                {
                                    cmd.CommandText = "DELETE FROM tblInstoreFile WHERE VisitId = " + visit.ID + " AND InstorePhotoCategoryId = 0";
                                    cmd.ExecuteNonQuery();
                                }
                                try
                                {
                                    // Each entry is "path|reason". The part before the first "|"
                                    // is the file path, and the second part, when present, becomes
                                    // the stored Reason. Any further parts are ignored.
                                    string[] vt = ((string)visit.filenames[i]).Split('|');
                                    System.IO.FileInfo fi = new System.IO.FileInfo(vt[0]);
                                    // The new name keeps the file's directory and extension. For
                                    // example, salesman 7, visit 1024, counter 233 and ".jpg" give
                                    // "7_1024_v233.jpg". The postfix increment means the next file
                                    // gets 234.
                                    string newFilename = fi.DirectoryName;
                                    if (!newFilename.EndsWith(@"\")) newFilename += @"\";
                                    newFilename += frmMain.self.salesMan.ID.ToString();
                                    newFilename += @"_" + visit.ID + @"_v" + _Counter2++.ToString() + fi.Extension;
                                    // The file is moved before its row is inserted, so the row
                                    // holds the new name. If the move or the insert throws, the
                                    // empty catch skips only this file and the loop goes on.
                                    fi.MoveTo(newFilename);

                                    // The row is built as text. Passive is -1, category 0 marks a
                                    // general photo, and the reason is quoted with doubled single
                                    // quotes, or left empty when the entry has none.
                                    string q = " INSERT INTO tblInstoreFile ( ";
                                    q += "VisitId, FileName, Passive, InstorePhotoCategoryId, Reason) ";
                                    q += " VALUES (";
                                    q += visit.ID + ", '";
                                    q += newFilename.Replace("'", "''") + "', ";
                                    q += "-1,  ";
                                    q += "0 "; //Category instore photo.
                                    q += vt.Length > 1 ? ", '" + vt[1].Replace("'", "''") + "'" : ", ''";
                                    q += ");";

                                    cmd.CommandText = q;
                                    cmd.ExecuteNonQuery();
                                }
                                catch
                                {
                                }
                            }

                            // The outer loop runs once per category file slot, while the inner
                            // loop walks every category ID. On an existing visit, the delete of
                            // the category photos runs on the first outer pass only.
                            for (int i = 0; i < visit.InstoreCategoryFilenames.Count; i++)
                            {
                                // With an empty InstoreCategoryFilenames list nothing is deleted,
                                // so an existing visit keeps its category photo rows.
                                if (isExistingVisit && i == 0)//if the visit is editing
                                {//delete all the image correspond to visit
                                    cmd.CommandText = "DELETE FROM tblInstoreFile WHERE VisitId = " + visit.ID + " AND InstorePhotoCategoryId != 0";
                                    cmd.ExecuteNonQuery();
                                }

                                try
                                {
                                    ArrayList instoreIds = new ArrayList();
                                    // InstoreCategoryIds and InstoreCategoryFilenames are matched
                                    // by index. A null filename at an index means that category
                                    // has no photo. Any exception here, including an index past
                                    // the end of the filename list, ends this outer pass through
                                    // the catch below.
                                    instoreIds = visit.InstoreCategoryIds;
                                    for (int ii = 0; ii < instoreIds.Count; ii++)
                                    {
                                        if (visit.InstoreCategoryFilenames[ii] != null)//there are at lease one picture selected for this Category instore photo.
                                        { //get filename
                                            // Category entries use the same "path|reason" form as
                                            // the general photo list.
                                            string[] vt = ((string)visit.InstoreCategoryFilenames[ii]).Split('|');
                                            System.IO.FileInfo fi = new System.IO.FileInfo(vt[0]);

                                            string newFilename = fi.DirectoryName;
                                            if (!newFilename.EndsWith(@"\"))
                                                newFilename += @"\";
                                            newFilename += frmMain.self.salesMan.ID.ToString();
                                            // The counter continues from the general photos, so
                                            // every file renamed in one call gets a different "_v"
                                            // number.
                                            newFilename += @"_" + visit.ID + @"_v" + _Counter2++.ToString() + fi.Extension;
                                            // As with the general photos, the file is renamed
                                            // before its row is written.
                                            fi.MoveTo(newFilename);

                                            string q = " INSERT INTO tblInstoreFile ( ";
                                            // The column order differs from the general photo
                                            // insert. The category ID comes first and the visit ID
                                            // fourth, and the values below follow that order.
                                            q += "InstorePhotoCategoryId, FileName, Passive, VisitId, Reason) ";
                                            q += " VALUES (";
                                            // The category ID is written as-is into the text, so
                                            // it must format as a number.
                                            q += instoreIds[ii] + ", '";
                                            q += newFilename.Replace("'", "''") + "', ";
                                            q += "-1,  ";
                                            q += visit.ID;
                                            q += vt.Length > 1 ? ", '" + vt[1].Replace("'", "''") + "'" : ", ''";
                                            q += ");";

                                            cmd.CommandText = q;
                                            cmd.ExecuteNonQuery();

                                        }

                                    }
                                }
                                catch
                                {
                                }
                            }
                        }

                        // As for the back order, these calls get the final visit ID and the same
                        // command, after all photo rows are written.
                        updateSurveyVisit(visit.ID, cmd);
                        updateSalesmanIncrementVisit(cmd);
                    }
                    catch
                    {
                        // As for the back order, only a command with a transaction is rolled back,
                        // and the error is rethrown with or without one.
                        if (cmd._base.Transaction != null)
                        {
                            cmd._base.Transaction.Rollback();
                            // The warning blocks until dismissed, and the exception is then
                            // rethrown to the caller.
                            MessageBox.Show(Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            throw;
                        }
                        throw;
                    }
                    finally
                    {
                        // Only a self-created command is disposed, so a caller's command, and its
                        // transaction, stay usable after the call.
                        if (sqlCommonCommand == null)
                            cmd.Dispose();
                    }
				
                }
                else
                {

                    // This branch saves a visit without a back dispatch. _Counter2 is derived as
                    // in the branch above, and BDispatchListId is never written here.
                    System.Random rRandom = new System.Random();
                    int _Counter = rRandom.Next(0, 1000);
                    int _Counter2 = (System.DateTime.Now.Millisecond * 100 + _Counter + System.DateTime.Now.Second) % 1000;

                    SqlCommonCommand cmd;

                    if (sqlCommonCommand == null)
                        cmd = sqlConnection.CreateCommand(false);
                    else
                    {
                        cmd = sqlCommonCommand;
                        cmd.Parameters.Clear();
                    }
                    
                    cmd.CommandType = CommandType.Text;

                    try
                    {  // update if visit ID > 0
                        // The flag is captured before any insert changes visit.ID, so the photo
                        // deletes run only when the visit already existed.
                        bool isExistingVisit = visit.ID > 0;
                        if (isExistingVisit)
                        {// update
                            // Here DispatchListId is written as a number in the text, so this
                            // statement has only the 25 placeholders and no 26th parameter is
                            // bound.
                            cmd.CommandText = "UPDATE tblVisit SET OrderListID = ?, BOrderListID = ?, CustomerMainID = ?, StartTime = ?, FinishTime = ?, " +
                            "Reason = ?, CustomerOutOfRoute = ?, CustomerID = ?, isSent = ?, boolHasBorder = ?, boolHasOrder = ?, " +
                            "boolHasCustomerChange = ?, boolHasSurvey = ?, boolRouteChanged = ?, RouteID = ?, OrderReasonsID = ?, RouteType = ?, Latitude = ?, Longitude = ?, GPSTime = ?, HasGPS = ?, IsSigned = ?, SignedData = ?, SignHashCode = ?, SigningPhone = ?, SalesmanId = " + visit.SalesmanId + ", DispatchListId = " + visit.DispatchListID;
                            // The same optional InstoreListId and boolHasInstore rules apply as in
                            // the back-dispatch branch.
                            if (visit.Orderinstorelistid > -1)
                                cmd.CommandText += ",InstoreListId=" + visit.Orderinstorelistid;
                            if (visit.boolHasInstore)
                                cmd.CommandText += ",boolHasInstore=" + (visit.boolHasInstore ? 1 : 0);
                            cmd.CommandText += " WHERE ID = " + visit.ID;
                        }
                        else // create
                        {
                            // The insert adds three timer columns after DispatchListId, and they
                            // are filled only on insert, never by the update. TimerFindGPS takes
                            // the visit's TimerVisitFindGPS value.
                            cmd.CommandText = "INSERT INTO tblVisit( OrderListID, BOrderListID, CustomerMainID, " +
                                "StartTime, FinishTime, Reason, CustomerOutOfRoute, CustomerID, isSent, boolHasBorder, boolHasOrder, boolHasCustomerChange, boolHasSurvey, boolRouteChanged, RouteID, OrderReasonsID, RouteType, Latitude, Longitude, GPSTime, HasGPS, IsSigned, SignedData, SignHashCode, SigningPhone, SalesmanId,UniqueId, DispatchListId, TimerFindGPS, TimerOrderGridLoad, TimerOrderGridApplyCampaign";
                            if (visit.Orderinstorelistid > -1)
                                cmd.CommandText += ",InstoreListId";
                            cmd.CommandText += ") ";

                            // A missing UniqueId is generated and kept on the visit, as in the
                            // other branches.
                            if (visit.UniqueId == "" || visit.UniqueId == null)
                            {
                                visit.UniqueId = System.Guid.NewGuid().ToString();

                            }
                            // After the 25 placeholders, SalesmanId, UniqueId, DispatchListID and
                            // the three timers are appended as literals, in the same order as the
                            // column list above.
                            cmd.CommandText += "VALUES ( ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " + visit.SalesmanId + " , '" + visit.UniqueId.Replace("'", "''") + "', " + visit.DispatchListID + ", " + visit.TimerVisitFindGPS + ", " + visit.TimerOrderGridLoad + ", " + visit.TimerOrderGridApplyCampaign;
                            // The optional InstoreListId value is appended under the same test as
                            // its column.
                            if (visit.Orderinstorelistid > -1)
                                cmd.CommandText += "," + visit.Orderinstorelistid;
                            cmd.CommandText += ");";
                        }
                        // The parameter list is the same as in the back-dispatch branch, minus
                        // DispatchListId, which is already in the text.
                        cmd.Parameters.Add(new SqlCommonParameter("OrderListID", SqlDbType.Decimal)).Value = visit.OrderListID;
                        cmd.Parameters.Add(new SqlCommonParameter("BOrderListID", SqlDbType.Decimal)).Value = 0;
                        cmd.Parameters.Add(new SqlCommonParameter("CustomerMainID", SqlDbType.Decimal)).Value = visit.CustomerMainID;

                        cmd.Parameters.Add(new SqlCommonParameter("StartTime", SqlDbType.DateTime)).Value = visit.StartTime;
                        cmd.Parameters.Add(new SqlCommonParameter("FinishTime", SqlDbType.DateTime)).Value = visit.FinishTime;

                        cmd.Parameters.Add(new SqlCommonParameter("Reason", SqlDbType.NVarChar)).Value = visit.Reason;
                        cmd.Parameters.Add(new SqlCommonParameter("CustomerOutOfRoute", SqlDbType.Decimal)).Value = visit.CustomerOutOfRoute;
                        cmd.Parameters.Add(new SqlCommonParameter("CustomerID", SqlDbType.Decimal)).Value = visit.CustomerID;

                        cmd.Parameters.Add(new SqlCommonParameter("isSent", SqlDbType.Decimal)).Value = visit.BoolSent ? 1 : 0;
                        cmd.Parameters.Add(new SqlCommonParameter("boolHasBorder", SqlDbType.Decimal)).Value = 0;
                        cmd.Parameters.Add(new SqlCommonParameter("boolHasOrder", SqlDbType.Decimal)).Value = visit.boolHasOrder ? 1 : 0;
                        cmd.Parameters.Add(new SqlCommonParameter("boolHasCustomerChange", SqlDbType.Decimal)).Value = visit.boolHasCustomerChange ? 1 : 0;
                        cmd.Parameters.Add(new SqlCommonParameter("boolHasSurvey", SqlDbType.Decimal)).Value = visit.boolHasSurvey ? 1 : 0;
                        cmd.Parameters.Add(new SqlCommonParameter("boolRouteChanged", SqlDbType.Decimal)).Value = visit.boolRouteChanged ? 1 : 0;
                        cmd.Parameters.Add(new SqlCommonParameter("RouteID", SqlDbType.Decimal)).Value = visit.RouteID;
                        cmd.Parameters.Add(new SqlCommonParameter("OrderReasonsID", SqlDbType.Decimal)).Value = visit.orderReasonsID;
                        cmd.Parameters.Add(new SqlCommonParameter("RouteType", SqlDbType.Decimal)).Value = visit.RouteType;
                        cmd.Parameters.Add(new SqlCommonParameter("Latitude", SqlDbType.Float)).Value = visit.Latitude;
                        cmd.Parameters.Add(new SqlCommonParameter("Longitude", SqlDbType.Float)).Value = visit.Longitude;
                        cmd.Parameters.Add(new SqlCommonParameter("GPSTime", SqlDbType.DateTime)).Value = visit.GPSTime.ToString("yyyy-MM-dd HH:mm:ss");
                        cmd.Parameters.Add(new SqlCommonParameter("HasGPS", SqlDbType.Decimal)).Value = visit.HasGPS ? 1 : 0;
                        cmd.Parameters.Add(new SqlCommonParameter("IsSigned", SqlDbType.Decimal)).Value = visit.IsSigned ? 1 : 0;
                        cmd.Parameters.Add(new SqlCommonParameter("SignedData", SqlDbType.NVarChar)).Value = visit.SignedData == null ? "" : visit.SignedData;
                        cmd.Parameters.Add(new SqlCommonParameter("SignHashCode", SqlDbType.NChar)).Value = visit.SignHashCode == null ? "" : visit.SignHashCode;
                        cmd.Parameters.Add(new SqlCommonParameter("SigningPhone", SqlDbType.NChar)).Value = visit.SigningPhone == null ? "" : visit.SigningPhone;

                        cmd.ExecuteNonQuery();  // save visit

                        // The new ID is read back before the photo rows, which need it for both
                        // file names and VisitId.
                        if (visit.ID <= 0) // get ID is new visit
                        {
                            cmd.CommandText = "SELECT MAX(ID) FROM tblVisit";
                            object result = cmd.ExecuteScalar();
                            if (result != null)
                                visit.ID = int.Parse(result.ToString());
                        }

                        // INSTORE PICTURES
                        if (saveInstoreFiles)
                        {
                            // The general photos are handled as in the back-dispatch branch:
                            // first-pass delete, rename, then insert with category 0.
                            for (int i = 0; i < visit.filenames.Count; i++)
                            {
                                // This is the same first-pass delete as in the back-dispatch branch.
                                // It removes only the category 0 photos of an existing visit.
                                if (isExistingVisit && i == 0)
                                {
                                    cmd.CommandText = "DELETE FROM tblInstoreFile WHERE VisitId = " + visit.ID + " AND InstorePhotoCategoryId = 0";
                                    cmd.ExecuteNonQuery();
                                }
                                try
                                {
                                    // The "path|reason" entry is split the same way as above.
                                    string[] vt = ((string)visit.filenames[i]).Split('|');
                                    System.IO.FileInfo fi = new System.IO.FileInfo(vt[0]);
                                    string newFilename = fi.DirectoryName;
                                    if (!newFilename.EndsWith(@"\")) newFilename += @"\";
                                    newFilename += frmMain.self.salesMan.ID.ToString();
                                    // The shared counter gives each renamed file a distinct "_v"
                                    // number within this call.
                                    newFilename += @"_" + visit.ID + @"_v" + _Counter2++.ToString() + fi.Extension;
                                    // A failed move skips this file's row through the empty catch,
                                    // and later files are still processed.
                                    fi.MoveTo(newFilename);

                                    string q = " INSERT INTO tblInstoreFile ( ";
                                    q += "VisitId, FileName, Passive, InstorePhotoCategoryId, Reason) ";
                                    q += " VALUES (";
                                    q += visit.ID + ", '";
                                    q += newFilename.Replace("'", "''") + "', ";
                                    q += "-1,  ";
                                    q += "0 "; //Category instore photo.
                                    // An entry without a reason stores an empty string.
                                    q += vt.Length > 1 ? ", '" + vt[1].Replace("'", "''") + "'" : ",''";
                                    q += ");";

                                    cmd.CommandText = q;
                                    cmd.ExecuteNonQuery();
                                }
                                catch
                                {
                                }
                            }
                            // The category photos are handled as in the back-dispatch branch, with
                            // the delete of non-zero categories on the first pass only.
                            for (int i = 0; i < visit.InstoreCategoryFilenames.Count; i++)
                            {
                                if (isExistingVisit && i == 0)//if the visit is editing
                                {//delete all the image correspond to visit
                                    cmd.CommandText = "DELETE FROM tblInstoreFile WHERE VisitId = " + visit.ID + " AND InstorePhotoCategoryId != 0";
                                    cmd.ExecuteNonQuery();
                                }

                                try
                                {
                                    ArrayList instoreIds = new ArrayList();
                                    // Category IDs and filenames are paired by index, and a null
                                    // filename means no photo for that category.
                                    instoreIds = visit.InstoreCategoryIds;
                                    for (int ii = 0; ii < instoreIds.Count; ii++)
                                    {
                                        if (visit.InstoreCategoryFilenames[ii] != null)//there are at lease one picture selected for this Category instore photo.
                                        { //get filename
                                            string[] vt = ((string)visit.InstoreCategoryFilenames[ii]).Split('|');
                                            System.IO.FileInfo fi = new System.IO.FileInfo(vt[0]);

                                            string newFilename = fi.DirectoryName;
                                            if (!newFilename.EndsWith(@"\"))
                                                newFilename += @"\";
                                            newFilename += frmMain.self.salesMan.ID.ToString();
                                            newFilename += @"_" + visit.ID + @"_v" + _Counter2++.ToString() + fi.Extension;
                                            // The file is renamed in its own directory before the
                                            // row is written.
                                            fi.MoveTo(newFilename);

                                            string q = " INSERT INTO tblInstoreFile ( ";
                                            q += "InstorePhotoCategoryId, FileName, Passive, VisitId, Reason) ";
                                            q += " VALUES (";
                                            // The category ID leads the VALUES list, matching the
                                            // column order of this insert.
                                            q += instoreIds[ii] + ", '";
                                            q += newFilename.Replace("'", "''") + "', ";
                                            q += "-1,  ";
                                            q += visit.ID;
                                            q += vt.Length > 1 ? ", '" + vt[1].Replace("'", "''") + "'" : ", ''";
                                            q += ");";

                                            cmd.CommandText = q;
                                            cmd.ExecuteNonQuery();

                                        }

                                    }
                                }
                                catch
                                {
                                }
                            }
                        }

                        // These calls run last, once the visit row and its photo rows are written,
                        // using the final visit ID.
                        updateSurveyVisit(visit.ID, cmd);
                        updateSalesmanIncrementVisit(cmd);
                    }
                    catch
                    {
                        // A failure is rolled back only when the command has a transaction.
                        // With or without one, the failure is rethrown to the caller.
                        if (cmd._base.Transaction != null)
                        {
                            // The rollback happens only when the command carries a transaction;
                            // the warning follows, then the exception is rethrown.
                            cmd._base.Transaction.Rollback();
                            MessageBox.Show(Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            throw;
                        }
                        throw;
                    }
                    finally
                    {
                        // A command passed in by the caller is left open; only one created here is
                        // disposed.
                        if (sqlCommonCommand == null)
                            cmd.Dispose();
                    }
				
                }

            }

        }

        #endregion
    }
}
