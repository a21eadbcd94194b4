using System;
using System.IO;
using bravaNia.Utils;

namespace bravaNia.Tests
{
    /// <summary>
    /// Each database test has its database in its own temporary folder. Settings, which clsDB reads, is static:
    /// its DatabasePath and ConnectionString name the folder of the test that runs.
    /// </summary>
    internal static class TestDatabase
    {
        /// <summary>A fresh folder for the database that Settings names.</summary>
        public static string NewFolder(string prefix)
        {
            string dir = Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Settings.SetXmlSettings("DatabasePath", Path.Combine(dir, "eTarget.sdf"));
            Settings.SetXmlSettings("ConnectionString", "Data Source=" + Path.Combine(dir, "eTarget.sdf"));
            return dir;
        }
    }
}
