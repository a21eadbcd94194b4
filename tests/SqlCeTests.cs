using System;
using System.Data;
using System.IO;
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
            Exec("CREATE TABLE tblCity (ID INT IDENTITY(1,1) PRIMARY KEY, Name NVARCHAR(50), Code BIGINT, Lat FLOAT, Price MONEY, Created DATETIME, Passive INT)");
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
            Assert.Equal(1, (int)r[0]);
            Assert.Equal("İzmir", r.GetString(1));
            Assert.Equal(35L, (long)r["Code"]);
            Assert.Equal(38.4, (double)r[3]);
            Assert.Equal(12.5m, r._base.GetDecimal(4));
            Assert.Equal(new DateTime(2026, 12, 13, 10, 30, 0), r.GetDateTime(5));
            Assert.Equal(-1, (int)r[6]);
            Assert.Equal(1, (int)r[7]);
            Assert.Equal(1, (int)r[8]);
            r.Close();
        }
    }
}
