using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using bravaNia.Utils;
using Xunit;
using static bravaNia.Tests.SharedForms;

// The program keeps its state in statics (clsDB.self, Settings, the cached forms) and writes db.txt beside
// itself, so test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace bravaNia.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void ParseDoubleTakesEitherDecimalMark()
        {
            Assert.Equal(3.5, StrTokenizer.ParseDouble("3.5"));
            Assert.Equal(3.5, StrTokenizer.ParseDouble("3,5"));
        }

        [Fact]
        public void SettingsStartWithoutPermissionsOnABrokenDatabase()
        {
            // Settings' initialisation run again, as at the program's start, from the folder the
            // Settings.xml beside the program names its database in (eTarget.sdf, relative), where
            // that file is no database. Settings' statics are put back afterwards.
            FieldInfo[] fields = typeof(Settings).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            Dictionary<FieldInfo, object> saved = new Dictionary<FieldInfo, object>();
            foreach (FieldInfo field in fields)
                if (!field.IsLiteral && !field.IsInitOnly)
                    saved[field] = field.GetValue(null);
            string cwd = Environment.CurrentDirectory;
            string dir = Path.Combine(Path.GetTempPath(), "utilstests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "eTarget.sdf"), "this is not a database, only some text to fill the file up");
            Driver driver = new Driver();
            int permissions = -1;
            try
            {
                Environment.CurrentDirectory = dir;
                Ui(() =>
                {
                    using (driver.Start())
                    {
                        typeof(Settings).TypeInitializer.Invoke(null, null);
                        permissions = Settings.PermissionsTable.Count;
                    }
                });
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                foreach (KeyValuePair<FieldInfo, object> field in saved)
                    field.Key.SetValue(null, field.Value);
            }
            Assert.Equal(0, permissions);
            Assert.Single(driver.Messages);
        }
    }
}
