/*
 * Inserts, updates and deletes payment rows in tblPaymentList from '^'-separated strings, using
 * one connection held by the instance. add and update parse the same nine tokens in the same order
 * and include only the columns whose token gave a value. Integers that fail to parse stay at
 * int.MinValue, and null or empty strings are skipped. Both build their SQL in the instance fields
 * strQry and strQry2, so calls on one instance overwrite each other's text. In all three methods
 * the first token is the order ID and maps to the OrderID column.
 */
using System;
using bravaNia.Utils;
using System.Data;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
	public class DBOrderPayment {

		private SqlCommonConnection sqlConnection;

		/// <summary>
		/// Query text built by add and update; in add, strQry2 holds the VALUES part until both are
		/// joined.
		/// </summary>
		private string strQry = "";
		private string strQry2 = "";

		public DBOrderPayment(SqlCommonConnection sqlConnection)
		{
			// The passed connection is kept for every command this instance builds. When it is
			// closed, a new connection is opened and kept instead.
			this.sqlConnection = sqlConnection;
			if(sqlConnection.State == ConnectionState.Closed) {
				try {
					this.sqlConnection = new SqlCommonConnection(Settings.ConnectionString);
					this.sqlConnection.Open();
				} catch(Exception e) {
					// Any failure is rethrown as a plain Exception holding the original text, so
					// callers cannot catch it by its original type.
					throw new Exception(e.ToString());
				} finally {
					// Here sqlConnection is the constructor parameter, not the field. This closes
					// the passed connection, which was already closed, while the field keeps the
					// newly opened one.
					if (sqlConnection != null) {
						try {
							sqlConnection.Close();
						} catch (Exception e) {
							throw new Exception(e.ToString());
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Returns the largest ID in tblPaymentList after the insert, or 0 when no column had a
		/// value. Example: with ID 12, BankID 3 and Passive 0, and every other token empty or not
		/// an integer, the text is " INSERT INTO tblPaymentList (  OrderID, BankID, Passive)
		/// VALUES(  ? , ? , ? )".
		/// </summary>
		public int add(String parseString) {
			SqlCommonCommand myCommand = null;
			int ID = int.MinValue;
			int BankID = int.MinValue;
			string Branch = null;
			string CardCheckNo = null;
			string OwnerName = null;
			int OwnerIDType =int.MinValue;
			string OwnerIDNo = null;
			int CardType = int.MinValue;
			int Passive = int.MinValue;
			
			int count = 0;
			
			myCommand = sqlConnection.CreateCommand();

			myCommand.CommandType = CommandType.Text;
			StrTokenizer strTok = new StrTokenizer(parseString,new char[]{'^'});
			// A token that is missing or not an integer leaves the value at int.MinValue, which
			// later drops the column.
			try {ID = int.Parse(strTok.getNext());} catch (Exception) {}
			try {BankID = int.Parse(strTok.getNext());} catch (Exception) {}
			Branch = strTok.getNext();
			CardCheckNo = strTok.getNext();
			OwnerName = strTok.getNext();
			try {OwnerIDType = int.Parse(strTok.getNext());} catch (Exception) {}
			OwnerIDNo = strTok.getNext();
			try {CardType = int.Parse(strTok.getNext());} catch (Exception) {}
			try {Passive = int.Parse(strTok.getNext());} catch (Exception) {}
			
			strQry = " INSERT INTO tblPaymentList ( ";
			strQry2 = ") VALUES( ";

			// Each block adds its column name, its ? mark and its parameter together, keeping all
			// three in the same order.
			if (ID != int.MinValue) {
				strQry += " OrderID,";
				strQry2 += " ? ,";	
				myCommand.Parameters.Add(new SqlCommonParameter("@OrderListId",SqlDbType.Int)).Value = ID;					
				count++;
			}
	
			if (BankID != int.MinValue) {
				strQry += " BankID,";
				strQry2 += " ? ,";	
				myCommand.Parameters.Add(new SqlCommonParameter("@BankId",SqlDbType.Int)).Value = BankID;					
				count++;
			}

			if (Branch != null && !Branch.Equals(String.Empty)) {
				strQry += " Branch,";
				strQry2 += " ? ,";	
				myCommand.Parameters.Add(new SqlCommonParameter("@Branch",SqlDbType.NVarChar)).Value = Branch;					
				count++;
			}

			if (CardCheckNo != null && !CardCheckNo.Equals(String.Empty)) {
				strQry += " CardCheckNo,";
				strQry2 += " ? ,";	
				myCommand.Parameters.Add(new SqlCommonParameter("@CardCheckNo",SqlDbType.NVarChar)).Value = CardCheckNo;					
				count++;
			}
			
			if (OwnerName != null && !OwnerName.Equals(String.Empty)) {
				strQry += " OwnerName,";
				strQry2 += " ? ,";	
				myCommand.Parameters.Add(new SqlCommonParameter("@OwnerName",SqlDbType.NVarChar)).Value = OwnerName;					
				count++;
			}
			
			if (OwnerIDType != int.MinValue) {
				strQry += " OwnerIDType,";
				strQry2 += " ? ,";	
				myCommand.Parameters.Add(new SqlCommonParameter("@IdentityTypeId",SqlDbType.Int)).Value = OwnerIDType;					
				count++;
			}
			 
			if (OwnerIDNo != null && !OwnerIDNo.Equals(String.Empty)) {
				strQry += " OwnerIDNo,";
				strQry2 += " ? ,";	
				myCommand.Parameters.Add(new SqlCommonParameter("@OwnerIdNo",SqlDbType.NVarChar)).Value = OwnerIDNo;					
				count++;
			}
			
			if (CardType != int.MinValue) {
				strQry += " CardTypeID,";
				strQry2 += " ? ,";	
				myCommand.Parameters.Add(new SqlCommonParameter("@CreditCardTypeId",SqlDbType.Int)).Value = CardType;					
				count++;
			}
			
			if (Passive != int.MinValue) {
				strQry += " Passive,";
				strQry2 += " ? ,";	
				myCommand.Parameters.Add(new SqlCommonParameter("@CurrentStateId",SqlDbType.Int)).Value = Passive;					
				count++;
			}

			strQry = strQry.Substring(0,strQry.Length-1);
			strQry2 = strQry2.Substring(0,strQry2.Length-1);
			strQry2 += ")";

			strQry += strQry2;
			
			// The trimmed text is built before this check but is discarded when nothing was added.
			if (count == 0) {
				return 0;
			}
			
			myCommand.CommandText=strQry;
			
			myCommand.ExecuteNonQuery();

			// The new row's ID is read back as the maximum ID in the table, on the same connection
			// right after the insert.
			strQry = "SELECT MAX(ID) AS MID FROM tblPaymentList";
			myCommand.CommandText=strQry;
			object retVal = myCommand.ExecuteScalar();
			if (retVal != null) {
				return int.Parse(retVal.ToString());;
			} else {
				return 0;
			}

		}

		/// <summary>
		/// Unlike add, the first token is parsed without a catch, so a missing or non-numeric order
		/// ID throws before any SQL runs. Every payment row with that OrderID is removed, and the
		/// method returns 0 whether or not any row matched.
		/// </summary>
		public int delete(String parseString) {

			SqlCommonCommand myCommand = null;

			myCommand = sqlConnection.CreateCommand();

			myCommand.CommandType = CommandType.Text;
			StrTokenizer strTok = new StrTokenizer(parseString,new char[]{'^'});
			int orderID = int.Parse(strTok.getNext());
			
			strQry = "DELETE FROM tblPaymentList WHERE OrderID = ?";
			myCommand.Parameters.Add(new SqlCommonParameter("@OrderListId",SqlDbType.Int)).Value = orderID;
			myCommand.CommandText = strQry;
			
			myCommand.ExecuteNonQuery();
			
			return 0;
		}


		/// <summary>
		/// Returns 1 when no token gave a value and nothing runs, and 0 after the update. OrderID
		/// is both set and matched with the same ID, so it does not change. If ID did not parse,
		/// the key is int.MinValue while the other columns may still be set.
		/// </summary>
		public int update(String parseString) {
			SqlCommonCommand myCommand = null;
			
			int ID = int.MinValue;
			int BankID = int.MinValue;
			string Branch = null;
			string CardCheckNo = null;
			string OwnerName = null;
			int OwnerIDType  = int.MinValue;
			string OwnerIDNo = null;
			int CardType = int.MinValue;
			int Passive = int.MinValue;

			myCommand = sqlConnection.CreateCommand();
			myCommand.CommandType = CommandType.Text;

			int count = 0;

			StrTokenizer strTok = new StrTokenizer(parseString,new char[]{'^'});
			try {ID = int.Parse(strTok.getNext());} catch (Exception) {}
			try {BankID = int.Parse(strTok.getNext());} catch (Exception) {}
			Branch = strTok.getNext();
			CardCheckNo = strTok.getNext();
			OwnerName = strTok.getNext();
			try {OwnerIDType = int.Parse(strTok.getNext());} catch (Exception) {}
			OwnerIDNo = strTok.getNext();
			try {CardType = int.Parse(strTok.getNext());} catch (Exception) {}
			try {Passive = int.Parse(strTok.getNext());} catch (Exception) {}
			
			strQry = " UPDATE tblPaymentList SET ";

			if (ID != int.MinValue) {
				strQry += " OrderID = ?,";
				myCommand.Parameters.Add(new SqlCommonParameter("@OrderListId",SqlDbType.Int)).Value = ID;					
				count++;
			}
	
			if (BankID != int.MinValue) {
				strQry += " BankID = ?,";
				myCommand.Parameters.Add(new SqlCommonParameter("@BankId",SqlDbType.Int)).Value = BankID;					
				count++;
			}

			if (Branch != null && !Branch.Equals(String.Empty)) {
				strQry += " Branch = ?,";
				myCommand.Parameters.Add(new SqlCommonParameter("@Branch",SqlDbType.NVarChar)).Value = Branch;					
				count++;
			}

			if (CardCheckNo != null && !CardCheckNo.Equals(String.Empty)) {
				strQry += " CardCheckNo = ?,";
				myCommand.Parameters.Add(new SqlCommonParameter("@CardCheckNo",SqlDbType.NVarChar)).Value = CardCheckNo;					
				count++;
			}
			
			if (OwnerName != null && !OwnerName.Equals(String.Empty)) {
				strQry += " OwnerName = ?,";
				myCommand.Parameters.Add(new SqlCommonParameter("@OwnerName",SqlDbType.NVarChar)).Value = OwnerName;					
				count++;
			}
			
			if(OwnerIDType != int.MinValue) {
				strQry += " OwnerIDType = ?,";
				myCommand.Parameters.Add(new SqlCommonParameter("@IdentityTypeId",SqlDbType.Int)).Value = OwnerIDType;					
				count++;
			}
			 
			if (OwnerIDNo != null && !OwnerIDNo.Equals(String.Empty)) {
				strQry += " OwnerIDNo = ?,";
				myCommand.Parameters.Add(new SqlCommonParameter("@OwnerIdNo",SqlDbType.NVarChar)).Value = OwnerIDNo;					
				count++;
			}
			
			if (CardType != int.MinValue) {
				strQry += " CardTypeID = ?,";
				myCommand.Parameters.Add(new SqlCommonParameter("@CreditCardTypeId",SqlDbType.Int)).Value = CardType;					
				count++;
			}
			
			if (Passive != int.MinValue) {
				strQry += " Passive = ?,";
				myCommand.Parameters.Add(new SqlCommonParameter("@CurrentStateId",SqlDbType.Int)).Value = Passive;					
				count++;
			}
		
			// Drops the trailing comma. With count 0, it cuts the last character of " SET ", but
			// the text is then discarded.
			strQry = strQry.Substring(0,strQry.Length-1);
			if (count == 0) {
				return 1;
			}
			// The key parameter is added after every SET parameter because its ? comes last in the
			// text.
			strQry += " WHERE OrderID = ?";
			myCommand.Parameters.Add(new SqlCommonParameter("@KeyOrderListId",SqlDbType.Int)).Value = ID;
		
			myCommand.CommandText=strQry;
			
			myCommand.ExecuteNonQuery();
			
			return 0;
		}


	}
	
}
