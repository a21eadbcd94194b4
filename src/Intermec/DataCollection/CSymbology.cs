/*
 * Exposes the IntelligentMail settings of the scanner on _scannerPort as properties. Every
 * accessor first calls CheckSymbologyScannerName on that port. Getters read a config item by its
 * key, and setters pass a string value to SetConfigItem under the same key with "=" appended.
 */
using System;
using System.Windows.Forms;

namespace Intermec.DataCollection
{
    public partial class CSymbology
    {
        public partial class CINTELLIGENTMAIL
        {
            public Boolean Enable
            {
                get
                {
                    CheckSymbologyScannerName(_scannerPort);
                    string sEnable = GetConfigItem("IntelligentMail.Enable", _scannerPort);
                    // Only the exact string "1" reads as enabled; "0", an empty string or any
                    // other text gives false.
                    if (sEnable.CompareTo("1") == 0)
                        return true;
                    else return false;
                }
                set
                {
                    CheckSymbologyScannerName(_scannerPort);
                    // Convert.ToInt32 turns true into 1 and false into 0, matching what the getter
                    // tests for.
                    int val = Convert.ToInt32(value);
                    SetConfigItem("IntelligentMail.Enable=", val.ToString(), _scannerPort);
                }
            }
            public string UserDefinedSymbologyId
            {
                get
                {
                    CheckSymbologyScannerName(_scannerPort);
                    string id = GetConfigItem("IntelligentMail.UserDefinedSymbologyId", _scannerPort);
                    return id;
                }
                set
                {
                    CheckSymbologyScannerName(_scannerPort);
                    // Values of five or more characters, such as "ABCDE", go to
                    // CheckSymbologySetOrGet with code -10 before the write.
                    if (value.Length > 4) CheckSymbologySetOrGet(-10);
                    SetConfigItem("IntelligentMail.UserDefinedSymbologyId=", value, _scannerPort);
                }
            }
            public string CodeMark
            {
                get
                {
                    CheckSymbologyScannerName(_scannerPort);
                    string cm = GetConfigItem("IntelligentMail.CodeMark", _scannerPort);
                    return cm;
                }
                set
                {
                    string str_send = "";
                    CheckSymbologyScannerName(_scannerPort);
                    // Values longer than one character go to CheckSymbologySetOrGet with code -24;
                    // the value then passes through ReformateSepcialString before sending.
                    if (value.Length > 1) CheckSymbologySetOrGet(-24);
                    str_send = ReformateSepcialString(value);
                    SetConfigItem("IntelligentMail.CodeMark=", str_send, _scannerPort);
                }

            }
        }// End of CINTELLIGENTMAIL
    }
}
