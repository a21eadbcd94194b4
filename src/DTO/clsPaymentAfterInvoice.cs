/*
 * Carries one payment record's values as plain get/set properties over private fields, with no
 * validation and no behaviour of its own.
 */
using System;

namespace bravaNia.src.DTO
{
    public class clsPaymentAfterInvoice
    {
        private double amount;
        private DateTime paymentDate;
        private int paymentTypeId;
        /// <summary>
        /// IsOpened and EffectBalance are stored as int rather than bool, so any integer is
        /// accepted.
        /// </summary>
        private int isOpened;
        private int effectBalance;
        private string paymentTypeName;

        public string PaymentTypeName
        {
            get { return paymentTypeName; }
            set { paymentTypeName = value; }
        }
        /// <summary>
        /// The three document number fields are independent strings, and nothing links
        /// DocumentBeginNo and DocumentEndNo to DocumentNo or to each other.
        /// </summary>
        private string documentNo;
        private string documentBeginNo;
        private string documentEndNo;

        public double Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        /// <summary>
        /// Until set, PaymentDate holds DateTime.MinValue, the default for the type.
        /// </summary>
        public DateTime PaymentDate
        {
            get { return paymentDate; }
            set { paymentDate = value; }
        }

        public int PaymentTypeId
        {
            get { return paymentTypeId; }
            set { paymentTypeId = value; }
        }

        public int IsOpened
        {
            get { return isOpened; }
            set { isOpened = value; }
        }

        public int EffectBalance
        {
            get { return effectBalance; }
            set { effectBalance = value; }
        }
        public string DocumentNo
        {
            get { return documentNo; }
            set { documentNo = value; }
        }

        public string DocumentEndNo
        {
            get { return documentEndNo; }
            set { documentEndNo = value; }
        }
        public string DocumentBeginNo
        {
            get { return documentBeginNo; }
            set { documentBeginNo = value; }
        }

    }
}
