/*
 * Writes customer records and their address, tax and risk rows to the database over the class's
 * shared sqlConnection, and removes or checks related order, dispatch, route and product data. A
 * customer save first inserts its address, tax and risk rows and reads each new ID back as the
 * table's largest ID. It then stores those IDs in a newly inserted tblCustomer row. The new
 * customer ID replaces the old one in route, survey, order and parent-customer references before
 * the old customer row is deleted, so an edit is kept as a fresh row rather than an update. The
 * dependent inserts have to run before the customer insert, and the references have to move before
 * the delete.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Data.Common;
using bravaNia.SqlCommon;
using bravaNia.DTO;

namespace bravaNia.DB
{
    public partial class clsDB
    {
        /// <summary>
        /// Inserts the customer with its optional group codes, balance, payment term and
        /// eligible-operation fields. It then moves every reference from customer.ID to the new row
        /// and sets customer.ID to it. Address, tax and risk rows are inserted first so their IDs
        /// can go into the customer row.
        /// </summary>
        public void saveFairCustomer(clsCustomer customer)
        {
            int billAddressID = saveAddress(customer.BillAddress);

            // When bill and ship address are the same object, one address row serves both; two
            // separate objects with equal contents still produce two address rows.
            int shipAddressID = billAddressID;
            if (!ReferenceEquals(customer.BillAddress, customer.ShipAddress))
                shipAddressID = saveAddress(customer.ShipAddress);

            // saveTax and saveRisk insert a new row on every save; the customer's existing TaxID
            // and RiskID only fill those rows' MainID columns.
            int taxID = saveTax(customer);

            int riskID = saveRisk(customer);

            SqlCommonCommand com = sqlConnection.CreateCommand();
            com.CommandType = CommandType.Text;
            // The column list and the VALUES list are built in parallel, so each optional column
            // added below needs its value appended at the same position further down.
            com.CommandText = "INSERT INTO tblCustomer(" +
                              "MainID " +
                              ",ExtCode" +
                              ", SpeCode" +
                              ", CyphCode" +
                              ", Balance" +
                              ", BillAddressID" +
                              ",ShipAddressID" +
                              ", Name " +
                              ",TaxID " +
                              ",RiskID" +
                              ", ShipDays" +
                              ", Status" +
                              ", DefaultPaytermID" +
                              ", EligibleOperation";
            // A group code is written only when it is above zero; a zero or negative code leaves
            // the column out of the insert, so it takes the table's default.
            if (customer.GroupCode1 > 0) com.CommandText += ", GroupCode1";
            if (customer.GroupCode2 > 0) com.CommandText += ", GroupCode2";
            if (customer.GroupCode3 > 0) com.CommandText += ", GroupCode3";
            if (customer.GroupCode4 > 0) com.CommandText += ", GroupCode4";
            if (customer.GroupCode5 > 0) com.CommandText += ", GroupCode5";
            if (customer.GroupCode6 > 0) com.CommandText += ", GroupCode6";
            if (customer.GroupCode7 > 0) com.CommandText += ", GroupCode7";
            if (customer.GroupCode8 > 0) com.CommandText += ", GroupCode8";
            if (customer.GroupCode9 > 0) com.CommandText += ", GroupCode9";
            if (customer.GroupCode10 > 0) com.CommandText += ", GroupCode10";
            com.CommandText += ") ";
            com.CommandText += "VALUES (@MainID, " +
                                      "@ExtCode, " +
                                      "@SpeCode, " +
                                      "@CyphCode, " +
                                      "@Balance, " +
                                      "@BillAddressID, " +
                                      "@ShipAddressID, " +
                                      "@Name, " +
                                      "@TaxID, " +
                                      "@RiskID, " +
                                      "@ShipDays, @Status, " +
                                      "@DefaultPaytermID, " +
                                      "@EligibleOperation";
            // The group codes go into the SQL text as literal numbers, in the same order as their
            // columns. For example, with only GroupCode2 = 7 set, the statement ends "...,
            // EligibleOperation, GroupCode2) VALUES (..., @EligibleOperation, 7);".
            if (customer.GroupCode1 > 0) com.CommandText += ", " + customer.GroupCode1;
            if (customer.GroupCode2 > 0) com.CommandText += ", " + customer.GroupCode2;
            if (customer.GroupCode3 > 0) com.CommandText += ", " + customer.GroupCode3;
            if (customer.GroupCode4 > 0) com.CommandText += ", " + customer.GroupCode4;
            if (customer.GroupCode5 > 0) com.CommandText += ", " + customer.GroupCode5;
            if (customer.GroupCode6 > 0) com.CommandText += ", " + customer.GroupCode6;
            if (customer.GroupCode7 > 0) com.CommandText += ", " + customer.GroupCode7;
            if (customer.GroupCode8 > 0) com.CommandText += ", " + customer.GroupCode8;
            if (customer.GroupCode9 > 0) com.CommandText += ", " + customer.GroupCode9;
            if (customer.GroupCode10 > 0) com.CommandText += ", " + customer.GroupCode10;
            com.CommandText += ");";
            com.Parameters.Add(new SqlCommonParameter("@MainID", SqlDbType.Int)).Value = customer.MainID;
            com.Parameters.Add(new SqlCommonParameter("@ExtCode", SqlDbType.NVarChar)).Value = customer.ExtCode;
            com.Parameters.Add(new SqlCommonParameter("@SpeCode", SqlDbType.NVarChar)).Value = customer.SpeCode;
            com.Parameters.Add(new SqlCommonParameter("@CyphCode", SqlDbType.NVarChar)).Value = customer.CyphCode;
            com.Parameters.Add(new SqlCommonParameter("@Balance", SqlDbType.Float)).Value = customer.Balance;
            com.Parameters.Add(new SqlCommonParameter("@BillAddressID", SqlDbType.Int)).Value = billAddressID;
            com.Parameters.Add(new SqlCommonParameter("@ShipAddressID", SqlDbType.Int)).Value = shipAddressID;
            com.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = customer.Name;
            com.Parameters.Add(new SqlCommonParameter("@TaxID", SqlDbType.Int)).Value = taxID;
            com.Parameters.Add(new SqlCommonParameter("@RiskID", SqlDbType.Int)).Value = riskID;
            com.Parameters.Add(new SqlCommonParameter("@ShipDays", SqlDbType.NVarChar)).Value = customer.ShipDays;
            // Status is 1 for a customer whose MainID is -1 and 0 for any other MainID.
            com.Parameters.Add(new SqlCommonParameter("@Status", SqlDbType.Int)).Value = customer.MainID == -1 ? 1 : 0;
            com.Parameters.Add(new SqlCommonParameter("@DefaultPaytermID", SqlDbType.Int)).Value = customer.DefaultPaytermID;
            com.Parameters.Add(new SqlCommonParameter("@EligibleOperation", SqlDbType.NVarChar)).Value = customer.EligibleOperations;
            com.ExecuteNonQuery();
            // The same command object is reused; its parameters stay attached, but the new text
            // uses none of them. The ID read back is the largest in tblCustomer, which is the row
            // just inserted only if no other insert into that table runs between the two
            // statements.
            com.CommandText = "SELECT MAX(ID) FROM tblCustomer";
            object retVal = com.ExecuteScalar();
            // currID is -1 when the query result is null.
            int currID = retVal != null ? int.Parse(retVal.ToString()) : -1;
            // Called with both the old and the new ID, before references are moved and the old row
            // is deleted.
            saveCustomerGroup(customer.ID, currID, customer.GroupID);
            // The block is skipped only when both the old and the new ID are -1. The four updates
            // point route, survey, order and child-customer rows at currID before deleteCustomer
            // removes the old row, so those rows are not left pointing at a deleted ID.
            if (customer.ID != -1 || currID != -1)
            {
                updateCustomerIDOnRoute(customer.ID, currID);
                updateCustomerIDSurveyTrans(customer.ID, currID);
                updateCustomerIDOrderList(customer.ID, currID);
                updateCustomerIDParent(customer.ID, currID);
                deleteCustomer(customer.ID);
            }
            // The caller's object ends up holding the new row's ID, so saving the same object
            // again replaces this new row in turn.
            customer.ID = currID;
            com.Dispose();
        }

        /// <summary>
        /// Inserts a customer the same way as saveFairCustomer, but with a shorter column set that
        /// includes tapdk and has no group codes, payment term, balance or eligible operations.
        /// </summary>
        public void saveCustomer(clsCustomer customer)
        {
            int billAddressID = saveAddress(customer.BillAddress);

            int shipAddressID = billAddressID;
            if (!ReferenceEquals(customer.BillAddress, customer.ShipAddress))
                shipAddressID = saveAddress(customer.ShipAddress);

            int taxID = saveTax(customer);

            int riskID = saveRisk(customer);

            SqlCommonCommand com = sqlConnection.CreateCommand();
            com.CommandType = CommandType.Text;
            com.CommandText = "INSERT INTO tblCustomer(" +
                              "MainID " +
                              ",BillAddressID" +
                              ",ShipAddressID" +
                              ", Name " +
                              ",TaxID " +
                              ",RiskID" +
                              ", ShipDays" +
                              ", ExtCode" +
                              ", Status" +
                              ", tapdk) ";
            // The ten '?' markers are filled from the parameters in the order they are added
            // below, so that order has to match the column list; the parameter names do not decide
            // the match.
            com.CommandText += "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?);";
            com.Parameters.Add(new SqlCommonParameter("MainID", SqlDbType.Int)).Value = customer.MainID;
            com.Parameters.Add(new SqlCommonParameter("BillAddressID", SqlDbType.Int)).Value = billAddressID;
            com.Parameters.Add(new SqlCommonParameter("ShipAddressID", SqlDbType.Int)).Value = shipAddressID;
            com.Parameters.Add(new SqlCommonParameter("Name", SqlDbType.NVarChar)).Value = customer.Name;
            com.Parameters.Add(new SqlCommonParameter("TaxID", SqlDbType.Int)).Value = taxID;
            com.Parameters.Add(new SqlCommonParameter("RiskID", SqlDbType.Int)).Value = riskID;
            com.Parameters.Add(new SqlCommonParameter("ShipDays", SqlDbType.NVarChar)).Value = customer.ShipDays;
            com.Parameters.Add(new SqlCommonParameter("ExtCode", SqlDbType.NVarChar)).Value = customer.ExtCode;
            com.Parameters.Add(new SqlCommonParameter("Status", SqlDbType.Int)).Value = customer.MainID == -1 ? 1 : 0;
            com.Parameters.Add(new SqlCommonParameter("tapdk", SqlDbType.NVarChar)).Value = customer.Tapdk;
            com.ExecuteNonQuery();
            com.CommandText = "SELECT MAX(ID) FROM tblCustomer";
            object retVal = com.ExecuteScalar();
            int currID = retVal != null ? int.Parse(retVal.ToString()) : -1;
            saveCustomerGroup(customer.ID, currID, customer.GroupID);
            if (customer.ID != -1 || currID != -1)
            {
                updateCustomerIDOnRoute(customer.ID, currID);
                updateCustomerIDSurveyTrans(customer.ID, currID);
                updateCustomerIDOrderList(customer.ID, currID);
                updateCustomerIDParent(customer.ID, currID);
                deleteCustomer(customer.ID);
            }
            customer.ID = currID;
            com.Dispose();
        }

        /// <summary>
        /// Returns the ID of a survey with IsNewCustomer = 1 and Passive = -1, or 0 when the query
        /// gives no usable value; if several surveys match, ExecuteScalar yields the first row's
        /// ID.
        /// </summary>
        public int getCustomerGroupSurveyId()
        {
            int result = 0;
            SqlCommonCommand com = sqlConnection.CreateCommand();
            com.CommandType = CommandType.Text;
            com.CommandText = "SELECT ID FROM tblSurvey WHERE IsNewCustomer = 1 AND Passive = -1;";
            object retVal = com.ExecuteScalar();
            if (NotNull(retVal))
                result = (int)retVal;
            com.Dispose();
            return result;
        }

        /// <summary>
        /// Points every tblCustomerOnRoute row from customerID to newID. Both IDs are ints, so
        /// concatenating them into the SQL text adds only digits and a minus sign.
        /// </summary>
        private void updateCustomerIDOnRoute(int customerID, int newID)
        {
            SqlCommonCommand com = sqlConnection.CreateCommand();
            com.CommandType = CommandType.Text;
            com.CommandText = "UPDATE tblCustomerOnRoute SET CustomerID = " + newID + " WHERE CustomerID = " + customerID + ";";
            com.ExecuteNonQuery();
            com.Dispose();
        }

        /// <summary>
        /// Same re-pointing for survey transactions, so they follow the customer to its new row.
        /// </summary>
        private void updateCustomerIDSurveyTrans(int customerID, int newID)
        {
            SqlCommonCommand com = sqlConnection.CreateCommand();
            com.CommandType = CommandType.Text;
            com.CommandText = "UPDATE tblSurveyTrans SET CustomerID = " + newID + " WHERE CustomerID = " + customerID + ";";
            com.ExecuteNonQuery();
            com.Dispose();
        }

        /// <summary>
        /// Same re-pointing for order lists, so existing orders follow the customer to its new row.
        /// </summary>
        private void updateCustomerIDOrderList(int customerID, int newID)
        {
            SqlCommonCommand com = sqlConnection.CreateCommand();
            com.CommandType = CommandType.Text;
            com.CommandText = "UPDATE tblOrderList SET CustomerID = " + newID + " WHERE CustomerID = " + customerID + ";";
            com.ExecuteNonQuery();
            com.Dispose();
        }

        /// <summary>
        /// Re-points child customers whose ParentCustomerID is the old ID to the new ID.
        /// </summary>
        private void updateCustomerIDParent(int customerID, int newID)
        {
            SqlCommonCommand com = sqlConnection.CreateCommand();
            com.CommandType = CommandType.Text;
            com.CommandText = "UPDATE tblCustomer SET ParentCustomerID = " + newID + " WHERE ParentCustomerID = " + customerID + ";";
            com.ExecuteNonQuery();
            com.Dispose();
        }

        /// <summary>
        /// Removes the old customer row once the four references have moved; an ID that matches no
        /// row deletes nothing.
        /// </summary>
        private void deleteCustomer(int customerID)
        {
            SqlCommonCommand com = sqlConnection.CreateCommand();
            com.CommandType = CommandType.Text;
            com.CommandText = "DELETE FROM tblCustomer WHERE ID = " + customerID;
            com.ExecuteNonQuery();
            com.Dispose();
        }

        /// <summary>
        /// Updates in place every tblAddress row whose MainId equals address.MainID. A null field
        /// is written as a single space rather than NULL. The nine parameters follow the SET order
        /// because the markers are positional, and fields such as Street, CityID or Email are not
        /// touched here.
        /// </summary>
        public void updateAddress(clsAddress address)
        {
            SqlCommonCommand com = sqlConnection.CreateCommand();
            com.CommandType = CommandType.Text;
            string strSql = "UPDATE tblAddress SET Address1=?,Address2=?,SubCity=?,Contact=?,Phone1=?,Phone2=?,Fax=?,Gsm1=?,Gsm2=? WHERE MainId=" + address.MainID;
            com.Parameters.Add(new SqlCommonParameter("Address1", SqlDbType.NVarChar)).Value = address.Address1 == null ? " " : address.Address1;
            com.Parameters.Add(new SqlCommonParameter("Address2", SqlDbType.NVarChar)).Value = address.Address2 == null ? " " : address.Address2;
            com.Parameters.Add(new SqlCommonParameter("SubCity", SqlDbType.NVarChar)).Value = address.SubCity == null ? " " : address.SubCity;
            com.Parameters.Add(new SqlCommonParameter("Contact", SqlDbType.NVarChar)).Value = address.Contact == null ? " " : address.Contact;
            com.Parameters.Add(new SqlCommonParameter("Phone1", SqlDbType.NVarChar)).Value = address.Phone1 == null ? " " : address.Phone1;
            com.Parameters.Add(new SqlCommonParameter("Phone2", SqlDbType.NVarChar)).Value = address.Phone2 == null ? " " : address.Phone2;
            com.Parameters.Add(new SqlCommonParameter("Fax", SqlDbType.NVarChar)).Value = address.Fax == null ? " " : address.Fax;
            com.Parameters.Add(new SqlCommonParameter("Gsm1", SqlDbType.NVarChar)).Value = address.Gsm1 == null ? " " : address.Gsm1;
            com.Parameters.Add(new SqlCommonParameter("Gsm2", SqlDbType.NVarChar)).Value = address.Gsm2 == null ? " " : address.Gsm2;
            com.CommandText = strSql;
            com.ExecuteNonQuery();
            com.Dispose();
        }

        /// <summary>
        /// Inserts one tblAddress row and returns the table's largest ID afterwards, or -1 when
        /// that query returns null. City must not be null, since its Length is read first.
        /// </summary>
        private int saveAddress(clsAddress address)
        {
            // A city name without a positive CityID is resolved by looking the name up in tblCity.
            // When a match is found, its ID is written back to the caller's address object. When
            // none is found, CityID keeps its value and the CityID column is left out below.
            if (address.City.Length > 0 && address.CityID <= 0)
            {
                SqlCommonCommand cityCom = sqlConnection.CreateCommand();
                cityCom.CommandType = CommandType.Text;
                cityCom.CommandText = "Select ID from tblCity where Name = ?";
                cityCom.Parameters.Add(new SqlCommonParameter("Name", SqlDbType.NVarChar)).Value = address.City;
                object cityID = cityCom.ExecuteScalar();
                cityCom.Dispose();
                if (cityID != null)
                {
                    address.CityID = (int)cityID;
                }
            }
            SqlCommonCommand com = sqlConnection.CreateCommand();
            com.CommandType = CommandType.Text;
            // Columns and '?' markers grow together. MainID and LanguageID always go in, text
            // fields only when non-null, and CityID and CountryID only when above zero. For
            // example, Address1 and Phone1 set, every other text field null, CityID 0 and
            // CountryID 5 give "INSERT INTO tblAddress(MainID, Address1, LanguageID, Phone1,
            // CountryID) VALUES (?, ?, ?, ?, ?)".
            string commandText = "INSERT INTO tblAddress(MainID";
            string vals = " VALUES (?";
            try
            {
                com.Parameters.Add(new SqlCommonParameter("MainID", SqlDbType.Int)).Value = address.MainID;
                if (address.Address1 != null)
                {
                    commandText += ", Address1";
                    vals += ", ?";
                    com.Parameters.Add(new SqlCommonParameter("Address1", SqlDbType.NVarChar)).Value = address.Address1;
                }
                if (address.Address2 != null)
                {
                    commandText += ", Address2";
                    vals += ", ?";
                    com.Parameters.Add(new SqlCommonParameter("Address2", SqlDbType.NVarChar)).Value = address.Address2;
                }
                if (address.Contact != null)
                {
                    commandText += ", Contact";
                    vals += ", ?";
                    com.Parameters.Add(new SqlCommonParameter("Contact", SqlDbType.NVarChar)).Value = address.Contact;
                }
                // LanguageID is added unconditionally between Contact and Street, so its marker
                // position depends on which earlier fields were present.
                commandText += ", LanguageID";
                vals += ", ?";
                com.Parameters.Add(new SqlCommonParameter("LanguageID", SqlDbType.Int)).Value = address.LanguageID;
                if (address.Street != null)
                {
                    commandText += ", Street";
                    vals += ", ?";
                    com.Parameters.Add(new SqlCommonParameter("Street", SqlDbType.NVarChar)).Value = address.Street;
                }
                if (address.AppNo != null)
                {
                    commandText += ", AppNo";
                    vals += ", ?";
                    com.Parameters.Add(new SqlCommonParameter("AppNo", SqlDbType.NVarChar)).Value = address.AppNo;
                }
                if (address.District != null)
                {
                    commandText += ", District";
                    vals += ", ?";
                    com.Parameters.Add(new SqlCommonParameter("District", SqlDbType.NVarChar)).Value = address.District;
                }
                if (address.Quarter != null)
                {
                    commandText += ", Quarter";
                    vals += ", ?";
                    com.Parameters.Add(new SqlCommonParameter("Quarter", SqlDbType.NVarChar)).Value = address.Quarter;
                }
                if (address.Web != null)
                {
                    commandText += ", Web";
                    vals += ", ?";
                    com.Parameters.Add(new SqlCommonParameter("Web", SqlDbType.NVarChar)).Value = address.Web;
                }
                if (address.EMail != null)
                {
                    commandText += ", Email";
                    vals += ", ?";
                    com.Parameters.Add(new SqlCommonParameter("EMail", SqlDbType.NVarChar)).Value = address.EMail;
                }
                if (address.Phone1 != null)
                {
                    commandText += ", Phone1";
                    vals += ", ?";
                    com.Parameters.Add(new SqlCommonParameter("Phone1", SqlDbType.NVarChar)).Value = address.Phone1;
                }
                if (address.Phone2 != null)
                {
                    commandText += ", Phone2";
                    vals += ", ?";
                    com.Parameters.Add(new SqlCommonParameter("Phone2", SqlDbType.NVarChar)).Value = address.Phone2;
                }
                if (address.Fax != null)
                {
                    commandText += ", Fax";
                    vals += ", ?";
                    com.Parameters.Add(new SqlCommonParameter("Fax", SqlDbType.NVarChar)).Value = address.Fax;
                }
                if (address.SubCity != null)
                {
                    commandText += ", SubCity";
                    vals += ", ?";
                    com.Parameters.Add(new SqlCommonParameter("SubCity", SqlDbType.NVarChar)).Value = address.SubCity;
                }
                // A CityID found by the lookup at the top of this method is written here.
                if (address.CityID > 0)
                {
                    commandText += ", CityID";
                    vals += ", ?";
                    com.Parameters.Add(new SqlCommonParameter("CityID", SqlDbType.Int)).Value = address.CityID;
                }
                if (address.CountryID > 0)
                {
                    commandText += ", CountryID";
                    vals += ", ?";
                    com.Parameters.Add(new SqlCommonParameter("CountryID", SqlDbType.Int)).Value = address.CountryID;
                }
                commandText += ")";
                vals += ")";

                com.CommandText = commandText + vals;
                // A failed insert is shown in a message box and then rethrown, so no ID is
                // returned for it.
                com.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                com.Dispose();
                throw;
            }
            com.Dispose();

            // A separate command reads the new ID, since the insert command has already been
            // disposed.
            SqlCommonCommand com2 = sqlConnection.CreateCommand();
            com2.CommandText = "SELECT MAX(ID) FROM tblAddress";
            object retVal = com2.ExecuteScalar();
            com2.Dispose();
            if (retVal != null)
            {
                return int.Parse(retVal.ToString());
            }
            return -1;
        }

        /// <summary>
        /// Overwrites the tblCustomerTax row whose ID is customer.TaxID with office name, tax
        /// number and TC number, writing a single space for null values; TaxOfficeNo is not updated
        /// here.
        /// </summary>
        private void updateTax(clsCustomer customer)
        {
            SqlCommonCommand com = sqlConnection.CreateCommand();
            com.CommandType = CommandType.Text;
            string strSql = "UPDATE tblCustomerTax SET OfficeName=?,TaxNo=?, TcNo=? WHERE ID=" + customer.TaxID;
            com.Parameters.Add(new SqlCommonParameter("OfficeName", SqlDbType.NVarChar)).Value = customer.TaxOffice == null ? " " : customer.TaxOffice;
            com.Parameters.Add(new SqlCommonParameter("TaxNo", SqlDbType.NVarChar)).Value = customer.TaxNo == null ? " " : customer.TaxNo;
            com.Parameters.Add(new SqlCommonParameter("TcNo", SqlDbType.NVarChar)).Value = customer.TCNO == null ? " " : customer.TCNO;
            com.CommandText = strSql;
            com.ExecuteNonQuery();
            com.Dispose();
        }


        /// <summary>
        /// Inserts one tblCustomerTax row built from the customer's tax fields and returns the
        /// table's largest ID, or -1 when that comes back null. A failure is shown in a message box
        /// and rethrown. The rethrow also stops the calling customer save before its customer row
        /// is inserted.
        /// </summary>
        private int saveTax(clsCustomer customer)
        {
            SqlCommonCommand com = sqlConnection.CreateCommand();
            com.CommandType = CommandType.Text;
            string commandText = "INSERT INTO tblCustomerTax(MainID";
            string vals = " VALUES (?";
            try
            {
                // The MainID column receives customer.TaxID; the customer row stores the returned
                // ID, not this value, as its TaxID.
                com.Parameters.Add(new SqlCommonParameter("MainID", SqlDbType.Int)).Value = customer.TaxID;
                if (customer.TaxOffice != null)
                {
                    commandText += ", OfficeName";
                    vals += ", ?";
                    com.Parameters.Add(new SqlCommonParameter("OfficeName", SqlDbType.NVarChar)).Value = customer.TaxOffice;
                }
                // Each optional tax field adds its column and marker only when non-null; for
                // example, TaxNo alone gives "INSERT INTO tblCustomerTax(MainID, TaxNo) VALUES (?,
                // ?)".
                if (customer.TaxOfficeNo != null)
                {
                    commandText += ", OfficeNo";
                    vals += ", ?";
                    com.Parameters.Add(new SqlCommonParameter("OfficeNo", SqlDbType.NVarChar)).Value = customer.TaxOfficeNo;
                }
                if (customer.TaxNo != null)
                {
                    commandText += ", TaxNo";
                    vals += ", ?";
                    com.Parameters.Add(new SqlCommonParameter("TaxNo", SqlDbType.NVarChar)).Value = customer.TaxNo;
                }
                if (customer.TCNO != null)
                {
                    commandText += ", TcNo";
                    vals += ", ?";
                    com.Parameters.Add(new SqlCommonParameter("TcNo", SqlDbType.NVarChar)).Value = customer.TCNO;
                }
                commandText += ")";
                vals += ")";

                com.CommandText = commandText + vals;
                com.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                com.Dispose();
                throw;
            }

            // This runs only when the insert succeeded.
            com.CommandText = "SELECT MAX(ID) FROM tblCustomerTax";
            object retVal = com.ExecuteScalar();
            com.Dispose();
            if (retVal != null)
            {
                return int.Parse(retVal.ToString());
            }
            return -1;
        }

        /// <summary>
        /// Inserts one tblCustomerRisk row with all four columns present and returns the table's
        /// largest ID, or -1 when that comes back null. Unlike saveAddress and saveTax, errors are
        /// not caught here.
        /// </summary>
        private int saveRisk(clsCustomer customer)
        {
            SqlCommonCommand com = sqlConnection.CreateCommand();
            com.CommandType = CommandType.Text;
            com.CommandText = "INSERT INTO tblCustomerRisk(" +
                            "MainID " +
                            ", RiskLimit " +
                            ",Risk" +
                            ", CheckX)";
            com.CommandText += "VALUES (?, ?, ?, ?);";
            // customer.RiskID goes into MainID, while the customer row gets the returned ID
            // instead.
            com.Parameters.Add(new SqlCommonParameter("MainID", SqlDbType.Int)).Value = customer.RiskID;
            // RiskLimit and Risk are sent as BigInt, while CheckX is sent as Int.
            com.Parameters.Add(new SqlCommonParameter("RiskLimit", SqlDbType.BigInt)).Value = customer.RiskLimit;
            com.Parameters.Add(new SqlCommonParameter("Risk", SqlDbType.BigInt)).Value = customer.Risk;
            com.Parameters.Add(new SqlCommonParameter("CheckX", SqlDbType.Int)).Value = customer.CheckX;
            com.ExecuteNonQuery();
            com.CommandText = "SELECT MAX(ID) FROM tblCustomerRisk";
            object retVal = com.ExecuteScalar();
            com.Dispose();
            if (retVal != null)
            {
                return int.Parse(retVal.ToString());
            }
            return -1;
        }

        /// <summary>
        /// Replaces the route assignments of customerId: all its existing rows are deleted, then
        /// one row is inserted per list entry. An empty list leaves the customer with no route
        /// rows.
        /// </summary>
        public void saveCustomerOnRoute(int customerId, List<CustomerOnRoute> list)
        {
            SqlCommonCommand com = sqlConnection.CreateCommand();
            com.CommandType = CommandType.Text;
            com.CommandText = "DELETE FROM tblCustomerOnRoute WHERE CustomerId = " + customerId;
            com.ExecuteNonQuery();

            foreach (CustomerOnRoute dto in list)
            {
                com.CommandText = "INSERT INTO tblCustomerOnRoute(" +
                                "RouteID" +
                                ", CustomerID" +
                                ", CustomerPosition" +
                                ", isSent" +
                                ", Passive" +
                                ", RouteType) ";
                com.CommandText += "VALUES (?, ?, ?, ?, ?, ?);";
                // The command is reused for every entry, so the previous entry's six parameters
                // are cleared first; otherwise the list would keep growing and the positional
                // markers would bind the first entry's values.
                com.Parameters.Clear();
                com.Parameters.Add(new SqlCommonParameter("RouteID", SqlDbType.Int)).Value = dto.RouteId;
                // The CustomerID written comes from each entry's CustomerId, not from the
                // customerId argument that chose the rows to delete.
                com.Parameters.Add(new SqlCommonParameter("CustomerID", SqlDbType.Int)).Value = dto.CustomerId;
                // Every new assignment starts at position 10000 with isSent 0 and Passive -1; only
                // the route and the route type vary per entry.
                com.Parameters.Add(new SqlCommonParameter("CustomerPosition", SqlDbType.Int)).Value = 10000;
                com.Parameters.Add(new SqlCommonParameter("isSent", SqlDbType.Int)).Value = 0;
                com.Parameters.Add(new SqlCommonParameter("Passive", SqlDbType.Int)).Value = -1;
                com.Parameters.Add(new SqlCommonParameter("RouteType", SqlDbType.Int)).Value = dto.RouteType;
                com.ExecuteNonQuery();
            }
            com.Dispose();
        }

        /// <summary>
        /// Removes a dispatch list and its details and unlinks visits from it; an ID of zero or
        /// below does nothing.
        /// </summary>
        public void deleteDispatch(int dispatchListId)
        {
            SqlCommonCommand com = sqlConnection.CreateCommand();
            com.CommandType = CommandType.Text;
            if (dispatchListId > 0)
            {
                // Detail rows are deleted before the list row they belong to.
                com.CommandText = "DELETE FROM tblDispatchDetail WHERE DispatchListId = " + dispatchListId;
                com.ExecuteNonQuery();

                com.CommandText = "DELETE FROM tblDispatchList WHERE ID = " + dispatchListId;
                com.ExecuteNonQuery();

                // Visits that referred to the deleted list get DispatchListId 0 and isSent = 1.
                com.CommandText = "UPDATE tblVisit SET DispatchListId = 0, isSent = 1 WHERE DispatchListId = " + dispatchListId + ";";
                com.ExecuteNonQuery();
            }
            com.Dispose();
        }

        /// <summary>
        /// Deletes an order's detail rows and list row, then clears the matching visit link; an ID
        /// of zero or below does nothing.
        /// </summary>
        public void deleteOrder(int orderListId, bool IsBackOrder)
        {
            SqlCommonCommand com = sqlConnection.CreateCommand();
            com.CommandType = CommandType.Text;
            if (orderListId > 0)
            {
                com.CommandText = "DELETE FROM tblOrderDetails WHERE OrderListID = " + orderListId;
                com.ExecuteNonQuery();

                com.CommandText = "DELETE FROM tblOrderList WHERE ID = " + orderListId;
                com.ExecuteNonQuery();

                // The flag picks which visit columns to clear: BOrderListID and boolHasBOrder for
                // a back order, OrderListID and boolHasOrder otherwise. isSent becomes 1 in both
                // cases.
                if (IsBackOrder)
                {
                    com.CommandText = "UPDATE tblVisit SET BOrderListID = 0, isSent = 1, boolHasBOrder = 0 WHERE BOrderListID = " + orderListId + ";";
                    com.ExecuteNonQuery();
                }
                else
                {
                    com.CommandText = "UPDATE tblVisit SET OrderListID = 0, isSent = 1, boolHasOrder = 0 WHERE OrderListID = " + orderListId + ";";
                    com.ExecuteNonQuery();
                }
            }
            com.Dispose();
        }

        /// <summary>
        /// Returns true when a customer belongs to one of the listed groups and the first
        /// CustomerID returned is non-zero; no matching row gives false.
        /// </summary>
        public bool checkCustomerGroup(string customerGroupIDs)
        {
            // Trailing commas are removed, so "3,5," becomes "3,5" and the list does not end in an
            // empty entry.
            customerGroupIDs = customerGroupIDs.TrimEnd(',');
            string sql = "select CustomerID from tblCustomerGroups where CustomerGroupID IN (" + toSafeIdList(customerGroupIDs) + ")";
            object retVal = ExecuteScalar(sql);
            if (retVal == null)
            {
                return false;
            }
            // The cast expects CustomerID to come back as a boxed int.
            if ((int)retVal == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true only when the number of tblProduct rows matching the list equals the number
        /// of comma-separated entries.
        /// </summary>
        public bool checkProducts(string productIDs)
        {
            productIDs = productIDs.TrimEnd(',');
            string[] list = productIDs.Split(',');
            // total counts the raw entries, while the query uses only the parseable ones. So "4,x"
            // gives total 2 against a count of at most 1 and returns false. A repeated ID, as in
            // "4,4", also gives false, because the single matching row is counted once.
            int total = list.Length;
            string sql = "SELECT COUNT(ID) FROM tblProduct WHERE ID IN (" + toSafeIdList(productIDs) + ")";
            object retVal = ExecuteScalar(sql);
            if (retVal == null)
            {
                return false;
            }
            if ((int)retVal == total)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Keeps only the entries that int.TryParse accepts and joins them with commas, so only
        /// integer text reaches the SQL. For example, "7,abc,12" becomes "7,12", and an input with
        /// no valid entry gives an empty string.
        /// </summary>
        private static string toSafeIdList(string ids)
        {
            StringBuilder safeIds = new StringBuilder();
            foreach (string part in ids.Split(','))
            {
                int id;
                // TryParse accepts surrounding whitespace and a sign, so " 7" passes as 7 and "-3"
                // passes as -3.
                if (int.TryParse(part, out id))
                {
                    if (safeIds.Length > 0)
                        safeIds.Append(',');
                    safeIds.Append(id);
                }
            }
            return safeIds.ToString();
        }
    }
}
