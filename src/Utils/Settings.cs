/*
 * Exposes application settings from two sources, both filled by the static constructor the first
 * time the class is used. The first is Settings.xml in the executing assembly's directory, loaded
 * into a key/value collection. The second is the permission rows read once from the database named
 * by ConnectionString into PermissionsTable. Many properties first ask TransportSettings, which
 * reads permission 80 or else the XML TransportSettings flag, and then take their value either
 * from a numbered permission or from an XML key. Many others read a numbered permission directly.
 * Getters usually turn missing or unparsable values into a fixed default, such as int.MinValue,
 * -1, 0, false, an empty string or null, often by swallowing the exception. Setters that touch
 * m_settings change memory only until Update rewrites the file, and setters that touch
 * PermissionsTable change it only in memory.
 */
using System;

using System.Collections;
using System.Collections.Specialized;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Text;
using System.Data;
using System.Data.SqlTypes;
using bravaNia.SqlCommon;


namespace bravaNia.Utils
{
    /// <summary>
    /// All state is static, so every caller in the process shares one set of values. The static
    /// constructor below runs once, before the first member is used.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// Keyed by the ID column of the loaded permission rows and holding their Value column
        /// objects; 300 is only the starting capacity. The static constructor fills it once, and
        /// within this class only the OrderState and OrderStateSelectionPermission setters change
        /// it afterwards. Because the field is public, any caller can also change it.
        /// </summary>
        public static Hashtable PermissionsTable = new Hashtable(300);
        public static int set = 0;
        /// <summary>
        /// Stays null when Settings.xml is absent or fails before the collection is created. Every
        /// getter that touches it then hits a NullReferenceException, which many of them catch and
        /// turn into their default.
        /// </summary>
        private static NameValueCollection m_settings;
        /// <summary>
        /// Full path of Settings.xml, set by the static constructor and reused by Update and the
        /// CameraExecutables setter.
        /// </summary>
        private static string m_settingsPath;
        /// <summary>
        /// -1 means not loaded yet. DefaultUnitIndex fills it on the first successful read and then
        /// keeps it, so later changes to the source are not seen unless the setter assigns -1
        /// again.
        /// </summary>
        private static int mDefaultUnitIndex = -1;

        /// <summary>
        /// Stays 0 until the static constructor reads a numeric VALUE from the tblApplicationInfo
        /// row with ID=1, or until the ApplicationId setter replaces it.
        /// </summary>
        private static int m_applicationId;

        /// <summary>
        /// Returns the permission as text, or null when the id has no entry, the stored object is
        /// null, or its text is empty. Callers therefore need only a null check to tell whether a
        /// value is usable: an entry (42, "5") gives "5", and an entry (42, "") gives null. The
        /// same holds for any stored object whose ToString is empty.
        /// </summary>
        public static string GetPermission(int id)
        {
            // The Hashtable indexer returns null for an absent key instead of throwing, so an
            // unknown id falls through to the final return null.
            object setting = PermissionsTable[id];

            if (setting != null)
            {
                string s = setting.ToString();

                if (s.Length > 0)
                    return s;
            }

            return null;
        }

        public static void SetXmlSettings(string name, string value)
        {
            // Set replaces every value stored under name, or adds the key when it is absent, in
            // memory only; the file changes only when Update is called. The call throws
            // NullReferenceException when no Settings.xml was loaded.
            m_settings.Set(name, value);
        }

        /// <summary>
        /// Works in two phases: the XML file is loaded into m_settings, then the permission table
        /// and application id are read from the database. The order matters because
        /// ConnectionString and DatabasePath, used in the second phase, read m_settings.
        /// </summary>
        static Settings()
        {
            // Any failure while locating or parsing the file is swallowed here. If it happens
            // before the collection is created, m_settings is left null.
            try
            {
                // CodeBase is a URI-style path. GetDirectoryName keeps it in a form that begins
                // with "file:", and that prefix is stripped below.
                m_settingsPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
                // Path.GetDirectoryName returns the directory without a trailing separator, so one
                // is added before the file name.
                m_settingsPath += "\\Settings.xml";

                if (m_settingsPath.ToLower().StartsWith("file:"))
                {
                    // Removes the five characters of "file:", so for example "file:\Program
                    // Files\App\Settings.xml" becomes "\Program Files\App\Settings.xml" and
                    // "file:/opt/app\Settings.xml" becomes "/opt/app\Settings.xml".
                    m_settingsPath = m_settingsPath.Remove(0, 5);
                }

                // With no file, m_settings stays null and nothing is loaded. The database phase
                // still runs, but DatabasePath then yields an empty string.
                if (File.Exists(m_settingsPath))
                {
                    XmlDocument doc = new XmlDocument();
                    // XmlDocument.Load throws on a malformed file, and the outer catch then leaves
                    // m_settings null.
                    doc.Load(m_settingsPath);

                    XmlElement root = doc.DocumentElement;
                    // Only the children of the root's first child are read, which is the
                    // appSettings element in the layout Update writes. XmlNodeList.Item returns
                    // null past the end, so a root with no children throws on the next member
                    // access and the outer catch leaves m_settings null.
                    XmlNodeList nodes = root.ChildNodes.Item(0).ChildNodes;

                    try
                    {
                        // The collection is created inside the inner try, so the entries read
                        // before a bad node are kept when the loop fails.
                        m_settings = new NameValueCollection();

                        for (int i = 0; i < nodes.Count; i++)
                        {
                            // Each node needs key and value attributes. A node without them, or
                            // without any attribute collection such as a comment node, throws and
                            // ends the loop, keeping the entries added so far. A key that appears
                            // twice is appended by NameValueCollection.Add, and Get then returns
                            // both values joined with a comma, e.g. "a,b".
                            m_settings.Add(nodes.Item(i).Attributes["key"].Value, nodes.Item(i).Attributes["value"].Value);
                        }
                    }
                    catch
                    {
                        // These defaults are added only when loading fails part-way. A file that
                        // loads fully but lacks Language or DisableExit gets no default here.
                        if (m_settings.Get("Language") == null) { m_settings.Add("Language", "tr"); }
                        if (m_settings.Get("DisableExit") == null) { m_settings.Add("DisableExit", "false"); }
                    }
                }
            }
            catch
            {
                // ignored
            }

            // This block catches only SqlCeException. Any other exception that leaves the static
            // constructor makes this and every later use of the class throw
            // TypeInitializationException.
            try
            {
                // The connection object is built before the file check but opened only after it,
                // and ConnectionString already carries its flush interval suffix.
                SqlCommonConnection sqlCommonConnection = new SqlCommonConnection(ConnectionString);

                // This return leaves PermissionsTable empty and skips the defaults for permissions
                // 20 and 21, so every GetPermission call then returns null and TransportSettings
                // falls back to the XML flag. When m_settings is null, DatabasePath is empty and
                // File.Exists returns false, so this return is taken.
                if (!File.Exists(DatabasePath))
                    return;

                if (sqlCommonConnection.State == ConnectionState.Closed)
                    sqlCommonConnection.Open();

                try
                {
                    // permissions
                    PermissionsTable.Clear();

                    SqlCommonCommand sqlCommonCommand = sqlCommonConnection.CreateCommand();
                    // Only rows whose Passive column equals -1 are loaded; the first column
                    // becomes the key and the second the value.
                    sqlCommonCommand.CommandText = "SELECT ID, Value FROM tblSalesManPermissions WHERE Passive = -1;";

                    SqlCommonDataReader sqlCommonDataReader = sqlCommonCommand.ExecuteReader();

                    while (sqlCommonDataReader.Read())
                    {
                        try
                        {
                            // Hashtable.Add throws on a key that is already present, and that
                            // exception is ignored here, so for a duplicate ID the first row read
                            // wins.
                            PermissionsTable.Add(sqlCommonDataReader[0], sqlCommonDataReader[1]);
                        }
                        catch
                        {
                            // ignored
                        }
                    }

                    sqlCommonDataReader.Close();
                    sqlCommonCommand.Dispose();

                    // application info
                    try
                    {
                        sqlCommonCommand = sqlCommonConnection.CreateCommand();
                        // The application id is taken from the row with ID=1.
                        sqlCommonCommand.CommandText = "SELECT VALUE FROM tblApplicationInfo WHERE ID=1";

                        sqlCommonDataReader = sqlCommonCommand.ExecuteReader();

                        while (sqlCommonDataReader.Read())
                        {
                            try
                            {
                                // Convert.ToInt32 throws on non-numeric text, which is ignored, so
                                // m_applicationId keeps its previous value, 0 on first load. If
                                // several rows were returned, the last numeric one would win.
                                m_applicationId = Convert.ToInt32(sqlCommonDataReader[0].ToString());
                            }
                            catch
                            {
                                // ignored
                            }
                        }
                    }
                    catch
                    {
                        // ignored
                    }

                    sqlCommonDataReader.Close();
                    sqlCommonCommand.Dispose();
                }
                finally
                {
                    // The finally block closes the connection even when a query throws, before the
                    // exception reaches the catch below.
                    if (sqlCommonConnection.State == ConnectionState.Open)
                        sqlCommonConnection.Close();
                }

                // "tr" and "0" are the fallbacks used when permissions 20 (Language) and 21
                // (DisableExit) are blank or missing, so central settings still yield a language
                // and an exit flag.
                string lang = "tr";
                string exit = "0";
                if (GetPermission(20) == null)
                {
                    // Remove comes first because an ID whose row exists with a blank value is
                    // still a key, and Add would throw on it. Remove does nothing when the key is
                    // absent.
                    PermissionsTable.Remove(20);
                    PermissionsTable.Add(20, lang);
                }
                if (GetPermission(21) == null)
                {
                    PermissionsTable.Remove(21);
                    PermissionsTable.Add(21, exit);
                }
            }
            catch (System.Data.SqlServerCe.SqlCeException ee)
            {
                // The exception text is shown and the constructor then completes normally, so the
                // class stays usable with whatever was loaded before the error.
                MessageBox.Show("Hata: " + ee);
            }
        }

        /// <summary>
        /// Both operands are strings, so == compares text. Only an exact "1" gives true, and a
        /// missing permission gives null, which is not equal to "1".
        /// </summary>
        public static bool ChooseEqualPriorityCampaigns
        {
            get
            {
                try { return "1" == GetPermission(158); } catch { return false; }
            }
        }

        /// <summary>
        /// Uses the same exact-"1" test on permission 157.
        /// </summary>
        public static bool LimitInstorePanel
        {
            get
            {
                try { return "1" == GetPermission(157); } catch { return false; }
            }
        }

        /// <summary>
        /// Rewrites the whole file from m_settings in the configuration/appSettings/add layout that
        /// the constructor reads. Keys and values are written XML-escaped, so the constructor reads
        /// them back as they were set.
        /// </summary>
        public static void Update()
        {
            // Creating the writer creates or overwrites the file at once, before any entry is
            // written. Each entry is taken from GetKey(i) and Get(i), so a key stored more than
            // once is saved as one element whose value is the comma-joined list.
            XmlTextWriter xmlTextWriter = new XmlTextWriter(m_settingsPath, Encoding.UTF8);

            // WriteStartDocument emits the XML declaration, with the UTF-8 encoding given to the
            // writer.
            xmlTextWriter.WriteStartDocument();
            xmlTextWriter.WriteStartElement("configuration");
            xmlTextWriter.WriteStartElement("appSettings");

            for (int i = 0; i < m_settings.Count; i++)
            {
                xmlTextWriter.WriteStartElement("add");
                // An empty namespace gives plain key and value attributes, the names the
                // constructor looks up.
                xmlTextWriter.WriteStartAttribute("key", string.Empty);
                xmlTextWriter.WriteString(m_settings.GetKey(i));
                xmlTextWriter.WriteEndAttribute();
                xmlTextWriter.WriteStartAttribute("value", string.Empty);
                xmlTextWriter.WriteString(m_settings.Get(i));
                xmlTextWriter.WriteEndAttribute();
                xmlTextWriter.WriteEndElement();
            }

            // These two calls close appSettings and then configuration; Close then flushes the
            // output and releases the file.
            xmlTextWriter.WriteEndElement();
            xmlTextWriter.WriteEndElement();
            xmlTextWriter.Close();
        }

        /// <summary>
        /// Returns the executable's directory with the same "file:" stripping as the constructor,
        /// but without the file name.
        /// </summary>
        public static string getPath()
        {
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);

            // The test ignores letter case, so a "FILE:" prefix is stripped as well.
            if (path.ToLower().StartsWith("file:"))
                path = path.Remove(0, 5);

            return path;
        }

        /// <summary>
        /// Reads an XML setting as a flag: "1", "true" or "yes" in any letter case give true, and
        /// anything else gives false. A missing key or a null m_settings makes ToLower or Get
        /// throw, which is swallowed, so value stays "false". For example, "Yes" gives true and
        /// "on" gives false.
        /// </summary>
        public static bool GetBool(string key)
        {
            string value = "false";

            try
            {
                value = m_settings.Get(key).ToLower();
            }
            catch
            {
                // ignored
            }

            if (value.Equals("1") || value.Equals("true") || value.Equals("yes"))
                return true;
            else
                return false;
        }

        /// <summary>
        /// The product and unit the return screen's discount panel starts on; 0 (the default)
        /// is the invoice discount. The panel sets both before a discount is written.
        /// </summary>
        public static int DiscountProductId
        {
            get
            {
                int r = 0;
                // int.Parse throws on null, on non-numeric text and on values beyond int range,
                // and the catch keeps 0, so "abc", a missing key and a null m_settings all give 0.
                try { r = int.Parse(m_settings.Get("DiscountProductId")); }
                catch
                {
                    // ignored
                }
                return r;
            }
        }

        /// <summary>
        /// Read the same way as DiscountProductId: 0 when the XML entry is missing, non-numeric or
        /// out of int range.
        /// </summary>
        public static int DiscountUnitIndex
        {
            get
            {
                int r = 0;
                try { r = int.Parse(m_settings.Get("DiscountUnitIndex")); }
                catch
                {
                    // ignored
                }
                return r;
            }
        }

        /// <summary>
        /// Document series (tblDocumentSettings ID) of the returns saved but not sent yet: they
        /// show the return series' next number.
        /// </summary>
        public enum DocumentWithWaiting
        {
            RETURNWITHOUTPRICESENTTYPEID = 6
        }

        /// <summary>
        /// Under central settings permission 42 is used, otherwise the XML SavedInstoreCount key.
        /// -1 is returned when the chosen source is missing or is not a whole number, e.g. "12"
        /// gives 12 and "1.5" gives -1.
        /// </summary>
        public static int SavedInstoreCount
        {
            get
            {
                int tmp = -1;

                if (TransportSettings)
                {
                    try
                    {
                        if (null != GetPermission(42))
                            tmp = int.Parse(GetPermission(42));
                    }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    string value = m_settings.Get("SavedInstoreCount");

                    try
                    {
                        tmp = int.Parse(value);
                    }
                    catch
                    {
                        // ignored
                    }
                }

                return tmp;
            }
        }

        /// <summary>
        /// Returns the XML DatabasePath when present and the built-in path otherwise. When
        /// m_settings is null, the Get call throws, the catch swallows it, and the empty string is
        /// returned instead of the built-in path, so the static constructor's File.Exists check
        /// fails.
        /// </summary>
        public static string DatabasePath
        {
            get
            {
                string path = string.Empty;

                try
                {
                    if (m_settings.Get("DatabasePath") != null)
                        path = m_settings.Get("DatabasePath");
                    else
                        return @"\Program Files\eTarget.sdf";
                }
                catch
                {
                    // ignored
                }

                return path;
            }
        }

        /// <summary>
        /// The suffix is appended to whatever was chosen, so a stored "Data Source=x.sdf" becomes
        /// "Data Source=x.sdf; flush interval=1;". With m_settings null, Get throws and the result
        /// is only "; flush interval=1;".
        /// </summary>
        public static string ConnectionString
        {
            get
            {
                string connectionString = string.Empty;

                try
                {
                    if (m_settings.Get("ConnectionString") != null)
                        connectionString = m_settings.Get("ConnectionString");
                    else
                        connectionString = @"Data Source=\Program Files\eTarget.sdf";
                }
                catch
                {
                    // ignored
                }

                return connectionString + "; flush interval=1;";
            }
        }

        public static string dbTxt
        {
            get
            {
                return "db.txt";
            }
        }

        public static string serverUserName
        {
            get
            {
                return "Focus";
            }
        }

        /// <summary>
        /// Under central settings permission 14 is read, otherwise the XML ServerPort. If the
        /// chosen source is missing, the text of int.MinValue, "-2147483648", is returned at once.
        /// For example, XML "1433" with permission 14 "2000" gives "2000", while a missing XML
        /// entry gives "-2147483648" even when permission 14 exists. A null m_settings is swallowed
        /// and leads straight to the permission check.
        /// </summary>
        public static string serverPort
        {
            get
            {
                int port = int.MinValue;
                string serverPort = Convert.ToString(port);

                if (TransportSettings)
                {
                    try
                    {
                        if (GetPermission(14) != null)
                            serverPort = GetPermission(14);
                        else
                            return serverPort;
                    }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    try
                    {
                        if (m_settings.Get("ServerPort") != null)
                            serverPort = m_settings.Get("ServerPort");
                        else
                            return serverPort;
                    }
                    catch
                    {
                        // ignored
                    }
                }

                // This override applies after either branch. In the central branch it only assigns
                // the same value again.
                if (GetPermission(14) != null)
                    serverPort = GetPermission(14);

                return serverPort;
            }
        }

        /// <summary>
        /// Chooses its source the same way as serverPort, using permission 15 and the XML
        /// ServerName, and returns an empty string when the chosen source is missing.
        /// </summary>
        public static string serverName
        {
            get
            {
                string serverName = string.Empty;

                if (TransportSettings)
                {
                    try
                    {
                        if (GetPermission(15) != null)
                            serverName = GetPermission(15);
                        else
                            return serverName;
                    }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    try
                    {
                        if (m_settings.Get("ServerName") != null)
                            serverName = m_settings.Get("ServerName");
                        else
                            return serverName;
                    }
                    catch
                    {
                        // ignored
                    }
                }

                if (GetPermission(15) != null)
                    serverName = GetPermission(15);

                return serverName;
            }
        }

        /// <summary>
        /// Chooses its source the same way as serverName, using permission 16 and the XML
        /// AlternateServerName.
        /// </summary>
        public static string alternateServerName
        {
            get
            {
                string alternateServerName = string.Empty;

                if (TransportSettings)
                {
                    try
                    {
                        if (GetPermission(16) != null)
                            alternateServerName = GetPermission(16);
                        else
                            return alternateServerName;
                    }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    try
                    {
                        if (m_settings.Get("AlternateServerName") != null)
                            alternateServerName = m_settings.Get("AlternateServerName");
                        else
                            return alternateServerName;
                    }
                    catch
                    {
                        // ignored
                    }
                }

                if (GetPermission(16) != null)
                    alternateServerName = GetPermission(16);

                return alternateServerName;
            }
        }

        /// <summary>
        /// Read from permission 43 whatever TransportSettings says; a missing or blank value gives
        /// an empty string rather than null, as does permission 44 for GenericProductColumn2.
        /// </summary>
        public static string GenericProductColumn1
        {
            get
            {
                if (null != GetPermission(43))
                    return GetPermission(43);
                else
                    return "";
            }
        }

        public static string GenericProductColumn2
        {
            get
            {
                if (null != GetPermission(44))
                    return GetPermission(44);
                else
                    return "";
            }
        }

        public static bool useFTP
        {
            get
            {
                bool ftp = false;

                return ftp;
            }
        }

        /// <summary>
        /// The "0" default survives only when the lookup throws, which happens when m_settings is
        /// null in the XML branch. A missing permission 18 or XML key returns null, so callers get
        /// text, null or "0".
        /// </summary>
        public static string ReplicationDelay
        {
            get
            {
                string delay = "0";

                if (TransportSettings)
                {
                    try
                    {
                        delay = GetPermission(18);

                    }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    try
                    {
                        delay = m_settings.Get("ReplicationDelay");
                    }
                    catch
                    {
                        // ignored
                    }
                }

                return delay;
            }
        }

        public static bool PocketPC
        {
            get
            {
                bool pocketPC = true;

                return pocketPC;
            }
        }

        /// <summary>
        /// This can return null when the chosen source lacks the entry. Under central settings the
        /// constructor has already replaced a blank or missing permission 20 with "tr".
        /// </summary>
        public static string Language
        {
            get
            {
                string language = "tr";

                if (TransportSettings)
                {
                    try
                    {
                        language = GetPermission(20);
                    }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    try
                    {
                        // Get returns null for a missing key. For the XML source, the constructor
                        // adds "tr" only when loading fails part-way.
                        language = m_settings.Get("Language");
                    }
                    catch
                    {
                        // ignored
                    }
                }

                return language;
            }
        }

        /// <summary>
        /// Under central settings only an exact "1" counts, and a missing permission 21 throws on
        /// Equals, leaving false. The constructor normally supplies "0" for that permission. The
        /// XML source goes through GetBool, so "true", "yes" and "1" in any case all give true.
        /// </summary>
        public static bool DisableExit
        {
            get
            {
                bool exit = false;

                if (TransportSettings)
                {
                    try
                    {
                        exit = GetPermission(21).Equals("1");
                    }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    try
                    {
                        exit = GetBool("DisableExit");
                    }
                    catch
                    {
                        // ignored
                    }
                }

                return exit;
            }
        }

        /// <summary>
        /// Under central settings a missing permission 22 gives -1. There is no try here, so a
        /// non-numeric value in either source, a missing XML key or a null m_settings makes the
        /// exception reach the caller.
        /// </summary>
        public static int VehicleMeterDay
        {
            get
            {
                int day = -1;

                if (TransportSettings)
                {
                    if (GetPermission(22) != null)
                        day = int.Parse(GetPermission(22));
                    else
                        return day;
                }
                else
                {
                    day = int.Parse(m_settings.Get("VehicleMeterDay"));
                }

                return day;
            }
        }

        /// <summary>
        /// Follows the same rules as VehicleMeterDay for permission 23 and the XML
        /// FirstAddressShown: -1 only for a missing permission, and otherwise parse errors reach
        /// the caller.
        /// </summary>
        public static int FirstAddressShown
        {
            get
            {
                int index = -1;

                if (TransportSettings)
                {
                    if (GetPermission(23) != null)
                        index = int.Parse(GetPermission(23));
                    else
                        return index;
                }
                else
                {
                    index = int.Parse(m_settings.Get("FirstAddressShown"));
                }

                return index;
            }
        }

        /// <summary>
        /// Once the cached value is not -1, it is returned without rereading. Under central
        /// settings a missing permission 24 returns -1 without caching, so the next read tries
        /// again. In the XML branch a missing or non-numeric entry throws to the caller. For
        /// example, a permission of "2" is parsed on the first get and then kept.
        /// </summary>
        public static int DefaultUnitIndex
        {
            get
            {
                if (mDefaultUnitIndex == -1)
                {
                    if (TransportSettings)
                    {
                        if (GetPermission(24) != null)
                            mDefaultUnitIndex = int.Parse(GetPermission(24));

                        else
                            return mDefaultUnitIndex;
                    }
                    else
                    {
                        mDefaultUnitIndex = int.Parse(m_settings.Get("DefaultUnitIndex"));
                    }
                }

                return mDefaultUnitIndex;
            }
            // Assigning replaces the cached index for the rest of the process, and assigning -1
            // makes the next get read the source again. Nothing is written to the file or the
            // table.
            set
            {
                mDefaultUnitIndex = value;
            }
        }

        /// <summary>
        /// The XML branch accepts only "true", "True" or "TRUE" exactly, unlike GetBool, so "1" or
        /// "yes" give false, and a null m_settings throws to the caller. The central branch needs
        /// an exact "1".
        /// </summary>
        public static bool FixUnit
        {
            get
            {
                if (TransportSettings)
                {
                    return GetPermission(25) != null && GetPermission(25).Equals("1");
                }
                else
                {
                    return "true" == m_settings.Get("FixUnit") || "True" == m_settings.Get("FixUnit") || "TRUE" == m_settings.Get("FixUnit");
                }
            }
        }

        /// <summary>
        /// int.MinValue marks a missing permission 26 under central settings. The XML branch parses
        /// with no catch, so a missing or non-numeric ServerUDPPort throws to the caller.
        /// </summary>
        public static int ServerUDPPort
        {
            get
            {
                int udpPort = int.MinValue;

                if (TransportSettings)
                {
                    if (GetPermission(26) != null)
                        udpPort = int.Parse(GetPermission(26));
                    else
                        return udpPort;
                }
                else
                {
                    udpPort = int.Parse(m_settings.Get("ServerUDPPort"));
                }

                return udpPort;
            }
        }

        /// <summary>
        /// Read from permission 27 in both modes; only an exact "1" gives true.
        /// </summary>
        public static bool HasInstore
        {
            get
            {
                try
                {
                    return "1" == GetPermission(27);
                }
                catch
                {
                    // ignored
                    return false;
                }
            }
        }

        /// <summary>
        /// Central settings need permission 28 to be exactly "1"; a missing one throws on Equals,
        /// and the catch turns that into false. The XML source goes through GetBool.
        /// </summary>
        public static bool InstoreOnly
        {
            get
            {
                bool instoreOnly = false;

                if (TransportSettings)
                {
                    try
                    {
                        instoreOnly = GetPermission(28).Equals("1");
                    }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    try
                    {
                        instoreOnly = GetBool("InstoreOnly");
                    }
                    catch
                    {
                        // ignored
                    }
                }

                return instoreOnly;
            }
        }

        /// <summary>
        /// The value is split at each semicolon with empty parts kept, e.g. "A;B;" gives { "A",
        /// "B", "" }. The central branch has no try, so a missing permission 29 throws
        /// NullReferenceException to the caller. In the XML branch a missing key or a null
        /// m_settings returns null.
        /// </summary>
        public static string[] PictureFolders
        {
            get
            {
                if (TransportSettings)
                {
                    string[] folders = GetPermission(29).Split(";".ToCharArray());
                    return folders;
                }
                else
                {
                    string[] folders;

                    try
                    {
                        folders = m_settings.Get("PictureFolders").Split(";".ToCharArray());
                        return folders;
                    }
                    catch
                    {
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// Read and split the same way as PictureFolders, from permission 30 or the XML
        /// CameraExecutables key.
        /// </summary>
        public static string[] CameraExecutables
        {
            get
            {
                if (TransportSettings)
                {
                    string[] executables = GetPermission(30).Split(";".ToCharArray());
                    return executables;
                }
                else
                {
                    string[] executables;

                    try
                    {
                        executables = m_settings.Get("CameraExecutables").Split(";".ToCharArray());
                        return executables;
                    }
                    catch
                    {
                        return null;
                    }
                }
            }
            // Rewrites the CameraExecutables entry inside Settings.xml directly, then copies it
            // into m_settings. Only value[0] is stored, so { "a.exe", "b.exe" } is saved as
            // "a.exe". Nothing happens when the file does not exist, and every failure, including
            // a null or empty array, is swallowed.
            set
            {
                try
                {
                    if (m_settingsPath.ToLower().StartsWith(@"file:\"))
                    {
                        m_settingsPath = m_settingsPath.Remove(0, 6);
                    }

                    if (File.Exists(m_settingsPath))
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(m_settingsPath);

                        XmlElement root = doc.DocumentElement;
                        XmlNodeList nodes = root.ChildNodes.Item(0).ChildNodes;

                        try
                        {
                            for (int i = 0; i < nodes.Count; i++)
                            {
                                // Nodes are matched on the value of their first attribute, which
                                // is key in the layout Update writes. The loop runs over the whole
                                // list, so every matching node is updated.
                                if (nodes.Item(i).Attributes[0].Value == "CameraExecutables")
                                {
                                    nodes.Item(i).Attributes["value"].Value = value[0].ToString();
                                }
                            }
                        }
                        catch
                        {
                            // ignored
                        }

                        // The document is saved even when no node matched. In that case the file
                        // keeps its entries and only m_settings gains the new one.
                        doc.Save(m_settingsPath);

                        SetXmlSettings("CameraExecutables", value[0].ToString());

                        System.GC.Collect();
                    }
                }
                catch
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Central settings read permission 31 and give null when it is missing. The XML branch has
        /// no try, so a null m_settings throws to the caller, while a missing key gives null.
        /// </summary>
        public static string MobileUrl
        {
            get
            {
                string url;

                if (TransportSettings)
                {
                    try
                    {
                        url = GetPermission(31);
                    }
                    catch
                    {
                        url = null;
                    }
                }
                else
                {
                    url = m_settings.Get("MobileUrl");
                }

                return url;
            }
        }

        /// <summary>
        /// The GPS values come from permissions 32 to 37 whatever TransportSettings says; the text
        /// ones give an empty string when missing.
        /// </summary>
        public static string GPSPortName
        {
            get
            {
                if (GetPermission(32) != null)
                    return GetPermission(32).ToString();
                else
                    return "";
            }
        }

        /// <summary>
        /// A missing permission gives int.MinValue, but non-numeric text makes int.Parse throw to
        /// the caller. GPSInterval and GPSTimeOut, with permissions 34 and 35, work the same way.
        /// </summary>
        public static int GPSBaudRate
        {
            get
            {
                if (GetPermission(33) != null)
                    return int.Parse(GetPermission(33).ToString());
                else
                    return int.MinValue;
            }
        }

        public static int GPSInterval
        {
            get
            {
                if (GetPermission(34) != null)
                    return int.Parse(GetPermission(34).ToString());
                else
                    return int.MinValue;
            }
        }

        public static int GPSTimeOut
        {
            get
            {
                if (GetPermission(35) != null)
                    return int.Parse(GetPermission(35).ToString());
                else
                    return int.MinValue;
            }
        }

        public static string GPSTimeStartHour
        {
            get
            {
                if (GetPermission(36) != null)
                    return GetPermission(36).ToString();
                else
                    return "";
            }
        }

        /// <summary>
        /// Only a missing or blank permission 119 gives 50000. Convert.ToInt32 throws on
        /// non-numeric text, and nothing here catches it.
        /// </summary>
        public static int SendDBPartByte
        {
            get
            {
                if (GetPermission(119) != null)
                    return Convert.ToInt32(GetPermission(119));
                else
                    return 50000;
            }
        }

        public static string GPSTimeEndHour
        {
            get
            {
                if (GetPermission(37) != null)
                    return GetPermission(37).ToString();
                else
                    return "";
            }
        }

        /// <summary>
        /// An exact "1" in permission 194 gives true; missing, blank or any other text gives false.
        /// </summary>
        public static bool AllowChangePriceNonManufacturerProducts
        {
            get
            {
                try
                {
                    if (GetPermission(194) != null)
                        return GetPermission(194).ToString().Equals("1");
                    else
                        return false;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Uses the same exact-"1" test on permission 38.
        /// </summary>
        public static bool AllowPrice
        {
            get
            {
                try
                {
                    if (GetPermission(38) != null)
                        return GetPermission(38).ToString().Equals("1");
                    else
                        return false;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// A non-empty permission 45 decides whatever TransportSettings says, and only without it
        /// does the XML flag count through GetBool. For example, permission "0" with XML "true"
        /// gives false, while no permission and XML "yes" give true.
        /// </summary>
        public static bool CanExceedAllocation
        {
            get
            {
                string permission = GetPermission(45);

                if (null != permission && permission.Length > 0)
                    return "1".Equals(permission);
                else
                    return GetBool("CanExceedAllocation");
            }
        }

        /// <summary>
        /// Central settings read permission 46 and treat a missing one as false through the catch;
        /// the XML source is read with GetBool.
        /// </summary>
        public static bool HasCustomerCategorization
        {
            get
            {
                bool hasCategorization = false;

                if (TransportSettings)
                {
                    try
                    {
                        hasCategorization = GetPermission(46).Equals("1");
                    }
                    catch
                    {
                        return hasCategorization;
                    }
                }
                else
                {
                    hasCategorization = GetBool("HasCustomerCategorization");
                }

                return hasCategorization;
            }
        }

        /// <summary>
        /// Reads permission 159 with the same exact-"1" test.
        /// </summary>
        public static bool HasSalesmanCategorization
        {
            get
            {
                try
                {
                    return "1" == GetPermission(159);
                }
                catch
                {
                    // ignored
                    return false;
                }
            }
        }

        /// <summary>
        /// A non-empty permission 47 wins whatever TransportSettings says. Otherwise the XML
        /// InvoicePort is used, and null comes back when it is missing or m_settings is null.
        /// PaymentPort, DispatchPort and OrderPort follow the same order with permissions 48, 190
        /// and 199.
        /// </summary>
        public static string InvoicePort
        {
            get
            {
                string permission = GetPermission(47);

                string port;

                if (null != permission && permission.Length > 0)
                {
                    try { port = GetPermission(47); } catch { port = null; }
                }
                else
                {
                    try { port = m_settings.Get("InvoicePort"); }
                    catch { port = null; }
                }

                return port;
            }
        }

        public static string PaymentPort
        {
            get
            {
                string permission = GetPermission(48);

                string port;

                if (null != permission && permission.Length > 0)
                {
                    try { port = GetPermission(48); } catch { port = null; }
                }
                else
                {
                    try { port = m_settings.Get("PaymentPort"); }
                    catch { port = null; }
                }

                return port;
            }
        }

        public static string DispatchPort
        {
            get
            {
                string permission = GetPermission(190);

                string port;

                if (null != permission && permission.Length > 0)
                {
                    try { port = GetPermission(190); }
                    catch { port = null; }
                }
                else
                {
                    try { port = m_settings.Get("DispatchPort"); }
                    catch { port = null; }
                }

                return port;
            }
        }

        public static string OrderPort
        {
            get
            {
                string permission = GetPermission(199);

                string port;

                if (null != permission && permission.Length > 0)
                {
                    try { port = GetPermission(199); }
                    catch { port = null; }
                }
                else
                {
                    try { port = m_settings.Get("OrderPort"); }
                    catch { port = null; }
                }

                return port;
            }

        }

        /// <summary>
        /// int.MinValue marks a missing or non-numeric value from either source, because int.Parse
        /// throws on null and on text such as "12a" and the catch keeps the initial value. The
        /// print layout values below, from BodyLetterStart to StockBodyLines, follow the same
        /// pattern with their own permission numbers and XML keys.
        /// </summary>
        public static int HeaderLetterStart
        {
            get
            {
                int start = int.MinValue;

                if (TransportSettings)
                {
                    try { start = int.Parse(GetPermission(49)); }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    try { start = int.Parse(m_settings.Get("HeaderLetterStart")); }
                    catch
                    {
                        // ignored
                    }
                }

                return start;
            }
        }

        public static int BodyLetterStart
        {
            get
            {
                int start = int.MinValue;

                if (TransportSettings)
                {
                    try { start = int.Parse(GetPermission(84)); }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    try { start = int.Parse(m_settings.Get("BodyLetterStart")); }
                    catch
                    {
                        // ignored
                    }
                }

                return start;
            }
        }

        public static int BodyLetterEnd
        {
            get
            {
                int start = int.MinValue;

                if (TransportSettings)
                {
                    try { start = int.Parse(GetPermission(50)); }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    try { start = int.Parse(m_settings.Get("BodyLetterEnd")); }
                    catch
                    {
                        // ignored
                    }
                }

                return start;
            }
        }

        public static int InvoiceBodyLines
        {
            get
            {
                int value = int.MinValue;

                if (TransportSettings)
                {
                    try { value = int.Parse(GetPermission(51)); }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    try { value = int.Parse(m_settings.Get("InvoiceBodyLines")); }
                    catch
                    {
                        // ignored
                    }
                }

                return value;
            }
        }

        public static int InvoiceBodyLineStart
        {
            get
            {
                int value = int.MinValue;

                if (TransportSettings)
                {
                    try { value = int.Parse(GetPermission(54)); }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    try { value = int.Parse(m_settings.Get("InvoiceBodyLineStart")); }
                    catch
                    {
                        // ignored
                    }
                }

                return value;
            }
        }

        public static int ReportBodyLines
        {
            get
            {
                int value = int.MinValue;

                if (TransportSettings)
                {
                    try { value = int.Parse(GetPermission(52)); }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    try { value = int.Parse(m_settings.Get("ReportBodyLines")); }
                    catch
                    {
                        // ignored
                    }
                }

                return value;
            }
        }

        public static int ReportBodyLineStart
        {
            get
            {
                int value = int.MinValue;

                if (TransportSettings)
                {
                    try { value = int.Parse(GetPermission(55)); }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    try { value = int.Parse(m_settings.Get("ReportBodyLineStart")); }
                    catch
                    {
                        // ignored
                    }
                }

                return value;
            }
        }

        public static int FooterTopStart
        {
            get
            {
                int start = int.MinValue;

                if (TransportSettings)
                {
                    try { start = int.Parse(GetPermission(56)); }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    try { start = int.Parse(m_settings.Get("FooterTopStart")); }
                    catch
                    {
                        // ignored
                    }
                }

                return start;
            }
        }

        /// <summary>
        /// Unlike the layout values, the fallback here is 1, kept when the chosen source is missing
        /// or is not a whole number.
        /// </summary>
        public static int OrderState
        {
            get
            {
                int start = 1;

                if (TransportSettings)
                {
                    try { start = int.Parse(GetPermission(61)); }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    try { start = int.Parse(m_settings.Get("OrderState")); }
                    catch
                    {
                        // ignored
                    }
                }

                return start;
            }
            // Under central settings the boxed int is stored with the indexer, which adds or
            // replaces the key, and GetPermission's ToString turns it back into text, so setting 3
            // makes the getter return 3. In XML mode only m_settings changes until Update is
            // called.
            set
            {
                if (TransportSettings)
                {
                    try { PermissionsTable[61] = value; }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    try { m_settings.Set("OrderState", value.ToString()); }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        public static int InvoiceHeight
        {
            get
            {
                int start = int.MinValue;

                if (TransportSettings)
                {
                    try { start = int.Parse(GetPermission(60)); }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    try { start = int.Parse(m_settings.Get("InvoiceHeight")); }
                    catch
                    {
                        // ignored
                    }
                }

                return start;
            }
        }

        public static int InvoiceWidth
        {
            get
            {
                int start = int.MinValue;

                if (TransportSettings)
                {
                    try { start = int.Parse(GetPermission(59)); }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    try { start = int.Parse(m_settings.Get("InvoiceWidth")); }
                    catch
                    {
                        // ignored
                    }
                }

                return start;
            }
        }

        public static int ReportHeight
        {
            get
            {
                int start = int.MinValue;

                if (TransportSettings)
                {
                    try { start = int.Parse(GetPermission(58)); }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    try { start = int.Parse(m_settings.Get("ReportHeight")); }
                    catch
                    {
                        // ignored
                    }
                }

                return start;
            }
        }

        public static int ReportWidth
        {
            get
            {
                int start = int.MinValue;

                if (TransportSettings)
                {
                    try { start = int.Parse(GetPermission(57)); }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    try { start = int.Parse(m_settings.Get("ReportWidth")); }
                    catch
                    {
                        // ignored
                    }
                }

                return start;
            }
        }

        public static int StockBodyLines
        {
            get
            {
                int value = int.MinValue;

                if (TransportSettings)
                {
                    try { value = int.Parse(GetPermission(53)); }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    try { value = int.Parse(m_settings.Get("StockBodyLines")); }
                    catch
                    {
                        // ignored
                    }
                }

                return value;
            }
        }

        /// <summary>
        /// True only when OrderState reads -1, so it follows whichever source OrderState uses and
        /// changes when its setter is called.
        /// </summary>
        public static bool HotSell
        {
            get
            {

                try
                {
                    return (OrderState == -1);
                }
                catch
                {
                    // ignored
                    return false;
                }
            }
        }

        /// <summary>
        /// Central settings give null when permission 83 is missing; the XML branch gives null for
        /// a missing key or a null m_settings.
        /// </summary>
        public static string OrderGridColumns
        {
            get
            {
                if (TransportSettings)
                {
                    if (GetPermission(83) != null)
                        return GetPermission(83);
                    else
                        return null;
                }
                else
                {
                    try { return m_settings.Get("OrderGridColumns"); }
                    catch { return null; }
                }
            }
            // Has no effect under central settings. Otherwise it changes m_settings only, and with
            // no catch here a null m_settings throws to the caller.
            set
            {
                if (!TransportSettings)
                    m_settings.Set("OrderGridColumns", value);
            }
        }

        /// <summary>
        /// Returns the raw text of permission 121, with "0" when missing, rather than a bool.
        /// </summary>
        public static string ShowBrandFilter
        {
            get
            {
                if (GetPermission(121) != null)
                    return GetPermission(121);
                else
                    return "0";
            }
        }
        public static string Version
        {
            get
            {
                Assembly asm = Assembly.GetExecutingAssembly();
                return asm.GetName().Version.Major + "." + asm.GetName().Version.Minor;
            }
        }


        public static bool ShortCutButtons
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The XML branch needs the exact text "true", so "True" or "1" give false. Central
        /// settings need permission 82 to be "1".
        /// </summary>
        public static bool DisableTodayScreen
        {
            get
            {
                bool disableTodayScreen;

                if (TransportSettings)
                {
                    try
                    {
                        disableTodayScreen = GetPermission(82).Equals("1");
                    }
                    catch
                    {
                        disableTodayScreen = false;
                    }
                }
                else
                {
                    try
                    {
                        disableTodayScreen = "true" == m_settings.Get("DisableTodayScreen");
                    }
                    catch
                    {
                        disableTodayScreen = false;
                    }
                }

                return disableTodayScreen;
            }
            // Writes only to m_settings and only when central settings are off; under central
            // settings the assignment has no effect. Update must be called afterwards for the
            // change to reach the file.
            set
            {
                if (!TransportSettings)
                {
                    if (value)
                        m_settings.Set("DisableTodayScreen", "true");
                    else
                        m_settings.Set("DisableTodayScreen", "false");
                }
            }
        }

        /// <summary>
        /// Here the branches are in the other order: the exact "true" test on the XML key applies
        /// when central settings are off, and permission 67 must equal "1" when they are on.
        /// </summary>
        public static bool DeleteBalancedCustomer
        {
            get
            {
                bool deleteBalancedCustomer;

                if (!TransportSettings)
                {
                    try
                    {
                        deleteBalancedCustomer = "true" == m_settings.Get("DeleteBalancedCustomer");
                    }
                    catch
                    {
                        deleteBalancedCustomer = false;
                    }
                }
                else
                {
                    return GetPermission(67) != null && GetPermission(67).Equals("1");
                }

                return deleteBalancedCustomer;
            }
            // Works like the DisableTodayScreen setter, for the DeleteBalancedCustomer key.
            set
            {
                if (!TransportSettings)
                {
                    if (value)
                        m_settings.Set("DeleteBalancedCustomer", "true");
                    else
                        m_settings.Set("DeleteBalancedCustomer", "false");
                }
            }
        }

        /// <summary>
        /// XML mode needs the exact text "true"; central mode needs permission 81 to be "1", and a
        /// missing or blank permission gives false.
        /// </summary>
        public static bool IsDirector
        {
            get
            {
                if (!TransportSettings)
                {
                    try
                    {
                        return "true" == m_settings.Get("IsDirector");
                    }
                    catch
                    {
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        string permission = GetPermission(81);

                        if (null != permission && permission.Length > 0)
                            return permission.Equals("1");
                        else
                            return false;
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            // Works like the DisableTodayScreen setter, for the IsDirector key.
            set
            {
                if (!TransportSettings)
                {
                    if (value)
                        m_settings.Set("IsDirector", "true");
                    else
                        m_settings.Set("IsDirector", "false");
                }
            }
        }

        /// <summary>
        /// Defaults to true: a missing or blank permission 69 gives true, and only a value other
        /// than "1" gives false. The same default-true rule holds for the flags below through
        /// HasSurvey, and for HasCheckList and LoadLastInstoreData.
        /// </summary>
        public static bool HasInstoreData
        {
            get
            {
                return (GetPermission(69) == null || GetPermission(69).Equals("1"));
            }
        }

        public static bool CanStockLoadingDemand
        {
            get
            {
                return (GetPermission(120) == null || GetPermission(120).Equals("1"));
            }
        }

        public static bool WarnCampaignInOrder
        {
            get
            {
                return (GetPermission(147) == null || GetPermission(147).Equals("1"));
            }
        }

        public static bool HasInstoreActivity
        {
            get
            {
                return (GetPermission(70) == null || GetPermission(70).Equals("1"));
            }
        }

        public static bool ShowProductsWithStockInOrder
        {
            get
            {
                return (GetPermission(137) == null || GetPermission(137).Equals("1"));
            }
        }

        public static bool ShowCustomerProductStockBaseLimit
        {
            get
            {
                return (GetPermission(162) == null || GetPermission(162).Equals("1"));
            }
        }

        public static bool ShowTotalWithoutVatOnCart
        {
            get
            {
                return (GetPermission(193) == null || GetPermission(193).Equals("1"));
            }
        }

        public static bool ShowCustomerProductReturnRatio
        {
            get
            {
                return (GetPermission(192) == null || GetPermission(192).Equals("1"));
            }
        }

        public static bool UseProductGroupDefaultPaytermId
        {
            get
            {
                return (GetPermission(163) == null || GetPermission(163).Equals("1"));
            }
        }

        public static bool HasInstoreTask
        {
            get
            {
                return (GetPermission(71) == null || GetPermission(71).Equals("1"));
            }
        }

        public static bool HasInstoreProblem
        {
            get
            {
                return (GetPermission(72) == null || GetPermission(72).Equals("1"));
            }
        }

        public static bool UseOpenBalanceForCalculatingRisk
        {
            get
            {
                return (GetPermission(124) == null || GetPermission(124).Equals("1"));
            }
        }

        public static bool HasSalesInInstoreRoute
        {
            get
            {
                return (GetPermission(73) == null || GetPermission(73).Equals("1"));
            }
        }

        public static bool HasInstoreCheckList
        {
            get
            {
                return (GetPermission(74) == null || GetPermission(74).Equals("1"));
            }
        }

        public static bool HasSurvey
        {
            get
            {
                return (GetPermission(75) == null || GetPermission(75).Equals("1"));
            }
        }

        /// <summary>
        /// Falls back to a built-in caption when permission 76 is missing or blank.
        /// </summary>
        public static string InstoreRouteText
        {
            get
            {
                if (GetPermission(76) != null)
                    return GetPermission(76).ToString();
                else
                    return "Raf Bilgisi";
            }
        }

        /// <summary>
        /// Defaults to false, unlike the flags above: only an exact "1" in permission 77 gives
        /// true.
        /// </summary>
        public static bool TrackGPS
        {
            get
            {
                return (null != GetPermission(77) && GetPermission(77).Equals("1"));
            }
        }

        /// <summary>
        /// Uses the same order as CanExceedAllocation: a non-empty permission 78 decides, otherwise
        /// the XML CanPrintDoc flag through GetBool.
        /// </summary>
        public static bool CanPrintDoc
        {
            get
            {
                string permission = GetPermission(78);

                if (null != permission && permission.Length > 0)
                    return "1".Equals(permission);
                else
                    return GetBool("CanPrintDoc");
            }
        }

        /// <summary>
        /// Uses the same order with permission 79 and the XML InstorePriceCheck flag.
        /// </summary>
        public static bool InstorePriceCheck
        {
            get
            {
                string permission = GetPermission(79);

                if (null != permission && permission.Length > 0)
                    return "1".Equals(permission);
                else
                    return GetBool("InstorePriceCheck");
            }
        }

        /// <summary>
        /// Decides, for every property that branches on it, whether values come from the permission
        /// table or from Settings.xml. A non-empty permission 80 wins, so "1" selects the table and
        /// "0" selects the XML file. With no permission, for example when the database was not
        /// found, the XML TransportSettings flag decides through GetBool. It is recomputed on every
        /// read.
        /// </summary>
        public static bool TransportSettings
        {
            get
            {
                string permission = GetPermission(80);

                if (null != permission && permission.Length > 0)
                    return "1".Equals(permission);
                else
                    return GetBool("TransportSettings");
            }
        }

        public static bool HasCheckList
        {
            get
            {
                return (GetPermission(39) == null || GetPermission(39).Equals("1"));
            }
        }

        public static bool LoadLastInstoreData
        {
            get
            {
                return (GetPermission(41) == null || GetPermission(41).Equals("1"));
            }
        }

        /// <summary>
        /// Central settings need an exact "1" in permission 85, and a missing one leaves false. The
        /// XML flag is read with GetBool, which has its own catch.
        /// </summary>
        public static bool StayBackGround
        {
            get
            {
                bool stayBackGround = false;

                if (TransportSettings)
                {
                    try
                    {
                        stayBackGround = GetPermission(85).Equals("1");
                    }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    stayBackGround = GetBool("StayBackGround");
                }

                return stayBackGround;
            }
        }

        /// <summary>
        /// When Common.isDebugBuild returns true, false is returned before any setting is read.
        /// Otherwise it follows the same two-source rule as StayBackGround, with permission 86 and
        /// the XML DeleteShortcuts flag.
        /// </summary>
        public static bool DeleteShortcuts
        {
            get
            {
                if (Common.isDebugBuild())
                    return false;

                bool deleteShortcuts = false;

                if (TransportSettings)
                {
                    try
                    {
                        deleteShortcuts = GetPermission(86).Equals("1");
                    }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    deleteShortcuts = GetBool("DeleteShortcuts");
                }

                return deleteShortcuts;
            }
        }

        /// <summary>
        /// Read from permission 40 whatever TransportSettings says. Equals on a missing permission
        /// throws and the catch leaves false, so only an exact "1" gives true. The flags below
        /// written as GetPermission(n).Equals("1") inside a try give the same results.
        /// </summary>
        public static bool HasBackOrder
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(40).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Returned as raw text, empty when permission 68 is missing or blank.
        /// </summary>
        public static string LockedRouteDayCount
        {
            get
            {
                string r = string.Empty;

                if (GetPermission(68) != null)
                    r = GetPermission(68);

                return r;
            }
        }

        /// <summary>
        /// This group, permissions 1 to 9 and some later ones, uses an explicit null check instead
        /// of a catch, with the same result: true only for an exact "1".
        /// </summary>
        public static bool visitingOutOfRoute
        {
            get
            {
                bool visitingOutOfRoute = false;

                if (GetPermission(1) != null)
                    visitingOutOfRoute = GetPermission(1).Equals("1");

                return visitingOutOfRoute;
            }
        }

        public static bool takingOrderOverRiskLimit
        {
            get
            {
                bool takingOrderOverRiskLimit = false;

                if (GetPermission(3) != null)
                    takingOrderOverRiskLimit = GetPermission(3).Equals("1");

                return takingOrderOverRiskLimit;
            }
        }

        public static bool MultipleOrder
        {
            get
            {
                bool MultipleOrder = false;

                if (GetPermission(141) != null)
                    MultipleOrder = GetPermission(141).Equals("1");

                return MultipleOrder;
            }
        }

        public static bool applyingExtraDiscount
        {
            get
            {
                bool applyingExtraDiscount = false;

                if (GetPermission(5) != null)
                    applyingExtraDiscount = GetPermission(5).Equals("1");

                return applyingExtraDiscount;
            }
        }

        public static bool updatingDeliveryDate
        {
            get
            {
                bool updatingDeliveryDate = false;

                if (GetPermission(7) != null)
                    updatingDeliveryDate = GetPermission(7).Equals("1");

                return updatingDeliveryDate;
            }
        }

        public static bool definingNewCustomer
        {
            get
            {
                bool definingNewCustomer = false;

                if (GetPermission(8) != null)
                    definingNewCustomer = GetPermission(8).Equals("1");

                return definingNewCustomer;
            }
        }

        public static bool updatingPermanentRoute
        {
            get
            {
                bool updatingPermanentRoute = false;

                if (GetPermission(2) != null)
                    updatingPermanentRoute = GetPermission(2).Equals("1");

                return updatingPermanentRoute;
            }
        }

        public static bool givingFreeProduct
        {
            get
            {
                bool givingFreeProduct = false;

                if (GetPermission(6) != null)
                    givingFreeProduct = GetPermission(6).Equals("1");

                return givingFreeProduct;
            }
        }

        public static bool ApplyingPromotion
        {
            get
            {
                bool ApplyingPromotion = false;

                if (GetPermission(4) != null)
                    ApplyingPromotion = GetPermission(4).Equals("1");

                return ApplyingPromotion;
            }
        }

        public static bool UpdatingDefaultPaymentPlan
        {
            get
            {
                bool updatingPaymentPlan = false;

                if (GetPermission(9) != null)
                    updatingPaymentPlan = GetPermission(9).Equals("1");

                return updatingPaymentPlan;
            }
        }

        public static bool CanUpdateCustomerCustomerGroup
        {
            get
            {
                bool r = false;

                if (GetPermission(170) != null)
                    r = GetPermission(170).Equals("1");

                return r;
            }
        }

        public static bool CanUpdateCustomer
        {
            get
            {
                bool r = false;

                if (GetPermission(144) != null)
                    r = GetPermission(144).Equals("1");

                return r;
            }
        }

        public static bool OrderInstoreMandatory
        {
            get
            {
                bool r = false;

                if (GetPermission(145) != null)
                    r = GetPermission(145).Equals("1");

                return r;
            }
        }

        public static bool AutomaticInstoreInOrder
        {
            get
            {
                bool r = false;

                if (GetPermission(146) != null)
                    r = GetPermission(146).Equals("1");

                return r;
            }
        }

        /// <summary>
        /// Returns null when permission 92 is missing or blank. WebServiceUsername and
        /// WebServicePassword, permissions 94 and 95, and the mobile sign settings, permissions 87
        /// to 89, do the same.
        /// </summary>
        public static string WebServiceAddress
        {
            get
            {
                string r = null;

                if (GetPermission(92) != null)
                    r = GetPermission(92);

                return r;
            }
        }

        public static string WebServiceUsername
        {
            get
            {
                string r = null;

                if (GetPermission(94) != null)
                    r = GetPermission(94);

                return r;
            }
        }

        public static string WebServicePassword
        {
            get
            {
                string r = null;

                if (GetPermission(95) != null)
                    r = GetPermission(95);

                return r;
            }
        }

        public static string MobileSignServiceAddress
        {
            get
            {
                string r = null;

                if (GetPermission(87) != null)
                    r = GetPermission(87);

                return r;
            }
        }

        public static string MobileSignServiceUser
        {
            get
            {
                string r = null;

                if (GetPermission(88) != null)
                    r = GetPermission(88);

                return r;
            }
        }

        public static string MobileSignServicePass
        {
            get
            {
                string r = null;

                if (GetPermission(89) != null)
                    r = GetPermission(89);

                return r;
            }
        }

        /// <summary>
        /// Exact "1" in permission 90 gives true; a missing permission throws on Equals and leaves
        /// false.
        /// </summary>
        public static bool DeletePayment
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(90).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Permission 123 read with the same exact-"1" rule; CanBackDispatch below uses permission
        /// 200 the same way.
        /// </summary>
        public static bool CanBackOrder
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(123).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool CanBackDispatch
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(200).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool ShowPhone2AsClassOnCustList
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(201).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool InstoreLoadDefaultZeroValues
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(201).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Permission 91 read with the same exact-"1" rule.
        /// </summary>
        public static bool DeleteCustomerFromRoute
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(91).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Permission 96 read with the same exact-"1" rule; the two flags after it use 97 and 98.
        /// </summary>
        public static bool PrintPaymentAfterVisit
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(96).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool TriggerGPSOnVisitStart
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(97).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool AutoSyncAfterVisit
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(98).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// A missing permission makes int.Parse throw on null, so 5 is kept, as it is for text such
        /// as "2.5" or a number beyond int range; "3" gives 3. The numeric permission getters below
        /// keep their own initial values in the same way.
        /// </summary>
        public static int PriceRoundDigits
        {
            get
            {
                int r = 5;

                try
                {
                    r = int.Parse(GetPermission(99));
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Permission 143 parsed as a whole number, keeping 2 when it is missing or not numeric.
        /// </summary>
        public static int CalculatingRoundDigits
        {
            get
            {
                int r = 2;

                try
                {
                    r = int.Parse(GetPermission(143));
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Permission 197 parsed as a whole number, keeping 4 when it is missing or not numeric.
        /// </summary>
        public static int OrderQuantityDigitLimit
        {
            get
            {
                int r = 4;

                try
                {
                    r = int.Parse(GetPermission(197));
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// The nullable always holds either -1 or the parsed value, never null, so .Value never
        /// throws.
        /// </summary>
        public static int DefaultShipmentDate
        {
            get
            {
                int? r = -1;

                try
                {
                    r = int.Parse(GetPermission(160));
                }
                catch
                {
                    r = -1;
                }

                return r.Value;
            }


        }

        /// <summary>
        /// Permission 136 parsed as a whole number, keeping 10 when it is missing or not numeric.
        /// </summary>
        public static int ScreenComponentsPaddingSize
        {
            get
            {
                int r = 10;

                try
                {
                    r = int.Parse(GetPermission(136));
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Permission 100 parsed as a whole number, keeping 1024 when it is missing or not numeric;
        /// the sleep duration below does the same with permission 101 and 2500.
        /// </summary>
        public static int PrinterBufferSize
        {
            get
            {
                int r = 1024;

                try
                {
                    r = int.Parse(GetPermission(100));
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static int PrinterThreadSleepDuration
        {
            get
            {
                int r = 2500;

                try
                {
                    r = int.Parse(GetPermission(101));
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Any exception from Common.ParseDouble is swallowed and leaves 0.
        /// </summary>
        public static double OrderLowerLimit
        {
            get
            {
                double r = 0;

                try
                {
                    r = Common.ParseDouble(GetPermission(102));
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Permission 112 read with the exact-"1" rule; a missing one leaves false.
        /// </summary>
        public static bool InvoiceSellGoodsReturnExtraDiscount
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(112).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool ShowNumericUpDownOrderPanel
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(198).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Permission 131 is read as a row of one-character flags: position 0 is merch, 1 order, 2
        /// payment and 3 dispatch. For example, "1011" makes merch, payment and dispatch true and
        /// order false. A value shorter than the position, or a missing permission, throws inside
        /// the try and gives false, so "10" leaves payment and dispatch false.
        /// </summary>
        public static bool RouteTypeMerch
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(131).Substring(0, 1).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool RouteTypeOrder
        {
            get
            {
                bool r = false;
                try
                {
                    r = GetPermission(131).Substring(1, 1).Equals("1");
                }
                catch
                {
                    // ignored
                }
                return r;
            }
        }

        public static bool RouteTypePayment
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(131).Substring(2, 1).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool RouteTypeDispatch
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(131).Substring(3, 1).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Falls back to a fixed server name when permission 103 is missing or blank.
        /// </summary>
        public static string StockSynchronizationServer
        {
            get
            {
                string r = "PPP_Peer";

                if (GetPermission(103) != null)
                    r = GetPermission(103);

                return r;
            }
        }

        /// <summary>
        /// Returned as raw text, empty when permission 104 is missing or blank.
        /// </summary>
        public static string UnitSet
        {
            get
            {
                string r = string.Empty;

                if (GetPermission(104) != null)
                    r = GetPermission(104);

                return r;
            }
        }

        /// <summary>
        /// Permission 105 read with the exact-"1" rule; IgnoreStockControl and the flags after it
        /// use their own numbers the same way.
        /// </summary>
        public static bool HasPartialBond
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(105).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool IgnoreStockControl
        {
            get
            {
                bool ignoreStockControl = false;

                try
                {
                    ignoreStockControl = GetPermission(106).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return ignoreStockControl;
            }
        }

        public static bool InvoiceSellGoodsReturnPriceChanging
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(109).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool StockReportPermission
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(107).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool OrderStateSelectionPermission
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(108).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
            // Stores "1" or "0", as the permission rows hold it, so the getter reads back the value
            // that was set.
            set
            {
                try
                {
                    // The indexer adds the key when it is absent, so the value takes effect even
                    // when no row for 108 was loaded.
                    PermissionsTable[108] = value ? "1" : "0";
                }
                catch
                {
                    // ignored
                }
            }
        }

        public static bool EnableReportPaymentFromReports
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(126).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool GetApprovedSmsFromCustomer
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(142).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool GetSmsMandatory
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(150).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool TriggerPaymentAfterInvoice
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(152).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool TakeOrderOverOpenAccountLimit
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(156).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool LoadStockDemandOverRiskLimit
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(155).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool AllowBackOrderPrinting
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(171).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool IsBarcodeMandatory
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(172).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool ShowCompanySelectTab
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(173).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool ShowExtraInfoInOrderGrid
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(191).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool ShowOnlyAllRoute
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(175).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool AllowCustomerStatement
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(176).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool AllowPayment
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(177).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static double CompanySelectMandatoryLimit
        {
            get
            {
                double r = 0;

                try
                {
                    r = Convert.ToDouble(GetPermission(174));
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool ControlSalesManVanStockRisk
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(154).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool ControlSalesManOpenAccountRisk
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(153).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool DisableInvoicePostFix
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(151).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool EnableReportCustomerFromReports
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(127).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Permission 117 as a whole number, 0 when it is missing or not numeric;
        /// SalesmanOverAllDiscountMaxCount reads 118 the same way.
        /// </summary>
        public static int SalesmanOverItemDiscountMaxCount
        {
            get
            {
                int r = 0;

                try
                {
                    r = int.Parse(GetPermission(117));
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Permission 138 as a whole number, 0 when it is missing or not numeric.
        /// </summary>
        public static int AllowInvoiceDateChangingDayCount
        {
            get
            {
                int r = 0;

                try
                {
                    r = int.Parse(GetPermission(138));
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Permission 132 as a whole number, 0 when it is missing or not numeric.
        /// </summary>
        public static int OrderLimitCount
        {
            get
            {
                int r = 0;

                try
                {
                    r = int.Parse(GetPermission(132));
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Permission 195 as a whole number, 0 when it is missing or not numeric.
        /// </summary>
        public static int SuggestOrderCheckDateDuration
        {
            get
            {
                int r = 0;

                try
                {
                    r = int.Parse(GetPermission(195));
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static int SalesmanOverAllDiscountMaxCount
        {
            get
            {
                int r = 0;

                try
                {
                    r = int.Parse(GetPermission(118));
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Permission 130 with the exact-"1" rule; the flags that follow, up to IsKmMandatory, read
        /// 133, 134, 128 and 161 the same way.
        /// </summary>
        public static bool SelectMultiCampaign
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(130).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool ShowProductWithoutCustomerGroup
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(133).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool AllowMultiThread
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(134).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool ControlRiskLimit
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(128).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        public static bool IsKmMandatory
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(161).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Starts as the value the static constructor read from tblApplicationInfo, 0 when none was
        /// read; the setter changes it in memory only.
        /// </summary>
        public static int ApplicationId
        {
            get
            {
                return m_applicationId;
            }
            set
            {
                m_applicationId = value;
            }
        }

        /// <summary>
        /// Permission 139 with the exact-"1" rule.
        /// </summary>
        public static bool EnableLocalServerDocumentTransferSystem
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(139).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Returns permission 140 as it is, so a missing or blank value gives null.
        /// </summary>
        public static string LocalServerAddress
        {
            get
            {
                try
                {
                    // local server address
                    return GetPermission(140);
                }
                catch
                {
                    return "PPP_Peer";
                }
            }
        }

        /// <summary>
        /// Returned as raw text, empty when permission 179 is missing or blank; ChecklistCaption
        /// does the same with 180.
        /// </summary>
        public static string SurveyCaption
        {
            get
            {
                string r = string.Empty;

                if (GetPermission(179) != null)
                    r = GetPermission(179);

                return r;
            }
        }

        public static string ChecklistCaption
        {
            get
            {
                string r = string.Empty;

                if (GetPermission(180) != null)
                    r = GetPermission(180);

                return r;
            }
        }

        /// <summary>
        /// Convert.ToInt32 returns 0 for a null string, so a missing permission 182 gives 0 without
        /// an exception. Non-numeric text throws and is swallowed, with the same result.
        /// </summary>
        public static int AutoGPSControlLimit
        {
            get
            {
                int r = 0;

                try
                {
                    r = Convert.ToInt32(GetPermission(182));
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Permission 183 with the exact-"1" rule.
        /// </summary>
        public static bool AutoApplyCampaign
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(183).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Gives 0 when permission 203 is missing or not a whole number; a decimal value such as
        /// "100.5" also fails int.Parse and gives 0.
        /// </summary>
        public static int BlockInvoiceBalanceLimit
        {
            get
            {
                int r = 0;

                try
                {
                    r = int.Parse(GetPermission(203));
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }


        /// <summary>
        /// Permission 204 with the exact-"1" rule.
        /// </summary>
        public static bool ForceFollowCustomerListOrder
        {
            get
            {
                bool r = false;
                try
                {
                    r = GetPermission(204).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Permission 205 as a whole number, 0 when it is missing or not numeric.
        /// </summary>
        public static int GPSProximityLimitRange
        {
            get
            {
                int r = 0;

                try
                {
                    r = int.Parse(GetPermission(205));
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Permission 206 with the exact-"1" rule.
        /// </summary>
        public static bool ListFavoriteProducts
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(206).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Permission 207 as a whole number, 0 when it is missing or not numeric.
        /// </summary>
        public static int VisitOutOfGPS
        {
            get
            {
                int r = 0;

                try
                {
                    r = int.Parse(GetPermission(207));
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Permission 208 with the exact-"1" rule; a missing one throws on Equals and gives false.
        /// </summary>
        public static bool GetLastQuantityOnAddProduct
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(208).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }


        /// <summary>
        /// Permission 209 with the exact-"1" rule.
        /// </summary>
        public static bool DoNotIncludeDiscountsInVatCalculation
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(209).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Permission 211 with the exact-"1" rule.
        /// </summary>
        public static bool AllowEnterZeroPriceOnInstore
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(211).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }

        /// <summary>
        /// Permission 212 with the exact-"1" rule; a missing or blank permission gives false.
        /// </summary>
        public static bool GetPriceWithPatternInBackOrder
        {
            get
            {
                bool r = false;

                try
                {
                    r = GetPermission(212).Equals("1");
                }
                catch
                {
                    // ignored
                }

                return r;
            }
        }
    }
}
