/*
 * Loads customers, their addresses and contacts, products and salesmen from the database into DTO
 * objects, keeps running visit and case counters in tblReports, and runs a file of schema
 * statements. Most readers create a command on the shared sqlConnection, read one row or loop over
 * rows, copy each non-null column into a DTO field, then close the reader and dispose the command.
 * getCustomer closes its own readers before it calls getAddress and the customer group lookups,
 * and getAddress runs three more name lookups for each address. updateSalesmanIncrementOrder first
 * resets the monthly or daily counters when the stored logging date is behind today, then adds to
 * them. updateSalesmanDecrementOrder subtracts from the same counters and can run on a caller's
 * command and transaction.
 */
using System;
using System.Collections;
using bravaNia.DTO;
using System.Globalization;
using System.Data;
using System.IO;
using System.Text;
using bravaNia.Utils;
using System.Windows.Forms;
using System.Collections.Generic;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
	public partial class clsDB
	{
        /// <summary>
        /// Adds one visit and totalCase cases to both the monthly (Logged*) and daily (Daily*)
        /// counters in tblReports, after resetting whichever counters belong to a past month or
        /// day. The stored date comes from the first row of the reader that getTargets returns. The
        /// UPDATE statements have no WHERE clause, so they apply to every row of tblReports.
        /// Example: stored month 3, day 15, today is March 16: only the daily counters are zeroed
        /// and LoggingDay becomes 16; with totalCase 12, DailyVisitActive ends at 1, DailyCase at
        /// 12, and LoggedCase grows by 12.
        /// </summary>
        private void updateSalesmanIncrementOrder(int totalCase)
        {

            SqlCommonDataReader rd = getTargets();
            // The result of Read is not checked, so a row is expected; int.Parse throws on an
            // empty or non-numeric value in any of the three date columns.
            rd.Read();
            int yr = int.Parse(rd["LogingYear"].ToString());
            int month = int.Parse(rd["LogingMonth"].ToString());
            int day = int.Parse(rd["LoggingDay"].ToString());
            // The reader is closed before the update commands below run on the same connection.
            rd.Close();
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = System.Data.CommandType.Text;
            // The year check is separate from the month and day checks and only rewrites the
            // stored year; it does not zero any counter.
            if (DateTime.Today.Year != yr)
            {
                cmd.CommandText = "UPDATE tblReports SET LogingYear = " + DateTime.Today.Year;
                cmd.ExecuteNonQuery();
            }
            // A new month zeroes both counter sets and stores today's month, so the day check
            // below is not needed in that case.
            if (DateTime.Today.Month != month)
            {
                // LoggingDay is stored here too, so the next call on the same day keeps the daily
                // counters.
                cmd.CommandText = "UPDATE tblReports SET LoggedVisitActive = 0, " +
                    "LoggedCase = 0, DailyVisitActive = 0, DailyCase = 0, LogingMonth = " + DateTime.Today.Month +
                    ", LoggingDay = " + DateTime.Today.Day;
                cmd.ExecuteNonQuery();
            }
            else if (DateTime.Today.Day != day)
            {
                cmd.CommandText = "UPDATE tblReports SET DailyVisitActive = 0, DailyCase = 0, LoggingDay = " + DateTime.Today.Day;
                cmd.ExecuteNonQuery();
            }
            // The increment always runs, after any reset, so the first order of a new day starts
            // the daily counters at one visit and totalCase cases.
            cmd.CommandText = "UPDATE tblReports SET LoggedVisitActive = LoggedVisitActive +1, LoggedCase = LoggedCase + " + totalCase + ", " +
                "DailyVisitActive = DailyVisitActive +1, DailyCase = DailyCase + " + totalCase + ";";
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }
        /// <summary>
        /// The stored order's case count, the one its save added to the counters (Amount and
        /// SelectedUnitX are both stored times 100). It is read on the caller's command before the
        /// order's details are deleted, since the form's totalCount already holds the edited cart's.
        /// </summary>
        private int getStoredOrderCase(int orderListId, SqlCommonCommand cmd)
        {
            // Only detail rows with OrderDetailType 1 are summed. Both factors are stored times
            // 100, so the sum is the case count times 10000. Example: Amount 250 and SelectedUnitX
            // 1200 give 300000, which is 30 cases.
            cmd.CommandText = "SELECT SUM(Amount * SelectedUnitX) FROM tblOrderDetails WHERE OrderListID = ? AND OrderDetailType = 1";
            cmd.Parameters.Add(new SqlCommonParameter("OrderListID", SqlDbType.Int)).Value = orderListId;
            object storedCount = cmd.ExecuteScalar();
            // The parameter is removed so the caller can reuse the same command for its next
            // statement.
            cmd.Parameters.Clear();
            // With no matching detail rows, SUM returns NULL and the result is 0. The cast to int
            // truncates, so a sum of 299000 gives 29.
            return (int)(storedCount == DBNull.Value ? 0 : Convert.ToDouble(storedCount) / 10000);
        }
        /// <summary>
        /// Undoes one order's effect on the tblReports counters by subtracting one visit and
        /// totalCase cases from the monthly and daily totals. No date check or reset runs here.
        /// When the caller passes its command, the update runs on that command and in its
        /// transaction, and the caller keeps ownership. With null, a fresh command is created and
        /// disposed here.
        /// </summary>
        private void updateSalesmanDecrementOrder(int totalCase, SqlCommonCommand sqlCommonCommand)
        {
            SqlCommonCommand cmd;
            if (sqlCommonCommand == null)
                cmd = sqlConnection.CreateCommand();
            else
            {
                cmd = sqlCommonCommand;
                // The UPDATE below has no placeholders, so parameters left from the caller's
                // earlier statement are cleared before it runs.
                cmd.Parameters.Clear();

            }
            try
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = "UPDATE tblReports SET LoggedVisitActive = LoggedVisitActive -1, LoggedCase = LoggedCase - " + totalCase + ", " +
                "DailyVisitActive = DailyVisitActive -1, DailyCase = DailyCase - " + totalCase + ";";
                cmd.ExecuteNonQuery();
            }
            catch
            {
                // On failure the caller's transaction, if any, is rolled back here and the
                // exception is passed on to the caller.
                if (cmd._base.Transaction != null)
                {
                    cmd._base.Transaction.Rollback();
                }
                throw;
            }
            finally
            {
                // Only the command created here is disposed; a command passed in stays usable by
                // its owner.
                if (sqlCommonCommand == null)
                {
                    cmd.Dispose();
                }
            }
        }
        /// <summary>
        /// Applies the statements in the text file at Settings.dbTxt to the database on a
        /// connection of its own, separate from sqlConnection, and then deletes the file. Each line
        /// is run as one complete statement, so a statement must not span lines. No transaction
        /// wraps the run: if a statement fails, the ones before it stay applied, the failing SQL
        /// and the exception are shown in message boxes, and the file is not deleted because the
        /// delete is skipped.
        /// </summary>
        private void updateDBStructure()
        {
            string sqlText = string.Empty;

            SqlCommonConnection connection =
               new
                   SqlCommonConnection(Settings.ConnectionString);
            if (connection.State == ConnectionState.Closed)
                connection.Open();
            SqlCommonCommand cmd = connection.CreateCommand();
            try
            {
                cmd.CommandType = CommandType.Text;
                using (StreamReader sr = new StreamReader(Settings.dbTxt, Encoding.UTF8))
                {
                    // Peek returns -1 at the end of the stream, which ends the loop.
                    while (sr.Peek() >= 0)
                    {
                        sqlText = sr.ReadLine();
                        // ReadLine strips the line ending, so blank lines arrive as "". Lines
                        // starting with "--" are treated as comments and skipped.
                        if (!sqlText.Equals("\n") && !sqlText.Equals("") && !sqlText.StartsWith("--") && sqlText != null)
                        {
                            cmd.CommandText = sqlText;
                            cmd.ExecuteNonQuery();
                        }
                    }
                }

                // The file is deleted only when every line ran without an exception.
                File.Delete(Settings.dbTxt);
            }
            catch (Exception ex)
            {
                MessageBox.Show(sqlText);
                MessageBox.Show(ex.ToString() + ex.Message);
            }
            finally
            {
                cmd.Dispose();
                if (connection.State == ConnectionState.Open)
                    connection.Close();
            }
        }

        #region salesman function
        /// <summary>
        /// Returns the number of rows in tblSalesman, or -1 if the scalar result comes back null.
        /// </summary>
        public int getSalesmanCount()
        {
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandText ="SELECT Count(*) FROM tblSalesman ";
            object obj = cmd.ExecuteScalar();
            cmd.Dispose();
            if (obj != null)
            {
                return int.Parse(obj.ToString());
            }
            return -1;
        }
        #endregion

        /// <summary>
        /// ExecuteScalar returns only the first row. Sorting by Passive ascending puts a group row
        /// with Passive -1 ahead of any row with a higher value. Returns -1 when the customer has
        /// no group row.
        /// </summary>
        public int getCustomerGroupID(int customerid)
        {
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandText = "SELECT CustomerGroupID FROM tblCustomerGroups WHERE CustomerID = " + customerid + " ORDER BY Passive";
            object obj = cmd.ExecuteScalar();
            cmd.Dispose();
            if (obj != null)
            {
                return int.Parse(obj.ToString());
            }
            return -1;
        }
   
        /// <summary>
        /// Collects the distinct group IDs of the customer's rows with Passive -1. The result is an
        /// empty array when there are none. The (int) cast expects an int column.
        /// </summary>
        public int[] getCustomerGroupIDs(int customerid)
        {
            List<int> groupIDs = new List<int>();
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandText = "SELECT DISTINCT CustomerGroupID FROM tblCustomerGroups WHERE CustomerID = " + customerid + " AND Passive = -1";
            SqlCommonDataReader dataReader = cmd.ExecuteReader();
            while (dataReader.Read())
            {
                groupIDs.Add((int)dataReader[0]);
            }
            dataReader.Close();
            cmd.Dispose();
            return groupIDs.ToArray();
        }

        /// <summary>
        /// Returns 1 when no tblCustomerGroupDef row has this ID or its PayTermID is NULL.
        /// getCustomer calls this with the ID from getCustomerGroupID, which can be -1.
        /// </summary>
        public int getCustomerGroupPayTerm(int groupID)
        {
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandText = "SELECT PayTermID FROM tblCustomerGroupDef WHERE ID =" + groupID;
            object obj = cmd.ExecuteScalar();
            cmd.Dispose();
            if (obj != null && obj != DBNull.Value)
            {
                return int.Parse(obj.ToString());
            }
            return 1;
        }
     
        #region user function

        /// <summary>
        /// Looks up an active (Passive -1) salesman row whose upper-cased user name and stored
        /// password hash both match, and always returns a clsSalesMan object. LogOn ends true only
        /// when a row was found and its Active column is 1. A found row whose Active is not 1 still
        /// fills the name fields but leaves LogOn false.
        /// </summary>
        public clsSalesMan getSalesMan(string username, string hashPass)
        {
            clsSalesMan man = new clsSalesMan();
            username.ToUpper();
            SqlCommonParameter paramUserName = new SqlCommonParameter("@Name", username.ToUpper(CultureInfo.InvariantCulture));
            paramUserName.SqlDbType = SqlDbType.NVarChar;
            paramUserName.Size = 88;
            SqlCommonParameter paramHashPass = new SqlCommonParameter("@Pass", hashPass);
            paramHashPass.SqlDbType = SqlDbType.NVarChar;
            paramHashPass.Size = 88;
            // Starting at -1 means that no matching row, or a NULL Active, leaves LogOn false at
            // the check below.
            int active = -1;

            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "Select ID, UserName, Password, Name, Surname, Active, CompanyID "+
                            "FROM tblSalesMan WHERE (UserName = ? AND  Password = ? AND Passive = -1);";
            // The placeholders are positional "?", so the parameters must be added in the order
            // UserName, Password.
            cmd.Parameters.Add(paramUserName);
            cmd.Parameters.Add(paramHashPass);
            SqlCommonDataReader ml = cmd.ExecuteReader();
            if (ml.Read())
            {
                man.LogOn = true;
                man.ID = ml.GetInt32(0);
                if (!ml.IsDBNull(1))
                {
                    man.UserName = ml.GetString(1);
                }
                if (!ml.IsDBNull(2))
                {
                    man.Password = ml.GetString(2);
                }
                if (!ml.IsDBNull(3))
                {
                    man.Name = ml.GetString(3);
                }
                if (!ml.IsDBNull(4))
                {
                    man.Surname = ml.GetString(4);
                }
                if (!ml.IsDBNull(5))
                {
                    active = ml.GetInt32(5);
                }
                if (!ml.IsDBNull(6))
                {
                    man.CompanyID = ml.GetInt32(6);
                }
            }
            ml.Close();
            // LogOn is forced false unless the Active column read as 1, whatever Read returned.
            if (active != 1)
            {
                man.LogOn = false;
            }
            cmd.Dispose();
            return man;
        }
        #endregion

        #region customer functions
        /// <summary>
        /// Builds a full customer: one joined row from tblCustomer, tblCustomerRisk and
        /// tblCustomerTax, then the contact list, both addresses, the group IDs and the group pay
        /// term. When the joins match no row, only ID is set from the query. The contacts,
        /// addresses and group data are still loaded, and both address IDs stay 0.
        /// </summary>
        public clsCustomer getCustomer(int id)
        {
            clsCustomer customer = new clsCustomer();
            customer.ID = id;
            int BillAddressID = 0, ShipAddressID = 0;
            SqlCommonParameter paramID = new SqlCommonParameter("@ID", id);
            paramID.SqlDbType = SqlDbType.Int;
            paramID.Size = 4;

            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "Select C.MainID, C.BillAddressID, C.ShipAddressID, C.ParentCustomerID, C.Name, C.ShipDays, "+
                "C.ExtCode, C.SpeCode, C.CyphCode, C.Balance, R.RiskLimit, R.Risk, R.CheckX, T.OfficeName, T.OfficeNo, T.TaxNo, "+
                "C.GroupCode1, C.GroupCode2, C.GroupCode3, C.GroupCode4, C.GroupCode5, C.GroupCode6, C.GroupCode7, "+
                "C.GroupCode8, C.GroupCode9, C.GroupCode10, C.ShipmentDelay, C.IsJoker,T.Id as TaxId,C.tapdk,C.DefaultPaytermId,T.TcNo,C.AddField1,C.AddField2,C.AddField3,C.TradingGroup,C.ExemptVat, "+
                "C.SpeCode2,C.SpeCode3,C.SpeCode4,C.SpeCode5 FROM tblCustomer C, tblCustomerRisk R, tblCustomerTax T WHERE C.ID = ? AND C.RiskID = R.ID AND C.TaxID = T.ID;";
            // The query selects by the positional "?" bound to this single parameter. The C.RiskID
            // and C.TaxID joins require matching rows in both of those tables.
            cmd.Parameters.Add(paramID);
            SqlCommonDataReader dr = cmd.ExecuteReader();
            if (dr.Read())
            {
                if (!dr.IsDBNull(0))
                {
                    customer.MainID = dr.GetInt32(0);
                }
                if (!dr.IsDBNull(1))
                {
                    BillAddressID = dr.GetInt32(1);
                }
                if (!dr.IsDBNull(2))
                {
                    ShipAddressID = dr.GetInt32(2);
                }
                if (!dr.IsDBNull(3))
                {
                    customer.ParentCustomerID = dr.GetInt32(3);
                }
                if (!dr.IsDBNull(4))
                {
                    customer.Name = dr.GetString(4);
                }
                if (!dr.IsDBNull(5))
                {
                    customer.ShipDays = dr.GetString(5);
                }
                if (!dr.IsDBNull(6))
                {
                    customer.ExtCode = dr.GetString(6);
                }
                if (!dr.IsDBNull(7))
                {
                    customer.SpeCode = dr.GetString(7);
                }
                if (!dr.IsDBNull(8))
                {
                    customer.CyphCode = dr.GetString(8);
                }
                if (!dr.IsDBNull(9))
                {
                    // Balance is rounded here to two places; getCustomers copies the value without
                    // rounding.
                    customer.Balance = Common.Round(dr.GetDouble(9), 2);
                }
                if (!dr.IsDBNull(10))
                {
                    customer.RiskLimit = dr.GetInt64(10);
                }
                if (!dr.IsDBNull(11))
                {
                    customer.Risk = dr.GetInt64(11);
                }
                if (!dr.IsDBNull(12))
                {
                    customer.CheckX = dr.GetInt32(12);
                }
                if (!dr.IsDBNull(13))
                {
                    customer.TaxOffice = dr.GetString(13);
                }
                if (!dr.IsDBNull(14))
                {
                    customer.TaxOfficeNo = dr.GetString(14);
                }
                if (!dr.IsDBNull(15))
                {
                    customer.TaxNo = dr.GetString(15);
                }
                if (!dr.IsDBNull(16))
                {
                    customer.GroupCode1 = dr.GetInt32(16);
                }
                if (!dr.IsDBNull(17))
                {
                    customer.GroupCode2 = dr.GetInt32(17);
                }
                if (!dr.IsDBNull(18))
                {
                    customer.GroupCode3 = dr.GetInt32(18);
                }
                if (!dr.IsDBNull(19))
                {
                    customer.GroupCode4 = dr.GetInt32(19);
                }
                if (!dr.IsDBNull(20))
                {
                    customer.GroupCode5 = dr.GetInt32(20);
                }
                if (!dr.IsDBNull(21))
                {
                    customer.GroupCode6 = dr.GetInt32(21);
                }
                if (!dr.IsDBNull(22))
                {
                    customer.GroupCode7 = dr.GetInt32(22);
                }
                if (!dr.IsDBNull(23))
                {
                    customer.GroupCode8 = dr.GetInt32(23);
                }
                if (!dr.IsDBNull(24))
                {
                    customer.GroupCode9 = dr.GetInt32(24);
                }
                if (!dr.IsDBNull(25))
                {
                    customer.GroupCode10 = dr.GetInt32(25);
                }
                if (!dr.IsDBNull(26))
                {
                    customer.ShipmentDelay = dr.GetInt32(26);
                }
                if (!dr.IsDBNull(27))
                {
                    customer.Isjoker = dr.GetInt32(27);
                }
                if (!dr.IsDBNull(28))
                {
                    customer.TaxID = dr.GetInt32(28);
                }
                // Columns after TaxId are read by name rather than by ordinal. Convert.ToInt32 and
                // Convert.ToBoolean accept whatever numeric type the column has; for ExemptVat,
                // any non-zero number becomes true.
                if (dr["tapdk"] != DBNull.Value)
                {
                    customer.Tapdk = dr["tapdk"].ToString();
                }
                if (dr["DefaultPaytermId"] != DBNull.Value)
                {
                    customer.DefaultPaytermID = Convert.ToInt32(dr["DefaultPaytermId"]);
                }
                if (dr["TcNo"] != DBNull.Value)
                {
                    customer.TCNO = dr["TcNo"].ToString();
                }

                if (dr["AddField1"] != DBNull.Value)
                {
                    customer.AddField1 = dr["AddField1"].ToString();
                }
                if (dr["AddField2"] != DBNull.Value)
                {
                    customer.AddField2 = dr["AddField2"].ToString();
                }
                if (dr["AddField3"] != DBNull.Value)
                {
                    customer.AddField3 = dr["AddField3"].ToString();
                }
                if (dr["TradingGroup"] != DBNull.Value)
                {
                    customer.TradingGroup = dr["TradingGroup"].ToString();
                }
                if (dr["ExemptVat"] != DBNull.Value)
                {
                    customer.ExemptVat = Convert.ToBoolean(dr["ExemptVat"]);
                }
                if (dr["SpeCode2"] != DBNull.Value)
                {
                    customer.SpeCode2 = dr["SpeCode2"].ToString();
                }
                if (dr["SpeCode3"] != DBNull.Value)
                {
                    customer.SpeCode3 = dr["SpeCode3"].ToString();
                }
                if (dr["SpeCode4"] != DBNull.Value)
                {
                    customer.SpeCode4 = dr["SpeCode4"].ToString();
                }
                if (dr["SpeCode5"] != DBNull.Value)
                {
                    customer.SpeCode5 = dr["SpeCode5"].ToString();
                }
                
                
            }
            dr.Close();
            // The list is attached before it is filled, so Contacts is never null and is empty
            // when the customer has no contacts.
            List<clsCustomer.CustomerContact> contacts = new List<clsCustomer.CustomerContact>();
            customer.Contacts = contacts;
            // The @ID parameter is removed first, otherwise it would bind to the new query's
            // single "?" ahead of the customer ID.
            cmd.Parameters.Clear();
            cmd.CommandText = "Select ID, Name, SigningPhone FROM tblCustomerContact WHERE CustomerId = ?;";
            cmd.Parameters.Add(new SqlCommonParameter("@CustomerId", SqlDbType.Int)).Value = customer.ID;
            dr = cmd.ExecuteReader();
            while (dr.Read())
            {
                clsCustomer.CustomerContact contact = new clsCustomer.CustomerContact();
                if (!dr.IsDBNull(0)) 
                {
                    contact.Id = dr.GetInt32(0);
                }
                if (!dr.IsDBNull(1))
                {
                    contact.Name = dr.GetString(1);
                }
                if (!dr.IsDBNull(2))
                {
                    contact.SigningPhone = dr.GetString(2);
                    // HasSigningPhone turns true as soon as any contact has a non-null signing
                    // phone. It is never set back to false here.
                    customer.HasSigningPhone = true;
                }
                contacts.Add(contact);
            }
            dr.Close();
            cmd.Dispose();
            
            // These calls run only after the readers are closed and the command is disposed, since
            // each one runs its own commands on sqlConnection.
            customer.ShipAddress = getAddress(ShipAddressID);
            customer.BillAddress = getAddress(BillAddressID);
            customer.GroupID = getCustomerGroupID(customer.ID);
            customer.GroupIDs = getCustomerGroupIDs(customer.ID);
            // The pay term comes from the single group chosen by getCustomerGroupID, not from the
            // GroupIDs list.
            customer.GroupPayTerm = getCustomerGroupPayTerm(customer.GroupID);
            return customer;
        }

        /// <summary>
        /// Lists customers on at least one route row with Passive -1 whose balance is non-zero,
        /// each with only ExtCode, Name, ID and Balance set. DISTINCT folds a customer that appears
        /// on several routes into one entry, since its selected columns are identical.
        /// </summary>
        public ArrayList getCustomers()
        {
            ArrayList arC = new ArrayList();
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "select DISTINCT C.Extcode,C.Name,C.ID,C.Balance from tblCustomer C INNER JOIN tblCustomerOnROute COR on C.ID=COR.CustomerId where COR.Passive=-1 and C.Balance <> 0";
            
            SqlCommonDataReader dr = cmd.ExecuteReader();
            while (dr.Read())
            {
                clsCustomer customer = new clsCustomer();
                if (!dr.IsDBNull(0))
                {
                    customer.ExtCode = dr.GetString(0);
                }
                if (!dr.IsDBNull(1))
                {
                    customer.Name = dr.GetString(1);
                }
                if (!dr.IsDBNull(2))
                {
                    customer.ID = dr.GetInt32(2);
                }
                if (!dr.IsDBNull(3))
                {
                    customer.Balance = dr.GetDouble(3);
                }
                arC.Add(customer);
            }
            dr.Close();
            cmd.Dispose();
            return arC;
        }
        /// <summary>
        /// Returns the ID of a salesman row with Active 1; when several match, ExecuteScalar takes
        /// the first row. Any exception, including unboxing the null that ExecuteScalar gives when
        /// no row matches, results in -1.
        /// </summary>
        public int getDBOwnerId()
        {
            SqlCommonCommand cmd = null;
            int ownerid = -1;
            try
            {
                cmd = sqlConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "SELECT ID FROM tblSalesMan WHERE Active = 1";
                ownerid = (int)cmd.ExecuteScalar();
            }
            catch
            {
                ownerid = -1;
            }
            finally
            {
                cmd.Dispose();
            }

            return ownerid;
        }
        /// <summary>
        /// Loads one tblAddress row and then resolves its language, country and city names with
        /// three further queries. The row comes from SELECT * and is read by ordinal, so the
        /// mapping depends on the table's column order: column 0 and columns 18 to 20 are not read.
        /// When no address row matches, the IDs keep their defaults and the lookups still run with
        /// them.
        /// </summary>
        public clsAddress getAddress(int id)
        {
            clsAddress address = new clsAddress();
            SqlCommonParameter paramID = new SqlCommonParameter("@ID", id);
            paramID.SqlDbType = SqlDbType.Int;
            paramID.Size = 4;
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "Select * FROM tblAddress WHERE ID = ? ;";
            cmd.Parameters.Add(paramID);
            SqlCommonDataReader dr = cmd.ExecuteReader();
            if (dr.Read())
            {
                if (!dr.IsDBNull(1))
                {
                    address.MainID = dr.GetInt32(1);
                }
                if (!dr.IsDBNull(2))
                {
                    address.Address1 = dr.GetString(2);
                }
                if (!dr.IsDBNull(3))
                {
                    address.Address2 = dr.GetString(3);
                }
                if (!dr.IsDBNull(4))
                {
                    address.Contact = dr.GetString(4);
                }
                if (!dr.IsDBNull(5))
                {
                    address.LanguageID = dr.GetInt32(5);
                }
                if (!dr.IsDBNull(6))
                {
                    address.Street = dr.GetString(6);
                }
                if (!dr.IsDBNull(7))
                {
                    address.AppNo = dr.GetString(7);
                }
                if (!dr.IsDBNull(8))
                {
                    address.District = dr.GetString(8);
                }
                if (!dr.IsDBNull(9))
                {
                    address.Quarter = dr.GetString(9);
                }
                if (!dr.IsDBNull(10))
                {
                    address.Web = dr.GetString(10);
                }
                if (!dr.IsDBNull(11))
                {
                    address.EMail = dr.GetString(11);
                }
                if (!dr.IsDBNull(12))
                {
                    address.Phone1 = dr.GetString(12);
                }
                if (!dr.IsDBNull(13))
                {
                    address.Phone2 = dr.GetString(13);
                }
                if (!dr.IsDBNull(14))
                {
                    address.Fax = dr.GetString(14);
                }
                if (!dr.IsDBNull(15))
                {
                    address.SubCity = dr.GetString(15);
                }
                if (!dr.IsDBNull(16))
                {
                    address.CityID = dr.GetInt32(16);
                }
                if (!dr.IsDBNull(17))
                {
                    address.CountryID = dr.GetInt32(17);
                }
                if (!dr.IsDBNull(21))
                {
                    address.Gsm1 = dr.GetString(21);
                }
                if (!dr.IsDBNull(22))
                {
                    address.Gsm2 = dr.GetString(22);
                }
            }
            dr.Close();
            cmd.Dispose();

            cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "Select Name FROM tblLanguage WHERE ID = " + address.LanguageID + ";";
            object obj = cmd.ExecuteScalar();
            // ExecuteScalar returns null when no row matches, which leaves Language unset.
            if (obj != null)
            {
                address.Language = (string)obj;
            }
            cmd.Dispose();

            cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "Select Name FROM tblCountry WHERE ID = " + address.CountryID + ";";
            obj = cmd.ExecuteScalar();
            if (obj != null)
            {
                address.Country = (string)obj;
            }
            cmd.Dispose();
            cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "Select Name, RegionId FROM tblCity WHERE ID = " + address.CityID + ";";
            dr = cmd.ExecuteReader();
            // RegionID is set only when a city row exists and its RegionId is not NULL.
            if (dr.Read())
            {
                address.City = (string)dr[0];
                if (!dr.IsDBNull(1))
                {
                    address.RegionID = (int)dr[1];
                }
            }
            dr.Close();
            cmd.Dispose();
            return address;
        }

        #endregion

        #region product functions


        /// <summary>
        /// Loads the product and then hands that same object, with the pattern strings and pay term
        /// ID, to getPrice. Whatever getPrice sets on the product is part of what is returned.
        /// </summary>
        public clsProduct getProduct(int productID, string pattern1, string pattern2, int paytermId, string pattern3, string pattern4, string pattern5, string pattern6, string pattern7)
        {
            clsProduct product = getProduct(productID);
            getPrice(product, pattern1, pattern2, paytermId, pattern3, pattern4, pattern5, pattern6, pattern7);
            return product;
        }

        /// <summary>
        /// Loads one product joined to its VAT and unit rows, by ordinal over columns 0 to 37. A
        /// column added to the SELECT must keep the ordinals below in step. When the joins match
        /// nothing, only ID is set.
        /// </summary>
        public clsProduct getProduct(int productID)
        {
            clsProduct product = new clsProduct();
            product.ID = productID;
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "Select P.ExtCode, P.SpeCode, P.CyphCode, P.GroupID, P.AltProductID, P.Name, " +
                "P.Unit2X, P.Unit3X, P.Unit4X, P.Unit5X, P.Quota, P.StockAlert, P.VatID, V.Value, P.UnitID, U.Unit1, U.Unit2, U.Unit3, " +
                "U.Unit4, U.Unit5, " +
                "P.GroupCode1, P.GroupCode2, P.GroupCode3, P.GroupCode4, P.GroupCode5, P.GroupCode6, P.GroupCode7, P.GroupCode8, P.GroupCode9, P.GroupCode10," +
                " P.ContentAmount as Content, P.IsHighLight as highlight," +
                " P.ExtType as ExtType, P.AllowedSalesUnits, P.MinimumOrderQuantity, P.OrderQuantityFactor, P.CompanyId, P.VanStock " +
                " FROM tblProduct AS P, tblVat AS V, tblUnit AS U Where P.ID = " + productID + " AND P.VatID = V.ID AND P.UnitID = U.ID;";
            
            SqlCommonDataReader dr = cmd.ExecuteReader();
            if (dr.Read())
            {
                if (!dr.IsDBNull(0))
                {
                    product.ExtCode = dr.GetString(0);
                }
                if (!dr.IsDBNull(1))
                {
                    product.SpeCode = dr.GetString(1);
                }
                if (!dr.IsDBNull(2))
                {
                    product.CyphCode = dr.GetString(2);
                }
                if (!dr.IsDBNull(3))
                {
                    product.GroupID = dr.GetInt32(3);
                }
                if (!dr.IsDBNull(4))
                {
                    product.AlternativeID = dr.GetInt32(4);
                }
                if (!dr.IsDBNull(5))
                {
                    product.Name = dr.GetString(5);
                }
                if (!dr.IsDBNull(6))
                {
                    product.Unit2X = dr.GetInt32(6);
                }
                if (!dr.IsDBNull(7))
                {
                    product.Unit3X = dr.GetInt32(7);
                }
                if (!dr.IsDBNull(8))
                {
                    product.Unit4X = dr.GetInt32(8);
                }
                if (!dr.IsDBNull(9))
                {
                    product.Unit5X = dr.GetInt32(9);
                }
                if (!dr.IsDBNull(10))
                {
                    product.Quota = dr.GetInt32(10);
                }
                if (!dr.IsDBNull(11))
                {
                    product.StockAlert = dr.GetInt32(11);
                }
                if (!dr.IsDBNull(12))
                {
                    product.VatID = dr.GetInt32(12);
                }
                if (!dr.IsDBNull(13))
                {
                    // The VAT percentage comes from tblVat.Value through the VatID join and is
                    // read as an int.
                    product.VatPer = dr.GetInt32(13);
                }
                if (!dr.IsDBNull(14))
                {
                    product.UnitID = dr.GetInt32(14);
                }
                if (!dr.IsDBNull(15))
                {
                    product.Unit1 = dr.GetString(15);
                }
                if (!dr.IsDBNull(16))
                {
                    product.Unit2 = dr.GetString(16);
                }
                if (!dr.IsDBNull(17))
                {
                    product.Unit3 = dr.GetString(17);
                }
                if (!dr.IsDBNull(18))
                {
                    product.Unit4 = dr.GetString(18);
                }
                if (!dr.IsDBNull(19))
                {
                    product.Unit5 = dr.GetString(19);
                }
                if (!dr.IsDBNull(20))
                {
                    product.GroupCode1 = dr.GetInt32(20);
                }
                if (!dr.IsDBNull(21))
                {
                    product.GroupCode2 = dr.GetInt32(21);
                }
                if (!dr.IsDBNull(22))
                {
                    product.GroupCode3 = dr.GetInt32(22);
                }
                if (!dr.IsDBNull(23))
                {
                    product.GroupCode4 = dr.GetInt32(23);
                }
                if (!dr.IsDBNull(24))
                {
                    product.GroupCode5 = dr.GetInt32(24);
                }
                if (!dr.IsDBNull(25))
                {
                    product.GroupCode6 = dr.GetInt32(25);
                }
                if (!dr.IsDBNull(26))
                {
                    product.GroupCode7 = dr.GetInt32(26);
                }
                if (!dr.IsDBNull(27))
                {
                    product.GroupCode8 = dr.GetInt32(27);
                }
                if (!dr.IsDBNull(28))
                {
                    product.GroupCode9 = dr.GetInt32(28);
                }
                if (!dr.IsDBNull(29))
                {
                    product.GroupCode10 = dr.GetInt32(29);
                }
                // ContentAmount is the one fractional field here and is read as a double.
                if (!dr.IsDBNull(30))
                {
                    product.ContentAmount = dr.GetDouble(30);
                }
                if (!dr.IsDBNull(31))
                {
                    product.isHighLight = dr.GetInt32(31);
                }
                if (!dr.IsDBNull(32))
                {
                    product.ExtType = dr.GetInt32(32);
                }
                if (!dr.IsDBNull(33))
                {
                    product.AllowedSalesUnits = dr.GetString(33);
                }
                if (!dr.IsDBNull(34))
                {
                    product.MinimumOrderQuantity = dr.GetInt32(34);
                }
                if (!dr.IsDBNull(35))
                {
                    product.OrderQuantityFactor = dr.GetInt32(35);
                }
                if (!dr.IsDBNull(36))
                {
                    product.CompanyID = dr.GetInt32(36);
                }
                if (!dr.IsDBNull(37))
                {
                    product.VanStock = dr.GetInt32(37);
                }
            }
            dr.Close();
            cmd.Dispose();
            return product;
        }

        #endregion
	}
}
