/*
 * Holds one campaign record that XmlSerializer reads from and writes to the web service, with each
 * public field mapped to an XML element. The constructor starts every numeric field at
 * int.MinValue or float.MinValue, and each of those fields carries a DefaultValue with the same
 * value. A field left untouched is therefore left out of the XML, and a missing element keeps the
 * sentinel after reading. Strings and the nested Campaign start null and are omitted the same way.
 * To tell whether a number was set, compare it with its sentinel, not with zero.
 */
namespace bravaNia.EtargetWebService {
    using System.Diagnostics;
    using System.Xml.Serialization;

    /// <summary>
    /// DebuggerStepThrough makes the debugger step over this type's code, including the
    /// constructor. DesignerCategory("code") opens the file in code view. XmlType sets the
    /// namespace that the serializer writes for this type and expects when reading it.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class CampaignOverall {
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Id;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CampaignId;
        
        public string CampaignName;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CampaignRuleId;
        
        /// <summary>
        /// This string parses to float.MinValue, the value the constructor stores, so an unset
        /// MinCost is omitted. The other float defaults in this class use the same string and
        /// behave the same way.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.40282347E+38")]
        public float MinCost;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.40282347E+38")]
        public float MaxCost;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.40282347E+38")]
        public float MinQuantity;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.40282347E+38")]
        public float MaxQuantity;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.40282347E+38")]
        public float DiscountPer;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.40282347E+38")]
        public float DiscountValue;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CurrentStateId;
        
        /// <summary>
        /// Nested object that is serialized as a child element when set and left out when null.
        /// </summary>
        public Campaign Campaign;
        
        /// <summary>
        /// Dates are carried as raw strings, and nothing in this class parses or checks their
        /// format.
        /// </summary>
        public string BeginDate;
        
        public string EndDate;
        
        public string CustomerGroupCodeDetailIn;
        
        public string ExtCode;
        
        public string SpeCode;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int GroupCodeIndex;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int MinType;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int MaxApply;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int LeftApply;
        
        public string RegionIn;
        
        public string RegionOut;
        
        public string CityIn;
        
        public string CityOut;
        
        public string CustomerGroupIn;
        
        public string CustomerGroupOut;
        
        public string CustomerIn;
        
        public string CustomerOut;
        
        public string CustomerExtCodePattern;
        
        public string CustomerSpeCodePattern;
        
        public string CustomerCyphCodePattern;
        
        public string ModificationDate;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ModifierUserId;
        
        public string ModifierIp;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ModifierProgramId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ModificationTypeId;
        
        /// <summary>
        /// Each field that has a DefaultValue is set here to that same sentinel, so a new numeric
        /// field needs both the attribute and an assignment here. A field left at 0 would not match
        /// its default and would always be written.
        /// </summary>
        public CampaignOverall() {
            this.Id = int.MinValue;
            this.CampaignId = int.MinValue;
            this.CampaignRuleId = int.MinValue;
            this.MinCost = float.MinValue;
            this.MaxCost = float.MinValue;
            this.MinQuantity = float.MinValue;
            this.MaxQuantity = float.MinValue;
            this.DiscountPer = float.MinValue;
            this.DiscountValue = float.MinValue;
            this.CurrentStateId = int.MinValue;
            this.GroupCodeIndex = int.MinValue;
            this.MinType = int.MinValue;
            this.MaxApply = int.MinValue;
            this.LeftApply = int.MinValue;
            this.ModifierUserId = int.MinValue;
            this.ModifierProgramId = int.MinValue;
            this.ModificationTypeId = int.MinValue;
        }
    }
}
