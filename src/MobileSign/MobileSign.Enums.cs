/*
 * Enumerations for a second service contract, serialized by XmlSerializer under their own XML
 * namespace. ContentType and StatusCode use XmlEnumAttribute, so their XML text is a number string
 * rather than the C# member name. SignatureForms has no such attribute and serializes by member
 * name.
 */
namespace bravaNia.MobileSign {
    
    /// <summary>
    /// The XML texts "0", "1" and "2" happen to match the declaration positions, so here an integer
    /// cast gives the same number as the XML text.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum ContentType {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("0")]
        Item0,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1")]
        Item1,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2")]
        Item2,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum SignatureForms {
        
        /// <remarks/>
        Basic,
        
        /// <remarks/>
        Advanced,
    }
    
    /// <summary>
    /// The XML text comes from XmlEnumAttribute, but the integer value is the declaration position.
    /// For example, (int)StatusCode.Item500 is 2, not 500, and Item65535 is 11. The default value
    /// is Item0, whose XML text is "0".
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum StatusCode {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("0")]
        Item0,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("100")]
        Item100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("500")]
        Item500,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("208")]
        Item208,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("104")]
        Item104,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("105")]
        Item105,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("904")]
        Item904,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("903")]
        Item903,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("901")]
        Item901,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("505")]
        Item505,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("504")]
        Item504,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("65535")]
        Item65535,
    }
}
