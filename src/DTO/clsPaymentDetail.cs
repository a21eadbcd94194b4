/*
 * Holds one payment-detail record as plain properties over private fields, with no checks on the
 * values assigned.
 */
using System;

namespace bravaNia.DTO
{
	/// <summary>
    /// Summary description for PaymentDetail.
	/// </summary>
	public class clsPaymentDetail
	{
		public clsPaymentDetail()
		{
		}

        private int id;
        private DateTime paymentDate;
        private long amount;
        private int visitID;
        private int paymentType;
        /// <summary>
        /// The document numbers start as null and PaymentDate starts as DateTime.MinValue until
        /// they are set.
        /// </summary>
        private string documenBeginNo;
        private string documenEndNo;
        private int Cancel;

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public int VisitID
        {
            get { return visitID; }
            set { visitID = value; }
        }

        public int PaymentType
        {
            get { return paymentType; }
            set { paymentType = value; }
        }

        public DateTime PaymentDate
        {
            get { return paymentDate; }
            set { paymentDate = value; }
        }

        public long Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        public string DocumenBeginNo
        {
            get { return documenBeginNo; }
            set { documenBeginNo = value; }
        }

        public string DocumenEndNo
        {
            get { return documenEndNo; }
            set { documenEndNo = value; }
        }

        /// <summary>
        /// The lowercase property cancel wraps the capitalised field Cancel, the reverse of every
        /// other pair here. It holds an int that starts at 0.
        /// </summary>
        public int cancel
        {
            get { return Cancel; }
            set { Cancel = value; }
        }
    }
}
