using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using bravaNia.SqlCommon;
using Xunit;

namespace bravaNia.Tests
{
    public class SqlCeTests : IDisposable
    {
        private readonly string dir;
        private readonly SqlCommonConnection con;

        // Each test gets its own database in its own temp folder, opened as clsDB.Prepare does.
        public SqlCeTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "sqlce" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string connectionString = "Data Source=" + Path.Combine(dir, "test.sdf") + "; flush interval=1;";
            new SqlCommonEngine(connectionString).CreateDatabase();
            con = new SqlCommonConnection(connectionString);
            con.Open();
            // As the creation script writes tables; tblRoute counts its IDs from 1000.
            Exec("CREATE TABLE tblCity (ID INT IDENTITY(1000,1) NOT NULL PRIMARY KEY, Name NVARCHAR(50), Code BIGINT, Lat FLOAT, Price MONEY, Created DATETIME, Passive INT)");
        }

        public void Dispose()
        {
            con.Close();
            Directory.Delete(dir, true);
        }

        private object Exec(string sql, params object[] values)
        {
            SqlCommonCommand cmd = con.CreateCommand();
            cmd.CommandText = sql;
            foreach (object v in values)
                cmd.Parameters.Add(new SqlCommonParameter("", v));
            return cmd.ExecuteScalar();
        }

        [Fact]
        public void RowsWrittenWithParametersComeBackWithSqlCeTypes()
        {
            SqlCommonCommand cmd = con.CreateCommand();
            cmd.CommandText = "INSERT INTO tblCity (Name, Code, Lat, Price, Created, Passive) VALUES (?, ?, ?, ?, ?, ?)";
            cmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = "İzmir";
            cmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.BigInt)).Value = 35L;
            cmd.Parameters.Add(new SqlCommonParameter("Lat", SqlDbType.Float)).Value = 38.4;
            cmd.Parameters.Add(new SqlCommonParameter("Price", SqlDbType.Money)).Value = 12.5m;
            cmd.Parameters.Add(new SqlCommonParameter("Created", SqlDbType.DateTime)).Value = new DateTime(2026, 12, 13, 10, 30, 0);
            cmd.Parameters.Add(new SqlCommonParameter("Passive", SqlDbType.Int)).Value = -1;
            Assert.Equal(1, cmd.ExecuteNonQuery());

            cmd.Parameters.Clear();
            cmd.CommandText = "SELECT ID, Name, Code, Lat, Price, Created, Passive, COUNT(*), MAX(ID) FROM tblCity WHERE Name = ?";
            cmd.Parameters.Add(new SqlCommonParameter("Name", SqlDbType.NVarChar)).Value = "İZMİR";
            SqlCommonDataReader r = cmd.ExecuteReader();
            Assert.True(r.Read());
            Assert.Equal(1000, (int)r[0]);
            Assert.Equal("İzmir", r.GetString(1));
            Assert.Equal(35L, (long)r["Code"]);
            Assert.Equal(38.4, (double)r[3]);
            Assert.Equal(12.5m, r._base.GetDecimal(4));
            Assert.Equal(new DateTime(2026, 12, 13, 10, 30, 0), r.GetDateTime(5));
            Assert.Equal(-1, (int)r[6]);
            Assert.Equal(1, (int)r[7]);
            Assert.Equal(1000, (int)r[8]);
            r.Close();

            // Named placeholders bind by name, as in clsDB.3.cs.
            cmd.Parameters.Clear();
            cmd.CommandText = "SELECT COUNT(*) FROM tblCity WHERE Passive = @Passive AND Name LIKE @Name";
            cmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = "izm%";
            cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = -1;
            Assert.Equal(1, (int)cmd.ExecuteScalar());
        }

        [Fact]
        public void FailingSqlThrowsSqlCeException()
        {
            // clsDB.CreateDbStructure catches SqlCeException to report the script line and go on.
            Assert.Throws<System.Data.SqlServerCe.SqlCeException>(() => Exec("INSERT INTO tblNone (ID) VALUES (1)"));
        }

        [Fact]
        public void CompactWritesACopyOfTheDatabase()
        {
            Exec("INSERT INTO tblCity (Name) VALUES ('Ankara')");
            string copy = Path.Combine(dir, "tempdb.tmp");
            SqlCommonEngine engine = new SqlCommonEngine("Data Source = " + Path.Combine(dir, "test.sdf"));
            engine.Compact("Data Source = " + copy);
            engine.Dispose();

            SqlCommonConnection other = new SqlCommonConnection("Data Source=" + copy);
            SqlCommonCommand cmd = other.CreateCommand();
            cmd.CommandText = "SELECT COUNT(*) FROM tblCity";
            Assert.Equal(1, (int)cmd.ExecuteScalar());
            other.Close();
        }

        [Fact]
        public void RollbackUndoesOnlyTheTransactionsCommands()
        {
            SqlCommonCommand tx = con.CreateCommand(true);
            tx.CommandText = "INSERT INTO tblCity (Name) VALUES ('Ankara')";
            tx.ExecuteNonQuery();
            Exec("INSERT INTO tblCity (Name) VALUES (?)", "Bursa");
            tx._base.Transaction.Rollback();

            tx = con.CreateCommand(true);
            tx.CommandText = "INSERT INTO tblCity (Name) VALUES ('Konya')";
            tx.ExecuteNonQuery();
            tx._base.Transaction.Commit();

            // An open transaction that is never ended is rolled back by Close; autocommitted work stays.
            tx = con.CreateCommand(true);
            Exec("INSERT INTO tblCity (Name) VALUES ('Adana')");
            tx.CommandText = "INSERT INTO tblCity (Name) VALUES ('Sivas')";
            tx.ExecuteNonQuery();
            con.Close();
            con.Open();

            DataSet ds = new DataSet();
            new SqlCommonDataAdapter("SELECT Name FROM tblCity ORDER BY Name", con).Fill(ds, "City");
            Assert.Equal(new[] { "Adana", "Bursa", "Konya" },
                ds.Tables["City"].Rows.Cast<DataRow>().Select(row => (string)row["Name"]).ToArray());
        }

        [Fact]
        public void DateConstructsRun()
        {
            DateTime day = DateTime.Today.AddDays(-10);
            Exec("INSERT INTO tblCity (Name, Created) VALUES ('a', ?)", day.AddHours(9));
            Exec("INSERT INTO tblCity (Name, Created) VALUES ('b', GETDATE())");
            Exec("INSERT INTO tblCity (Name, Created) VALUES ('c', '" + day.ToString("yyyy-MM-dd") + "')");

            Assert.Equal(2, (int)Exec("SELECT COUNT(*) FROM tblCity WHERE Created < DATEADD (D,-3,GETDATE())"));
            Assert.Equal(3, (int)Exec("SELECT COUNT(*) FROM tblCity WHERE Created > = '" + day.ToString("MM/dd/yyyy") + "'"));
            // The date text as DateTime.ToString() gives it, against a date written as yyyy-MM-dd.
            Assert.Equal(1, (int)Exec("SELECT COUNT(*) FROM tblCity WHERE Created = '" + day.ToString(CultureInfo.InvariantCulture) + "'"));
            Assert.Equal(2, (int)Exec("SELECT COUNT(*) FROM tblCity WHERE CONVERT(nvarchar(10),Created, 20 ) = '" + day.ToString("yyyy-MM-dd") + "'"));

            // As clsDB.Clear reads it: visit days with the time cut off, as dates.
            DataSet ds = new DataSet();
            new SqlCommonDataAdapter("SELECT DATEADD(dd, 0, DATEDIFF(dd, 0, Created)) AS FTime, MAX(ID) AS MAXID from tblCity group by DATEADD(dd, 0, DATEDIFF(dd, 0, Created)) ORDER BY MAXID DESC;", con)
                .Fill(ds, 0, 30, "tblDistinctVisit");
            DataTable t = ds.Tables["tblDistinctVisit"];
            Assert.Equal(2, t.Rows.Count);
            Assert.Equal(day, (DateTime)t.Rows[0]["FTime"]);
            Assert.Equal(1002, (int)t.Rows[0]["MAXID"]);
        }

        [Fact]
        public void TextConstructsRun()
        {
            Exec("INSERT INTO tblCity (Name, Code, Lat) VALUES (?, 7, 2.5)", "Ab\tC-12");
            Assert.Equal(1000, (int)Exec("SELECT @@IDENTITY"));
            Assert.Equal("Ab\tC-12 x", (string)Exec("SELECT Name + ' ' + 'x' FROM tblCity"));
            Assert.Equal("AbC-12", (string)Exec("SELECT REPLACE(Name,NCHAR(9),'') FROM tblCity"));
            Assert.Equal(14, (int)Exec("SELECT DATALENGTH(Name) FROM tblCity"));
            Assert.Equal(2, (int)Exec("SELECT CONVERT(int, Lat) % CONVERT(int, Code) FROM tblCity"));
            Assert.Equal(2.5, (double)Exec("SELECT CONVERT(FLOAT, SUM(Lat)) FROM tblCity"));
            Assert.Equal(1, (int)Exec("SELECT COUNT(*) FROM tblCity WHERE name LIKE 'ab%[0-9]' AND Name NOT LIKE '[^a]%'"));
            Assert.Equal(5, (int)Exec("SELECT patindex('%[-]1_', Name) FROM tblCity"));
            Assert.Equal(0, (int)Exec("SELECT patindex('b%', Name) FROM tblCity"));
            // clsDB.getToMessageReader: "ToID <> " + id + "AND isSent = 1".
            Assert.Equal(1, (int)Exec("SELECT COUNT(*) FROM tblCity WHERE Code <> 0AND Code = 7"));
        }

        [Fact]
        public void RoundedPriceComesBackAsDecimal()
        {
            // As clsDB.getPriceTable reads it and frmOrderGrid unboxes it: (decimal)row[1].
            Exec("INSERT INTO tblCity (Name, Price, Lat) VALUES ('a', '12345678', 38.42)");
            DataSet ds = new DataSet();
            new SqlCommonDataAdapter("SELECT ID, Round(Price*0.000001, 2)*1000000, Round(Lat, 1) FROM tblCity", con).Fill(ds, "tblPrice");
            Assert.Equal(12350000m, (decimal)ds.Tables["tblPrice"].Rows[0][1]);
            // A float rounded stays a float (clsDB.getTotalCustomerBalance).
            Assert.Equal(38.4, (double)ds.Tables["tblPrice"].Rows[0][2]);
        }

        [Fact]
        public void ParenthesizedUnionMembersRun()
        {
            // As clsDB.getActiveCampaignRuleDetailIDs and getCampaignRuleRatios write it.
            Exec("INSERT INTO tblCity (Name, Passive) VALUES ('a', -1)");
            Exec("INSERT INTO tblCity (Name, Passive) VALUES ('b', 0)");
            DataSet ds = new DataSet();
            new SqlCommonDataAdapter("( select ID from tblCity where Passive IN (SELECT -1) GROUP BY ID ) UNION ( select ID from tblCity where Passive = 0 GROUP BY ID ) ORDER BY ID; ", con).Fill(ds, "t");
            Assert.Equal(new[] { 1000, 1001 }, ds.Tables["t"].Rows.Cast<DataRow>().Select(row => (int)row["ID"]).ToArray());
        }
    }
}
