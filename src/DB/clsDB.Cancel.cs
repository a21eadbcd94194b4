/*
 * Cancels order lists, dispatch lists and payments in the local database, undoing their stock and
 * customer-balance effects, and loads the newest daily-operation row. The overloads keyed by GUID
 * or by visit and document number look up a list id through tblVisit. They then pass that id and
 * their own command to the integer-id overloads, which mark the list cancelled, flag the visit as
 * sent, reverse stock line by line and post a balance transaction. A command passed in belongs to
 * the caller. When none is given, the method creates one and disposes it itself. The payment
 * methods read active payment rows and post PaymentTake transactions that raise the customer's
 * balance before they mark the rows cancelled.
 */
using System;
using System.Windows.Forms;
using bravaNia.SqlCommon;
using bravaNia.DTO;
using bravaNia.Utils;
using bravaNia;
using System.Data;

namespace bravaNia.DB
{
	public partial class clsDB
	{
		/// <summary>
		/// Finds the dispatch list linked to the visit with this unique id and cancels it through
		/// the integer overload. Dispatch follows the visit's DispatchListId and BackDispatch its
		/// BDispatchListId, and only lists whose Passive and Cancel are both -1 match. The whole
		/// cancellation runs on one command, so it shares whatever transaction the caller attached
		/// to it.
		/// </summary>
		public void cancelDispatch(string GUID, clsDB.ActionType whichtype, SqlCommonCommand sqlCommonCommand)
		{
			SqlCommonCommand sqlCommonCommand2;
			// A caller's command is reused as is, and its parameter list is cleared first so that
			// values from its previous statement are not bound to this query's placeholder.
			if (sqlCommonCommand == null)
			{
				sqlCommonCommand2 = this.sqlConnection.CreateCommand();
			}
			else
			{
				sqlCommonCommand2 = sqlCommonCommand;
				sqlCommonCommand2.Parameters.Clear();
			}
			sqlCommonCommand2.CommandType = CommandType.Text;
			try
			{
				// Only Dispatch and BackDispatch set a query here. With any other type the
				// CommandText is left unchanged, and the cancellation call below is skipped.
				if (whichtype == clsDB.ActionType.Dispatch)
				{
					sqlCommonCommand2.CommandText = "SELECT D.ID AS ID FROM tblDispatchList D INNER JOIN tblVisit V ON V.DispatchListId=D.Id AND V.UniqueId=? AND D.Passive = -1 AND D.Cancel = -1";
				}
				else if (whichtype == clsDB.ActionType.BackDispatch)
				{
					sqlCommonCommand2.CommandText = "SELECT D.ID AS ID FROM tblDispatchList D INNER JOIN tblVisit V ON V.BDispatchListId=D.Id AND V.UniqueId=? AND D.Passive = -1 AND D.Cancel = -1";
				}
				// The parameter is declared as text and receives the GUID string.
				sqlCommonCommand2.Parameters.Add(new SqlCommonParameter("UniqueId", SqlDbType.NVarChar)).Value = GUID;
				object value = sqlCommonCommand2.ExecuteScalar();
				int dispatchListId = 0;
				if (this.NotNull(value))
				{
					// No matching row leaves dispatchListId at 0, and the integer overload does nothing for
					// an id of 0 or less, so calling this twice for the same visit is harmless.
					dispatchListId = int.Parse(value.ToString());
				}
				if (whichtype == clsDB.ActionType.Dispatch)
				{
					// The command passed on is not null, so the integer overload neither creates
					// nor disposes a command of its own. It clears the parameters, reuses this
					// command, and runs inside the same transaction.
					this.cancelDispatch(dispatchListId, clsDB.ActionType.Dispatch, sqlCommonCommand2);
				}
				else if (whichtype == clsDB.ActionType.BackDispatch)
				{
					this.cancelDispatch(dispatchListId, clsDB.ActionType.BackDispatch, sqlCommonCommand2);
				}
			}
			catch
			{
				// When the command carries a transaction, it is rolled back, the user sees the
				// "transactionfailed" message and the exception is rethrown. Without a
				// transaction, the exception is swallowed and the method returns as if it had
				// succeeded.
				if (sqlCommonCommand2._base.Transaction != null)
				{
					sqlCommonCommand2._base.Transaction.Rollback();
					MessageBox.Show(Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					throw;
				}
			}
			finally
			{
				// Only a command this method created is disposed here. A command passed in stays
				// open for the caller.
				if (sqlCommonCommand == null)
				{
					sqlCommonCommand2.Dispose();
				}
			}
		}
		/// <summary>
		/// Cancels the order list of one visit, matched by visit id and the list's DocumentBeginNo,
		/// among lists whose Passive and Cancel are both -1. BackOrder follows the visit's
		/// BOrderListId. Every other type follows OrderListId and is passed on as Invoice.
		/// </summary>
		public void cancelInvoice(int VisitId, string DocumentBeginNo, clsDB.ActionType whichtype, SqlCommonCommand sqlCommonCommand)
		{
			SqlCommonCommand sqlCommonCommand2;
			if (sqlCommonCommand == null)
			{
				sqlCommonCommand2 = this.sqlConnection.CreateCommand();
			}
			else
			{
				sqlCommonCommand2 = sqlCommonCommand;
				sqlCommonCommand2.Parameters.Clear();
			}
			sqlCommonCommand2.CommandType = CommandType.Text;
			try
			{
				if (whichtype == clsDB.ActionType.BackOrder)
				{
					sqlCommonCommand2.CommandText = "SELECT O.ID AS ID FROM tblOrderList O INNER JOIN tblVisit V ON V.BOrderListId=O.Id AND V.ID = ? AND O.DocumentBeginNo = ? AND O.Passive = -1 AND O.Cancel = -1";
				}
				else
				{
					sqlCommonCommand2.CommandText = "SELECT O.ID AS ID FROM tblOrderList O INNER JOIN tblVisit V ON V.OrderListId=O.Id AND V.ID = ? AND O.DocumentBeginNo = ? AND O.Passive = -1 AND O.Cancel = -1";
				}
				// The two values are added in the same order as the two ? placeholders in the
				// query: visit id first, then the document number.
				sqlCommonCommand2.Parameters.Add(new SqlCommonParameter("ID", SqlDbType.Int)).Value = VisitId;
				sqlCommonCommand2.Parameters.Add(new SqlCommonParameter("DocumentBeginNo", SqlDbType.NVarChar)).Value = DocumentBeginNo;
				object value = sqlCommonCommand2.ExecuteScalar();
				int orderListId = 0;
				if (this.NotNull(value))
				{
					orderListId = int.Parse(value.ToString());
				}
				if (whichtype == clsDB.ActionType.BackOrder)
				{
					// forceSend and updateBalance are both false. The integer overload therefore
					// leaves tblVisit.isSent alone and skips UpdateBalance, but it still reverses
					// stock and records a payment transaction.
					this.cancelInvoice(orderListId, false, false, clsDB.ActionType.BackOrder, sqlCommonCommand2);
				}
				else
				{
					this.cancelInvoice(orderListId, false, false, clsDB.ActionType.Invoice, sqlCommonCommand2);
				}
			}
			catch
			{
				if (sqlCommonCommand2._base.Transaction != null)
				{
					sqlCommonCommand2._base.Transaction.Rollback();
					MessageBox.Show(Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					throw;
				}
			}
			finally
			{
				if (sqlCommonCommand == null)
				{
					sqlCommonCommand2.Dispose();
				}
			}
		}
		/// <summary>
		/// Same lookup as the visit-and-number overload, but keyed by the visit's unique id, with
		/// no DocumentBeginNo check. The list id found, or 0, goes to the integer overload with the
		/// same command and with forceSend and updateBalance false.
		/// </summary>
		public void cancelInvoice(string GUID, clsDB.ActionType whichtype, SqlCommonCommand sqlCommonCommand)
		{
			SqlCommonCommand sqlCommonCommand2;
			if (sqlCommonCommand == null)
			{
				sqlCommonCommand2 = this.sqlConnection.CreateCommand();
			}
			else
			{
				sqlCommonCommand2 = sqlCommonCommand;
				sqlCommonCommand2.Parameters.Clear();
			}
			sqlCommonCommand2.CommandType = CommandType.Text;
			try
			{
				if (whichtype == clsDB.ActionType.BackOrder)
				{
					sqlCommonCommand2.CommandText = "SELECT O.ID AS ID FROM tblOrderList O INNER JOIN tblVisit V ON V.BOrderListId=O.Id AND V.UniqueId=? AND O.Passive = -1 AND O.Cancel = -1";
				}
				else
				{
					sqlCommonCommand2.CommandText = "SELECT O.ID AS ID FROM tblOrderList O INNER JOIN tblVisit V ON V.OrderListId=O.Id  AND V.UniqueId=? AND O.Passive = -1 AND O.Cancel = -1";
				}
				// The GUID string is bound to a parameter declared as text, as in cancelDispatch.
				sqlCommonCommand2.Parameters.Add(new SqlCommonParameter("UniqueId", SqlDbType.NVarChar)).Value = GUID;
				object value = sqlCommonCommand2.ExecuteScalar();
				int orderListId = 0;
				if (this.NotNull(value))
				{
					orderListId = int.Parse(value.ToString());
				}
				if (whichtype == clsDB.ActionType.BackOrder)
				{
					this.cancelInvoice(orderListId, false, false, clsDB.ActionType.BackOrder, sqlCommonCommand2);
				}
				else
				{
					this.cancelInvoice(orderListId, false, false, clsDB.ActionType.Invoice, sqlCommonCommand2);
				}
			}
			catch
			{
				if (sqlCommonCommand2._base.Transaction != null)
				{
					sqlCommonCommand2._base.Transaction.Rollback();
					MessageBox.Show(Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					throw;
				}
			}
			finally
			{
				if (sqlCommonCommand == null)
				{
					sqlCommonCommand2.Dispose();
				}
			}
		}
		/// <summary>
		/// Reverses the payments found by unique id: each active, uncancelled, unclosed payment row
		/// posts a balance-restoring transaction for Invoice or Dispatch, then all rows for that
		/// visit and document number are marked Cancel = 1. Any exception is passed on to the
		/// caller.
		/// </summary>
		public void CancelPayment(string GUID, clsDB.ActionType whichType)
		{
			SqlCommonCommand sqlCommonCommand = this.sqlConnection.CreateCommand();
			bool hasPayment = false;
			try
			{
				double amount = 0.0;
				double balance = 0.0;
				double newBalance = 0.0;
				double closedAmount = 0.0;
				int customerId = 0;
				sqlCommonCommand.CommandType = CommandType.Text;
				int visitId = 0;
				string documentBeginNo = "";
				// The query only picks up rows with ClosedPaymentDetailRefCode null, so payment
				// rows that refer to another payment are not reversed here.
				sqlCommonCommand.CommandText = "SELECT P.Amount, P.EffectBalance, P.ClosedAmount,P.VisitId,V.CustomerId,P.DocumentBeginNo FROM tblPaymentDetail P,tblVisit V WHERE V.ID=P.VisitID AND P.Passive = -1 AND P.Cancel = -1 AND P.UniqueId=? AND P.ClosedPaymentDetailRefCode IS NULL;";
				// The GUID fills the single ? placeholder, compared with P.UniqueId, even though
				// the parameter is named DocumentBeginNo.
				sqlCommonCommand.Parameters.Add(new SqlCommonParameter("DocumentBeginNo", SqlDbType.NVarChar)).Value = GUID;
				SqlCommonDataReader sqlCommonDataReader = sqlCommonCommand.ExecuteReader();
				// The parameters are cleared as soon as the reader opens, so the UPDATE below
				// starts with an empty list.
				sqlCommonCommand.Parameters.Clear();
				while (sqlCommonDataReader.Read())
				{
					// A row counts only when VisitId, DocumentBeginNo and Amount are all non-null.
					// visitId and documentBeginNo are still taken from a row whose Amount is null,
					// so the UPDATE uses the last row that had those two values.
					if (!sqlCommonDataReader.IsDBNull(3))
					{
						visitId = sqlCommonDataReader.GetInt32(3);
						if (!sqlCommonDataReader.IsDBNull(5))
						{
							documentBeginNo = sqlCommonDataReader.GetString(5);
							if (!sqlCommonDataReader.IsDBNull(0))
							{
								if (!sqlCommonDataReader.IsDBNull(4))
								{
									customerId = sqlCommonDataReader.GetInt32(4);
									// getBalance is called again for each row that has a
									// CustomerId. The running balance carried forward at the end
									// of a row is therefore replaced on the next such row, and it
									// only carries over when that next row has a null CustomerId.
									balance = this.getBalance(customerId);
								}
								hasPayment = true;
								// Amount is read as a long and scaled by 0.01, so a stored 12345
								// becomes 123.45. ClosedAmount is read as a double and is not
								// scaled.
								amount = (double)sqlCommonDataReader.GetInt64(0) * 0.01;
								closedAmount = 0.0;
								if (!sqlCommonDataReader.IsDBNull(2))
								{
									closedAmount = sqlCommonDataReader.GetDouble(2);
								}
								// hasPayment was already set, so with other action types no
								// transaction is posted but the rows are still marked cancelled.
								if (whichType == clsDB.ActionType.Invoice || whichType == clsDB.ActionType.Dispatch)
								{
									// A null or 1 EffectBalance reverses the full amount.
									// Otherwise only a positive ClosedAmount is reversed. Example:
									// amount 100.00, EffectBalance 0, ClosedAmount 40.00 and
									// balance 500.00 post 40.00 and a new balance of 540.00.
									if (sqlCommonDataReader.IsDBNull(1) || sqlCommonDataReader.GetInt32(1) == 1)
									{
										newBalance = balance + amount;
										this.insertPaymentTransactionTable(customerId, balance, amount, 1, newBalance, visitId, 2, documentBeginNo, visitId, null, clsDB.DocumentTypesForPaymentTransaction.PaymentTake);
										balance = newBalance;
									}
									else if (closedAmount > 0.0)
									{
										newBalance = balance + closedAmount;
										this.insertPaymentTransactionTable(customerId, balance, closedAmount, 1, newBalance, visitId, 2, documentBeginNo, visitId, null, clsDB.DocumentTypesForPaymentTransaction.PaymentTake);
										balance = newBalance;
									}
								}
							}
						}
					}
				}
				sqlCommonDataReader.Close();
				// The UPDATE needs a visit id above 0, a non-empty document number and at least
				// one row with an amount. With no matching row nothing changes.
				if (visitId > 0 && documentBeginNo != "")
				{
					SqlCommonCommand sqlCommonCommand2 = this.sqlConnection.CreateCommand();
					sqlCommonCommand2.CommandType = CommandType.Text;
					if (hasPayment)
					{
						// The UPDATE runs on the first command; a second command is created but
						// not used.
						sqlCommonCommand.CommandText = "UPDATE tblPaymentDetail SET Cancel = ? WHERE Passive = -1 AND Cancel = -1 AND VisitId = ? AND DocumentBeginNo = ?;";
						sqlCommonCommand.Parameters.Add(new SqlCommonParameter("Cancel", SqlDbType.Int)).Value = 1;
						sqlCommonCommand.Parameters.Add(new SqlCommonParameter("VisitId", SqlDbType.Int)).Value = visitId;
						sqlCommonCommand.Parameters.Add(new SqlCommonParameter("DocumentBeginNo", SqlDbType.NVarChar)).Value = documentBeginNo;
						sqlCommonCommand.ExecuteNonQuery();
						sqlCommonCommand.Parameters.Clear();
					}
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				sqlCommonCommand.Dispose();
			}
		}
		/// <summary>
		/// Same reversal as the GUID overload, keyed directly by visit id and document number; the
		/// customer id comes from the visit up front, so every row shares one starting balance.
		/// Exceptions are passed on here as well.
		/// </summary>
		public void CancelPayment(int VisitId, string DocumentBeginNo, clsDB.ActionType whichType)
		{
			SqlCommonCommand sqlCommonCommand = this.sqlConnection.CreateCommand();
			bool hasPayment = false;
			try
			{
				double amount = 0.0;
				double balance = 0.0;
				double newBalance = 0.0;
				double closedAmount = 0.0;
				int customerId = 0;
				sqlCommonCommand.CommandType = CommandType.Text;
				// If the visit is not found, customerId and balance stay 0, and the transactions
				// are still posted with customer 0 and a starting balance of 0.
				sqlCommonCommand.CommandText = "SELECT CustomerId FROM tblVisit WHERE Id = ? ;";
				sqlCommonCommand.Parameters.Add(new SqlCommonParameter("Id", SqlDbType.Int)).Value = VisitId;
				object value = sqlCommonCommand.ExecuteScalar();
				sqlCommonCommand.Parameters.Clear();
				if (this.NotNull(value))
				{
					customerId = int.Parse(value.ToString());
					balance = this.getBalance(customerId);
				}
				// The two values fill the ? placeholders in order: VisitId, then DocumentBeginNo.
				sqlCommonCommand.CommandText = "SELECT Amount, EffectBalance, ClosedAmount FROM tblPaymentDetail WHERE Passive = -1 AND Cancel = -1 AND VisitId = ? AND DocumentBeginNo = ? AND ClosedPaymentDetailRefCode IS NULL;";
				sqlCommonCommand.Parameters.Add(new SqlCommonParameter("VisitId", SqlDbType.Int)).Value = VisitId;
				sqlCommonCommand.Parameters.Add(new SqlCommonParameter("DocumentBeginNo", SqlDbType.NVarChar)).Value = DocumentBeginNo;
				SqlCommonDataReader sqlCommonDataReader = sqlCommonCommand.ExecuteReader();
				sqlCommonCommand.Parameters.Clear();
				while (sqlCommonDataReader.Read())
				{
					// Rows with a null Amount are skipped entirely and do not set hasPayment. If
					// all rows are null, nothing is posted or cancelled.
					if (!sqlCommonDataReader.IsDBNull(0))
					{
						hasPayment = true;
						amount = (double)sqlCommonDataReader.GetInt64(0) * 0.01;
						closedAmount = 0.0;
						if (!sqlCommonDataReader.IsDBNull(2))
						{
							closedAmount = sqlCommonDataReader.GetDouble(2);
						}
						if (whichType == clsDB.ActionType.Invoice || whichType == clsDB.ActionType.Dispatch)
						{
							if (sqlCommonDataReader.IsDBNull(1) || sqlCommonDataReader.GetInt32(1) == 1)
							{
								newBalance = balance + amount;
								this.insertPaymentTransactionTable(customerId, balance, amount, 1, newBalance, VisitId, 2, DocumentBeginNo, VisitId, null, clsDB.DocumentTypesForPaymentTransaction.PaymentTake);
								// The balance is carried from row to row without being read again.
								// Example: starting at 100.00, rows of 30.00 and 20.00 post
								// 100.00→130.00 and then 130.00→150.00.
								balance = newBalance;
							}
							else if (closedAmount > 0.0)
							{
								newBalance = balance + closedAmount;
								this.insertPaymentTransactionTable(customerId, balance, closedAmount, 1, newBalance, VisitId, 2, DocumentBeginNo, VisitId, null, clsDB.DocumentTypesForPaymentTransaction.PaymentTake);
								balance = newBalance;
							}
						}
					}
				}
				sqlCommonDataReader.Close();
				SqlCommonCommand sqlCommonCommand2 = this.sqlConnection.CreateCommand();
				sqlCommonCommand2.CommandType = CommandType.Text;
				// Without a row that has an amount, the payments are not marked cancelled.
				if (hasPayment)
				{
					sqlCommonCommand.CommandText = "UPDATE tblPaymentDetail SET Cancel = ? WHERE Passive = -1 AND Cancel = -1 AND VisitId = ? AND DocumentBeginNo = ?;";
					sqlCommonCommand.Parameters.Add(new SqlCommonParameter("Cancel", SqlDbType.Int)).Value = 1;
					sqlCommonCommand.Parameters.Add(new SqlCommonParameter("VisitId", SqlDbType.Int)).Value = VisitId;
					sqlCommonCommand.Parameters.Add(new SqlCommonParameter("DocumentBeginNo", SqlDbType.NVarChar)).Value = DocumentBeginNo;
					sqlCommonCommand.ExecuteNonQuery();
					sqlCommonCommand.Parameters.Clear();
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				sqlCommonCommand.Dispose();
			}
		}
		/// <summary>
		/// Cancels every uncancelled payment on visits of customer Id that started on the last
		/// operation date. Each reversed row posts a PaymentTake transaction and calls
		/// UpdateBalance, and each visit read is flagged as sent. Two UPDATEs then set Cancel = 1
		/// on the unlinked rows of those visits and on rows linked to them. Unlike CancelPayment,
		/// this method checks neither Passive nor the action type.
		/// </summary>
		public void CancelPayments(int Id)
		{
			string lastOperationDate = this.getLastOperationDate();
			double amount = 0.0;
			int visitId = 0;
			double balance = 0.0;
			double newBalance = 0.0;
			string documentBeginNo = "";
			double closedAmount = 0.0;
			SqlCommonCommand sqlCommonCommand = this.sqlConnection.CreateCommand();
			sqlCommonCommand.CommandType = CommandType.Text;
			// The range runs from the date string as returned to 23:59:59 of that day, so it
			// covers visits started at any time on that date. The customer id is written straight
			// into the SQL text.
			sqlCommonCommand.CommandText = string.Concat(new object[]
			{
				"SELECT Amount, VisitId, DocumentBeginNo, EffectBalance, ClosedAmount FROM tblPaymentDetail WHERE Cancel = -1 AND ClosedPaymentDetailRefCode IS NULL AND VisitId IN (SELECT ID FROM tblVisit WHERE StartTime BETWEEN '",
				lastOperationDate,
				"' AND '",
				lastOperationDate,
				" 23:59:59' AND CustomerId = ",
				Id,
				");"
			});
			SqlCommonDataReader sqlCommonDataReader = sqlCommonCommand.ExecuteReader();
			while (sqlCommonDataReader.Read())
			{
				if (!sqlCommonDataReader.IsDBNull(0))
				{
					// getBalance is called again for every row, after the previous row's
					// UpdateBalance call. Each transaction's before-balance therefore comes from
					// the stored value, not from a running total.
					balance = this.getBalance(Id);
					amount = (double)sqlCommonDataReader.GetInt64(0) * 0.01;
					closedAmount = 0.0;
					if (!sqlCommonDataReader.IsDBNull(4))
					{
						closedAmount = sqlCommonDataReader.GetDouble(4);
					}
					// The after-balance here uses the full amount; the ClosedAmount branch further
					// down posts its own after-balance.
					newBalance = balance + amount;
					if (!sqlCommonDataReader.IsDBNull(1))
					{
						visitId = sqlCommonDataReader.GetInt32(1);
					}
					if (!sqlCommonDataReader.IsDBNull(2))
					{
						documentBeginNo = sqlCommonDataReader.GetString(2);
					}
					// The same choice as in CancelPayment applies: a null or 1 EffectBalance
					// reverses the full amount, and otherwise a positive ClosedAmount alone is
					// posted and added through UpdateBalance.
					if (sqlCommonDataReader.IsDBNull(3) || sqlCommonDataReader.GetInt32(3) == 1)
					{
						this.insertPaymentTransactionTable(Id, balance, amount, 1, newBalance, visitId, 2, documentBeginNo, visitId, null, clsDB.DocumentTypesForPaymentTransaction.PaymentTake);
						this.UpdateBalance(Id, amount, " + ", null);
					}
					else if (closedAmount > 0.0)
					{
						this.insertPaymentTransactionTable(Id, balance, closedAmount, 1, balance + closedAmount, visitId, 2, documentBeginNo, visitId, null, clsDB.DocumentTypesForPaymentTransaction.PaymentTake);
						this.UpdateBalance(Id, closedAmount, " + ", null);
					}
				}
				// This runs for every row, including one with a null amount; visitId keeps the
				// previous row's visit id, or 0 on the first row, when VisitId is null.
				sqlCommonCommand.CommandText = "UPDATE tblVisit SET isSent = 1 WHERE ID = " + visitId + ";";
				sqlCommonCommand.ExecuteNonQuery();
			}
			// The two UPDATEs use a second command with the same two parameters: Cancel first,
			// then CustomerId. The date is written into the text.
			SqlCommonCommand sqlCommonCommand2 = this.sqlConnection.CreateCommand();
			sqlCommonCommand2.CommandType = CommandType.Text;
			// This UPDATE has no Cancel = -1 filter, so it sets Cancel = 1 on every unlinked
			// payment row of those visits, including rows the loop skipped because their Amount
			// was null.
			string cmdText = "UPDATE tblPaymentDetail SET Cancel = ? WHERE ClosedPaymentDetailRefCode IS NULL AND VisitId IN ( SELECT ID FROM tblVisit WHERE StartTime BETWEEN '" + lastOperationDate + "' AND '" + lastOperationDate + " 23:59:59' AND CustomerId=? ) ;";
			try
			{
				sqlCommonCommand2.Parameters.Add(new SqlCommonParameter("Cancel", SqlDbType.Int)).Value = 1;
				sqlCommonCommand2.Parameters.Add(new SqlCommonParameter("CustomerId", SqlDbType.Int)).Value = Id;
				sqlCommonCommand2.CommandText = cmdText;
				sqlCommonCommand2.ExecuteNonQuery();
				sqlCommonCommand2.Parameters.Clear();
			}
			catch (Exception ex)
			{
				// A failure here is only shown in a message box. The method goes on to the second
				// UPDATE and does not rethrow.
				MessageBox.Show(ex.ToString());
			}
			// This covers the payment rows whose ClosedPaymentDetailRefCode equals the RefCode of
			// any payment on the same day's visits, which the loop above never reversed.
			cmdText = "UPDATE tblPaymentDetail SET Cancel = ? WHERE ClosedPaymentDetailRefCode IS NOT NULL AND ClosedPaymentDetailRefCode IN (SELECT RefCode FROM tblPaymentDetail WHERE VisitId IN ( SELECT ID FROM tblVisit WHERE StartTime BETWEEN '" + lastOperationDate + "' AND '" + lastOperationDate + " 23:59:59' AND CustomerId=? ));";
			try
			{
				sqlCommonCommand2.Parameters.Add(new SqlCommonParameter("Cancel", SqlDbType.Int)).Value = 1;
				sqlCommonCommand2.Parameters.Add(new SqlCommonParameter("CustomerId", SqlDbType.Int)).Value = Id;
				sqlCommonCommand2.CommandText = cmdText;
				sqlCommonCommand2.ExecuteNonQuery();
			}
			catch (Exception ex2)
			{
				MessageBox.Show(ex2.ToString());
			}
			finally
			{
				sqlCommonCommand2.Dispose();
			}
		}
		/// <summary>
		/// Cancels one order list by id and reverses its effects in a fixed order. It first marks
		/// the list cancelled and optionally flags the visit as sent. Next it finds the linked
		/// visit, reverses stock for each qualifying line, and posts one payment transaction for
		/// the document's amount. BackOrder and every other type, treated as an invoice, reverse in
		/// opposite directions.
		/// </summary>
		public void cancelInvoice(int OrderList, bool forceSend, bool updateBalance, clsDB.ActionType whichactiontype, SqlCommonCommand sqlCommonCommand)
		{
			SqlCommonCommand sqlCommonCommand2;
			if (sqlCommonCommand == null)
			{
				sqlCommonCommand2 = this.sqlConnection.CreateCommand();
			}
			else
			{
				sqlCommonCommand2 = sqlCommonCommand;
				sqlCommonCommand2.Parameters.Clear();
			}
			sqlCommonCommand2.CommandType = CommandType.Text;
			try
			{
				// An id of 0 or less does nothing. This is how the lookup overloads pass on "no
				// list found".
				if (OrderList > 0)
				{
					// One timestamp is used for CancelDate and for every stock transaction row, so
					// all rows of this cancellation carry the same time.
					DateTime now = DateTime.Now;
					// Only a row with LocalServerTransferState above 0 is changed. The stock and
					// payment reversal below runs whether or not the row was updated.
					sqlCommonCommand2.CommandText = string.Concat(new object[]
					{
						"UPDATE tblOrderList SET LocalServerTransferState = 3, Cancel = 1, CancelDate = '",
						now.ToString("yyyy-MM-dd HH:mm:ss"),
						"' WHERE LocalServerTransferState > 0 AND ID = ",
						OrderList,
						";"
					});
					sqlCommonCommand2.ExecuteNonQuery();
					// isSent is set on the visit only when forceSend is true. The lookup overloads
					// always pass false.
					if (whichactiontype == clsDB.ActionType.BackOrder)
					{
						if (forceSend)
						{
							sqlCommonCommand2.CommandText = "UPDATE tblVisit SET isSent = 1  WHERE BOrderListID = " + OrderList + ";";
							sqlCommonCommand2.ExecuteNonQuery();
						}
					}
					else
					{
						if (forceSend)
						{
							sqlCommonCommand2.CommandText = "UPDATE tblVisit SET isSent = 1  WHERE OrderListID = " + OrderList + ";";
							sqlCommonCommand2.ExecuteNonQuery();
						}
					}
					// visitId holds the linked visit id for the transaction rows; it stays 0 when no
					// visit points to this list.
					int visitId = 0;
					// Only the first visit returned is used. With no linked visit, the stock and
					// payment rows get visit id 0.
					if (whichactiontype == clsDB.ActionType.BackOrder)
					{
						sqlCommonCommand2.CommandText = "SELECT ID FROM tblVisit WHERE BOrderListID = " + OrderList + ";";
					}
					else
					{
						sqlCommonCommand2.CommandText = "SELECT ID FROM tblVisit WHERE OrderListID = " + OrderList + ";";
					}
					SqlCommonDataReader sqlCommonDataReader = null;
					sqlCommonDataReader = sqlCommonCommand2.ExecuteReader();
					if (sqlCommonDataReader.Read() && !sqlCommonDataReader.IsDBNull(0))
					{
						visitId = sqlCommonDataReader.GetInt32(0);
					}
					sqlCommonDataReader.Close();
					clsOrderList orderList2 = this.getOrderList(OrderList);
					clsCustomer customer = this.getCustomer(orderList2.customerID);
					if (whichactiontype == clsDB.ActionType.BackOrder)
					{
						// Only lines with a product and OrderDetailType 1, 20 or 21 change stock.
						for (int i = 0; i < orderList2.order.Count; i++)
						{
							clsOrderDetail clsOrderDetail = (clsOrderDetail)orderList2.order[i];
							if (clsOrderDetail.ProductID != 0)
							{
								if (clsOrderDetail.OrderDetailType == 1 || clsOrderDetail.OrderDetailType == 20 || clsOrderDetail.OrderDetailType == 21)
								{
									// Amount and SelectedUnitX are both scaled by 0.01 and
									// multiplied, and the cast to int truncates. Example: Amount
									// 300 and SelectedUnitX 1200 give 3 × 12 = 36.
									int baseQuantity = (int)Convert.ToDecimal((double)clsOrderDetail.Amount * 0.01 * ((double)clsOrderDetail.SelectedUnitX * 0.01));
									// The reversal depends on Warehousetype. Type 1 calls
									// decrementStock with "-" and writes one -1 row for warehouse
									// 1. Types 12 and 11 only write a -1 row for that warehouse.
									// Types 22 and 21 call decrementStock with "+" and write -1
									// for warehouse 12 or 11 and +1 for warehouse 1. Any other
									// value changes nothing.
									if (orderList2.Warehousetype == 1)
									{
										// A fractional result such as 2.5 was cut to 2 when the
										// document moved the stock, so 2 units are reversed here.
										this.decrementStock(clsOrderDetail.ProductID, int.Parse(baseQuantity.ToString()), "-", sqlCommonCommand2);
										this.insertStockTransactionTable(clsOrderDetail.ProductID, int.Parse(baseQuantity.ToString()), -1, orderList2.ID, 6, orderList2.DocumentBeginNo, now, 1, visitId, sqlCommonCommand2);
									}
									else if (orderList2.Warehousetype == 12)
									{
										this.insertStockTransactionTable(clsOrderDetail.ProductID, int.Parse(baseQuantity.ToString()), -1, orderList2.ID, 6, orderList2.DocumentBeginNo, now, 12, visitId, sqlCommonCommand2);
									}
									else if (orderList2.Warehousetype == 11)
									{
										this.insertStockTransactionTable(clsOrderDetail.ProductID, int.Parse(baseQuantity.ToString()), -1, orderList2.ID, 6, orderList2.DocumentBeginNo, now, 11, visitId, sqlCommonCommand2);
									}
									else if (orderList2.Warehousetype == 22)
									{
										this.decrementStock(clsOrderDetail.ProductID, int.Parse(baseQuantity.ToString()), "+", sqlCommonCommand2);
										this.insertStockTransactionTable(clsOrderDetail.ProductID, int.Parse(baseQuantity.ToString()), -1, orderList2.ID, 6, orderList2.DocumentBeginNo, now, 12, visitId, sqlCommonCommand2);
										this.insertStockTransactionTable(clsOrderDetail.ProductID, int.Parse(baseQuantity.ToString()), 1, orderList2.ID, 6, orderList2.DocumentBeginNo, now, 1, visitId, sqlCommonCommand2);
									}
									else if (orderList2.Warehousetype == 21)
									{
										this.decrementStock(clsOrderDetail.ProductID, int.Parse(baseQuantity.ToString()), "+", sqlCommonCommand2);
										this.insertStockTransactionTable(clsOrderDetail.ProductID, int.Parse(baseQuantity.ToString()), -1, orderList2.ID, 6, orderList2.DocumentBeginNo, now, 11, visitId, sqlCommonCommand2);
										this.insertStockTransactionTable(clsOrderDetail.ProductID, int.Parse(baseQuantity.ToString()), 1, orderList2.ID, 6, orderList2.DocumentBeginNo, now, 1, visitId, sqlCommonCommand2);
									}
								}
							}
						}
					}
					else
					{
						// For an invoice, every qualifying line goes back through decrementStock
						// with "+" and one +1 row for warehouse 1 with code 4, whatever the
						// Warehousetype.
						for (int j = 0; j < orderList2.order.Count; j++)
						{
							clsOrderDetail clsOrderDetail2 = (clsOrderDetail)orderList2.order[j];
							if (clsOrderDetail2.ProductID != 0)
							{
								if (clsOrderDetail2.OrderDetailType == 1 || clsOrderDetail2.OrderDetailType == 20 || clsOrderDetail2.OrderDetailType == 21)
								{
									int baseQuantity = (int)Convert.ToDecimal((double)clsOrderDetail2.Amount * 0.01 * ((double)clsOrderDetail2.SelectedUnitX * 0.01));
									this.decrementStock(clsOrderDetail2.ProductID, int.Parse(baseQuantity.ToString()), "+", sqlCommonCommand2);
									this.insertStockTransactionTable(clsOrderDetail2.ProductID, int.Parse(baseQuantity.ToString()), 1, orderList2.ID, 4, orderList2.DocumentBeginNo, now, 1, visitId, sqlCommonCommand2);
								}
							}
						}
					}
					// A back order raises the balance: with balance 500.00 and a document amount
					// of 120.00, it posts +120.00 with an after-balance of 620.00.
					if (whichactiontype == clsDB.ActionType.BackOrder)
					{
						double paymentTransactionAmount = this.getPaymentTransactionAmount(orderList2.customerID, orderList2.DocumentBeginNo, orderList2.ID);
						double balance = this.getBalance(orderList2.customerID) + paymentTransactionAmount;
						this.insertPaymentTransactionTable(orderList2.customerID, this.getBalance(orderList2.customerID), paymentTransactionAmount, 1, balance, orderList2.ID, 3, orderList2.DocumentBeginNo.ToString(), visitId, sqlCommonCommand2, clsDB.DocumentTypesForPaymentTransaction.InvoiceSellGoods);
						// The stored balance changes only when updateBalance is true. Otherwise
						// only the transaction row records the reversal.
						if (updateBalance)
						{
							this.UpdateBalance(orderList2.customerID, paymentTransactionAmount, "+", sqlCommonCommand2);
						}
					}
					else
					{
						// An invoice lowers the balance instead: 500.00 with an amount of 120.00
						// posts direction -1 and an after-balance of 380.00.
						double paymentTransactionAmount2 = this.getPaymentTransactionAmount(orderList2.customerID, orderList2.DocumentBeginNo, orderList2.ID);
						double balance2 = this.getBalance(orderList2.customerID) - paymentTransactionAmount2;
						this.insertPaymentTransactionTable(orderList2.customerID, this.getBalance(orderList2.customerID), paymentTransactionAmount2, -1, balance2, orderList2.ID, 1, orderList2.DocumentBeginNo.ToString(), visitId, sqlCommonCommand2, clsDB.DocumentTypesForPaymentTransaction.InvoiceSellGoods);
						if (updateBalance)
						{
							this.UpdateBalance(orderList2.customerID, paymentTransactionAmount2, "-", sqlCommonCommand2);
						}
					}
				}
			}
			catch
			{
				if (sqlCommonCommand2._base.Transaction != null)
				{
					sqlCommonCommand2._base.Transaction.Rollback();
					MessageBox.Show(Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					throw;
				}
			}
			finally
			{
				if (sqlCommonCommand == null)
				{
					sqlCommonCommand2.Dispose();
				}
			}
		}
		/// <summary>
		/// Cancels one dispatch list by id. It marks the list cancelled and always flags the linked
		/// visit as sent, since this method has no forceSend flag. It then reverses stock for lines
		/// of DispatchDetailType 1. Unlike cancelInvoice, no payment transaction is written. An id
		/// of 0 or less does nothing.
		/// </summary>
		public void cancelDispatch(int DispatchListID, clsDB.ActionType whichType, SqlCommonCommand sqlCommonCommand)
		{
			SqlCommonCommand sqlCommonCommand2;
			if (sqlCommonCommand == null)
			{
				sqlCommonCommand2 = this.sqlConnection.CreateCommand();
			}
			else
			{
				sqlCommonCommand2 = sqlCommonCommand;
				sqlCommonCommand2.Parameters.Clear();
			}
			sqlCommonCommand2.CommandType = CommandType.Text;
			try
			{
				if (DispatchListID > 0)
				{
					DateTime now = DateTime.Now;
					sqlCommonCommand2.CommandText = string.Concat(new object[]
					{
						"UPDATE tblDispatchList SET LocalServerTransferState = 3, Cancel = 1, CancelDate = '",
						now.ToString("yyyy-MM-dd HH:mm:ss"),
						"' WHERE LocalServerTransferState > 0 AND ID = ",
						DispatchListID,
						";"
					});
					sqlCommonCommand2.ExecuteNonQuery();
					// BackDispatch matches the visit on BDispatchListID. Every other type matches
					// it on DispatchListID, both here and in the visit lookup below.
					if (whichType == clsDB.ActionType.BackDispatch)
					{
						sqlCommonCommand2.CommandText = "UPDATE tblVisit SET isSent = 1  WHERE BDispatchListID = " + DispatchListID + ";";
						sqlCommonCommand2.ExecuteNonQuery();
					}
					else
					{
						sqlCommonCommand2.CommandText = "UPDATE tblVisit SET isSent = 1  WHERE DispatchListID = " + DispatchListID + ";";
						sqlCommonCommand2.ExecuteNonQuery();
					}
					int visitId = 0;
					if (whichType == clsDB.ActionType.BackDispatch)
					{
						sqlCommonCommand2.CommandText = "SELECT ID FROM tblVisit WHERE BDispatchListID = " + DispatchListID + ";";
					}
					else
					{
						sqlCommonCommand2.CommandText = "SELECT ID FROM tblVisit WHERE DispatchListID = " + DispatchListID + ";";
					}
					SqlCommonDataReader sqlCommonDataReader = null;
					sqlCommonDataReader = sqlCommonCommand2.ExecuteReader();
					if (sqlCommonDataReader.Read() && !sqlCommonDataReader.IsDBNull(0))
					{
						visitId = sqlCommonDataReader.GetInt32(0);
					}
					sqlCommonDataReader.Close();
					clsDispatchList dispatchList = this.getDispatchList(DispatchListID);
					clsCustomer customer = this.getCustomer(dispatchList.customerID);
					if (whichType == clsDB.ActionType.BackDispatch)
					{
						for (int i = 0; i < dispatchList.dispatch.Count; i++)
						{
							clsDispatchDetail clsDispatchDetail = (clsDispatchDetail)dispatchList.dispatch[i];
							if (clsDispatchDetail.ProductID != 0 && clsDispatchDetail.DispatchDetailType == 1)
							{
								// Quantity is not scaled by 0.01, unlike an order line's Amount.
								// Quantity 3 with SelectedUnitX 1200 gives 3 × 12 = 36, and any
								// fraction is truncated.
								int baseQuantity = (int)Convert.ToDecimal((double)clsDispatchDetail.Quantity * ((double)clsDispatchDetail.SelectedUnitX * 0.01));
								if (dispatchList.Warehousetype == 1)
								{
									this.decrementStock(clsDispatchDetail.ProductID, int.Parse(baseQuantity.ToString()), "-", sqlCommonCommand2);
									this.insertStockTransactionTable(clsDispatchDetail.ProductID, int.Parse(baseQuantity.ToString()), -1, dispatchList.ID, 8, dispatchList.DocumentBeginNo, now, 1, visitId, sqlCommonCommand2);
								}
								else if (dispatchList.Warehousetype == 12)
								{
									this.insertStockTransactionTable(clsDispatchDetail.ProductID, int.Parse(baseQuantity.ToString()), -1, dispatchList.ID, 8, dispatchList.DocumentBeginNo, now, 12, visitId, sqlCommonCommand2);
								}
								else if (dispatchList.Warehousetype == 11)
								{
									this.insertStockTransactionTable(clsDispatchDetail.ProductID, int.Parse(baseQuantity.ToString()), -1, dispatchList.ID, 8, dispatchList.DocumentBeginNo, now, 11, visitId, sqlCommonCommand2);
								}
								else if (dispatchList.Warehousetype == 22)
								{
									this.decrementStock(clsDispatchDetail.ProductID, int.Parse(baseQuantity.ToString()), "+", sqlCommonCommand2);
									this.insertStockTransactionTable(clsDispatchDetail.ProductID, int.Parse(baseQuantity.ToString()), -1, dispatchList.ID, 8, dispatchList.DocumentBeginNo, now, 12, visitId, sqlCommonCommand2);
									this.insertStockTransactionTable(clsDispatchDetail.ProductID, int.Parse(baseQuantity.ToString()), 1, dispatchList.ID, 8, dispatchList.DocumentBeginNo, now, 1, visitId, sqlCommonCommand2);
								}
								else if (dispatchList.Warehousetype == 21)
								{
									this.decrementStock(clsDispatchDetail.ProductID, int.Parse(baseQuantity.ToString()), "+", sqlCommonCommand2);
									this.insertStockTransactionTable(clsDispatchDetail.ProductID, int.Parse(baseQuantity.ToString()), -1, dispatchList.ID, 8, dispatchList.DocumentBeginNo, now, 11, visitId, sqlCommonCommand2);
									this.insertStockTransactionTable(clsDispatchDetail.ProductID, int.Parse(baseQuantity.ToString()), 1, dispatchList.ID, 8, dispatchList.DocumentBeginNo, now, 1, visitId, sqlCommonCommand2);
								}
							}
						}
					}
					else
					{
						// For a forward dispatch, each qualifying line goes back through
						// decrementStock with "+" and one +1 row for warehouse 1 with code 7,
						// whatever the Warehousetype.
						for (int j = 0; j < dispatchList.dispatch.Count; j++)
						{
							clsDispatchDetail clsDispatchDetail2 = (clsDispatchDetail)dispatchList.dispatch[j];
							if (clsDispatchDetail2.ProductID != 0 && clsDispatchDetail2.DispatchDetailType == 1)
							{
								int baseQuantity = (int)Convert.ToDecimal(clsDispatchDetail2.Quantity * ((double)clsDispatchDetail2.SelectedUnitX * 0.01));
								this.decrementStock(clsDispatchDetail2.ProductID, int.Parse(baseQuantity.ToString()), "+", sqlCommonCommand2);
								this.insertStockTransactionTable(clsDispatchDetail2.ProductID, int.Parse(baseQuantity.ToString()), 1, dispatchList.ID, 7, dispatchList.DocumentBeginNo, now, 1, visitId, sqlCommonCommand2);
							}
						}
					}
				}
			}
			catch
			{
				if (sqlCommonCommand2._base.Transaction != null)
				{
					sqlCommonCommand2._base.Transaction.Rollback();
					MessageBox.Show(Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					throw;
				}
			}
			finally
			{
				if (sqlCommonCommand == null)
				{
					sqlCommonCommand2.Dispose();
				}
			}
		}
		/// <summary>
		/// Loads the row with the highest ID from tblDailyOperations into the static
		/// DailyOperations fields. With no rows, those fields keep their earlier values. Errors are
		/// not caught here, so they reach the caller after the reader and command are closed.
		/// </summary>
		public void GetDailyOperation()
		{
			SqlCommonCommand sqlCommonCommand = this.sqlConnection.CreateCommand();
			sqlCommonCommand.CommandType = CommandType.Text;
			sqlCommonCommand.CommandText = "SELECT * FROM tblDailyOperations ORDER BY ID DESC";
			SqlCommonDataReader sqlCommonDataReader = null;
			try
			{
				sqlCommonDataReader = sqlCommonCommand.ExecuteReader();
				if (sqlCommonDataReader.Read())
				{
					DailyOperations.ID = (int)sqlCommonDataReader["ID"];
					DailyOperations.IsDayOpened = ((int)sqlCommonDataReader["IsDayOpened"] == 1);
					DailyOperations.LastOpenedDate = (DateTime)sqlCommonDataReader["DayOpenDate"];
					// A missing DayEndDate is replaced with the current time. The other columns
					// are cast directly, so a DBNull in any of them throws InvalidCastException.
					DailyOperations.LastClosedDate = ((sqlCommonDataReader["DayEndDate"] == null || sqlCommonDataReader["DayEndDate"] == DBNull.Value) ? DateTime.Now : ((DateTime)sqlCommonDataReader["DayEndDate"]));
					DailyOperations.VehicleMeterEntered = ((int)sqlCommonDataReader["VehicleMeterCheck"] == 1);
					DailyOperations.DailyStockPrinted = ((int)sqlCommonDataReader["StockCheck"] == 1);
					DailyOperations.TransferredStockPrinted = ((int)sqlCommonDataReader["TransferCheck"] == 1);
					DailyOperations.OutOfRouteCount = (int)sqlCommonDataReader["OutOfRouteCount"];
				}
			}
			finally
			{
				// The reader is null only when ExecuteReader itself failed. In that case only the
				// command is disposed.
				if (sqlCommonDataReader != null)
				{
					sqlCommonDataReader.Close();
				}
				sqlCommonCommand.Dispose();
			}
		}
	}
}
