/*
 * Runs the program's static Settings against a Settings.xml and database made for one test. The
 * built program is copied into a temp folder, the settings file is written there, and a database
 * is created with only a permissions table and an application info table. A SettingsProbe is then
 * created in a new AppDomain whose base is that folder. Because Settings' static constructor runs
 * once per domain, each domain reads the fresh files. The probe returns strings across the domain
 * boundary, and the folder and domain are removed afterwards.
 */
using System;
using System.IO;
using bravaNia.SqlCommon;
using bravaNia.Utils;
using Xunit;

namespace bravaNia.Tests
{
    public class ResourceCommonTests
    {
        /// <summary>
        /// Runs in a domain of its own, so Settings' static constructor reads the Settings.xml and
        /// database of that domain's program folder.
        /// </summary>
        public class SettingsProbe : MarshalByRefObject
        {
            /// <summary>
            /// The order is fixed: server name, server port, language, and DisableExit as text. The
            /// tests index the result in this order.
            /// </summary>
            public string[] Read()
            {
                return new string[] { Settings.serverName, Settings.serverPort, Settings.Language, Settings.DisableExit.ToString() };
            }

            /// <summary>
            /// Sets the server name, writes Settings.xml and reads the settings in a new domain, as
            /// the program's next start would.
            /// </summary>
            public string[] UpdateAndRestart(string serverName)
            {
                // The value is set and written to Settings.xml before the new domain starts, so
                // that domain's Settings reads the file as written.
                Settings.SetXmlSettings("ServerName", serverName);
                Settings.Update();
                // The new domain reuses this domain's setup, so it has the same base folder and
                // settings file.
                AppDomain domain = AppDomain.CreateDomain("restart", null, AppDomain.CurrentDomain.SetupInformation);
                try
                {
                    return ((SettingsProbe)domain.CreateInstanceAndUnwrap(typeof(SettingsProbe).Assembly.FullName, typeof(SettingsProbe).FullName)).Read();
                }
                finally
                {
                    // Unloads the inner domain even when reading throws.
                    AppDomain.Unload(domain);
                }
            }

            public string[] EndOrderTexts()
            {
                // Loads the texts for the configured language before the form is built, so the two
                // labels read below carry those texts.
                Resource.LoadTexts("bravaNia", "text.resources.txt", Settings.Language);
                using (bravaNia.GUI.frmEndOrder endOrder = new bravaNia.GUI.frmEndOrder())
                {
                    return new string[] { endOrder.label1.Text, endOrder.rdSend.Text };
                }
            }
        }

        private static string[] ReadSettings(string serverName, params object[][] permissions)
        {
            return RunProgram("<add key=\"ServerName\" value=\"" + serverName + "\"/>", permissions, probe => probe.Read());
        }

        /// <summary>
        /// Copies the program into a temp folder with a Settings.xml naming a database there,
        /// whose tblSalesManPermissions holds the given rows (ID, Value, Passive), and reads
        /// what it needs through a probe in that program's domain.
        /// </summary>
        private static string[] RunProgram(string settings, object[][] permissions, Func<SettingsProbe, string[]> read)
        {
            // A unique folder per call, so runs of this class never share files.
            string dir = Path.Combine(Path.GetTempPath(), "settings" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain domain = null;
            try
            {
                // Only assemblies and executables are copied; the Settings.xml written below is
                // the only settings file in the folder.
                foreach (string dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.*"))
                    if (dll.EndsWith(".dll") || dll.EndsWith(".exe"))
                        File.Copy(dll, Path.Combine(dir, Path.GetFileName(dll)));

                string db = Path.Combine(dir, "test.sdf");
                string connectionString = "Data Source=" + db;
                // The caller's fragment goes between the database entries and the fixed port 3333
                // and language tr. This is how a test supplies ServerName or OrderState.
                File.WriteAllText(Path.Combine(dir, "Settings.xml"),
                    "<configuration><appSettings>" +
                    "<add key=\"DatabasePath\" value=\"" + db + "\"/>" +
                    "<add key=\"ConnectionString\" value=\"" + connectionString + "\"/>" +
                    settings +
                    "<add key=\"ServerPort\" value=\"3333\"/>" +
                    "<add key=\"Language\" value=\"tr\"/>" +
                    "</appSettings></configuration>");

                // Creates the database file and adds only the two tables Settings reads, with no
                // other schema.
                new SqlCommonEngine(connectionString).CreateDatabase();
                SqlCommonConnection con = new SqlCommonConnection(connectionString);
                con.Open();
                SqlCommonCommand cmd = con.CreateCommand();
                cmd.CommandText = "CREATE TABLE tblSalesManPermissions (ID INT, Value NVARCHAR(200), Passive INT)";
                cmd.ExecuteNonQuery();
                cmd.CommandText = "CREATE TABLE tblApplicationInfo (ID INT, VALUE NVARCHAR(50))";
                cmd.ExecuteNonQuery();
                cmd.CommandText = "INSERT INTO tblSalesManPermissions (ID, Value, Passive) VALUES (?, ?, ?)";
                foreach (object[] row in permissions)
                {
                    // Each row gets its own parameter set, bound positionally as (ID, Value,
                    // Passive).
                    cmd.Parameters.Clear();
                    foreach (object v in row)
                        cmd.Parameters.Add(new SqlCommonParameter("", v));
                    cmd.ExecuteNonQuery();
                }
                // Closed before the new domain opens the same database file.
                con.Close();

                // ApplicationBase points to the copied folder, so the domain loads the copies and
                // finds this Settings.xml.
                domain = AppDomain.CreateDomain("settings", null, new AppDomainSetup { ApplicationBase = dir });
                SettingsProbe probe = (SettingsProbe)domain.CreateInstanceAndUnwrap(typeof(SettingsProbe).Assembly.FullName, typeof(SettingsProbe).FullName);
                return read(probe);
            }
            finally
            {
                // The domain is unloaded first, so the files it loaded from the folder are
                // released before the folder is deleted.
                if (domain != null)
                    AppDomain.Unload(domain);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void EndOrderInInvoiceModeShowsTheInvoiceTexts()
        {
            // Invoice mode comes from Settings.xml, and there are no permission rows.
            string[] texts = RunProgram("<add key=\"OrderState\" value=\"-1\"/>", new object[0][], probe => probe.EndOrderTexts());

            Assert.Equal("Fatura Sonu", texts[0]);
            Assert.Equal("Faturayı Gönder", texts[1]);
        }

        [Fact]
        public void SettingsReadsSettingsXmlAndActivePermissions()
        {
            // Permission 14 (server port) wins over Settings.xml; a passive row is not loaded.
            string[] values = ReadSettings("xmlhost", new object[] { 14, "4444", -1 }, new object[] { 15, "passivehost", 0 },
                new object[] { 20, "tr", -1 }, new object[] { 21, "0", -1 });

            Assert.Equal("xmlhost", values[0]);
            // The active row 14 gives 4444 instead of the 3333 from Settings.xml.
            Assert.Equal("4444", values[1]);
        }

        [Fact]
        public void SettingWrittenWithAnAmpersandIsReadBackAtTheNextStart()
        {
            // The ampersand must survive being written to Settings.xml and read back. The port
            // stays at the 3333 from the file.
            string[] values = RunProgram("<add key=\"ServerName\" value=\"xmlhost\"/>", new object[0][], probe => probe.UpdateAndRestart("satis&depo"));

            Assert.Equal("satis&depo", values[0]);
            Assert.Equal("3333", values[1]);
        }

        [Fact]
        public void SettingsWithoutPermissionRows20And21FallsBackToTurkishAndExitAllowed()
        {
            // Permission 80 makes the getters read the permissions; 20 (language) and 21 (exit)
            // are absent, as in a fresh database.
            string[] values = ReadSettings("xmlhost", new object[] { 80, "1", -1 });

            // Without rows 20 and 21, the language falls back to tr and DisableExit to False.
            Assert.Equal("tr", values[2]);
            Assert.Equal("False", values[3]);
        }
    }
}
