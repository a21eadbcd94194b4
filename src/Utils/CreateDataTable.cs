/*
 * Builds a named DataTable from parallel lists of column names and type names, binds it to a
 * DataGrid, and adds a table style that sets each grid column's header, mapped column and width.
 * All of this is done once in the constructor. The property setters only replace stored values and
 * do not rebuild the table or the style. The column lists are read by index, so names and types
 * must line up, and so must widths, header texts and mapping names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;



namespace bravaNia.src.Utils
{
    class CreateDataTable
    {
        DataTable _dataTable=new DataTable();

        /// <summary>
        /// Column names, read together with Datacolumntypes at the same index.
        /// </summary>
        List<string> _datacolumns=null;

        public List<string> DataColumns
        {
            get
            {
                return _datacolumns;
            }
            set
            {
                _datacolumns = value;
            }
        }

        /// <summary>
        /// Type names passed to Type.GetType, such as "System.String"; entry i types column i.
        /// </summary>
        List<string> _datacolumntypes = null;

        public List<string> Datacolumntypes
        {
            get
            {
                return _datacolumntypes;
            }
            set
            {
                _datacolumntypes = value;
            }
        }

        /// <summary>
        /// Its count sets how many grid column styles are made; header texts and mapping names are
        /// read at the same indexes.
        /// </summary>
        List<int> _datacolumnwidths = null;

        public List<int> ColumnWidths
        {
            get
            {
                return _datacolumnwidths;
            }
            set
            {
                _datacolumnwidths = value;
            }
        }

        public DataTable DataTable
        {
            get
            {
                return _dataTable;
            }
            set
            {
                _dataTable = value;
            }
        }

        /// <summary>
        /// Names of the table columns that each grid column style shows.
        /// </summary>
        List<string> _datacolumnmappingname = null;

        public List<string> Datacolumnmappingname
        {
            get
            {
                return _datacolumnmappingname;
            }
            set
            {
                _datacolumnmappingname = value;
            }
        }

        List<string> _datacolumnHeaderText = null;

        public List<string> DatacolumnHeaderText
        {
            get
            {
                return _datacolumnHeaderText;
            }
            set
            {
                _datacolumnHeaderText = value;
            }
        }

        DataGrid _datagrid = null;

        public DataGrid Datagrid
        {
            get
            {
                return _datagrid;
            }
            set
            {
                _datagrid = value;
            }
        }

        /// <summary>
        /// Maps a column index to a DataColumn expression, which makes that column computed; a null
        /// dictionary adds no expressions.
        /// </summary>
        private Dictionary<int,string> _datacolumnexpression;

        public Dictionary<int,string> Datacolumnexpression
        {
            get { return _datacolumnexpression; }
            set { _datacolumnexpression = value; }
        }

        /// <summary>
        /// Leaves the expression dictionary null, so every column holds plain data.
        /// </summary>
        public CreateDataTable(string datatablename,DataGrid datagrid,List<string> datacolumns,List<string> datacolumntypes,List<int> datacolumnwidths,List<string> datacolumnheadertext,List<string> datacolumnmappingname)
        {
            _datacolumns = datacolumns;
            _datacolumntypes = datacolumntypes;
            _datacolumnwidths = datacolumnwidths;
            _datacolumnHeaderText = datacolumnheadertext;
            _datagrid = datagrid;
            _datacolumnmappingname = datacolumnmappingname;
            
            this.GenerateDataTable(datatablename);
            
        }

        public CreateDataTable(string datatablename, DataGrid datagrid, List<string> datacolumns, List<string> datacolumntypes, List<int> datacolumnwidths, List<string> datacolumnheadertext, List<string> datacolumnmappingname,Dictionary<int,string> datacolumnexpression)
        {
            _datacolumns = datacolumns;
            _datacolumntypes = datacolumntypes;
            _datacolumnwidths = datacolumnwidths;
            _datacolumnHeaderText = datacolumnheadertext;
            _datagrid = datagrid;
            _datacolumnmappingname = datacolumnmappingname;
            _datacolumnexpression = datacolumnexpression;

            this.GenerateDataTable(datatablename);

        }

        private void GenerateDataTable(string datatablename)
        {
            // Replaces the table from the field initializer with one named by datatablename, and
            // the style below uses the same name.
            _dataTable = new DataTable(datatablename);

            DataGridTableStyle datagridtablestyle = new DataGridTableStyle();
            // The grid applies a table style only to the bound table whose name matches this
            // MappingName.
            datagridtablestyle.MappingName = datatablename;

            //Tüm Colonları ekliyoruz
            for (int i = 0; i < _datacolumns.Count; i++)
            {
                DataColumn datacolumn = new DataColumn(_datacolumns[i]);
                datacolumn.DataType = Type.GetType(_datacolumntypes[i]);
                // A column named "id" in any letter case is made non-nullable, and every other
                // column accepts nulls.
                if (datacolumn.ColumnName.ToLowerInvariant() == "id")
                {
                    datacolumn.AllowDBNull = false;
                }
                else
                {
                    datacolumn.AllowDBNull = true;
                }

                if (_datacolumnexpression != null)
                {
                    if (_datacolumnexpression.Count > 0)
                    {
                        // Expression keys are column indexes, so key 2 makes the third column
                        // computed.
                        if (_datacolumnexpression.ContainsKey(i))
                        {
                            if (_datacolumnexpression[i] != "" || _datacolumnexpression[i] != null)
                            {
                                datacolumn.Expression = _datacolumnexpression[i];
                            }
                        }
                    }
                }
                datacolumn.Caption = _datacolumns[i];
                _dataTable.Columns.Add(datacolumn);
            }

            

            // The table is bound first and the style is added after it, so the grid shows the
            // style's columns.
            _datagrid.DataSource = _dataTable;


            //Tüm Colonları ekliyoruz
            for (int i = 0; i < _datacolumnwidths.Count; i++)
            {
                DataGridTextBoxColumn datagridtextboxColumn = new DataGridTextBoxColumn();
                datagridtextboxColumn.HeaderText = _datacolumnHeaderText[i];
                // Each mapping name must match a column name in the table, or that grid column has
                // no data to show.
                datagridtextboxColumn.MappingName = _datacolumnmappingname[i];
                datagridtextboxColumn.Width = _datacolumnwidths[i];
                // Null cells are shown as blank text.
                datagridtextboxColumn.NullText = "";
                datagridtablestyle.GridColumnStyles.Add(datagridtextboxColumn);
            }

            _datagrid.TableStyles.Add(datagridtablestyle);


        }

        
    }
}
