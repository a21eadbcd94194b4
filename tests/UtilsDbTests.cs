/*
 * Runs the database-backed utilities against a fresh database in a temporary folder for each test:
 * the XML export of unsent visits and messages, and the data adapter's paged fill. The constructor
 * points Settings at the new folder before building clsDB and its tables. The Scalar helper seeds
 * rows and reads results back on the program's own connection. Dispose closes that connection and
 * then removes the folder.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using bravaNia.DB;
using bravaNia.SqlCommon;
using bravaNia.Utils;
using Xunit;

namespace bravaNia.Tests
{
    /// <summary>
    /// The utilities that work on the database, each test with its database in its own temp folder.
    /// </summary>
    [Collection("clsDB")]
    public class UtilsDbTests : IDisposable
    {
        private readonly string dir;
        private readonly clsDB db;

        /// <summary>
        /// The folder has to be created first, so that the clsDB built after it opens the database
        /// in this test's folder.
        /// </summary>
        public UtilsDbTests()
        {
            dir = TestDatabase.NewFolder("utilsdb");
            db = new clsDB();
            db.CreateDbStructure();
        }

        public void Dispose()
        {
            // The connection is closed before the recursive delete, so the database file inside
            // the folder is no longer held open.
            db.sqlConnection.Close();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Binds the values in order to the ? placeholders through unnamed parameters, and returns
        /// the first column of the first row. The INSERTs use it only for their side effect.
        /// </summary>
        private object Scalar(string sql, params object[] values)
        {
            SqlCommonCommand cmd = db.sqlConnection.CreateCommand();
            cmd.CommandText = sql;
            foreach (object v in values)
                cmd.Parameters.Add(new SqlCommonParameter("", v));
            object value = cmd.ExecuteScalar();
            cmd.Dispose();
            return value;
        }

        [Fact]
        public void UnsentVisitIsWrittenWithItsOrderAndMarkedSent()
        {
            string orderUniqueId = Guid.NewGuid().ToString();
            string visitUniqueId = Guid.NewGuid().ToString();
            Scalar("INSERT INTO tblOrderList (CustomerID, OrderDate, UniqueId) VALUES (?, ?, ?)", 1, DateTime.Now, orderUniqueId);
            // The highest ID is the order just inserted, because the database is new and holds
            // only this order.
            object orderId = Scalar("SELECT MAX(ID) FROM tblOrderList");
            // The visit is linked to the order and stored with isSent 1, which the generator is
            // expected to turn into -1.
            Scalar("INSERT INTO tblVisit (OrderListID, CustomerID, isSent, UniqueId) VALUES (?, ?, ?, ?)", orderId, 1, 1, visitUniqueId);

            new clsXmlGenerator(dir, db, 7).CreateXmlDocuments();

            // The pattern also takes names with more after .xml, so a file with a longer extension
            // still counts.
            string[] files = Directory.GetFiles(Path.Combine(dir, "toBeSend"), "*.xml*");
            Assert.Single(files);
            // the sync re-queues an empty file's visit by the fourth part of its name
            Assert.Equal(visitUniqueId, Path.GetFileName(files[0]).Split('_')[3]);
            Assert.Contains(orderUniqueId, File.ReadAllText(files[0]));
            Assert.Equal(-1, Convert.ToInt32(Scalar("SELECT isSent FROM tblVisit WHERE UniqueId = ?", visitUniqueId)));
        }

        [Fact]
        public void AdapterFillsOnlyTheRequestedRows()
        {
            foreach (int customer in new[] { 1, 2, 3 })
                Scalar("INSERT INTO tblVisit (CustomerID) VALUES (?)", customer);
            DataSet set = new DataSet();

            // With rows 1, 2 and 3 in order, a start record of 1 skips the first row and a maximum
            // of 1 keeps the next, so only CustomerID 2 is filled.
            new SqlCommonDataAdapter("SELECT CustomerID FROM tblVisit ORDER BY CustomerID", db.sqlConnection).Fill(set, 1, 1, "tblVisit");

            Assert.Single(set.Tables["tblVisit"].Rows);
            Assert.Equal(2, Convert.ToInt32(set.Tables["tblVisit"].Rows[0][0]));
        }

        [Fact]
        public void MessageWrittenOnTheDeviceIsUploadedAndMarkedSent()
        {
            // as frmMessageSend saves it
            db.saveMessage(0, 2, "Merhaba", 1);

            new clsXmlGenerator(dir, db, 7).CreateXmlDocuments();

            string[] files = Directory.GetFiles(Path.Combine(dir, "toBeSend"), "*.xml*");
            Assert.Single(files);
            Assert.Contains("Merhaba", File.ReadAllText(files[0]));
            // The message row is expected to carry isSent 0 after the export.
            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT isSent FROM tblMessages")));
        }
    }
}
