/*
 * Sets up and runs a local SQL Server Compact database, and reads and writes customer, settings
 * and in-store survey data in it. Prepare has to run first: it copies the embedded creation script
 * to disk when the database file is missing, creates the database, sizes the progress counters and
 * opens the shared sqlConnection that every other method uses. CreateDbStructure then replays the
 * script on disk. It runs SQL statements and numbered command lines in file order, records in
 * tblSetting how far it got, deletes the file, and fills the route calendar. referencedProgresbar
 * and referencedMaxProgresbar are shared counters that this replay advances, and the customer and
 * in-store methods write rows through the same open connection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using bravaNia.Utils;
using bravaNia.SqlCommon;
using System.IO;
using System.Reflection;
using System.Data;
using System.Data.SqlServerCe;


using bravaNia.DTO;

namespace bravaNia.DB
{
    public partial class clsDB
    {
        /// <summary>
        /// Order matters here. The script goes to disk before the engine creates an empty database,
        /// and the line count runs before the connection opens. This way a fresh install finds both
        /// the script and the progress maximum ready when CreateDbStructure runs.
        /// </summary>
        public void Prepare()
        {
            string BasePath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
            dbTxt = BasePath + @"\" + Settings.dbTxt;
            // The code base is a URI, so the directory can keep a "file:" prefix; the five
            // characters removed are that prefix, as in Settings.getPath.
            if (dbTxt.ToLower().StartsWith("file:"))
            {
                dbTxt = dbTxt.Remove(0, 5);
            }

            // Checks the same condition twice, before and after the engine is built, because
            // creating the engine does not create the file; only CreateDatabase does.
            if (!File.Exists(Settings.DatabasePath))
            {
                WriteDBtxtToDisc(dbTxt);
            }

            SQLEngine = new SqlCommonEngine(Settings.ConnectionString);
                        
            if (!File.Exists(Settings.DatabasePath))
            {
                SQLEngine.CreateDatabase();
            }



            // CountLinesInDBtxt sets the maximum only when the script file exists. With no script
            // the maximum stays 0, and the block below raises it to 1 so the counters still
            // describe a range.
            CountLinesInDBtxt();
            if (referencedMaxProgresbar == 0)
            {
                referencedMaxProgresbar = 1;
                referencedProgresbar = 0;
            }


            sqlConnection = new SqlCommonConnection(Settings.ConnectionString);
            if (sqlConnection.State == System.Data.ConnectionState.Closed)
            {
                sqlConnection.Open();
            }
        }

        /// <summary>
        /// Returns the first column of the first row whose ID matches as a string, or "" when no
        /// row matches or the value is NULL. Table and column names are placed straight into the
        /// text, so callers must pass real identifiers.
        /// </summary>
        public string getValue(string Table, string Column, int Id)
        {
            string returnvalue = "";

            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.CommandText = "SELECT " + Column + " FROM " + Table + " WHERE ID = " + Id;
            object reader = cmd.ExecuteScalar();
            if ((reader!=null) && (reader!=DBNull.Value))
            {
                returnvalue = reader.ToString();
            }
            cmd.Dispose();
            return returnvalue;

        }


        /// <summary>
        /// Goes from a customer's membership row to its group definition and then to that group's
        /// tree, and returns the tree name of the first matching row. It returns "" when the
        /// customer is in no group or the name is NULL.
        /// </summary>
        public string getCustomerGroupTreeName(int CustomerId)
        {
            string returnvalue = "";

            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.CommandText = "SELECT CGT.Name FROM tblCustomerGroupDef CG "+
                              "INNER JOIN tblCustomerGroups CCG "+
                              "ON CG.ID = CCG.CustomerGroupID AND CCG.CustomerID = " + CustomerId + " "+
                              "INNER JOIN tblCustomerGroupTree CGT "+
                              "ON CG.CustomerGroupTreeId = CGT.ID";
            object reader = cmd.ExecuteScalar();
            if ((reader != null) && (reader != DBNull.Value))
            {
                returnvalue = reader.ToString();
            }
            cmd.Dispose();
            return returnvalue;

        }

        
        /// <summary>
        /// Counts the lines of the embedded script that CreateDbStructure will treat as one
        /// progress step each. A line counts if it is not blank, does not start with "--", and
        /// either starts with two digits or starts with a SQL keyword. For example, "180;x" and
        /// "CREATE TABLE t (" count, but "ID INT," does not.
        /// </summary>
        private void CountLinesInDBtxt()
        {
            totalLinesInCreationTxt = 0;
            Encoding strEncoding = System.Text.Encoding.UTF8;
            
            // The encoding is chosen here exactly as in CreateDbStructure: UTF-8 unless forceUTF8
            // is off and the device is a Pocket PC, in which case code page 1254 is used. If
            // loading that code page fails, UTF-8 is kept silently.
            if (!forceUTF8)
            {
                //Turkish:
                try
                {
                    if (Settings.PocketPC)
                    {
                        strEncoding = System.Text.Encoding.GetEncoding(1254);
                    }
                }
                catch
                {
                
                }
            }
            StreamReader r = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.text.db_Creation.txt"), strEncoding);
            string line = r.ReadLine();
            while (line != null)
            {
                if (!line.Equals("\n") && !line.Equals("") && !line.StartsWith("--"))
                {
                    if ((Char.IsNumber(line, 0) && Char.IsNumber(line, 1)) || IsSqlLine(line))
                    {
                        totalLinesInCreationTxt = totalLinesInCreationTxt + 1;
                    }
                }
                // Read the next line
                line = r.ReadLine();
            }

            r.Close();

            // The maximum only moves when a script file is on disk, so a run with nothing to
            // replay leaves the progress range as it was.
            if (File.Exists(dbTxt))
            {
                referencedMaxProgresbar = totalLinesInCreationTxt;
            }

        }


        /// <summary>
        /// Replaces any existing file at dbTxt with a byte-for-byte copy of the embedded script.
        /// Any failure, in the delete or the copy, is swallowed, so callers detect success only by
        /// checking File.Exists afterwards.
        /// </summary>
        private void WriteDBtxtToDisc(string dbTxt)
        {
            try
            {
                if (File.Exists(dbTxt))
                {
                    try
                    {
                        File.Delete(dbTxt);
                    }
                    catch
                    { 
                    }
                }
                Stream OutputStream = File.Create(dbTxt);

                Stream ResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.text.db_Creation.txt");

                BinaryReader InputReader = new BinaryReader(ResourceStream);
                BinaryWriter OutputWriter = new BinaryWriter(OutputStream);
                OutputWriter.Write(InputReader.ReadBytes((int)ResourceStream.Length));
                OutputWriter.Flush();
                OutputWriter.Close();
                InputReader.Close();
            }
            catch
            {
            }
        }

        ~clsDB()
        {
        }

        public bool isConnected()
        {
            return (sqlConnection.State == System.Data.ConnectionState.Open);
        }

        /// <summary>
        /// Reads one tblSetting value as an integer. It returns 0 when the keyword has no row (the
        /// null result throws inside the try), when the value does not parse, or when the query
        /// fails.
        /// </summary>
        private int getSettingInt32(string keyword)
        {
            int returnValue = 0;

            try
            {
                SqlCommonCommand cmd = sqlConnection.CreateCommand();

                cmd.CommandText = "SELECT VAL FROM tblSetting WHERE Keyword = ?";
                cmd.Parameters.Add(new SqlCommonParameter("Keyword", SqlDbType.NVarChar)).Value = keyword;

                Object obj = cmd.ExecuteScalar();

                cmd.Dispose();


                returnValue = int.Parse(obj.ToString());
            }
            catch
            {
            }

            return returnValue;
        }

        /// <summary>
        /// Does an upsert: it tries an UPDATE first and, only if that reports zero affected rows,
        /// inserts a new row. The parameters are positional "?" markers, so the Add order must
        /// match the order they appear in the SQL.
        /// </summary>
        private void setSetting(string keyword, string val)
        {
            try
            {
                SqlCommonCommand cmd = sqlConnection.CreateCommand();

                cmd.CommandText = "UPDATE tblSetting SET Val = ? WHERE Keyword = ?;";
                cmd.Parameters.Add(new SqlCommonParameter("Val", SqlDbType.NVarChar)).Value = val;
                cmd.Parameters.Add(new SqlCommonParameter("Keyword", SqlDbType.NVarChar)).Value = keyword;
                Object obj = cmd.ExecuteNonQuery();
                int ok = 0;

                if (obj != null)
                {
                    ok = int.Parse(obj.ToString());
                }
                if (ok == 0)
                {
                    // The UPDATE's parameters must be cleared because the INSERT lists the same
                    // values in the opposite order, Keyword before Val.
                    cmd.Parameters.Clear();
                    cmd.CommandText = "INSERT INTO tblSetting (Keyword, Val) VALUES (?, ?);";
                    cmd.Parameters.Add(new SqlCommonParameter("Keyword", SqlDbType.NVarChar)).Value = keyword;
                    cmd.Parameters.Add(new SqlCommonParameter("Val", SqlDbType.NVarChar)).Value = val;
                    obj = cmd.ExecuteScalar();
                }
                cmd.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds Settings.PermissionsTable from the rows whose Passive value is -1, mapping ID
        /// to Value. Clearing comes first so removed permissions disappear, and a row whose Add
        /// throws is skipped without stopping the load.
        /// </summary>
        public void updatePermissionsTable()
        {
            try
            {
                settingsChanged = false;
                Settings.PermissionsTable.Clear();
                SqlCommonCommand cmd = sqlConnection.CreateCommand();
                cmd.CommandText = "SELECT ID, Value FROM tblSalesManPermissions WHERE Passive = -1;";

                SqlCommonDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    try
                    {
                        Settings.PermissionsTable.Add(rdr[0], rdr[1]);
                    }
                    catch
                    {
                    }
                }
                rdr.Close();
                cmd.Dispose();
            }
            catch
            {
            }
            // These lines sit outside the try, so a non-numeric Settings.serverPort throws to the
            // caller even when the permission load succeeded.
            bravaNia.GUI.frmMain.serverPort = int.Parse(Settings.serverPort);
            bravaNia.GUI.frmMain.serverName = Settings.serverName;
        }

        /// <summary>
        /// Prefixes are matched case-sensitively at the very start of the line. "create table" or "
        /// CREATE" with a leading space is therefore treated as a continuation of the previous
        /// statement, not as a new one.
        /// </summary>
        public static bool IsSqlLine(string line)
        {
            if (line.StartsWith("CREATE") ||
                line.StartsWith("UPDATE") ||
                line.StartsWith("INSERT INTO") ||
                line.StartsWith("ALTER") ||
                line.StartsWith("DROP") ||
                line.StartsWith("DELETE") ||
                line.StartsWith(";"))
            {
                return true;
            }
            return false;

         
        }

        /// <summary>
        /// Replays the on-disk script line by line. SQL lines are gathered into a buffer and run
        /// each time the next statement or command line begins; two-digit command lines are passed
        /// to Commands.callCommandAction. Each executed statement and each command line advances
        /// referencedProgresbar by one, which matches how CountLinesInDBtxt counts lines, so the
        /// stored TotalLinesInCreationTxt is a position in the same numbering.
        /// </summary>
        public void CreateDbStructure()
        {
            hasMessage = false;
            settingsChanged = false;
            string readSql = "";
            string readLine="";
            referencedProgresbar = 0;
            try
            {
                // The step count saved by an earlier run; it is 0 when no earlier run stored one.
                int oldLineNumber = getSettingInt32("TotalLinesInCreationTxt");
                bool skipOldLines = false;

                // A new script is written only when none is waiting on disk and the embedded
                // script has more steps than last recorded. For example, with 120 steps stored and
                // 150 embedded, the file is rewritten and, with skipping turned on, steps 1 to 120
                // are not executed again.
                if (!File.Exists(dbTxt) && oldLineNumber < totalLinesInCreationTxt)
                {
                    WriteDBtxtToDisc(dbTxt);
                    CountLinesInDBtxt();
                    referencedMaxProgresbar = totalLinesInCreationTxt;
                    referencedProgresbar = 0;
                    skipOldLines = true;
                }
                else if (File.Exists(dbTxt))
                {
                    CountLinesInDBtxt();
                    referencedMaxProgresbar = totalLinesInCreationTxt;
                    referencedProgresbar = 0;
                    // An existing file with no stored count also turns skipping on. Because 0 is
                    // less than every position, nothing is skipped in that case, but the final
                    // count still gets saved.
                    if (oldLineNumber == 0)
                    {
                        skipOldLines = true;
                    }
                }

                if ((File.Exists(dbTxt)))
                {
                    
                    Encoding strEncoding = System.Text.Encoding.UTF8;
                    if (!forceUTF8)
                    {
                        //Turkish:
                        try
                        {
                            if (Settings.PocketPC)
                            {
                                strEncoding = System.Text.Encoding.GetEncoding(1254);
                            }
                        }
                        catch
                        { 
                        }
                    }
                    using (System.IO.StreamReader reader = new System.IO.StreamReader(dbTxt, strEncoding))
                    {
                        SqlCommonCommand cmd = sqlConnection.CreateCommand();
                        while (reader.Peek() >= 0)
                        {
                            // Tabs become spaces before any test, so a tab-indented line is tested
                            // with a space as its first character.
                            readLine = reader.ReadLine().Replace("\t", " ");
                            if ((readLine != null) && !readLine.Equals("\n") && !readLine.Equals("") && !readLine.StartsWith("--"))
                            {
                                // A line that starts with two digits is a command, not SQL. For
                                // example, "470;abc" splits into the number "470", and "abc", the
                                // text after the first semicolon, is passed on as the command's
                                // argument.
                                if ((Char.IsNumber(readLine, 0) && Char.IsNumber(readLine, 1)))
                                {
                                    //Line begins with number;
                                    if (!readSql.Equals(""))
                                    {
                                        cmd.CommandText = readSql;
                                        try
                                        {
                                            // When skipping, a statement runs only if its 1-based
                                            // position is past the stored count. With
                                            // oldLineNumber 120, position 120 is skipped and
                                            // position 121 runs. Command lines themselves are
                                            // never skipped.
                                            if (!skipOldLines || oldLineNumber < referencedProgresbar + 1)
                                            {
                                                cmd.ExecuteScalar();
                                            }
                                        }
                                        catch (Exception ex3)
                                        {
                                            // Errors from a single statement are discarded so that
                                            // the rest of the script still runs.
                                            ex3.ToString();
                                        }
                                        readSql = "";
                                        referencedProgresbar = referencedProgresbar + 1;
                                    }
                                    string[] cmdSplit = readLine.Split(";".ToCharArray());
                                    if (cmdSplit[0] == "470")
                                    {
                                        hasMessage = true; //New messages.
                                    }
                                    try
                                    {
                                        DB.Commands.callCommandAction(int.Parse(cmdSplit[0]), readLine.Substring(cmdSplit[0].Length + 1), this);
                                    }
                                    catch (SqlCeException ex)
                                    {
                                        // Only SqlCeException is caught and shown, with the
                                        // 1-based step number. Any other exception from a command
                                        // leaves the loop and reaches the outer catch.
                                        MessageBox.Show("Error at line " + (referencedProgresbar + 1) + "\r\n" + ex.Message);
                                    }
                                    // Command numbers 180 and 181 reload the permission table
                                    // straight away, so any command that follows sees the new
                                    // values.
                                    if (cmdSplit[0] == "180")
                                    {
                                        updatePermissionsTable(); 
                                    }
                                    if (cmdSplit[0] == "181")
                                    {
                                        updatePermissionsTable();
                                    }
                                    referencedProgresbar = referencedProgresbar + 1;
                                }
                                else if (IsSqlLine(readLine) && !readSql.Trim().Equals(""))
                                {
                                    cmd.CommandText = readSql.Trim();
                                        try
                                        {
                                            if (!skipOldLines || oldLineNumber < referencedProgresbar + 1)
                                            {
                                                cmd.ExecuteScalar();
                                            }
                                        }
                                        catch (Exception ex2)
                                        {
                                            ex2.ToString();
                                        }
                                    // The keyword line starts the new buffer, so a statement's own
                                    // first line is never lost.
                                    readSql = readLine;
                                    referencedProgresbar = referencedProgresbar + 1;
                                }
                                else
                                {
                                    //party commande? ;) NO, its SQL!!!
                                    readSql = readSql + readLine;
                                }

                            }

                        }

                        //Execte last line...
                        if (!readSql.Trim().Equals(""))
                        {
                            cmd.CommandText = readSql.Trim();
                                try
                                {
                                    if (!skipOldLines || oldLineNumber < referencedProgresbar + 1)
                                    {
                                        cmd.ExecuteScalar();
                                    }
                                }
                                catch (Exception ex2)
                                {
                                    ex2.ToString();
                                }
                            referencedProgresbar = referencedProgresbar + 1;
                        }
                        reader.Close();
                        
                        // The count is saved only on runs that used the skip rule, and it becomes
                        // the baseline for the next newer script.
                        if (skipOldLines)
                        {
                            setSetting("TotalLinesInCreationTxt", referencedProgresbar.ToString());
                        }
                        cmd.Dispose();
                    }

                    try
                    {
                        // The script is deleted after a replay, so Prepare and the next call go
                        // down the branch where no file exists.
                        File.Delete(dbTxt);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
                // Shows the statement being built when something outside the per-statement catches
                // failed, such as reading the file or the command split.
                MessageBox.Show(readSql);
            }
            if (settingsChanged)
            {
                updatePermissionsTable();
            }

            

            // The calendar check runs after every call, even when no script was replayed.
            populateRouteCalendar();


            // The counter is forced to the maximum so progress ends full, whether or not every
            // step was counted.
            referencedProgresbar = referencedMaxProgresbar;
          
        }

        /// <summary>
        /// Fills tblRouteCalendar only when it has no row at or after the current moment. It then
        /// inserts 730 consecutive days, starting today, each with RouteID 1000 and a date
        /// formatted as yyyy-MM-dd. A row for today counts only if its stored time is not earlier
        /// than GETDATE().
        /// </summary>
        private void populateRouteCalendar()
        {
            DateTime day = System.DateTime.Today;
            SqlCommonCommand cmd = sqlConnection.CreateCommand();

            cmd.CommandType = System.Data.CommandType.Text;
            cmd.CommandText = "SELECT COUNT(*) FROM tblRouteCalendar WHERE routeDay >= GETDATE()";
            object obj = cmd.ExecuteScalar();
            int i = 0;
            if (obj != null)
            {
                i = int.Parse(obj.ToString());
            }
            if (i == 0)
            {
                for (int j = 0; j < 730; j++)
                {
                        cmd.CommandText = "INSERT INTO tblRouteCalendar(RouteID, routeDay) VALUES (1000, '" + day.ToString("yyyy-MM-dd") + "');";
                    cmd.ExecuteScalar();
                    day = day.AddDays(1);
                }
            }
            cmd.Dispose();
        }

        /// <summary>
        /// The addresses and tax are written before the customer row. Null text fields are stored
        /// as a single space, and the six "?" values must be added in the order they appear in the
        /// SQL.
        /// </summary>
        public void updateCustomer(clsCustomer customer)
        {
            updateAddress(customer.BillAddress);
            updateAddress(customer.ShipAddress);

            updateTax(customer);

            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            

            cmd.CommandType = System.Data.CommandType.Text;
            cmd.CommandText = "UPDATE tblCustomer SET Name=?,ExtCode=?,Tapdk=?,AddField1=?,AddField2=?,AddField3=? WHERE Id=" + customer.ID;
            cmd.Parameters.Add (new SqlCommonParameter("Name", SqlDbType.NVarChar)).Value = (customer.Name == null?" ":customer.Name);
            cmd.Parameters.Add(new SqlCommonParameter("ExtCode", SqlDbType.NVarChar)).Value = (customer.ExtCode == null ? " " : customer.ExtCode);
            
            cmd.Parameters.Add(new SqlCommonParameter("Tapdk", SqlDbType.NVarChar)).Value = (customer.Tapdk == null ? " " : customer.Tapdk);
            cmd.Parameters.Add(new SqlCommonParameter("AddField1", SqlDbType.NVarChar)).Value = (customer.AddField1 == null ? " " : customer.AddField1);
            cmd.Parameters.Add(new SqlCommonParameter("AddField2", SqlDbType.NVarChar)).Value = (customer.AddField2 == null ? " " : customer.AddField2);
            cmd.Parameters.Add(new SqlCommonParameter("AddField3", SqlDbType.NVarChar)).Value = (customer.AddField3 == null ? " " : customer.AddField3);
            cmd.ExecuteNonQuery();
            cmd.Dispose();

        }

        //this function is added because some customers need to have tapdk updated
        public void updateCustomerJustTAPDK(clsCustomer customer)
        {

            SqlCommonCommand cmd = sqlConnection.CreateCommand();


            cmd.CommandType = System.Data.CommandType.Text;
            cmd.CommandText = "UPDATE tblCustomer SET Tapdk=? WHERE Id=" + customer.ID;
            
            cmd.Parameters.Add(new SqlCommonParameter("Tapdk", SqlDbType.NVarChar)).Value = (customer.Tapdk == null ? " " : customer.Tapdk);
            cmd.ExecuteNonQuery();
            cmd.Dispose();

        }

        /// <summary>
        /// Replaces the list's details completely: it deletes all of them, then inserts one row per
        /// product and top-level heading that has a non-null value. Nothing wraps these steps in a
        /// transaction, so a failure returns false with the delete and any earlier inserts already
        /// applied.
        /// </summary>
        private bool UpdateInstoreDetails(int InstoreListId, DataTable dtInstoreHeadings, DataTable dtInstoreDetails)
        {
            try
            {
                SqlCommonCommand cmd = sqlConnection.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = "DELETE FROM tblInstoreDetails WHERE InstoreListId=" + InstoreListId;
                cmd.ExecuteScalar();

                cmd.Parameters.Clear();
                
                // Only headings without a PreviousInstoreHeadingId are written. Each heading's
                // Name is used as the name of a column in the detail table.
                DataRow[] rows = dtInstoreHeadings.Select("PreviousInstoreHeadingId IS NULL");

                foreach (DataRow r in dtInstoreDetails.Rows)
                {
                    foreach (DataRow dr in rows)
                    {


                        object val = r[(string)dr["Name"]];
                        if (val != DBNull.Value)
                        {
                            cmd.CommandText = "INSERT INTO tblInstoreDetails(InstoreListId, ProductId, InstoreHeadingId, InstoreHeadingDataType, "
                                            + "IntValue, FloatValue, DateTimeValue, StringValue, BoolValue) ";

                            cmd.CommandText += "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?);";

                            cmd.Parameters.Add(new SqlCommonParameter("InstoreListId", SqlDbType.Int)).Value = InstoreListId;
                            cmd.Parameters.Add(new SqlCommonParameter("ProductId", SqlDbType.Int)).Value = r["Id"];
                            cmd.Parameters.Add(new SqlCommonParameter("InstoreHeadingId", SqlDbType.Int)).Value = dr["Id"];
                            cmd.Parameters.Add(new SqlCommonParameter("InstoreHeadintDataType", SqlDbType.Int)).Value = dr["DataType"];
                            // Exactly one value column receives the cell, the one that matches the
                            // heading's DataType; the other four get NULL. This version passes the
                            // cell through unconverted, unlike SaveInstoreDetails.
                            cmd.Parameters.Add(new SqlCommonParameter("IntValue", SqlDbType.Int)).Value = ((HeadingDataTypes)dr["DataType"] == HeadingDataTypes.Integer ? r[(string)dr["Name"]] : DBNull.Value);
                            cmd.Parameters.Add(new SqlCommonParameter("FloatValue", SqlDbType.Float)).Value = ((HeadingDataTypes)dr["DataType"] == HeadingDataTypes.Float ? r[(string)dr["Name"]] : DBNull.Value);
                            cmd.Parameters.Add(new SqlCommonParameter("DateTimeValue", SqlDbType.DateTime)).Value = ((HeadingDataTypes)dr["DataType"] == HeadingDataTypes.Date ? r[(string)dr["Name"]] : DBNull.Value);
                            cmd.Parameters.Add(new SqlCommonParameter("StringValue", SqlDbType.NVarChar)).Value = ((HeadingDataTypes)dr["DataType"] == HeadingDataTypes.String ? r[(string)dr["Name"]] : DBNull.Value);
                            cmd.Parameters.Add(new SqlCommonParameter("BoolValue", SqlDbType.Bit)).Value = ((HeadingDataTypes)dr["DataType"] == HeadingDataTypes.Bool ? r[(string)dr["Name"]] : DBNull.Value);


                            cmd.ExecuteScalar();
                            cmd.Parameters.Clear();
                        }


                    }

                }

                cmd.Dispose();
                return true;
            }
            catch
            {
                return false;
            }
        }

 
        /// <summary>
        /// Rewrites the list header, setting both StartTime and FinishTime to InstoreTime, then
        /// rebuilds the details. It returns the same id on success and -1 when either step fails.
        /// </summary>
        public int UpdateInstore(int InstoreListId, DateTime InstoreTime, int Cancel, int IsSent, int CurrentStateId, DataTable dtInstoreHeadings, DataTable dtInstoreDetails)
        {
            try
            {
                SqlCommonCommand cmd = sqlConnection.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                
                cmd.CommandText += "Update tblInstoreList SET StartTime=?,FinishTime=?, DetailCount=?, Cancel=?, IsSent=?, CurrentStateId=?  WHERE Id=" + InstoreListId;
                
                cmd.Parameters.Add(new SqlCommonParameter("StartTime", SqlDbType.DateTime)).Value = InstoreTime;
                cmd.Parameters.Add(new SqlCommonParameter("FinishTime", SqlDbType.DateTime)).Value = InstoreTime;
                // DetailCount is the number of product rows, not the number of detail records
                // inserted. For example, 3 products with 4 headings, 2 of which are empty, give a
                // DetailCount of 3 but 10 inserted rows.
                cmd.Parameters.Add(new SqlCommonParameter("DetailCount", SqlDbType.Int)).Value = dtInstoreDetails.Rows.Count;
                cmd.Parameters.Add(new SqlCommonParameter("Cancel", SqlDbType.Int)).Value = Cancel;
                cmd.Parameters.Add(new SqlCommonParameter("IsSent", SqlDbType.Int)).Value = IsSent;
                cmd.Parameters.Add(new SqlCommonParameter("CurrentStateId", SqlDbType.Int)).Value = CurrentStateId;
               
                cmd.ExecuteScalar();
                cmd.Parameters.Clear();

                cmd.Dispose();

                if (!UpdateInstoreDetails(InstoreListId, dtInstoreHeadings, dtInstoreDetails))
                {
                    return -1;
                }
                else
                {
                    return InstoreListId;
                }
            }
            catch
            {
                return -1;
            }
        }


        /// <summary>
        /// Inserts a new list header and its details and returns the new id, or -1 when any step
        /// fails. If only the details fail, the header row stays in the table.
        /// </summary>
        public int SaveInstore(DateTime InstoreTime, int Cancel, int IsSent, int CurrentStateId, DataTable dtInstoreHeadings, DataTable dtInstoreDetails, int CustomerId)
        {
            try
            {
                SqlCommonCommand cmd = sqlConnection.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;

                cmd.CommandText += "INSERT INTO tblInstoreList (StartTime,FinishTime, DetailCount, Cancel, IsSent, CurrentStateId, CustomerId) VALUES (?,?, ?, ?, ?, ?, ?) ";
                cmd.Parameters.Add(new SqlCommonParameter("StartTime", SqlDbType.DateTime)).Value = InstoreTime;
                cmd.Parameters.Add(new SqlCommonParameter("FinishTime", SqlDbType.DateTime)).Value = InstoreTime;
                cmd.Parameters.Add(new SqlCommonParameter("DetailCount", SqlDbType.Int)).Value = dtInstoreDetails.Rows.Count;
                cmd.Parameters.Add(new SqlCommonParameter("Cancel", SqlDbType.Int)).Value = Cancel;
                cmd.Parameters.Add(new SqlCommonParameter("IsSent", SqlDbType.Int)).Value = IsSent;
                cmd.Parameters.Add(new SqlCommonParameter("CurrentStateId", SqlDbType.Int)).Value = CurrentStateId;
                cmd.Parameters.Add(new SqlCommonParameter("CustomerId", SqlDbType.Int)).Value = CustomerId;

                cmd.ExecuteScalar();
                cmd.Parameters.Clear();

                // The new list's id is taken to be the largest ID in tblInstoreList right after
                // the insert.
                cmd.CommandText = "SELECT MAX(ID) FROM tblInstoreList";
                int NewInstoreListId = Convert.ToInt32(cmd.ExecuteScalar());

                cmd.Dispose();

                if (!SaveInstoreDetails(NewInstoreListId, dtInstoreHeadings, dtInstoreDetails))
                {
                    return -1;
                }
                else
                {
                    return NewInstoreListId;
                }
            }
            catch
            {
                return -1;
            }
        }


        /// <summary>
        /// Works like UpdateInstoreDetails but without the delete, because the list is new. Integer
        /// and Bool cells are converted with Convert.ToInt32 and Date cells with
        /// Convert.ToDateTime, so a cell that cannot be converted makes the method return false.
        /// </summary>
        private bool SaveInstoreDetails(int InstoreListId, DataTable dtInstoreHeadings, DataTable dtInstoreDetails)
        {
            try
            {
                SqlCommonCommand cmd = sqlConnection.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;

                DataRow[] rows = dtInstoreHeadings.Select("PreviousInstoreHeadingId IS NULL");

                foreach (DataRow r in dtInstoreDetails.Rows)
                {
                    foreach (DataRow dr in rows)
                    {
                        

                        object val = r[(string)dr["Name"]];
                        if (val != DBNull.Value)
                        {
                            cmd.CommandText = "INSERT INTO tblInstoreDetails(InstoreListId, ProductId, InstoreHeadingId, InstoreHeadingDataType, "
                                            + "IntValue, FloatValue, DateTimeValue, StringValue, BoolValue) ";

                            cmd.CommandText += "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?);";

                            cmd.Parameters.Add(new SqlCommonParameter("InstoreListId", SqlDbType.Int)).Value = InstoreListId;
                            cmd.Parameters.Add(new SqlCommonParameter("ProductId", SqlDbType.Int)).Value = r["Id"];
                            cmd.Parameters.Add(new SqlCommonParameter("InstoreHeadingId", SqlDbType.Int)).Value = dr["Id"];
                            cmd.Parameters.Add(new SqlCommonParameter("InstoreHeadintDataType", SqlDbType.Int)).Value = dr["DataType"];
                            cmd.Parameters.Add(new SqlCommonParameter("IntValue", SqlDbType.Int)).Value = ((HeadingDataTypes)dr["DataType"] == HeadingDataTypes.Integer ? (object)Convert.ToInt32(r[(string)dr["Name"]]) : DBNull.Value);
                            cmd.Parameters.Add(new SqlCommonParameter("FloatValue", SqlDbType.Float)).Value = ((HeadingDataTypes)dr["DataType"] == HeadingDataTypes.Float ? r[(string)dr["Name"]] : DBNull.Value);
                            cmd.Parameters.Add(new SqlCommonParameter("DateTimeValue", SqlDbType.DateTime)).Value = ((HeadingDataTypes)dr["DataType"] == HeadingDataTypes.Date ? (object)Convert.ToDateTime(r[(string)dr["Name"]]) : DBNull.Value);
                            cmd.Parameters.Add(new SqlCommonParameter("StringValue", SqlDbType.NVarChar)).Value = ((HeadingDataTypes)dr["DataType"] == HeadingDataTypes.String ? r[(string)dr["Name"]] : DBNull.Value);
                            cmd.Parameters.Add(new SqlCommonParameter("BoolValue", SqlDbType.Bit)).Value = ((HeadingDataTypes)dr["DataType"] == HeadingDataTypes.Bool ? (object)Convert.ToInt32(r[(string)dr["Name"]]) : DBNull.Value);


                            cmd.ExecuteScalar();
                            cmd.Parameters.Clear();
                        }


                    }

                }
                
                cmd.Dispose();
                return true;
            }
            catch
            {
                return false;
            }
        }
   

        /// <summary>
        /// Moves the customer from OldCustomerGroupdId to customer.GroupID. Only the membership row
        /// with the old group changes, and if that row is absent nothing is updated.
        /// </summary>
        public void updateCustomerGroups(clsCustomer customer, int OldCustomerGroupdId)
        {
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            
            cmd.CommandType = System.Data.CommandType.Text;

           cmd.CommandText = "UPDATE tblCustomerGroups SET CustomerGroupId=? WHERE CustomerId=" + customer.ID +
               " AND CustomerGroupId=" + OldCustomerGroupdId;
            
            cmd.Parameters.Add(new SqlCommonParameter("CustomerGroupId", SqlDbType.Int)).Value = customer.GroupID;
            cmd.ExecuteNonQuery();
            cmd.Dispose();

        }
    }
}
