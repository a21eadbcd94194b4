/*
 * Holds a PaytermGroup record for XmlSerializer, nested in OrderList. Its three int fields start
 * at int.MinValue to match their DefaultValue, so unset ones are omitted, and its strings stay
 * null until assigned.
 */
namespace bravaNia.EtargetWebService {
    using System.Diagnostics;
    using System.Xml.Serialization;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class PaytermGroup {
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Id;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ExtId;
        
        public string ExtCode;
        
        public string Name;
        
        /// <summary>
        /// PaytermName is a plain string, and this class holds no Payterm objects.
        /// </summary>
        public string PaytermName;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CurrentStateId;
        
        public PaytermGroup() {
            this.Id = int.MinValue;
            this.ExtId = int.MinValue;
            this.CurrentStateId = int.MinValue;
        }
    }
}
