/*
 * Holds process-wide static state: an array of error code strings, the time of the last sync,
 * which is DateTime.MinValue until assigned, and the last clsFile, which is null until assigned.
 * All three are plain get/set properties with no checks or locking.
 */
using System;
using bravaNia;
using bravaNia.DTO;

using System.Data.SqlClient;

namespace bravaNia.BO
{
    public class bo
    {
        private static string[] _errorCodes;
        private static DateTime _lastSync = DateTime.MinValue;
        private static clsFile _lastFile = null;
        public static string[] ERROR_CODES
        {
            get
            {
                return _errorCodes;
            }
            set
            {
                _errorCodes = value;
            }
        }
        public static DateTime LAST_SYNC
        {
            get
            {
                return _lastSync;
            }
            set
            {
                _lastSync = value;
            }
        }
        public static clsFile LAST_FILE
        {
            get
            {
                return _lastFile;
            }
            set
            {
                _lastFile = value;
            }
        }

        
    }
}
