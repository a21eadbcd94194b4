/*
 * Saves what a visit collected (checklist answers, instore grid values, activities, problems and
 * tasks with their attached files, and messages) and updates visit, route, salesman and report
 * rows, all through the shared sqlConnection. Checklist answers are inserted by saveSurveyTrans
 * and linked to a visit only afterwards by updateSurveyVisit, so that update must run after the
 * inserts. saveInstoreData turns a local grid into heading and detail tables for SaveInstore and
 * also writes a per-visit .ins text file under codePath\instore. loadPastInstoreData reads the
 * newest of those files back and removes older ones. The file-attaching methods rename each
 * attached file in its own folder and record it in tblInstoreFile against the row just inserted,
 * whose ID they read with SELECT MAX(ID).
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Data.SqlTypes;
using System.Data;
using bravaNia.SqlCommon;
using bravaNia.GUI;
using bravaNia.DTO;
using bravaNia.Utils;
using System.Windows.Forms;

namespace bravaNia.DB
{
	public partial class clsDB
	{
		/// <summary>
		/// Returns true when a grid cell counts as empty for its column type. DateTime and String
		/// cells are empty only when their text is "". A Double cell is empty when it is zero or
		/// negative, and an Int32 cell only when it is negative, so 0 is kept for integers but
		/// dropped for doubles. Any other type is always treated as empty.
		/// </summary>
		private bool checkHeadingEmptyOrNull(System.Type type, object obj) {
			if (type == System.Type.GetType("System.DateTime")) {
				if (!obj.ToString().Equals("")) return false;
			} else if (type == System.Type.GetType("System.String")) {
				if (!obj.ToString().Equals("")) return false;
			} else if (type == System.Type.GetType("System.Double")) {
				if (Convert.ToDecimal(obj) > 0) return false;
			} else if (type == System.Type.GetType("System.Int32")) {
				if (Convert.ToInt32(obj) >= 0) return false;
			}
			return true;
		}
     

		/// <summary>
		/// Inserts one tblSurveyTrans row for each checklist row whose ANSWER text is non-empty,
		/// and skips blank answers. ID and TYPE are unboxed straight to int, so those columns must
		/// hold Int32 values. The closing updateSurveyVisit then links every answer still marked
		/// VisitID -1 to this visit, including any saved before this call.
		/// </summary>
		public void saveCheckList(clsVisit visit, DataTable dtCheckListDetail) 
		{

			for (int i=0; i<dtCheckListDetail.Rows.Count; i++) 
			{		
				string ans              = dtCheckListDetail.Rows[i]["ANSWER"].ToString();
				int    surveyDetailId   = (int)dtCheckListDetail.Rows[i]["ID"];
				int    surveyType       = (int)dtCheckListDetail.Rows[i]["TYPE"];
				if (ans.Length > 0) 
				{
					saveSurveyTrans(visit.CustomerID, surveyDetailId, ans, surveyType);
				}
			}
			updateSurveyVisit(visit.ID, null);
		}

		/// <summary>
		/// Despite its name, skipRowsCount is a column index: columns before it are ignored both
		/// when building the tables and when writing the .ins file. Only columns whose ColumnName
		/// starts with "C" are treated as instore heading columns, and each is matched to a heading
		/// by its Caption.
		/// </summary>
		public void saveInstoreData (clsVisit visit, DataTable dtLocal, int skipRowsCount) 
		{	
			//Load Instore Headings >>
			ArrayList instoreHeadingsList = getInstoreHeadings();

			//dtInstoreHeading => Create the instore heading rows >>
			DataTable dtInstoreHeading = new DataTable("InstoreTable");

			DataColumn column;
			column          		      		= new DataColumn();
			column.DataType    					= System.Type.GetType("System.Int32");
			column.ColumnName 					= "id";
			column.ReadOnly    					= true;
			column.Unique      					= true;
			dtInstoreHeading.Columns.Add(column);

			column   		     					= new DataColumn();
			column.DataType   				   	= System.Type.GetType("System.String");
			column.ColumnName 					= "Name";
			column.AutoIncrement   				= false;
			column.Caption   					= "Name";
			column.ReadOnly    					= false;
			column.Unique      					= false;
			dtInstoreHeading.Columns.Add(column);

			column   		     					= new DataColumn();
			column.DataType   				   	= System.Type.GetType("System.Int32");
			column.ColumnName 					= "DataType";
			column.AutoIncrement   				= false;
			column.Caption   					= "DataType";
			column.ReadOnly    					= false;
			column.Unique      					= false;
			dtInstoreHeading.Columns.Add(column);

			column   		     				= new DataColumn();
			column.DataType   				   	= System.Type.GetType("System.Int32");
			column.ColumnName 					= "PreviousInstoreHeadingId";
			column.AutoIncrement   				= false;
			column.Caption   					= "PreviousInstoreHeadingId";
			column.ReadOnly    					= false;
			column.Unique      					= false;
			dtInstoreHeading.Columns.Add(column);

			DataColumn[] PrimaryKeyColumns 		= new DataColumn[1];
			PrimaryKeyColumns[0]       			= dtInstoreHeading.Columns["id"];
			dtInstoreHeading.PrimaryKey 		= PrimaryKeyColumns;			
			
			// Builds one heading row per "C" column. id and DataType are filled only when a loaded
			// heading's name equals the column caption, and the last match wins.
			if (dtLocal.Rows.Count > 0) {
				for (int colIndex = skipRowsCount; colIndex < dtLocal.Columns.Count; colIndex++) 
				{				
					if (dtLocal.Columns[colIndex].ColumnName.StartsWith("C")) 
					{
						DataRow myRow = dtInstoreHeading.NewRow();
					
					
						foreach (clsInstoreHeading heading in instoreHeadingsList) 
						{
							if (heading.name.Equals(dtLocal.Columns[colIndex].Caption)) 
							{
								myRow ["id"] = heading.id;
								myRow ["DataType"] = heading.dataType;
							}
						}
					
						myRow ["Name"] = dtLocal.Columns[colIndex].Caption;
						myRow ["PreviousInstoreHeadingId"] = System.DBNull.Value;
						dtInstoreHeading.Rows.Add(myRow);
					}
				}
			}

			
			
			// dtInstoreDetail => Create the instore detail rows >>

			{		
			
			
				// The detail table gets an Id column plus one string column per known heading
				// name. A heading whose name matches one of the heading table's own column names
				// is left out.
				DataTable dtInstoreDetail          		      			= new DataTable("InstoreDetailTable");

				column          		      							= new DataColumn();
				column.DataType    										= System.Type.GetType("System.Int32");
				column.ColumnName 										= "Id";
				column.ReadOnly    										= true;
				column.Unique      										= true;
				dtInstoreDetail.Columns.Add(column);

				for (int i=0; i < instoreHeadingsList.Count; i++) 
				{
					clsInstoreHeading instoreHeading			      	= (clsInstoreHeading)instoreHeadingsList[i];
					column   		     									= new DataColumn();
					column.DataType   				   						= System.Type.GetType("System.String");
					column.ColumnName 										= instoreHeading.name;
					column.AutoIncrement   									= false;
					column.Caption   										= instoreHeading.name;
					column.ReadOnly    										= false;
					column.Unique      										= false;
					if (!dtInstoreHeading.Columns.Contains(instoreHeading.name))
						dtInstoreDetail.Columns.Add(column);
				}

					
				PrimaryKeyColumns 		           							= new DataColumn[1];
				PrimaryKeyColumns[0]               							= dtInstoreDetail.Columns["id"];
				dtInstoreDetail.PrimaryKey 		  							= PrimaryKeyColumns;
                
				// Each local row becomes one detail row keyed by PRODUCT_ID. A cell is copied
				// under its caption only when it is non-null, has non-empty text and
				// checkHeadingEmptyOrNull rejects it as empty. For example, a Double cell holding
				// 0 stays blank.
				for (int rowIndex = 0; rowIndex < dtLocal.Rows.Count; rowIndex++) 
				{
					DataRow myRow 											= dtInstoreDetail.NewRow();

					myRow ["ID"] 											= dtLocal.Rows[rowIndex]["PRODUCT_ID"];

					for (int colIndex = skipRowsCount; colIndex < dtLocal.Columns.Count; colIndex++) 
					{					
						if (dtLocal.Columns[colIndex].ColumnName.StartsWith("C"))
						{
							if (dtLocal.Rows[rowIndex][colIndex] != null 
								&& dtLocal.Rows[rowIndex][colIndex].ToString() != "" 
								&& !checkHeadingEmptyOrNull (dtLocal.Columns[colIndex].DataType, dtLocal.Rows[rowIndex][colIndex])) 
							{
								myRow [dtLocal.Columns[colIndex].Caption] =dtLocal.Rows[rowIndex][dtLocal.Columns[colIndex].ColumnName];	
							}
						}
					}

					// The detail row is added only if at least one scanned caption holds a
					// non-empty value. The break stops the same row from being added twice.
					for (int colIndex = skipRowsCount; colIndex < dtLocal.Columns.Count; colIndex++) 
					{
						if (myRow [dtLocal.Columns[colIndex].Caption] != null && myRow[dtLocal.Columns[colIndex].Caption].ToString() != "") 
						{
							dtInstoreDetail.Rows.Add(myRow);
							break;
						}
					}
					
				}
				// SaveInstore and the visit update run only when some product has data. The
				// returned instore ID is stored on the visit before saveVisit writes it back using
				// a new command.
				if (dtInstoreDetail != null && dtInstoreDetail.Rows.Count > 0) 
				{
					int instoreId = SaveInstore (DateTime.Now, -1, 1, -1, dtInstoreHeading, dtInstoreDetail, visit.CustomerMainID);
					visit.Orderinstorelistid = instoreId;
					saveVisit (visit, false, null, sqlConnection.CreateCommand());
				}
				
				// The .ins file is written even when no detail rows were saved. Its first line is
				// the heading IDs joined by commas. After that comes one record per local row: the
				// value in column 1, a "|", then the cells for as many columns as there are
				// headings (from skipRowsCount on), separated by "|" and ending in ";".
				StringBuilder sb = new StringBuilder();
				
				{	
					ArrayList headings = getInstoreHeadings();
					for (int headIndex=0; headIndex<headings.Count; headIndex++) 
					{
						clsInstoreHeading heading = (clsInstoreHeading)headings[headIndex];
						sb.Append(heading.id.ToString());
						if (headIndex+1 < headings.Count) 
						{
							sb.Append(",");
						}
					}
					sb.Append("\r\n");
					for (int rowIndex = 0; rowIndex < dtLocal.Rows.Count; rowIndex++) 
					{
						string thisLine =dtLocal.Rows[rowIndex][1].ToString()+"|";
						bool flag = false;
						string s = "";
						// Worked example: with headings 3 and 7 and a row whose column 1 is "P12"
						// and whose two cells are "5" and "", the record is "P12|5|;". DateTime
						// cells are written as yyyy-MM-dd HH:mm:ss.
						for (int colIndex=skipRowsCount; colIndex < skipRowsCount+headings.Count; colIndex++) 
						{
							s = dtLocal.Rows[rowIndex][colIndex].ToString();
							if (dtLocal.Rows[rowIndex][colIndex] is DateTime) 
							{
								DateTime dt = (DateTime)dtLocal.Rows[rowIndex][colIndex];
								s = dt.ToString ("yyyy-MM-dd HH:mm:ss");
							}

							if (s.Length > 0) 
							{
								flag = true;
								thisLine += s;
							}
							if (colIndex+1 < skipRowsCount+headings.Count) 
							{
								thisLine +="|";
							}
						}
						// Rows whose heading cells are all empty produce no record, so the file
						// can contain only the heading line.
						if (flag) 
						{
							sb.Append(thisLine);
							sb.Append(";");
						}	
					}

					string fileName = frmMain.codePath + "\\instore\\";
					if (!Directory.Exists(fileName)) 
					{
						Directory.CreateDirectory(fileName);
					}

					// Both IDs are zero-padded to six digits. For example, customer 42 and visit
					// 1503 give 000042_001503.ins, so sorting the names orders one customer's
					// files by visit ID.
					fileName = fileName + visit.CustomerID.ToString().PadLeft(6, '0') + "_" + visit.ID.ToString().PadLeft(6, '0') + ".ins";
					StreamWriter sw = new StreamWriter(fileName);
					sw.Write(sb.ToString());
					sw.Flush();
					sw.Close();
				}				
			}
		}

		/// <summary>
		/// Returns the last file found for the customer, or a default name with visit 000000 when
		/// none exists. Every "." is then replaced by "z.", so 000042_000000.ins becomes
		/// 000042_000000z.ins. Directory.GetFiles throws if the instore folder does not exist.
		/// </summary>
		public string GetInstoreFileName(int CustomerId)
		{
			string[] files = Directory.GetFiles(frmMain.codePath + "\\instore\\", CustomerId.ToString().PadLeft(6, '0') + "_*");
            string instoreFilename = CustomerId.ToString().PadLeft(6, '0') + "_000000.ins";
            if (files != null && files.Length > 0)
            {
                instoreFilename = files[files.Length - 1];
            }
			instoreFilename = instoreFilename.Replace(".", "z.");
			return instoreFilename;
		}

		/// <summary>
		/// A visit's old instore file may be removed when tblVisit has no isSent value for it (as
		/// judged by NotNull) or when isSent is -1. Any other value keeps the file. The scalar is
		/// cast directly to int.
		/// </summary>
		private bool canDeleteInstoreData(int visitId)
		{
			bool rtn = false;
			SqlCommonCommand sqlCommonCommand = sqlConnection.CreateCommand();
			sqlCommonCommand.CommandText = "SELECT isSent FROM tblVisit WHERE ID = ?";
			sqlCommonCommand.Parameters.Add(new SqlCommonParameter("ID", SqlDbType.Int)).Value = visitId;
			object obj = sqlCommonCommand.ExecuteScalar();
			sqlCommonCommand.Dispose();
			if (NotNull(obj))
			{
				if ((int) obj == -1)
				{
					rtn = true;
				}
			}
			else
			{
				rtn = true;
			}
			return rtn;
		}

		/// <summary>
		/// Returns one entry per kept file. Each entry is a list of records, and each record is the
		/// string array of its "|"-separated fields. A missing folder, no matching files, or
		/// unreadable files give fewer entries, not an exception.
		/// </summary>
		public ArrayList loadPastInstoreData (clsCustomer customer) 
		{
			ArrayList rtnList = new ArrayList();
            string fileName = frmMain.codePath + "\\instore\\";
            string[] files = null;
            try
            {
                files = Directory.GetFiles(fileName, customer.ID.ToString().PadLeft(6, '0') + "_*");
            }
            catch
            {
                return rtnList;
            }
			if (files == null || files.Length == 0) return rtnList;
			// Sorting puts the zero-padded names in visit order, so the last
			// Settings.SavedInstoreCount files are the newest. Everything before them is a
			// candidate for deletion.
			Array.Sort(files);
			for (int i=0; i<files.Length-Settings.SavedInstoreCount; i++) 
			{
				string filename = files[i];

				// Delete forever history (InStore) files (avoid so many saved InStore files which we don't need them anyway)
				try
				{
					// The visit ID is read as the six characters after the last underscore, for
					// example 001503 from 000042_001503.ins. Parse or delete failures just leave
					// the file in place.
					string visitID = filename.Substring(filename.LastIndexOf("_")+1, 6);
					int visitIDInt = int.Parse(visitID);
					if (canDeleteInstoreData(visitIDInt))
					{
						File.Delete(filename);
					}
				}
				catch
				{
				}
			}
			// Reads the newest files. If SavedInstoreCount exceeds the file count, the start index
			// is negative and the first pass clamps it to 0. For example, with 2 files and a count
			// of 3 the loop reads indexes 0 and 1, and the delete loop above runs zero times.
			for (int i=files.Length-Settings.SavedInstoreCount; i<files.Length; i++) 
			{
				if (i < 0) i = 0;
				StreamReader sr = null;
				try 
				{
					sr = new StreamReader(files[i]);
					// Skips the heading-ID line, then splits the rest on ";" into records and
					// drops the empty piece left after the trailing ";".
					sr.ReadLine();
					string content = sr.ReadToEnd();
					string[] lines = content.Split(";".ToCharArray());
					ArrayList lineList = new ArrayList();
					for (int j=0; j<lines.Length; j++) 
					{
						if (lines[j].Length == 0) continue;
						string[] segs = lines[j].Split("|".ToCharArray());
						lineList.Add(segs);
					}
					rtnList.Add(lineList);
				}
				catch
				{
				}
				finally 
				{
					try 
					{
						if (sr != null) sr.Close();
					}
					catch 
					{
					}
				}
			}
			return rtnList;
		}

		/// <summary>
		/// Inserts one tblInstoreActivity row per activity, then attaches its files. Each activity
		/// runs in its own try, so a failure skips the rest of that activity and moves on to the
		/// next. The command object is reused for every statement, so parameters are cleared before
		/// each one.
		/// </summary>
		public void saveActivities (clsVisit visit, ArrayList activities) 
		{
			SqlCommonCommand sqlCommonCommand = sqlConnection.CreateCommand();
			sqlCommonCommand.CommandType = CommandType.Text;
			Random rand = new Random();
			int fsCount = rand.Next(0, 1000);
			// Start value for the renamed-file suffix. For example, millisecond 250, random 37 and
			// second 12 give (25000 + 37 + 12) % 1000 = 49. It then increases by one for every
			// file across all activities in this call.
			int count = ( DateTime.Now.Millisecond * 100 + fsCount + DateTime.Now.Second ) % 1000;
			for (int i=0; i<activities.Count; i++) 
			{
				clsInstoreActivity instoreActivity = (clsInstoreActivity) activities[i];

				try 
				{
					string sql = " INSERT INTO tblInstoreActivity ( ";
					sql += "VisitID, ProductID, BrandID, InstoreActivityTypeId, ";
					sql += "InstoreActivityTypeDetailId, Text,ProductGroupId) ";
					sql += " VALUES (";
					sql += visit.ID+", ";
					sql += instoreActivity.ProductID+", ";
					sql += instoreActivity.BrandID+", ";
					sql += instoreActivity.InstoreActivityTypeID+", ";
					sql += instoreActivity.InstoreActivityTypeDetailID+", ";
					// Only Text is passed as a parameter. The numeric IDs are concatenated into
					// the SQL text, and a null Text is stored as "".
					sql += "?, ";
					sql += instoreActivity.ProductGroupID+" ";
					sql += ");";

					sqlCommonCommand.CommandText = sql;
					sqlCommonCommand.Parameters.Clear();
					sqlCommonCommand.Parameters.Add(new SqlCommonParameter("Text", SqlDbType.NVarChar)).Value = instoreActivity.Text ?? "";

					sqlCommonCommand.ExecuteNonQuery();
					sqlCommonCommand.Parameters.Clear();

					int instoreActivityID = -1;
					// Takes the highest ID in the table as the ID of the row just inserted, and
					// keeps -1 if the query returns null.
					sqlCommonCommand.CommandText = "SELECT MAX(ID) FROM tblInstoreActivity";
					object o = sqlCommonCommand.ExecuteScalar();
					if (o != null) 
					{
						instoreActivityID = int.Parse(o.ToString());
					}
					for (int j=0; j<instoreActivity.Filenames.Count; j++) 
					{
						try 
						{
							// Each Filenames entry is "path|reason". The reason part is optional
							// and defaults to "".
							FileInfo fi = new FileInfo(instoreActivity.Filenames[j].ToString().Split("|".ToCharArray())[0]);
							string db = fi.DirectoryName;
							string r = "";
							if (instoreActivity.Filenames[j].ToString().Split("|".ToCharArray()).Length > 1) 
							{
								r = instoreActivity.Filenames[j].ToString().Split("|".ToCharArray())[1];
							}
							if (!db.EndsWith(@"\")) 
                    			db = db + @"\";
                    		// The file keeps its folder and extension but is renamed to
                    		// salesmanID_visitID_aN, for example 7_1503_a49.jpg.
                    		db = db + frmMain.self.salesMan.ID.ToString() + "_" + visit.ID + "_a" + (count ++) + fi.Extension;
							try 
							{
	                    		// A failed move is swallowed, and the tblInstoreFile row below is
	                    		// still inserted with the new name.
	                    		fi.MoveTo(db);						
							}
							catch(Exception e)
							{
								e.ToString();
							}					sql = " INSERT INTO tblInstoreFile ( ";
							sql += "InstoreActivityId, FileName, Reason, Passive) ";
							sql += " VALUES (";
							sql += instoreActivityID+", ";
							sql += "?, ?, ";
							sql += "-1  ";
							sql += ");";

							sqlCommonCommand.CommandText = sql;
							sqlCommonCommand.Parameters.Clear();
							sqlCommonCommand.Parameters.Add(new SqlCommonParameter("FileName", SqlDbType.NVarChar)).Value = db;
							sqlCommonCommand.Parameters.Add(new SqlCommonParameter("Reason", SqlDbType.NVarChar)).Value = r;
							sqlCommonCommand.ExecuteNonQuery();
							sqlCommonCommand.Parameters.Clear();
						} 
						catch 
						{
						}
					}
				} 
				catch 
				{
				}
			}
			sqlCommonCommand.Dispose();

		}


		/// <summary>
		/// Same pattern as saveActivities, but for tblProblem rows, storing the problem type, the
		/// visit and a Note that is "" when null.
		/// </summary>
		public void saveProblems (clsVisit visit, ArrayList problems) 
		{
			SqlCommonCommand sqlCommonCommand = sqlConnection.CreateCommand();
			sqlCommonCommand.CommandType = CommandType.Text;
			Random rand = new Random();
			int fsCount = rand.Next(0, 1000);
			int count = ( DateTime.Now.Millisecond * 100 + fsCount + DateTime.Now.Second ) % 1000;
			for (int i=0; i<problems.Count; i++) 
			{
				clsProblem problem = (clsProblem) problems[i];

				try 
				{
					string sql = " INSERT INTO tblProblem ( ";
					sql += "ProblemTypeId, VisitID, Note) ";
					sql += " VALUES (";
					sql += problem.ProblemTypeId+", ";
					sql += visit.ID+", ";
					sql += "? ";
					sql += ");";

					sqlCommonCommand.CommandText = sql;
					sqlCommonCommand.Parameters.Clear();
					sqlCommonCommand.Parameters.Add(new SqlCommonParameter("Note", SqlDbType.NVarChar)).Value = problem.Note ?? "";

					sqlCommonCommand.ExecuteNonQuery();
					sqlCommonCommand.Parameters.Clear();

					int problemID = -1;
					sqlCommonCommand.CommandText = "SELECT MAX(ID) FROM tblProblem";
					object o = sqlCommonCommand.ExecuteScalar();
					if (o != null) 
					{
						problemID = int.Parse(o.ToString());
					}
					for (int j=0; j<problem.filenames.Count; j++) 
					{
						try 
						{
							FileInfo fi = new FileInfo(problem.filenames[j].ToString().Split("|".ToCharArray())[0]);
							string r = "";
							if (problem.filenames[j].ToString().Split("|".ToCharArray()).Length > 1) 
							{
								r = problem.filenames[j].ToString().Split("|".ToCharArray())[1];
							}
							string db = fi.DirectoryName;
                    		if (!db.EndsWith(@"\")) 
                    			db = db + @"\";
                    		// Renamed files use the _p suffix. Here a failed MoveTo throws into
                    		// the per-file catch, so no tblInstoreFile row is written for that
                    		// file.
                    		db = db + frmMain.self.salesMan.ID.ToString() + "_" + visit.ID + "_p" + (count ++) + fi.Extension;
                    		fi.MoveTo(db);					sql = " INSERT INTO tblInstoreFile ( ";
							sql += "ProblemId, FileName, Reason, Passive) ";
							sql += " VALUES (";
							sql += problemID+", ";
							sql += "?, ?, ";
							sql += "-1  ";
							sql += ");";

							sqlCommonCommand.CommandText = sql;
							sqlCommonCommand.Parameters.Clear();
							sqlCommonCommand.Parameters.Add(new SqlCommonParameter("FileName", SqlDbType.NVarChar)).Value = db;
							sqlCommonCommand.Parameters.Add(new SqlCommonParameter("Reason", SqlDbType.NVarChar)).Value = r;
							sqlCommonCommand.ExecuteNonQuery();
							sqlCommonCommand.Parameters.Clear();
						} 
						catch 
						{
						}
					}
				} 
				catch 
				{
				}
			}
			sqlCommonCommand.Dispose();

		}

	
	
		/// <summary>
		/// Same pattern for task results. The visit's customer is stored with each row, and file
		/// records point to InstoreTaskResultId.
		/// </summary>
		public void saveTasks (clsVisit visit, ArrayList tasks) 
		{
			SqlCommonCommand sqlCommonCommand = sqlConnection.CreateCommand();
			sqlCommonCommand.CommandType = CommandType.Text;	
			Random rand = new Random();
			int fsCount = rand.Next(0, 1000);
			int count = ( DateTime.Now.Millisecond * 100 + fsCount + DateTime.Now.Second ) % 1000;
			for (int i=0; i<tasks.Count; i++) 
			{
				clsTask task = (clsTask) tasks[i];

				try 
				{
					string sql = " INSERT INTO tblInstoreTaskResult ( ";
					sql += "InstoreTaskAssignmentId, VisitID, CustomerId, StateId, Note) ";
					sql += " VALUES (";
					sql += task.InstoreTaskAssignmentId+", ";
					sql += visit.ID+", ";
					sql += visit.CustomerID+", ";
					// The stored StateId is the task's StateId plus 50; for example, state 2 is
					// saved as 52.
					sql += (task.StateId + 50)+", ";
					sql += "? ";
					sql += ");";

					sqlCommonCommand.CommandText = sql;
					sqlCommonCommand.Parameters.Clear();
					sqlCommonCommand.Parameters.Add(new SqlCommonParameter("Note", SqlDbType.NVarChar)).Value = task.Note ?? "";

					sqlCommonCommand.ExecuteNonQuery();
					sqlCommonCommand.Parameters.Clear();

					int taskID = -1;
					sqlCommonCommand.CommandText = "SELECT MAX(ID) FROM tblInstoreTaskResult";
					object o = sqlCommonCommand.ExecuteScalar();
					if (o != null) 
					{
						taskID = int.Parse(o.ToString());
					}
					for (int j=0; j<task.Filenames.Count; j++) 
					{
						try 
						{
							FileInfo fi = new FileInfo(task.Filenames[j].ToString().Split("|".ToCharArray())[0]);
							string db = fi.DirectoryName;
							string r = "";
							if (task.Filenames[j].ToString().Split("|".ToCharArray()).Length > 1) 
							{
								r = task.Filenames[j].ToString().Split("|".ToCharArray())[1];
							}
							if (!db.EndsWith(@"\")) 
                    			db = db + @"\";
                    		// Renamed files use the _t suffix, and a failed move skips that file's
                    		// insert as in saveProblems.
                    		db = db + frmMain.self.salesMan.ID.ToString() + "_" + visit.ID + "_t" + (count ++) + fi.Extension;
		                    fi.MoveTo(db);					
							sql = " INSERT INTO tblInstoreFile ( ";
							sql += "InstoreTaskResultId, FileName, Reason, Passive) ";
							sql += " VALUES (";
							sql += taskID +", ";
							sql += "?, ?, ";
							sql += "-1  ";
							sql += ");";

							sqlCommonCommand.CommandText = sql;
							sqlCommonCommand.Parameters.Clear();
							sqlCommonCommand.Parameters.Add(new SqlCommonParameter("FileName", SqlDbType.NVarChar)).Value = db;
							sqlCommonCommand.Parameters.Add(new SqlCommonParameter("Reason", SqlDbType.NVarChar)).Value = r;
							sqlCommonCommand.ExecuteNonQuery();
							sqlCommonCommand.Parameters.Clear();
						} 
						catch 
						{
						}
					}
				} 
				catch 
				{
				}
			}
			sqlCommonCommand.Dispose();			
		}

		/// <summary>
		/// First deletes messages dated more than 7 days ago, comparing against a yyyy-MM-dd
		/// string. Then it inserts the new message with ToID when toID is non-zero, otherwise with
		/// FromID.
		/// </summary>
		public void saveMessage (int fromID, int toID, string msg, int isSent) 
		{
			DateTime d = DateTime.Now;
			SqlCommonCommand sqlCommonCommand = sqlConnection.CreateCommand();
			sqlCommonCommand.CommandType = CommandType.Text;	
			
			sqlCommonCommand.CommandText = "DELETE FROM tblMessages WHERE MessageDate < '"+ d.AddDays(-7).ToString("yyyy-MM-dd") +"';";
			sqlCommonCommand.ExecuteNonQuery();

			sqlCommonCommand.CommandText = "INSERT INTO tblMessages (";
			if (toID != 0) 
			{
				sqlCommonCommand.CommandText += "ToID,";
				// Parameters are positional "?" placeholders, so they must be added in column
				// order: the ID first, then Message, MessageDate and isSent.
				sqlCommonCommand.Parameters.Add(new SqlCommonParameter("ToID", SqlDbType.Int)).Value = toID;
			}
			else 
			{
				sqlCommonCommand.CommandText += "FromID,";
				sqlCommonCommand.Parameters.Add(new SqlCommonParameter("FromID", SqlDbType.Int)).Value = fromID;
			}				
			sqlCommonCommand.CommandText += "Message , MessageDate, isSent) VALUES (?, ?, ?, ?);";

			sqlCommonCommand.Parameters.Add(new SqlCommonParameter("Message", SqlDbType.NVarChar)).Value = msg;
			// The date is passed as a date-only string, so the stored time part is midnight.
			sqlCommonCommand.Parameters.Add(new SqlCommonParameter("MessageDate", SqlDbType.DateTime)).Value = d.ToString("yyyy-MM-dd");
			sqlCommonCommand.Parameters.Add(new SqlCommonParameter("isSent", SqlDbType.Int)).Value = isSent;

			sqlCommonCommand.ExecuteNonQuery();
			sqlCommonCommand.Dispose();
		}

		/// <summary>
		/// A groupID of zero or less leaves the groups untouched. Otherwise every group row of
		/// CustID is removed and a single row is inserted for newID, which may be a different
		/// customer ID than the one cleared.
		/// </summary>
		public void saveCustomerGroup (int CustID, int newID, int groupID) 
		{
			if (groupID <= 0) return;
			SqlCommonCommand sqlCommonCommand = sqlConnection.CreateCommand();
			sqlCommonCommand.CommandType = CommandType.Text;	

			sqlCommonCommand.CommandText = "DELETE FROM tblCustomerGroups WHERE CustomerID = "+CustID+";";
			sqlCommonCommand.ExecuteNonQuery();

			sqlCommonCommand.CommandText = "INSERT INTO tblCustomerGroups(CustomerID, CustomerGroupID) VALUES ("+newID+","+groupID+");";
			sqlCommonCommand.ExecuteNonQuery();
			sqlCommonCommand.Dispose();
		}

		/// <summary>
		/// Inserts an answer without a visit link; updateSurveyVisit later attaches the rows still
		/// marked VisitID -1. A null Reply is stored as "".
		/// </summary>
		public void saveSurveyTrans (int CustomerID, int SurveyDetailID, string Reply, int SurveyType) 
		{
			SqlCommonCommand sqlCommonCommand = sqlConnection.CreateCommand();
			sqlCommonCommand.CommandType = CommandType.Text;	
			
			sqlCommonCommand.CommandText = "INSERT INTO tblSurveyTrans(CustomerID, SurveyDetailID, Reply, Type) "
				+ "VALUES ("+CustomerID+","+SurveyDetailID+",?,"+SurveyType+");";
			sqlCommonCommand.Parameters.Add(new SqlCommonParameter("Reply", SqlDbType.NVarChar)).Value = Reply ?? "";
			sqlCommonCommand.ExecuteNonQuery();
			sqlCommonCommand.Dispose();
		}

		/// <summary>
		/// Attaches every survey answer still marked VisitID -1 to this visit. When a command is
		/// passed in, it is reused and not disposed. On failure inside a transaction, the
		/// transaction is rolled back and a warning is shown; the error is rethrown with or
		/// without a transaction.
		/// </summary>
		public void updateSurveyVisit (int visitID, SqlCommonCommand sqlCommonCommand) 
		{
			SqlCommonCommand mySqlCommand;
			if (sqlCommonCommand == null) 
			{
				mySqlCommand = sqlConnection.CreateCommand(false);
			} 
			else 
			{
				mySqlCommand = sqlCommonCommand;
				// Clears parameters left from the caller's earlier statement, because this UPDATE
				// uses none.
				mySqlCommand.Parameters.Clear();
			}

			mySqlCommand.CommandType = CommandType.Text;	
			try 
			{
				mySqlCommand.CommandText = "UPDATE tblSurveyTrans SET VisitID = "
					+ visitID.ToString()
					+ " WHERE VisitID = -1;";
				mySqlCommand.ExecuteNonQuery();
			} 
			catch 
			{
				if (mySqlCommand._base.Transaction != null) 
				{
					mySqlCommand._base.Transaction.Rollback();
					System.Windows.Forms.MessageBox.Show (Resource.Get("transactionfailed"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning,System.Windows.Forms.MessageBoxDefaultButton.Button1);
					throw;
				}
				throw;
			} 
			finally 
			{
				if (sqlCommonCommand == null) 
				{
					mySqlCommand.Dispose();
				}
			}
		}

		/// <summary>
		/// Moves the customer only from oldRouteID to routeID. It resets isSent to 0 on that row,
		/// and does nothing if the customer is not on oldRouteID.
		/// </summary>
		public void updateCustomerRoute (int CustID, int routeID, int oldRouteID) {
			SqlCommonCommand sqlCommonCommand = sqlConnection.CreateCommand();
			sqlCommonCommand.CommandType = CommandType.Text;	
			
			sqlCommonCommand.CommandText = "UPDATE tblCustomerOnRoute SET RouteID = "+ routeID+", isSent = 0 WHERE CustomerID = "+CustID+" AND RouteID = "+oldRouteID+";";
			sqlCommonCommand.ExecuteNonQuery();
			sqlCommonCommand.Dispose();
		}

		public void updateSalesmanActive (int salesmanID, int newActive) 
		{
			SqlCommonCommand sqlCommonCommand = sqlConnection.CreateCommand();
			sqlCommonCommand.CommandType = CommandType.Text;	
			
			// newActive and salesmanID are written into the SQL text as numbers.
			sqlCommonCommand.CommandText = "UPDATE tblSalesman SET Active = "+ newActive + " WHERE ID = "+salesmanID+";";
			sqlCommonCommand.ExecuteNonQuery();
			sqlCommonCommand.Dispose();
		}

		public void updateMessagesSent (int isSent) 
		{
			SqlCommonCommand sqlCommonCommand = sqlConnection.CreateCommand();
			sqlCommonCommand.CommandType = CommandType.Text;	
			
			// There is no WHERE clause, so every row in tblMessages gets this isSent value.
			sqlCommonCommand.CommandText = "UPDATE tblMessages SET isSent = "+ isSent+";";
			sqlCommonCommand.ExecuteNonQuery();
			sqlCommonCommand.Dispose();
		}

		/// <summary>
		/// isBackOrder selects whether BOrderListID or OrderListID is set. In both cases the
		/// visit's signature is cleared (IsSigned 0, SignedData and SignHashCode NULL), so an order
		/// change leaves the visit unsigned. boolSent is stored as 1 or 0.
		/// </summary>
		public void updateVisitOrder (int visitID, int orderID, bool boolSent, string reason, bool isBackOrder) 
		{
			SqlCommonCommand sqlCommonCommand = sqlConnection.CreateCommand();
			sqlCommonCommand.CommandType = CommandType.Text;	
			if (isBackOrder) 
			{
				sqlCommonCommand.CommandText = "UPDATE tblVisit SET BOrderListID = "+ orderID+", isSent = "+(boolSent ? 1 : 0)+" , Reason = ?"
					+ @", IsSigned = 0, SignedData = NULL, SignHashCode = NULL"
					+ " WHERE ID = "+visitID+";";
			} 
			else
			{
				sqlCommonCommand.CommandText = "UPDATE tblVisit SET OrderListID = "+ orderID+", isSent = "+(boolSent ? 1 : 0)+" , Reason = ?"
					+ @", IsSigned = 0, SignedData = NULL, SignHashCode = NULL"
					+ " WHERE ID = "+visitID+";";
			}
			sqlCommonCommand.Parameters.Add(new SqlCommonParameter("Reason", SqlDbType.NText)).Value = reason;
			sqlCommonCommand.ExecuteNonQuery();
			sqlCommonCommand.Dispose();
		}
		
		public void updateVisitOrderState (int visitID, int orderState) 
		{
			SqlCommonCommand sqlCommonCommand = sqlConnection.CreateCommand();
			sqlCommonCommand.CommandType = CommandType.Text;	
			
			// Only OrderState changes, and only on the row with this visit ID.
			sqlCommonCommand.CommandText = "UPDATE tblVisit SET OrderState = "+ orderState+" WHERE ID = "+visitID+";";
			sqlCommonCommand.ExecuteNonQuery();
			sqlCommonCommand.Dispose();
		}

		public void updateVisitSigning (clsVisit visit) 
		{
			SqlCommonCommand sqlCommonCommand = sqlConnection.CreateCommand();
			sqlCommonCommand.CommandType = CommandType.Text;	
			
			// isSent * isSent turns -1 into 1 and leaves 0 and 1 unchanged. Null signing fields
			// are stored as "".
			sqlCommonCommand.CommandText = "UPDATE tblVisit SET isSent = (isSent * isSent), IsSigned = 1, SignedData = ?, SignHashCode = ?, SigningPhone = ? WHERE ID = "+visit.ID+";";
			sqlCommonCommand.Parameters.Add(new SqlCommonParameter("SignedData", SqlDbType.NText)).Value = (object)visit.SignedData ?? "";
			sqlCommonCommand.Parameters.Add(new SqlCommonParameter("SignHashCode", SqlDbType.NVarChar)).Value = (object)visit.SignHashCode ?? "";
			sqlCommonCommand.Parameters.Add(new SqlCommonParameter("SigningPhone", SqlDbType.NVarChar)).Value = (object)visit.SigningPhone ?? "";
			sqlCommonCommand.ExecuteNonQuery();
			sqlCommonCommand.Dispose();
		}

		/// <summary>
		/// Keeps the LoggedVisit and DailyVisit counters in tblReports aligned with today before
		/// adding one visit. The stored year, month and day come from the first row returned by
		/// getTargets, and that reader is closed before any update runs.
		/// </summary>
		private void updateSalesmanIncrementVisit (SqlCommonCommand sqlCommonCommand) 
		{
			SqlCommonDataReader r = getTargets();
			r.Read();
			int intLogYear = int.Parse(r["LogingYear"].ToString());
			int intLogMonth = int.Parse(r["LogingMonth"].ToString());
			int intLoggingDay = int.Parse(r["LoggingDay"].ToString());
			r.Close();
			
			SqlCommonCommand mySqlCommand;
			if (sqlCommonCommand == null) 
			{
				mySqlCommand = sqlConnection.CreateCommand(false);
			} 
			else 
			{
				mySqlCommand = sqlCommonCommand;
				mySqlCommand.Parameters.Clear();
			}

			mySqlCommand.CommandType = CommandType.Text;	
			try 
			{
				// A new year alone updates only LogingYear. Counters are reset only by the month
				// and day checks below.
				if (DateTime.Today.Year != intLogYear) 
				{
					mySqlCommand.CommandText = "UPDATE tblReports SET LogingYear = "+ DateTime.Today.Year;
					mySqlCommand.ExecuteNonQuery();
				}

				// A month change resets both counters and stores today's month and day. Otherwise,
				// a day change resets only DailyVisit. For example, stored month 3 and day 31 with
				// today being April 1 resets both counters, and the increment then leaves both at
				// 1.
				if (DateTime.Today.Month != intLogMonth) 
				{
					mySqlCommand.CommandText = "UPDATE tblReports SET LoggedVisit = 0, DailyVisit = 0, LogingMonth = "+ DateTime.Today.Month + ", LoggingDay = "+ DateTime.Today.Day;
					mySqlCommand.ExecuteNonQuery();
				}
				else if (DateTime.Today.Day != intLoggingDay) 
				{
					mySqlCommand.CommandText = "UPDATE tblReports SET DailyVisit = 0, LoggingDay = "+ DateTime.Today.Day;
					mySqlCommand.ExecuteNonQuery();
				}
				// None of these statements has a WHERE clause, so every tblReports row is updated.
				mySqlCommand.CommandText = "UPDATE tblReports SET LoggedVisit = LoggedVisit + 1, DailyVisit = DailyVisit + 1;";
				mySqlCommand.ExecuteNonQuery();
			} 
			catch 
			{
				// Inside a transaction, a failure rolls it back and shows the transactionfailed
				// warning before rethrowing. Without a transaction the error is simply rethrown,
				// and a command created here is disposed in finally either way.
				if (mySqlCommand._base.Transaction != null) 
				{
					mySqlCommand._base.Transaction.Rollback();
					System.Windows.Forms.MessageBox.Show (Resource.Get("transactionfailed"), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning,System.Windows.Forms.MessageBoxDefaultButton.Button1);
					throw;
				}
				throw;
			} 
			finally 
			{
				if (sqlCommonCommand == null) 
				{
					mySqlCommand.Dispose();
				}
			}
		}
	}
}
