/*
 * Prepares the products side of the order form: it puts localized text on the form's controls and
 * menus, builds an empty in-memory products DataTable keyed by ID, and builds the DataGrid table
 * style that picks which of that table's columns the products grid shows, with what header and
 * width. The table is named "PRODUCTS" and the style's MappingName is the same string, which is
 * how the grid matches the style to the table it is bound to. Optional grid columns are decided by
 * HasColumn, which reads the OrderGridColumns setting, and by form fields such as hasAllocation
 * and the generic-column indexes and widths. Widths are multiplied by 2 on a form whose auto-scale
 * width is 192, otherwise by 1. createProductsDataTableStyle records in firstInstoreColumnIndex
 * where the hidden shelf columns begin.
 */
using System;
using System.Windows.Forms;
using System.Data;

namespace bravaNia.GUI
{
	public partial class frmOrderGrid : Form
	{
		/// <summary>
		/// Each control's Text comes from Resource.Get with a "frmOrderGrid."-prefixed key. Some
		/// keys feed more than one control ("frmOrderGrid.ok" for btnAddCart and btnDiscount,
		/// "frmOrderGrid.totdisc" for label2 and label20), so changing one resource entry changes
		/// every control that uses it.
		/// </summary>
		private void internationalize()
		{
			tbProducts.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.products");

			lblTotal.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.total");
			lblPrice.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.price");
			chkFree.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.free");
			lblAmount.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.amount");
			btnAddCart.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.ok");
			btnCancelAdd.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.cancel");
			// The search box's initial contents are the localized search word, so it does not
			// start empty.
			txtSearch.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.search");

			tbCart.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.cart");
			label10.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.nettot");
			label2.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.totdisc");

			tbInfo.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.infos");
			label3.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.nr");
			label1.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.warnings");
			label30.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.discperc");
			label32.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.beforedisc");
			label22.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.freevalue");
			label24.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.freecount");
			label27.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.kind");
			label28.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.soldcount");

			label20.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.totdisc");
			label18.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.invdisc");
			label17.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.net");
			label5.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.vat");
			label14.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.linedisc");
			label4.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.order");
			label6.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.debt");
			label13.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.remrisk");
			label12.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.risk");

			tbNotes.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.notes");

			tbWeb.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.web");
			tbCompany.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.company");
			// The web status box starts with the localized "no connection" text.
			txtWebStatus.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.noconnection");

			
			// Internationalize menus
			miAddProduct.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.adddot");
			miShowInCart.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.showincart");
			miRemoveFromCart.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.removefromcart");
			miAlternativeProduct.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.alternativeproduct");

			miWiden.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.expandcollapse");
			miCodes.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.codes");
			miCartInfo.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.cartinfo");
			miInstoreInfo.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.shelfinfo");
			miAllInfo.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.all");

			miRemoveLine.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.removeline");
			miRemoveAll.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.removeall");
			miShowProduct.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.showproduct");

			miSalesmanDiscount.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.linediscountdots");
			miOverallDiscount.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.invoicediscountdots");
			miChangeAmount.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.changeamount");

			btnDiscount.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.ok");
			lblDiscount.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.linediscount");

			miOptions.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.operations");
			miCampaign.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.applycampaign");
			miRemoveCampaign.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.removecampaign");
			miAllocationCheck.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.allocationcontrol");
			miSuggestOrder.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.suggestorder");
			miNotes.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.pastnotes");
			miPayments.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.pastpayments");
			miPriced.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.productswithprice");
			miStocked.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.productswithstock");
			miPriorProducts.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.priorproducts");
			miCalc.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.calculator");
			miDocNo.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.documentnr");
			miPrinting.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.printinvoice");
			miExit.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.exit");
			GetFormText();


			miProductNamesAndCodes.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.miProductNamesAndCodes");
			miProductNames.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.productnames");

			miPrintInvoice.Text = bravaNia.Utils.Resource.Get("frmOrderGrid.printtheinvoice");
		}
		

		/// <summary>
		/// Builds only the schema, with no rows, and replaces whatever dtProducts held before. Only
		/// ID disallows nulls; many columns carry a DefaultValue so a row added without them gets 0
		/// (or "0" or 1) instead of DBNull. The table has more columns than the grid style shows
		/// (ID, GROUP_ID, COUNT, UNIT_ID, COST_LEFT and others), so those stay data-only.
		/// </summary>
		private void createProductsDataTable()
		{
			// Create a new products DataTable.
			dtProducts = new System.Data.DataTable("PRODUCTS");

			// PrimaryKey takes an array of columns; this one-element array holds ID once it is
			// created below.
			DataColumn[] primaryKeyColumns = new DataColumn[1];

			// Create new DataColumn, set DataType, ColumnName, Caption and add to DataTable
			DataColumn column = new DataColumn("ID");
			// Type.GetType("System.Int32") resolves to typeof(int); the same pattern gives each
			// column below its CLR type.
			column.DataType = System.Type.GetType("System.Int32");
			column.AllowDBNull = false;
			column.Caption = "";
			dtProducts.Columns.Add(column);

			// Add the Column to the primary key columns. 
			primaryKeyColumns[0] = column;

			column = new DataColumn("GROUP_ID");
			column.DataType = System.Type.GetType("System.Int32");
			column.AllowDBNull = true;
			column.Caption = "";
			dtProducts.Columns.Add(column);

			column = new DataColumn("NAME");
			column.DataType = System.Type.GetType("System.String");
			column.AllowDBNull = true;
			column.Caption = bravaNia.Utils.Resource.Get("frmOrderGrid.product");
			dtProducts.Columns.Add(column);

			column = new DataColumn("CONTENT_AMOUNT");
			column.DataType = System.Type.GetType("System.Double");
			column.AllowDBNull = true;
			column.Caption = bravaNia.Utils.Resource.Get("frmOrderGrid.weight");
			dtProducts.Columns.Add(column);

			column = new DataColumn("VAN_STOCK");
			column.DataType = System.Type.GetType("System.Int32");
			column.AllowDBNull = true;
			column.Caption = bravaNia.Utils.Resource.Get("frmOrderGrid.vanstock");
			dtProducts.Columns.Add(column);

			column = new DataColumn("FIRM_STOCK");
			column.DataType = System.Type.GetType("System.Int32");
			column.AllowDBNull = true;
			column.Caption = bravaNia.Utils.Resource.Get("frmOrderGrid.vanstock");
			dtProducts.Columns.Add(column);

			column = new DataColumn("CODE");
			column.DataType = System.Type.GetType("System.String");
			column.AllowDBNull = true;
			column.Caption = bravaNia.Utils.Resource.Get("frmOrderGrid.code");
			dtProducts.Columns.Add(column);

			column = new DataColumn("SPECODE");
			column.DataType = System.Type.GetType("System.String");
			column.AllowDBNull = true;
			column.Caption = bravaNia.Utils.Resource.Get("frmOrderGrid.specode");
			dtProducts.Columns.Add(column);

			column = new DataColumn("CYPHCODE");
			column.DataType = System.Type.GetType("System.String");
			column.AllowDBNull = true;
			column.Caption = bravaNia.Utils.Resource.Get("frmOrderGrid.cyphcode");
			dtProducts.Columns.Add(column);

			column = new DataColumn("STOCK_ALERT");
			column.DataType = System.Type.GetType("System.Int32");
			column.AllowDBNull = true;
			column.Caption = "";
			// DataColumn converts the int default to the column's type, so the Decimal columns
			// further down get 0m from the same literal.
			column.DefaultValue = 0;
			dtProducts.Columns.Add(column);

			column = new DataColumn("IS_HIGHLIGHT");
			column.DataType = System.Type.GetType("System.Int32");
			column.AllowDBNull = true;
			column.Caption = "";
			column.DefaultValue = 0;
			dtProducts.Columns.Add(column);

			column = new DataColumn("DISPLAY_ORDER");
			column.DataType = System.Type.GetType("System.Int32");
			column.AllowDBNull = true;
			column.Caption = "";
			column.DefaultValue = 0;
			dtProducts.Columns.Add(column);

			column = new DataColumn("PRICE");
			column.DataType = System.Type.GetType("System.Double");
			column.AllowDBNull = true;
			column.Caption = bravaNia.Utils.Resource.Get("frmOrderGrid.price");

			dtProducts.Columns.Add(column);

			// COUNT is a numeric Double holding 0 by default, while AMOUNT below is a String; the
			// two are separate columns and only AMOUNT is mapped into the grid.
			column = new DataColumn("COUNT", System.Type.GetType("System.Double"));
			column.AllowDBNull = true;
			column.Caption = "";
			column.DefaultValue = 0;
			dtProducts.Columns.Add(column);


			column = new DataColumn("UNIT_ID");
			column.DataType = System.Type.GetType("System.Int32");
			column.AllowDBNull = true;
			column.Caption = "";
			dtProducts.Columns.Add(column);

			column = new DataColumn("UNIT_INDEX");
			column.DataType = System.Type.GetType("System.Int32");
			column.AllowDBNull = true;
			column.Caption = "";
			// UNIT_INDEX defaults to 1, unlike the other numeric defaults of 0.
			column.DefaultValue = 1;
			dtProducts.Columns.Add(column);

			column = new DataColumn("UNIT_NAME");
			column.DataType = System.Type.GetType("System.String");
			column.AllowDBNull = true;
			column.Caption = bravaNia.Utils.Resource.Get("frmOrderGrid.unit");
			dtProducts.Columns.Add(column);

			// AMOUNT is the text the grid shows under the count header; its default "0" means a
			// fresh row shows 0 rather than the style's empty NullText.
			column = new DataColumn("AMOUNT");
			column.DataType = System.Type.GetType("System.String");
			column.AllowDBNull = true;
			column.Caption = bravaNia.Utils.Resource.Get("frmOrderGrid.count");
			column.DefaultValue = "0";
			dtProducts.Columns.Add(column);

			column = new DataColumn("QUANTITY_LEFT");
			column.DataType = System.Type.GetType("System.Double");
			column.AllowDBNull = true;
			column.Caption = bravaNia.Utils.Resource.Get("frmOrderGrid.remaining");
			dtProducts.Columns.Add(column);

			column = new DataColumn("COST");
			column.DataType = System.Type.GetType("System.Double");
			column.AllowDBNull = true;
			column.Caption = bravaNia.Utils.Resource.Get("frmOrderGrid.cost");
			column.DefaultValue = 0;
			dtProducts.Columns.Add(column);

			column = new DataColumn("COST_LEFT");
			column.DataType = System.Type.GetType("System.Double");
			column.AllowDBNull = true;
			column.Caption = bravaNia.Utils.Resource.Get("frmOrderGrid.remaining");
			dtProducts.Columns.Add(column);

			column = new DataColumn("I_STOCK");
			column.DataType = System.Type.GetType("System.Double");
			column.AllowDBNull = true;
			column.Caption = bravaNia.Utils.Resource.Get("frmOrderGrid.shelfstock");
			dtProducts.Columns.Add(column);

			column = new DataColumn("I_PRICE");
			column.DataType = System.Type.GetType("System.Double");
			column.AllowDBNull = true;
			column.Caption = bravaNia.Utils.Resource.Get("frmOrderGrid.shelfprice");
			dtProducts.Columns.Add(column);



			// These fixed captions are not what the grid shows; the style uses
			// genericColumn1Heading and genericColumn2Heading for the headers instead.
			column = new DataColumn("GENERIC1");
			column.DataType = System.Type.GetType("System.String");
			column.AllowDBNull = true;
			column.Caption = "Gen1";
			dtProducts.Columns.Add(column);

			column = new DataColumn("GENERIC2");
			column.DataType = System.Type.GetType("System.String");
			column.AllowDBNull = true;
			column.Caption = "Gen2";
			dtProducts.Columns.Add(column);

			column = new DataColumn("SOLD_THIS_MONTH");
			column.DataType = System.Type.GetType("System.Int32");
			column.AllowDBNull = true;
			column.Caption = "";
			column.DefaultValue = 0;
			dtProducts.Columns.Add(column);

			column = new DataColumn("BRAND_ID");
			column.DataType = System.Type.GetType("System.Int32");
			column.AllowDBNull = true;
			column.Caption = "";
			column.DefaultValue = 0;
			dtProducts.Columns.Add(column);


			column = new DataColumn("VATINCLUDED");
			column.DataType = System.Type.GetType("System.Int32");
			column.AllowDBNull = true;
			column.Caption = "";
			column.DefaultValue = 0;
			dtProducts.Columns.Add(column);

			column = new DataColumn("VATAMOUNT");
			// The VAT amounts use Decimal rather than Double, so they keep exact decimal fractions
			// when stored in the row.
			column.DataType = System.Type.GetType("System.Decimal");
			column.AllowDBNull = true;
			column.Caption = "";
			column.DefaultValue = 0;
			dtProducts.Columns.Add(column);

			column = new DataColumn("VATAMOUNTPART1");
			column.DataType = System.Type.GetType("System.Decimal");
			column.AllowDBNull = true;
			column.Caption = "";
			column.DefaultValue = 0;
			dtProducts.Columns.Add(column);

			column = new DataColumn("VATAMOUNTPART2");
			column.DataType = System.Type.GetType("System.Decimal");
			column.AllowDBNull = true;
			column.Caption = "";
			column.DefaultValue = 0;
			dtProducts.Columns.Add(column);

			column = new DataColumn("STOCK_BASE_LIMIT");
			column.DataType = System.Type.GetType("System.Decimal");
			column.AllowDBNull = true;
			column.Caption = "";
			column.DefaultValue = 0;
			dtProducts.Columns.Add(column);

			// minimum order quantity
			column = new DataColumn("MINIMUM_ORDER_QUANTITY");
			column.DataType = System.Type.GetType("System.Int32");
			column.AllowDBNull = true;
			column.Caption = "";
			column.DefaultValue = 0;
			dtProducts.Columns.Add(column);

			column = new DataColumn("ORDER_QUANTITY_FACTOR");
			column.DataType = System.Type.GetType("System.Int32");
			column.AllowDBNull = true;
			column.Caption = "";
			column.DefaultValue = 0;
			dtProducts.Columns.Add(column);

			// brand group id
			column = new DataColumn("BRAND_GROUP_ID");
			column.DataType = System.Type.GetType("System.Int32");
			column.AllowDBNull = true;
			column.Caption = "";
			column.DefaultValue = 0;
			dtProducts.Columns.Add(column);

			// return ratio of the product
			column = new DataColumn("RETURN_RATIO");
			column.DataType = System.Type.GetType("System.Decimal");
			column.AllowDBNull = true;
			column.Caption = "";
			column.DefaultValue = 0;
			dtProducts.Columns.Add(column);

			column = new DataColumn("IS_FAVORITED");
			column.DataType = System.Type.GetType("System.Int32");
			column.AllowDBNull = true;
			column.Caption = "";
			column.DefaultValue = 0;
			dtProducts.Columns.Add(column);

			// Make the ID column the primary key column. 
			dtProducts.PrimaryKey = primaryKeyColumns;
		}

		/// <summary>
		/// With no OrderGridColumns setting (null), every column counts as present except
		/// VAN_STOCK. Otherwise a column counts as present when its name appears anywhere in the
		/// setting string as a plain substring. There is no delimiter check, so a setting
		/// "EXT_CODE,COST_LEFT" makes HasColumn("CODE") and HasColumn("COST") return true as well.
		/// </summary>
		private bool HasColumn(string ColumnName)
		{
			string s = bravaNia.Utils.Settings.OrderGridColumns;
			if(s == null)
			{
				if(ColumnName.Equals("VAN_STOCK"))
					return false;
				return true;
			}
		
			if(s.IndexOf(ColumnName) >= 0)
				return true;
			return false;
		}

		// constructs the DataGridTableStyle for the Products DataGrid
		private void createProductsDataTableStyle()
		{
			// Create a new DataGridTableStyle and set its MappingName to the DataTable's name.
			DataGridTableStyle styleProducts = new DataGridTableStyle();
			// Must equal the DataTable name "PRODUCTS" given in createProductsDataTable, or the
			// grid will not apply this style to that table.
			styleProducts.MappingName = "PRODUCTS";

			// determine the scaling factor
			System.Drawing.SizeF scalingFactorSizeF = this.CurrentAutoScaleDimensions;
			// Only an auto-scale width of exactly 192 doubles the widths; any other value, e.g. 96
			// or 144, keeps factor 1. With a NameColumnWidth of 100, the name column becomes 200
			// at 192 and stays 100 otherwise.
			System.Drawing.SizeF symbolSizeF = scalingFactorSizeF.Width == 192 ? new System.Drawing.SizeF(2, 2) : new System.Drawing.SizeF(1, 1);

			// Code column
			DataGridTextBoxColumn boundColumn = new DataGridTextBoxColumn();
			boundColumn.HeaderText = bravaNia.Utils.Resource.Get("frmOrderGrid.code");
			boundColumn.MappingName = "CODE";
			boundColumn.NullText = "";
			// The code column's visibility follows "EXT_CODE" in the settings, not "CODE". When
			// that name is absent, the width becomes -1, the same width this method gives the
			// hidden shelf columns.
			if(HasColumn("EXT_CODE"))
				boundColumn.Width = ExtCodeColumnWidth * (int)symbolSizeF.Width;
			else
				boundColumn.Width = -1;
			styleProducts.GridColumnStyles.Add(boundColumn);

			// Cyph code column
			boundColumn = new DataGridTextBoxColumn();
			boundColumn.HeaderText = bravaNia.Utils.Resource.Get("frmOrderGrid.cyphcode");
			boundColumn.MappingName = "CYPHCODE";
			boundColumn.NullText = "";
			// This width is the fixed number 37 and is not multiplied by the scaling factor,
			// unlike most columns here.
			if(HasColumn("CYPHCODE"))
				boundColumn.Width = 37;
			else
				boundColumn.Width = -1;
			styleProducts.GridColumnStyles.Add(boundColumn);

			// Spe code column
			boundColumn = new DataGridTextBoxColumn();
			boundColumn.HeaderText = bravaNia.Utils.Resource.Get("frmOrderGrid.specode");
			boundColumn.MappingName = "SPECODE";
			boundColumn.NullText = "";
			if(HasColumn("SPECODE"))
				boundColumn.Width = 37;
			else
				boundColumn.Width = -1;
			styleProducts.GridColumnStyles.Add(boundColumn);

			// Name column
			boundColumn = new DataGridTextBoxColumn();
			boundColumn.HeaderText = bravaNia.Utils.Resource.Get("frmOrderGrid.product");
			boundColumn.MappingName = "NAME";
			boundColumn.NullText = "";
			// The name column is always added and always has a positive width, whatever the
			// settings say.
			boundColumn.Width = NameColumnWidth * (int)symbolSizeF.Width;
			styleProducts.GridColumnStyles.Add(boundColumn);

			// Open stock column
			if (Utils.Settings.ShowCustomerProductStockBaseLimit)
			{
				boundColumn = new DataGridTextBoxColumn();
				boundColumn.HeaderText = bravaNia.Utils.Resource.Get("frmOrderGrid.os");
				boundColumn.MappingName = "STOCK_BASE_LIMIT";
				boundColumn.NullText = "";
				boundColumn.Width = amountColumnWidth * (int)symbolSizeF.Width;
				styleProducts.GridColumnStyles.Add(boundColumn);
			}

			// Return ratio column
			if (Utils.Settings.ShowCustomerProductReturnRatio)
			{
				boundColumn = new DataGridTextBoxColumn();
				boundColumn.HeaderText = bravaNia.Utils.Resource.Get("frmOrderGrid.rr");
				boundColumn.MappingName = "RETURN_RATIO";
				boundColumn.NullText = "";
				boundColumn.Width = amountColumnWidth * (int)symbolSizeF.Width;
				styleProducts.GridColumnStyles.Add(boundColumn);
			}

			// Weight column
			if(HasColumn("CONTENT_AMOUNT"))
			{
				boundColumn = new DataGridTextBoxColumn();
				boundColumn.HeaderText = bravaNia.Utils.Resource.Get("frmOrderGrid.wg");
				boundColumn.MappingName = "CONTENT_AMOUNT";
				boundColumn.NullText = "";
				boundColumn.Width = amountColumnWidth * (int)symbolSizeF.Width;
				styleProducts.GridColumnStyles.Add(boundColumn);
			}

			// Seller stock column
			if(HasColumn("VAN_STOCK"))
			{
				boundColumn = new DataGridTextBoxColumn();
				boundColumn.HeaderText = bravaNia.Utils.Resource.Get("frmOrderGrid.vs");
				boundColumn.MappingName = "VAN_STOCK";
				boundColumn.NullText = "";
				boundColumn.Width = amountColumnWidth * (int)symbolSizeF.Width;
				styleProducts.GridColumnStyles.Add(boundColumn);
			}

			// Firm stock column
			if(HasColumn("FIRM_STOCK"))
			{
				boundColumn = new DataGridTextBoxColumn();
				boundColumn.HeaderText = bravaNia.Utils.Resource.Get("frmOrderGrid.ws");
				boundColumn.MappingName = "FIRM_STOCK";
				boundColumn.NullText = "";
				boundColumn.Width = amountColumnWidth * (int)symbolSizeF.Width;
				styleProducts.GridColumnStyles.Add(boundColumn);
			}			
			
			// Price column
			boundColumn = new DataGridTextBoxColumn();
			boundColumn.HeaderText = bravaNia.Utils.Resource.Get("frmOrderGrid.price");
			boundColumn.MappingName = "PRICE";
			boundColumn.NullText = "-";
			// NullText "-" makes a row whose PRICE is DBNull show a dash instead of a blank cell.
			boundColumn.Width = 32 * (int)symbolSizeF.Width;
			styleProducts.GridColumnStyles.Add(boundColumn);

			// Amount column
			boundColumn = new DataGridTextBoxColumn();
			boundColumn.HeaderText = bravaNia.Utils.Resource.Get("frmOrderGrid.count");
			boundColumn.MappingName = "AMOUNT";
			boundColumn.NullText = "";
			boundColumn.Width = 30 * (int)symbolSizeF.Width;
			styleProducts.GridColumnStyles.Add(boundColumn);

			// Quantity left
			if (HasColumn("QUANTITY_LEFT"))
			{
				boundColumn = new DataGridTextBoxColumn();
				boundColumn.HeaderText = bravaNia.Utils.Resource.Get("frmOrderGrid.remaining");
				boundColumn.MappingName = "QUANTITY_LEFT";
				boundColumn.NullText = "";
				// The column is added whenever the setting names it, but it only has a visible
				// width when hasAllocation is set; otherwise it gets width -1.
				if (hasAllocation)
					boundColumn.Width = 30 * (int)symbolSizeF.Width;
				else
					boundColumn.Width = -1;
				styleProducts.GridColumnStyles.Add(boundColumn);
			}

			// Generic 1 column
			if (genericColumn1Index >= 0)
			{
				boundColumn = new DataGridTextBoxColumn();
				boundColumn.HeaderText = genericColumn1Heading;
				boundColumn.MappingName = "GENERIC1";
				boundColumn.NullText = "-";
				boundColumn.Width = genericColumn1Width * (int)symbolSizeF.Width;
				styleProducts.GridColumnStyles.Add(boundColumn);
			}

			// Generic 2 column
			if (genericColumn2Index >= 0)
			{
				boundColumn = new DataGridTextBoxColumn();
				boundColumn.HeaderText = genericColumn2Heading;
				boundColumn.MappingName = "GENERIC2";
				boundColumn.NullText = "-";
				boundColumn.Width = genericColumn2Width * (int)symbolSizeF.Width;
				styleProducts.GridColumnStyles.Add(boundColumn);
			}

			// Cost column
			if(HasColumn("COST"))
			{
				boundColumn = new DataGridTextBoxColumn();
				boundColumn.HeaderText = bravaNia.Utils.Resource.Get("frmOrderGrid.cost");
				boundColumn.MappingName = "COST";
				boundColumn.NullText = "";
				boundColumn.Width = 40 * (int)symbolSizeF.Width;
				styleProducts.GridColumnStyles.Add(boundColumn);
			}

			// add hidden columns
			firstInstoreColumnIndex = styleProducts.GridColumnStyles.Count;

			// Instore stock column
			if(HasColumn("I_STOCK"))
			{
				boundColumn = new DataGridTextBoxColumn();
				boundColumn.HeaderText = bravaNia.Utils.Resource.Get("frmOrderGrid.shelfstock");
				boundColumn.MappingName = "I_STOCK";
				boundColumn.NullText = "";
				boundColumn.Width = -1;
				styleProducts.GridColumnStyles.Add(boundColumn);
			}

			// Instore price column
			if(HasColumn("I_PRICE"))
			{
				boundColumn = new DataGridTextBoxColumn();
				boundColumn.HeaderText = bravaNia.Utils.Resource.Get("frmOrderGrid.shelfprice");
				boundColumn.MappingName = "I_PRICE";
				boundColumn.NullText = "";
				boundColumn.Width = -1;
				styleProducts.GridColumnStyles.Add(boundColumn);
			}

			// Add the DataGridTableStyle instance to the GridTableStylesCollection.
			dgProducts.TableStyles.Add(styleProducts);
		}
	}
}
