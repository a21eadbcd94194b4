// Stand-in for the Intermec scanner SDK's half of CSymbology (the members that
// src/Intermec/DataCollection/CSymbology.cs uses). With no scanner, the configuration items are
// kept in memory per scanner port.
using System;
using System.Collections.Generic;

namespace Intermec.DataCollection
{
    public partial class CSymbology
    {
        private static readonly Dictionary<string, string> configItems = new Dictionary<string, string>();

        public partial class CINTELLIGENTMAIL
        {
            private string _scannerPort = "default";
        }

        /// <summary>Throws BarcodeReaderException (-30) for an empty scanner name.</summary>
        private static void CheckSymbologyScannerName(string scannerPort)
        {
            if (scannerPort == null || scannerPort == "") hr.hResult = -30;
        }

        /// <summary>A negative code is thrown as BarcodeReaderException through hr.</summary>
        private static void CheckSymbologySetOrGet(int code)
        {
            hr.hResult = code;
        }

        /// <summary>The stored value, or "" when the item was never set.</summary>
        private static string GetConfigItem(string item, string scannerPort)
        {
            string value;
            lock (configItems)
            {
                return configItems.TryGetValue(scannerPort + "/" + item, out value) ? value : "";
            }
        }

        /// <summary>item ends with "=" (e.g. "IntelligentMail.Enable="); the name is stored without it.</summary>
        private static void SetConfigItem(string item, string value, string scannerPort)
        {
            lock (configItems)
            {
                configItems[scannerPort + "/" + item.TrimEnd('=')] = value;
            }
        }

        /// <summary>Nothing to escape without the scanner's command channel: the text is sent as it is.</summary>
        private static string ReformateSepcialString(string value)
        {
            return value;
        }
    }
}
