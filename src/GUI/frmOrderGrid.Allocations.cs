/*
 * Applies allocation limits to the product table, checks the cart against those limits before an
 * order goes ahead, and handles the search box, grid mouse, add-panel drag and add-to-cart events
 * of the order form. setAllocations matches each allocation row to products by id list, group list
 * or LIKE pattern and lowers each matched product's QUANTITY_LEFT and COST_LEFT to the tightest
 * limit. CheckAllocations charges cart lines to DB's allocation counters, then lists any violated
 * allocations in a modal dialog and returns false. The grid handlers share mouseDownBeforeMouseUp,
 * so a MouseUp that arrives without its MouseDown replays the MouseDown first. btnAddCart_Click
 * checks price, unit, minimum quantity and quantity factor before calling AddCart.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.DTO;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	public partial class frmOrderGrid : System.Windows.Forms.Form
	{
		/// <summary>
		/// Walks every allocation row and applies it to dtProducts through three independent
		/// matchers: a pipe-separated product id list, a pipe-separated group id list, and up to
		/// three LIKE patterns. A product matched several times, by one row or by several, is
		/// visited each time, and since each visit keeps the smaller value, its final limit is the
		/// minimum over all matches. A null or empty table leaves dtProducts unchanged.
		/// </summary>
		private void setAllocations(DataTable dtAllocation)
		{
			if(dtAllocation == null || dtAllocation.Rows.Count < 1)
				return;
			foreach(DataRow row in dtAllocation.Rows)
			{
				object oProducts = row["PRODUCT"];
				if(this.DB.NotNull(oProducts))
				{
					string strProducts = oProducts.ToString();
					if(strProducts.Length > 0)
					{
						// Splitting "|12||7|" gives "", "12", "", "7", ""; the empty pieces are
						// skipped below, so leading, trailing or doubled separators are tolerated,
						// while int.Parse throws on any non-numeric piece and the exception leaves
						// this method.
						string[] aryProducts = strProducts.Split("|".ToCharArray());
						foreach(string aProduct in aryProducts)
						{
							if(aProduct != null && aProduct.Length > 0)
							{
								int product_id = int.Parse(aProduct);
								// Rows.Find searches dtProducts' primary key; an id with no
								// product returns null, which SetAllocationForProductRow ignores.
								DataRow productRow = dtProducts.Rows.Find(product_id);
								SetAllocationForProductRow(productRow, row);
							}
						}
					}
				}
				object oProductGroups = row["PRODUCT_GROUP"];
				if(this.DB.NotNull(oProductGroups))
				{
					string strProductGroups = oProductGroups.ToString();
					if(strProductGroups.Length > 0)
					{
						string[] aryProductGroups = strProductGroups.Split("|".ToCharArray());
						foreach(string aProductGroup in aryProductGroups)
						{
							if(aProductGroup != null && aProductGroup.Length > 0)
							{
								int product_group = int.Parse(aProductGroup);
								// Every product whose GROUP_ID equals the parsed group receives
								// this allocation, and a group with no products gives an empty
								// array that is skipped.
								DataRow[] productGroupRows = dtProducts.Select("GROUP_ID = " + product_group);
								SetAllocationForProductRows(productGroupRows, row);
							}
						}
					}
				}
				// PATTERN1, PATTERN2 and PATTERN3 map to CODE, SPECODE and CYPHCODE in that order,
				// and each non-empty pattern is applied on its own.
				for(int i = 1; i <= 3; i++)
				{
					object oPattern = row["PATTERN" + i];
					if(this.DB.NotNull(oPattern))
					{
						string pattern = oPattern.ToString();
						if(pattern.Length > 0)
						{
							string column = i == 1 ? "CODE" : (i == 2 ? "SPECODE" : "CYPHCODE");

							// The pattern text goes unchanged between the quotes of a DataTable
							// filter expression, so its wildcards follow DataColumn expression
							// rules.
							DataRow[] rows = dtProducts.Select(column + " LIKE '" + pattern + "'");
							SetAllocationForProductRows(rows, row);
						}
					}
				}
			}
		}

		/// <summary>
		/// Applies one allocation row to each product row given; a null or empty array does
		/// nothing.
		/// </summary>
		private void SetAllocationForProductRows(DataRow[] productRows, DataRow allocationRow)
		{
			if(productRows == null || productRows.Length == 0)
				return;
			foreach(DataRow productRow in productRows)
			{
				SetAllocationForProductRow(productRow, allocationRow);
			}
		}

		/// <summary>
		/// For each of COST_LEFT and QUANTITY_LEFT, a null allocation value leaves the product
		/// unchanged, a null product value takes the allocation value, and otherwise the smaller
		/// wins. Example: product QUANTITY_LEFT 50 and allocation 30 give 30; a later allocation of
		/// 40 leaves it at 30. The casts to double need both columns to hold doubles, or they throw
		/// InvalidCastException.
		/// </summary>
		private void SetAllocationForProductRow(DataRow productRow, DataRow allocationRow)
		{
			if(productRow == null)
				return;
			object productQuantity = productRow["QUANTITY_LEFT"];
			object productCost = productRow["COST_LEFT"];
			object quantity = allocationRow["QUANTITY_LEFT"];
			object cost = allocationRow["COST_LEFT"];
			if(this.DB.NotNull(cost))
			{
				if(!this.DB.NotNull(productCost))
				{
					productRow["COST_LEFT"] = cost;
				}
				else if((double)cost < (double)productCost)
				{
					productRow["COST_LEFT"] = cost;
				}
			}
			if(this.DB.NotNull(quantity))
			{
				if(!this.DB.NotNull(productQuantity))
				{
					productRow["QUANTITY_LEFT"] = quantity;
				}
				else if((double)quantity < (double)productQuantity)
				{
					productRow["QUANTITY_LEFT"] = quantity;
				}
			}
		}

		/// <summary>
		/// Returns true when the current cart exceeds no allocation. DB's allocation values are
		/// reset first so each check counts from zero instead of adding to the previous run's
		/// totals; if violations remain, a modal frmSelection lists them and false is returned
		/// after it closes.
		/// </summary>
		private bool CheckAllocations()
		{
			bool isOK = true;
			this.DB.resetAllocationValues();
			foreach(DataRow dr in dtCart.Rows)
			{
				// Only cart lines of TYPE 1, 20 or 21 are charged to allocations; lines with other
				// or null types are skipped.
				if(this.DB.NotNull(dr["TYPE"]) && (int.Parse(dr["TYPE"].ToString()) == 1 ||
					int.Parse(dr["TYPE"].ToString()) == 20 ||
					int.Parse(dr["TYPE"].ToString()) == 21))
				{
					int productId = (int)dr["ID"];
					// The multiplied quantity, not the entered one, is charged, and the cast needs
					// a double in that column.
					var quantity = (double)dr["MULTIPLIED_QUANTITY"];
					var cost = (double)dr["COST"];
					var product = this.DB.getProduct(productId);
					this.DB.setAllocationValues(product, cost, quantity);
				}
			}
			// Has to follow the loop so DB judges the totals just accumulated.
			DataTable dt = this.DB.getViolatedAllocationsDataTable();
			if(dt != null && dt.Rows != null && dt.Rows.Count != 0)
			{
				string strMessage = Resource.Get("frmOrderGrid.allocationexceededwarning");
				frmSelection frm = new frmSelection();
				// With cancel disabled, the dialog serves only to show the violations.
				frm.miCancel.Enabled = false;
				frm.lblQuestion.Text = strMessage;
				frm.Secondcolumnwidth = 200;
				foreach(DataRow rw in dt.Rows)
				{
					string strProducts = "";
					List<int> lst = new List<int>();
					strMessage = strMessage + Resource.Get("frmOrderGrid.AllocationName") + rw["NAME"] + "\n ";

					// SalesmanProduct holds pipe-separated cart ids; when present, the names of
					// those cart lines become the item's product text and the list holds only 3,
					// otherwise it holds 3 and 1.
					if(this.DB.NotNull(rw["SalesmanProduct"]))
					{
						lst.Add(3);
						// A value of "|4|9" becomes "4,9", giving the filter "ID IN (4,9)".
						DataRow[] rws = dtCart.Select("ID IN (" + rw["SalesmanProduct"].ToString().TrimStart(new char[] { '|' }).Replace('|', ',') + ")");
						foreach(DataRow p in rws)
						{
							strProducts = strProducts + p["NAME"] + " ,";
						}
						// Turns "A ,B ," into "A ,B " by removing only the trailing commas; the
						// space stays.
						strProducts = strProducts.TrimEnd(new char[] { ',' });
					}
					else
					{
						lst.Add(3);
						lst.Add(1);
					}
					// One item for the quantity difference and one for the cost difference;
					// ReturnAllocationMessage returns "" when a difference is zero, and additem
					// then adds nothing.
					additem(ref frm, strProducts, ReturnAllocationMessage(rw, Resource.Get("frmOrderGrid.AllocationExceededAmount"), "SalesmanQuantity", "SalesmanQuantityLeft"), lst);
					additem(ref frm, strProducts, ReturnAllocationMessage(rw, Resource.Get("frmOrderGrid.AllocationExceededPrice"), "SalesmanCost", "SalesmanCostLeft"), lst);
					// A fresh list keeps the customer items apart from the salesman list, while
					// strProducts is not reset, so customer names are appended after salesman
					// names.
					lst = new List<int>();
					if(this.DB.NotNull(rw["CustomerProduct"]))
					{
						lst.Add(3);
						DataRow[] rcws = dtCart.Select("ID IN (" + rw["CustomerProduct"].ToString().TrimStart(new char[] { '|' }).Replace('|', ',') + ")");
						foreach(DataRow p in rcws)
						{
							strProducts = strProducts + p["NAME"] + " ,";
						}
						strProducts = strProducts.TrimEnd(new char[] { ',' });
					}
					else
					{
						lst.Add(3);
						lst.Add(1);
					}
					additem(ref frm, strProducts, ReturnAllocationMessage(rw, Resource.Get("frmOrderGrid.AllocationExceededCustomerAmount"), "CustomerQuantity", "CustomerQuantityLeft"), lst);
					additem(ref frm, strProducts, ReturnAllocationMessage(rw, Resource.Get("frmOrderGrid.AllocationExceededCustomerPrice"), "CustomerCost", "CustomerCostLeft"), lst);
				}
				// Blocks until the dialog is closed, then disposes it and forces a garbage
				// collection before reporting failure.
				frm.ShowDialog();
				frm.Dispose();
				frm = null;
				System.GC.Collect();
				isOK = false;
			}
			return isOK;
		}

		/// <summary>
		/// Adds a dialog row only when the message is non-empty, so zero differences produce no
		/// row.
		/// </summary>
		private void additem(ref frmSelection frm, string products, string message, List<int> l)
		{
			if(message != "")
			{
				frm.AddItem(products, message, "", l);
			}
		}

		/// <summary>
		/// Returns Message followed by Row1 minus Row2, with a null value read as 0, or "" when the
		/// difference is 0. Example: SalesmanQuantity 120 and SalesmanQuantityLeft 100 give Message
		/// plus "20". A DBNull Row2 turns into "" through ToString, so both computations read it as
		/// 0.
		/// </summary>
		private string ReturnAllocationMessage(DataRow rw, string Message, string Row1, string Row2)
		{
			double st = Common.ParseDouble(!this.DB.NotNull(rw[Row1]) ? "0" : rw[Row1].ToString()) - Common.ParseDouble(rw[Row2].ToString() == "" ? "0" : rw[Row2].ToString());
			return (st.ToString() != "0") ? Message + (Common.ParseDouble(!this.DB.NotNull(rw[Row1]) ? "0" : rw[Row1].ToString()) - Common.ParseDouble(!this.DB.NotNull(rw[Row2]) ? "0" : rw[Row2].ToString())) : "";
		}

		//=================================================================

		private void cbProductGroup_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Restoring the default text before refiltering keeps the previous search from
			// narrowing the new group.
			this.txtSearch.Text = this.defaultSearchText;
			updateFilter();
		}
		private void txtSearch_TextChanged(object sender, System.EventArgs e)
		{
			updateFilter();
		}

		private void txtSearch_GotFocus(object sender, System.EventArgs e)
		{
			// Clears the search text so typing starts empty; the change also raises TextChanged,
			// which refilters.
			this.txtSearch.Text = "";
			Common.ShowInputPanel();
		}

		private void txtSearch_LostFocus(object sender, System.EventArgs e)
		{
			if(this.txtSearch.Text == "")
			{
				// Puts placeholder text back when the box is left empty.
				this.txtSearch.Text = " Ara";
			}
			Common.HideInputPanel();
		}

		/// <summary>
		/// Clears the grid selection, then, while the add panel is hidden, turns a header click
		/// into a sort step and a cell click into loading that product. Every exception inside is
		/// swallowed.
		/// </summary>
		private void dgProducts_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				for(int i = 0; i < dtProducts.Rows.Count; i++)
				{
					dgProducts.UnSelect(i);
				}
			}
			catch
			{
			}
			if(pnAddCart.Visible)
			{
				return;
			}
			lock(pnAddCart)
			{
				// Tells the next dgProducts_MouseUp that this handler already ran, so it is not
				// replayed.
				mouseDownBeforeMouseUp = true;
				try
				{
					if(e == null)
					{
						return;
					}
					System.Windows.Forms.DataGrid.HitTestInfo hitTest = this.dgProducts.HitTest(e.X, e.Y);
					if(hitTest.Type == System.Windows.Forms.DataGrid.HitTestType.ColumnHeader)
					{
						// Repeated clicks on one header cycle 0 ascending, 1 descending, 2
						// unsorted, then back to 0; a click on another header starts at ascending.
						// Example: three clicks on the same column give ascending, then
						// descending, then no sort.
						if(hitTest.Column == lastSortColumnIndex)
						{
							lastSortMethodCycle++;
							lastSortMethodCycle %= 3;
						}
						else
						{
							lastSortMethodCycle = 0;
						}

						if(lastSortMethodCycle == 2)
						{
							dtProducts.DefaultView.Sort = null;
						}
						else if(lastSortMethodCycle == 0)
						{
							dtProducts.DefaultView.Sort = dgProducts.TableStyles[0].GridColumnStyles[hitTest.Column].MappingName;
						}
						else
						{
							dtProducts.DefaultView.Sort = dgProducts.TableStyles[0].GridColumnStyles[hitTest.Column].MappingName + " DESC";
						}
						lastSortColumnIndex = hitTest.Column;
					}
					if(hitTest.Type == System.Windows.Forms.DataGrid.HitTestType.Cell && hitTest.Row >= 0 && hitTest.Row < dtProducts.DefaultView.Count)
					{
						selectProductRow(hitTest.Row);

						dgProducts.CurrentCell = new DataGridCell(hitTest.Row, hitTest.Column);
						pnAddCart.Visible = false;
						int selectedProductId = (int)dtProducts.DefaultView[hitTest.Row]["ID"];
						// Without a PRICE in the view, the customer- and payterm-specific lookup
						// is used; otherwise the shown price is scaled by 1e6 into the product's
						// long price and currency is set to 1, so 12.5 becomes 12500000.
						if(dtProducts.DefaultView[hitTest.Row]["PRICE"] == DBNull.Value)
						{
							product = DB.getProduct(selectedProductId, customer.ExtCode, customer.SpeCode, GetPaytermId(), customer.TradingGroup,
								customer.SpeCode2, customer.SpeCode3, customer.SpeCode4, customer.SpeCode5);
						}
						else
						{
							product = DB.getProduct(selectedProductId);
							product.Price = (long)(1e6 * (double)dtProducts.DefaultView[hitTest.Row]["PRICE"]);
							product.CurrencyID = 1;
						}
						if(dtProducts.DefaultView[hitTest.Row]["CODE"] == DBNull.Value)
						{
							dtProducts.DefaultView[hitTest.Row]["CODE"] = product.ExtCode;
						}
						if(dtProducts.DefaultView[hitTest.Row]["PRICE"] == DBNull.Value) // Fiyat değeri yoksa fiyat sütununa default değer getir
                        {
							// Converts the looked-up price back by 1e-6 and rounds it through
							// Common.Round to two places, so 12500000 shows as 12.5.
							dtProducts.DefaultView[hitTest.Row]["PRICE"] = Common.Round(product.Price * 1e-06, 2);
						}

						dgProducts.Select(hitTest.Row);
					}
				}
				catch
				{
				}
			}
		}

		private void dgProducts_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			txtBarcode.Text = "";
			txtBarcode.Focus();
			// Resets the barcode box and gives it focus before anything else, so scanning can
			// resume even when the click does nothing more.
			string deviceName = GetDeviceName();

			//initialize scanning/scanner module
			if(deviceName.StartsWith("CS40"))
			{
				TextBox_InitScanner();
			}

			//if search panel is visible don't perform this function
			if(pnAddCart.Visible)
				return;

			// Replays MouseDown when its event was missed, so selection and product loading still
			// happen before acting on the click.
			if(!mouseDownBeforeMouseUp)
			{
				dgProducts_MouseDown(sender, e);
			}
			mouseDownBeforeMouseUp = false;
			try
			{
				if(e == null)
				{
					return;
				}
				System.Windows.Forms.DataGrid.HitTestInfo hitTest = this.dgProducts.HitTest(e.X, e.Y);
				if(hitTest.Type == System.Windows.Forms.DataGrid.HitTestType.Cell && hitTest.Row >= 0 && hitTest.Row < dtProducts.DefaultView.Count)
				{
					this.InstorePanelShowed = false;
					int selectedProductId = (int)dtProducts.DefaultView[hitTest.Row]["ID"];
					product = DB.getProduct(selectedProductId, customer.ExtCode, customer.SpeCode, GetPaytermId(), customer.TradingGroup,
						customer.SpeCode2, customer.SpeCode3, customer.SpeCode4, customer.SpeCode5);
					if(dtProducts.DefaultView[hitTest.Row]["CODE"] == null)
					{
						dtProducts.DefaultView[hitTest.Row]["CODE"] = product.ExtCode;
					}
					if(dtProducts.DefaultView[hitTest.Row]["PRICE"] == null)
					{
						dtProducts.DefaultView[hitTest.Row]["PRICE"] = product.Price;
					}
					// Columns up to NAME open the product context menu; from
					// firstInstoreColumnIndex on, the in-store panel opens, showing I_STOCK for
					// that column and I_PRICE for any other; columns in between start adding to
					// the cart.
					if(hitTest.Column > findProductGridColumnIndex("NAME"))
					{
						if(hitTest.Column >= firstInstoreColumnIndex)
						{
							this.InstorePanelShowed = true;
							if(findProductGridColumnIndex("I_STOCK") == hitTest.Column)
							{
								showInstorePanel("I_STOCK");
							}
							else
							{
								showInstorePanel("I_PRICE");
							}
						}
						else
						{
							miAddProduct_Click(sender, e);
						}
					}
					else
					{
						mnProduct.Show(dgProducts, new System.Drawing.Point(e.X, e.Y));
					}
				}
			}
			catch(Exception ex)
			{
				// Only this exact exception message is shown to the user as a missing price; every
				// other exception is swallowed.
				if(ex.Message == "The column at the specified ordinal (0) contains DBNull value which can not be represented as a built-in .NET system type. Use SqlTypes or IsDBNull property.")
				{
					MessageBox.Show(Resource.Get("frmOrderGrid.PriceNull"));
				}
			}
		}
		private void miAddProduct_Click(object sender, System.EventArgs e)
		{
			// Also guards the direct call from dgProducts_MouseUp, which bypasses the menu's own
			// enabled state.
			if(!miAddProduct.Enabled)
			{
				return;
			}
			// Once OrderLimitCount is nonzero and the cart's Item lines reach it, the add is
			// refused; with a limit of 10, the eleventh item is blocked.
			if(Settings.OrderLimitCount != 0 && dtCart.Select("TYPE='" + Convert.ToInt32(DetailType.Item) + "'").Length != 0 && dtCart.Select("TYPE='" + Convert.ToInt32(DetailType.Item) + "'").Length >= Settings.OrderLimitCount)
			{
				MessageBox.Show(Resource.Get("OrderLimitExceed"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}
			showAddCartPanel();
		}
		private void dgCart_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			mouseDownBeforeMouseUp = true;
			try
			{
				if(e == null)
				{
					return;
				}
				// Find where pressed
				System.Windows.Forms.DataGrid.HitTestInfo hitTest = this.dgCart.HitTest(e.X, e.Y);
				// If In Header
				if(hitTest.Type == System.Windows.Forms.DataGrid.HitTestType.ColumnHeader)
				{
					// Name kolonu, Code kolonu seçilmeye çalışıldığında programdaki genişlik değerinden dolayı sıkıntı yaşandı, genişlik değerini -1 yapıyorum, yani otomatik genişleyebilsin,
					// genişlik değerini diğer kolonun yerine atıyorum
					if(hitTest.Column == findCartGridColumnIndex("NAME"))
					{
						this.dgCart.TableStyles[0].GridColumnStyles[hitTest.Column].Width = -1;
						this.dgCart.TableStyles[0].GridColumnStyles[findCartGridColumnIndex("CODE")].Width = ExtCodeColumnWidth;
					}

					if(hitTest.Column == findCartGridColumnIndex("CODE"))
					{
						dgCart.TableStyles[0].GridColumnStyles[hitTest.Column].Width = -1;
						this.dgCart.TableStyles[0].GridColumnStyles[findCartGridColumnIndex("NAME")].Width = NameColumnWidth;
					}
				}
				// If In Row
				if(hitTest.Type == System.Windows.Forms.DataGrid.HitTestType.Cell && hitTest.Row >= 0 && hitTest.Row < dtCart.DefaultView.Count)
				{
					// Selects the row and moves the current cell there so mnCart commands act on
					// the clicked line.
					selectCartRow(hitTest.Row);

					dgCart.CurrentCell = new DataGridCell(hitTest.Row, hitTest.Column);
				}
			}
			catch { }

		}

		private void dgCart_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Replays MouseDown when it was missed, so the context menu opens on an already
			// selected row.
			if(!mouseDownBeforeMouseUp)
			{
				dgCart_MouseDown(sender, e);
			}
			mouseDownBeforeMouseUp = false;
			try
			{
				if(e == null)
				{
					return;
				}
				// Find where pressed
				System.Windows.Forms.DataGrid.HitTestInfo hitTest = this.dgCart.HitTest(e.X, e.Y);
				if(hitTest.Type == System.Windows.Forms.DataGrid.HitTestType.Cell && hitTest.Row >= 0 && hitTest.Row < dtCart.DefaultView.Count)
				{
					this.mnCart.Show(this.dgCart, new System.Drawing.Point(e.X, e.Y));
				}
			}
			catch { }
		}

		private void pnAddCartHeader_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			SolidBrush textBrush = new SolidBrush(Color.White);
			String str = this.product.Name;
			// Appends the minimum order quantity and the order quantity factor only when they are
			// positive, giving text such as "Name - MSS: 6 - SMK: 3".
			if(this.product.MinimumOrderQuantity > 0)
			{
				str = str + " - MSS: " + this.product.MinimumOrderQuantity.ToString();
			}
			if(this.product.OrderQuantityFactor > 0)
			{
				str = str + " - SMK: " + this.product.OrderQuantityFactor.ToString();
			}
			e.Graphics.DrawString(str, this.dgProducts.Font, textBrush, 4f, 1f);
		}

		private void pnAddCartHeader_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Records the grab point so MouseMove can drag the panel by the pointer's offset from
			// it.
			this.pnAddCartHeaderMouseX = e.X;
			this.pnAddCartHeaderMouseY = e.Y;
			this.pnAddCartHeaderMouseDown = true;
		}

		private void pnAddCartHeader_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Mouse coordinates are relative to the header, which moves with the panel, so each
			// move shifts the panel by the offset from the original grab point.
			if(this.pnAddCartHeaderMouseDown)
			{
				// panel bounds
				this.pnAddCart.Bounds = new Rectangle(
						this.pnAddCart.Left + (e.X - this.pnAddCartHeaderMouseX),
						this.pnAddCart.Top + (e.Y - this.pnAddCartHeaderMouseY),
						this.pnAddCart.Width, this.pnAddCart.Height);
			}
		}

		private void pnAddCartHeader_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.pnAddCartHeaderMouseDown = false;
		}

		private void btnAddCart_Click(object sender, System.EventArgs e)
		{
			// Without custom price text nothing is checked or added and only a message is shown.
			if(txtCustomPrice.Text.Length > 0)
			{
				int multiplyFactor = 1;
				if(nudQuantity.Visible)
				{
					// Satış fiyatı ekranında değerler değişecek
					CampaignMustBeReapplied = true;
					// Unit multipliers are in hundredths, 100 being one base unit, so
					// multiplyFactor is unit / 100 with integer division; Unit2X 1200 gives 12 and
					// 1250 also gives 12.
					long unit = 100;
					if(radioButton2.Checked)
					{
						unit = product.Unit2X;
					}
					else if(radioButton3.Checked)
					{
						unit = product.Unit3X;
					}
					else if(radioButton4.Checked)
					{
						unit = product.Unit4X;
					}
					else if(radioButton5.Checked)
					{
						unit = product.Unit5X;
					}
					multiplyFactor = Convert.ToInt32(unit / 100);
					// Stores the price per base unit in millionths: a price of 24 with unit 1200
					// gives 1e6 * 24 / 1200 = 20000, times 100 = 2000000, i.e. 2.0 per base unit.
					product.Price = (long)(1e6 * Common.ParseDouble(txtCustomPrice.Text) / unit) * 100;

					dtProducts.DefaultView[this.dgProducts.CurrentRowIndex]["PRICE"] = txtCustomPrice.Text;
					CampaignMustBeReapplied = true;
					int noneSelected = 0;
					int all = 0;
					foreach(Control ctr in pnlUnit.Controls)
					{
						if(ctr is RadioButton)
						{
							if(ctr.Text == "")
							{
								noneSelected++;
							}
							all++;
						}
					}
					// Refuses only when the panel has unit radio buttons and every one of them has
					// empty text.
					if((all == noneSelected) && (noneSelected > 0 && all > 0))
					{
						MessageBox.Show(Resource.Get("frmOrderGrid.UnitIdIsNull"));
						return;
					}

					// Free promotion
					if(product.Price <= 0 && !chkFree.Checked)
					{
						MessageBox.Show(Resource.Get("frmOrderGrid.PaytermIdWrong").Replace("#", " " + cbPayTerms.Text));
						return;
					}

				}
				// A null or zero minimum skips this check, a negative one is refused, and
				// otherwise the quantity in base units must reach it; minimum 24 with 2 of a
				// 12-unit package gives 24 and passes.
				if(dtProducts.DefaultView[this.dgProducts.CurrentRowIndex]["MINIMUM_ORDER_QUANTITY"] != DBNull.Value && Convert.ToInt32(dtProducts.DefaultView[this.dgProducts.CurrentRowIndex]["MINIMUM_ORDER_QUANTITY"]) != 0)
				{
					if(Convert.ToInt32(dtProducts.DefaultView[this.dgProducts.CurrentRowIndex]["MINIMUM_ORDER_QUANTITY"]) < 0)
					{
						MessageBox.Show(Resource.Get("frmOrderGrid.MinimumOrderQuantityException") + " " + Convert.ToInt32(dtProducts.DefaultView[this.dgProducts.CurrentRowIndex]["MINIMUM_ORDER_QUANTITY"]) + " olarak gözükmekte, ürün yöneticinizle görüşünüz.");
						return;
					}
					if((Common.ParseDouble(txtQuantity.Text == "" ? "0" : txtQuantity.Text) * multiplyFactor) < Convert.ToInt32(dtProducts.DefaultView[this.dgProducts.CurrentRowIndex]["MINIMUM_ORDER_QUANTITY"]))
					{
						MessageBox.Show(Resource.Get("frmOrderGrid.MinimumOrderQuantityException") + " " + Convert.ToInt32(dtProducts.DefaultView[this.dgProducts.CurrentRowIndex]["MINIMUM_ORDER_QUANTITY"]));
						return;
					}
				}
				if(dtProducts.DefaultView[this.dgProducts.CurrentRowIndex]["ORDER_QUANTITY_FACTOR"] != DBNull.Value && Convert.ToInt32(dtProducts.DefaultView[this.dgProducts.CurrentRowIndex]["ORDER_QUANTITY_FACTOR"]) != 0)
				{
					if(Convert.ToInt32(dtProducts.DefaultView[this.dgProducts.CurrentRowIndex]["ORDER_QUANTITY_FACTOR"]) < 0)
					{
						MessageBox.Show(Resource.Get("frmOrderGrid.ZeroOrderQuantityFactorException"));
						return;
					}
					// The quantity in base units must be a multiple of the factor: factor 6 with 2
					// × 12 = 24 passes, while 5 single units fail.
					if((Common.ParseDouble(txtQuantity.Text == "" ? "0" : txtQuantity.Text) * multiplyFactor) % Convert.ToInt32(dtProducts.DefaultView[this.dgProducts.CurrentRowIndex]["ORDER_QUANTITY_FACTOR"]) != 0)
					{
						MessageBox.Show(String.Format(Resource.Get("frmOrderGrid.OrderQuantityFactorException"), Convert.ToInt32(dtProducts.DefaultView[this.dgProducts.CurrentRowIndex]["ORDER_QUANTITY_FACTOR"])));
						return;
					}
				}
				// The panel is reset and hidden only when AddCart succeeds; otherwise it stays
				// open with its inputs.
				if(AddCart())
				{
					txtQuantity.Text = "0";
					txtBarcode.Text = "";
					pnAddCart.Visible = false;
					txtBarcode.Focus();
					string deviceName = GetDeviceName();
					if(deviceName.StartsWith("CS40"))
					{
						TextBox_InitScanner();
					}
					if(Settings.ShowCompanySelectTab)
						updateCompanyTabLabel();
				}
			}
			else
			{
				MessageBox.Show("Fiyat bilgisi girilmemiş.");
			}
		}

		/// <summary>
		/// When UseProductGroupDefaultPaytermId is on, limits the cart to product groups that share
		/// one payterm. The first qualifying product seeds customerProductInfoEligibleGroupIds with
		/// its group and the groups eligible for its default payterm; later products outside that
		/// set get a warning and are not added. The default payterm comes from customer product
		/// info, then customer group info, then the product group, and is selected and locked in
		/// cbPayTerms. Always returns true.
		/// </summary>
		private bool AddCartSuggestOrder(double price, double quantity)
		{
			if(Settings.UseProductGroupDefaultPaytermId)
			{
				int defaultPaytermId = 0;
				// An empty cart clears the eligible groups, so each new cart starts without a
				// payterm restriction.
				if(dtCart.Rows.Count == 0)
				{
					customerProductInfoEligibleGroupIds.Clear();
				}
				if(hasDefaultPaytermID(product))
				{
					if(customerProductInfoEligibleGroupIds.Count > 0)
					{
						if(customerProductInfoEligibleGroupIds.Contains(product.GroupID))
						{
							if(getCustomerProductInfoDefaultPaytermId(product.GroupID) > 0)
							{
								defaultPaytermId = getCustomerProductInfoDefaultPaytermId(product.GroupID);
							}
							else if(getCustomerGroupProductInfoDefaultPaytermId(product.GroupID) > 0)
							{
								defaultPaytermId = getCustomerGroupProductInfoDefaultPaytermId(product.GroupID);
							}
							else
							{
								defaultPaytermId = DB.getProductGroupDefaultPaytermId(product.GroupID);
							}

							try
							{
								for(int i = 0; i < dtPayterms.Rows.Count; i++)
								{
									if((int)dtPayterms.Rows[i]["ID"] == defaultPaytermId)
									{
										cbPayTerms.SelectedIndex = i;
										cbPayTerms.Enabled = false;
										break;
									}
								}
							}
							catch
							{
							}
							addProduct(price, quantity);
						}
						else
						{
							MessageBox.Show(Resource.Get("frmOrderGrid.OnlySamePaytermId"), "Focus", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
							// Returns early, so neither addProduct nor ClearPenetration runs for a
							// refused product.
							return true;
						}
					}
					else
					{
						customerProductInfoEligibleGroupIds.Add(product.GroupID);
						if(getCustomerProductInfoDefaultPaytermId(product.GroupID) > 0)
						{
							defaultPaytermId = getCustomerProductInfoDefaultPaytermId(product.GroupID);
						}
						else if(getCustomerGroupProductInfoDefaultPaytermId(product.GroupID) > 0)
						{
							defaultPaytermId = getCustomerGroupProductInfoDefaultPaytermId(product.GroupID);
						}
						else
						{
							defaultPaytermId = DB.getProductGroupDefaultPaytermId(product.GroupID);
						}

						try
						{
							for(int i = 0; i < dtPayterms.Rows.Count; i++)
							{
								if((int)dtPayterms.Rows[i]["ID"] == defaultPaytermId)
								{
									cbPayTerms.SelectedIndex = i;
									cbPayTerms.Enabled = false;
									break;
								}
							}
						}
						catch
						{
						}

						List<int> tempPaytermBasedGroupIdSet = new List<int>();
						// Group id 0 is skipped and ids already present are not added again.
						tempPaytermBasedGroupIdSet = getPaytermBasedEligibleProductGroups(defaultPaytermId);
						for(int index = 0; index < tempPaytermBasedGroupIdSet.Count; index++)
						{
							if(tempPaytermBasedGroupIdSet[index] != 0)
							{
								if(!customerProductInfoEligibleGroupIds.Contains(tempPaytermBasedGroupIdSet[index]))
								{
									customerProductInfoEligibleGroupIds.Add(tempPaytermBasedGroupIdSet[index]);
								}
							}
						}

						addProduct(price, quantity);
					}
				}
				else
				{
					// Products without a default payterm are added without checking or changing
					// the eligible groups.
					addProduct(price, quantity);
				}
			}
			else
				addProduct(price, quantity);

			// ClearPenetration runs for the product only when the grid has an I_STOCK column.
			if(HasColumn("I_STOCK"))
			{
				ClearPenetration(product.ID);
			}
			return true;
		}
	}
}
