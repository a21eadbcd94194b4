/*
 * Holds one stock loading demand document: number, date, note, unique code, a send flag and an
 * integer cancel flag, plus a list of detail lines reached only through the indexer.
 */
using System;
using System.Collections.Generic;

namespace bravaNia.src.DTO
{
    public class clsStockLoadingDemand
    {
        #region "VARIABLES"
        string documentNo;
        DateTime documentDate;
        bool send;
        int isCancelled;
        string note;
        string uniqueCode;
        List<clsStockLoadingDemandDetail> demandDetails = new List<clsStockLoadingDemandDetail>();
        #endregion

        #region "PROPERTIES"
        /// <summary>
        /// The indexer is the only way to read or add detail lines, and no count is exposed.
        /// </summary>
        public clsStockLoadingDemandDetail this[int index]
        {
            // Reading an index outside the list throws ArgumentOutOfRangeException from List.
            get { return this.demandDetails[index]; }
            // The setter ignores index and appends, so demand[7] = d adds d at the end of the list
            // rather than replacing position 7.
            set { this.demandDetails.Add(value); }
        }

        public string DocumentNo
        {
            get { return this.documentNo; }
            set { this.documentNo = value; }
        }

        public DateTime DocumentDate
        {
            get { return this.documentDate; }
            set { this.documentDate = value; }
        }

        public string UniqueCode
        {
            get { return this.uniqueCode; }
            set { this.uniqueCode = value; }
        }

        public string Note
        {
            get { return this.note; }
            set { this.note = value; }
        }

        public int IsCancelled
        {
            get { return this.isCancelled; }
            set { this.isCancelled = value; }
        }

        public bool Send
        {
            get { return this.send; }
            set { this.send = value; }
        }
        #endregion

        public clsStockLoadingDemand() { }
    }
}
