/*
 * Holds one Payterm record that XmlSerializer exchanges with the web service, and appears nested
 * in OrderList and OrderDetail. The constructor sets each numeric field to int.MinValue or
 * float.MinValue, and each DefaultValue names the same value. Unset numbers are therefore omitted
 * from the XML, and absent ones keep the sentinel when read. Strings and the nested Firm and
 * Division stay null and are omitted.
 */
namespace bravaNia.EtargetWebService {
    using System.Diagnostics;
    using System.Xml.Serialization;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class Payterm {
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Id;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ExtId;
        
        public string SpeCode;
        
        public string CyphCode;
        
        public string Name;
        
        /// <summary>
        /// Here the default is given directly as float.MinValue rather than as a string, which
        /// yields the same value the constructor stores.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(float.MinValue)]
        public float TermEffectPer;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CurrentStateId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int PaytermGroupId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int IsDefault;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int BankId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int DisplayOrder;
        
        public string PaytermGroupName;
        
        public string ShortName;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CompanyId;
        
        public string CompanyMapCode;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CompanyEtargetId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int DivisionId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int FirmId;
        
        /// <summary>
        /// Firm and Division are nested objects, while FirmId and DivisionId are separate ints that
        /// are not filled from them.
        /// </summary>
        public Firm Firm;
        
        public Division Division;

        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int TermCount;

        public string ExtCode;

        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int DueDay;

        /// <summary>
        /// Pattern1 to Pattern3 are plain strings, and this class applies no matching with them.
        /// </summary>
        public string Pattern1;

        public string Pattern2;

        public string Pattern3;

        /// <summary>
        /// MappedPaytermId holds only an id, not a nested Payterm.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int MappedPaytermId;
        
        /// <summary>
        /// Each of the fifteen numeric fields gets the value its DefaultValue names. A numeric
        /// field added without an assignment here would start at 0 and always be serialized.
        /// </summary>
        public Payterm() {
            this.Id = int.MinValue;
            this.ExtId = int.MinValue;
            this.TermEffectPer = float.MinValue;
            this.CurrentStateId = int.MinValue;
            this.PaytermGroupId = int.MinValue;
            this.IsDefault = int.MinValue;
            this.BankId = int.MinValue;
            this.DisplayOrder = int.MinValue;
            this.CompanyId = int.MinValue;
            this.CompanyEtargetId = int.MinValue;
            this.DivisionId = int.MinValue;
            this.FirmId = int.MinValue;
            this.TermCount = int.MinValue;
            this.DueDay = int.MinValue;
            this.MappedPaytermId = int.MinValue;
        }
    }
}
