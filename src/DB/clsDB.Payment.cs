using System;
using System.Data;
using bravaNia.Utils;
using bravaNia.GUI;
using System.Windows.Forms;
using System.Globalization;
using bravaNia.DTO;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
    /// <summary>
    /// The payment save of clsDB (moved here from clsDB.7): it takes frmPaymentGrid, so it stays
    /// out of the build until that form is in.
    /// </summary>
    public partial class clsDB
    {
        /// <summary>
        /// To save collected payments
        /// </summary>
        /// <param name="paymentForm">To be saved payment details object</param>
        /// <param name="visit">To be saved visit object</param>
        public void savePayment(frmPaymentGrid paymentForm, clsVisit visit)
        {
            // Each row of dtPaymentDetails becomes one tblPaymentDetail row for the visit.
            SqlCommonCommand sqlCreateCommand = sqlConnection.CreateCommand();
            sqlCreateCommand.CommandType = CommandType.Text;

            for (int i = 0; i < paymentForm.dtPaymentDetails.Rows.Count; i++)
            {
                DataRow row = paymentForm.dtPaymentDetails.Rows[i];

                // Amount is stored as hundredths, truncated when cast to int on insert, e.g. 12.34
                // becomes 1234.
                double fAmount = 100 * Common.ParseDouble(row["Amount"].ToString());
                double nAmount = Common.ParseDouble(fAmount.ToString());
                // ClosedAmount uses the amount rounded to the configured digits, not the scaled
                // value.
                double roundedAmount = Common.Round(Convert.ToDouble(row["Amount"]), Settings.CalculatingRoundDigits);
                DateTime nTransDate = DateTime.Now;
                int numberOfInstallments = 0;
                if (NotNull(row["NumberOfInstallments"]))
                    numberOfInstallments = Convert.ToInt32(row["NumberOfInstallments"].ToString());
                if (NotNull(row["PaymentDate"]))
                    nTransDate = (DateTime)row["PaymentDate"];
                int nDocumentTypeId = (int)row["PaymentTypeId"];
                int nSubDocumentTypeId = 0;
                if (NotNull(row["PaymentSubTypeId"]))
                    nSubDocumentTypeId = (int)row["PaymentSubTypeId"];
                string nDocumentBeginNo = paymentForm.DocumentNo;
                int nWasOpen = 0;
                if (NotNull(row["WasOpen"]))
                    nWasOpen = (int)row["WasOpen"];
                int nEffectBalance = 0;
                if (NotNull(row["EffectBalance"]))
                    nEffectBalance = (int)row["EffectBalance"];

                sqlCreateCommand.CommandText = "INSERT INTO tblPaymentDetail(VisitID, PaymentTypeID, ";

                // PaymentSubTypeId is only written when positive; the column name and its
                // placeholder are added together so the positional parameters stay aligned.
                if (nSubDocumentTypeId > 0)
                    sqlCreateCommand.CommandText += "PaymentSubTypeId, ";

                sqlCreateCommand.CommandText += "PaymentDate, Amount, DocumentBeginNo, RefCode, WasOpen, ClosedAmount, CustomerMainId, EffectBalance,DocumentSerialNo,OwnerName,BankName,UniqueId,BeginDocumentPostfix,BeginDocumentPrefix,EndDocumentPostfix,EndDocumentPrefix,NumberInstallment) ";

                sqlCreateCommand.CommandText += "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?";

                if (nSubDocumentTypeId > 0)
                    sqlCreateCommand.CommandText += ", ?";

                // The installment count is spliced into the SQL text as an integer instead of
                // bound as a parameter.
                sqlCreateCommand.CommandText += ",?,?,?,?,?,?,?,?," + numberOfInstallments.ToString() + ");";

                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("VisitID", SqlDbType.Int)).Value = visit.ID;
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("PaymentTypeID", SqlDbType.Int)).Value = nDocumentTypeId;
                if (nSubDocumentTypeId > 0)
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("PaymentSubTypeID", SqlDbType.Int)).Value = nSubDocumentTypeId;
                string documentSerialNo = "";
                if (NotNull(row["DocumentSerialNo"]))
                    documentSerialNo = (string)row["DocumentSerialNo"];
                string ownerName = "";
                if (NotNull(row["OwnerName"]))
                    ownerName = (string)row["OwnerName"];
                string bankName = "";
                if (NotNull(row["BankName"]))
                    bankName = (string)row["BankName"];
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("PaymentDate", SqlDbType.NVarChar)).Value = nTransDate;
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("Amount", SqlDbType.NVarChar)).Value = (int)nAmount;
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("DocumenBeginNo", SqlDbType.NVarChar)).Value = nDocumentBeginNo;
                // RefCode joins the salesman, the row index and the current time to the
                // millisecond, so rows saved in the same call still differ by index.
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("RefCode", SqlDbType.NVarChar)).Value = visit.SalesmanId + "_" + i + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("WasOpen", SqlDbType.Int)).Value = nWasOpen;
                // A payment that was open starts with nothing closed; otherwise it is recorded as
                // already fully closed by its own amount.
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("ClosedAmount", SqlDbType.Float)).Value = (nWasOpen == 1 ? 0 : roundedAmount);
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("CustomerMainId", SqlDbType.Int)).Value = visit.CustomerMainID;
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("EffectBalance", SqlDbType.Int)).Value = nEffectBalance;
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("DocumentSerialNo", SqlDbType.NVarChar)).Value = documentSerialNo;
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("OwnerName", SqlDbType.NVarChar)).Value = ownerName;
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("BankName", SqlDbType.NVarChar)).Value = bankName;

                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("UniqueId", SqlDbType.NVarChar)).Value = Guid.NewGuid().ToString();
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("BeginDocumentPostfix", SqlDbType.NVarChar)).Value = "" + paymentForm.BeginDocumentPostfix;
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("BeginDocumentPrefix", SqlDbType.NVarChar)).Value = "" + paymentForm.BeginDocumentPrefix;
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("EndDocumentPostfix", SqlDbType.NVarChar)).Value = "" + paymentForm.EndDocumentPostfix;
                sqlCreateCommand.Parameters.Add(new SqlCommonParameter("EndDocumentPrefix", SqlDbType.NVarChar)).Value = "" + paymentForm.EndDocumentPrefix;

                sqlCreateCommand.ExecuteNonQuery();
                sqlCreateCommand.Parameters.Clear();
            }
            sqlCreateCommand.Dispose();
        }
    }
}
