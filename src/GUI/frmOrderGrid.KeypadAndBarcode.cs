/*
 * Handles the order form's keypad, quantity and barcode input, and the menu and option handlers
 * around the product grid. Quantity edits from hardware keys and on-screen number buttons rewrite
 * txtQuantity by hand and push the result into nudQuantity or nudQuantityValue, with
 * AmountIsChangingOnTextBox set while txtQuantity is being rewritten. txtCustomPriceFocused
 * decides whether the number buttons edit the quantity or the custom price. Barcodes arrive either
 * typed into txtBarcode or from an Intermec reader, which is started only when the host name
 * begins with "CS40". Both barcode paths look the code up with DB.getProductWithBarcode: several
 * matches filter the product grid, and a single match is added through miAddProduct_Click.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace bravaNia.GUI
{
	public partial class frmOrderGrid : System.Windows.Forms.Form
	{
		private void tbProducts_GotFocus(object sender, System.EventArgs e)
		{
			// Focus is sent back to the barcode box so a scan can follow at once, and on CS40
			// hosts the hardware reader is started again.
			txtBarcode.Focus();
			string deviceName = GetDeviceName();
			if (deviceName.StartsWith("CS40"))
			{
				TextBox_InitScanner();
			}

			txtBarcode.Text = "";
		}

		private void txtAmount_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// The flag stays set for the whole edit and is cleared after the catch, so it is reset
			// even when a parse or Remove call throws.
			AmountIsChangingOnTextBox = true;
			try
			{
				int tselectionLength = txtQuantity.SelectionLength;
				int tselectionStart = txtQuantity.SelectionStart;
				string ttext = txtQuantity.Text;

				// The new length is the old length minus the selected characters plus one. For
				// example, with a limit of 3, "12" with nothing selected gives 2+1-0 = 3, which is
				// below 4 and accepted; "123" gives 4 and the digit is dropped.
				if (Char.IsNumber(e.KeyChar) && ttext.Length + 1 - tselectionLength < bravaNia.Utils.Settings.OrderQuantityDigitLimit + 1)
				{
					txtQuantity.Text = txtQuantity.Text.Remove(tselectionStart, tselectionLength).Insert(tselectionStart, e.KeyChar.ToString());

					// On the limited in-store stock panel, any quantity typed above 4 is clamped
					// to 4.
					if (bravaNia.Utils.Common.ParseDouble(txtQuantity.Text) > 4 && InstorePanelShowed && InstoreColumnName == "I_STOCK" && bravaNia.Utils.Settings.LimitInstorePanel)
					{
						txtQuantity.Text = "4";
					}
					else if (InstoreColumnName == "I_STOCK" && !bravaNia.Utils.Settings.LimitInstorePanel)
					{
					}
				}
				else
					// Backspace
					if (e.KeyChar == 8 || e.KeyChar == '.')
					{
						// With nothing selected, the character left of the caret is removed. The
						// '.' key takes this path as well. At caret position 0, Remove(-1, 1)
						// throws and the catch ends the edit.
						if (tselectionLength == 0)
						{
							txtQuantity.Text = txtQuantity.Text.Remove(tselectionStart - 1, 1);
						}
						else if (tselectionLength > 0)
						{
							txtQuantity.Text = txtQuantity.Text.Remove(tselectionStart, tselectionLength);
						}
					}
					else
						// Enter
						if (e.KeyChar == 13)
						{
							// The form is reset for the next scan only when AddCart reports
							// success. Otherwise the quantity panel stays as it is.
							if (AddCart())
							{
								txtQuantity.Text = "0";
								txtBarcode.Text = "";
								pnAddCart.Visible = false;

								txtBarcode.Focus();

								string deviceName = GetDeviceName();
								if (deviceName.StartsWith("CS40"))
								{
									TextBox_InitScanner();
								}
							}
						}

				// An empty box is normalised to "0", so the int.Parse calls below always have a
				// number to read.
				if (txtQuantity.Text == "")
				{
					txtQuantity.Text = "0";
				}

				if (ttext != txtQuantity.Text)
				{
					if (bravaNia.Utils.Settings.ShowNumericUpDownOrderPanel)
					{
						// The numeric control receives the value when it is shown. Otherwise the
						// plain field is used. In both cases nudQuantity_ValueChanged is called
						// directly.
						nudQuantity.Value = int.Parse(txtQuantity.Text);
						nudQuantity_ValueChanged(null, null);
					}
					else
					{
						nudQuantityValue = int.Parse(txtQuantity.Text);
						nudQuantity_ValueChanged(null, null);
					}

					// A zero quantity is fully selected so the next digit replaces it. Any other
					// value puts the caret at the end so digits append.
					if (int.Parse(txtQuantity.Text) == 0)
					{
						txtQuantity.SelectionLength = txtQuantity.Text.Length;
						txtQuantity.SelectionStart = 0;
					}
					else
					{
						txtQuantity.SelectionLength = 0;
						txtQuantity.SelectionStart = txtQuantity.Text.Length;
					}
				}
			}
			catch { }
			AmountIsChangingOnTextBox = false;
			// Every key is marked handled, so the text box never inserts characters itself and
			// txtQuantity changes only through the code above.
			e.Handled = true;

			// On the in-store panel the custom price box always ends up showing the quantity box
			// text.
			if (InstorePanelShowed)
			{
				txtCustomPrice.Text = txtQuantity.Text;
			}
		}

		private void txtAmount_GotFocus(object sender, System.EventArgs e)
		{
			// Selecting the whole text on focus lets the first key typed overwrite the current
			// quantity.
			txtQuantity.SelectionStart = 0;
			txtQuantity.SelectionLength = txtQuantity.Text.Length;
			txtCustomPriceFocused = false;
		}

		private void num_Click(object sender, System.EventArgs e)
		{
			if (!(sender is System.Windows.Forms.Button)) return;
			try
			{
				System.Windows.Forms.Button btn = (System.Windows.Forms.Button)sender;
				string txt = "0";

				// On the limited in-store panel, a button sets a fixed value and does not append a
				// digit. With the product already in the cart, 1–2 stay as pressed and 3–9 become
				// 1. Without it, 1–2 become 3, 3–4 stay as pressed, and 5–9 become 4. The "0", "."
				// and "C" buttons change nothing here.
				if (InstorePanelShowed && InstoreColumnName == "I_STOCK" && bravaNia.Utils.Settings.LimitInstorePanel)
				{
					if (btn.Text != "." && btn.Text != "C")
					{
						System.Int32 Nmbr;
						Nmbr = System.Convert.ToInt32(btn.Text);
						if (Nmbr > 4)
						{
							// DataTable.Select filters the cart on this product's ID, and a
							// non-empty result means the product is already in the cart.
							if (this.dtCart.Select("ID=" + this.product.ID).GetLength(0) > 0)
							{
								txtQuantity.Text = txtCustomPrice.Text = "1";
							}
							else
							{
								txtQuantity.Text = txtCustomPrice.Text = "4";
							}
						}
						else if (Nmbr != 0)
						{
							int val = System.Convert.ToInt32(btn.Text);
							if (this.dtCart.Select("ID=" + this.product.ID).GetLength(0) > 0)
							{
								if (val > 2)
								{
									txtQuantity.Text = txtCustomPrice.Text = "1";
								}
								else
								{
									txtQuantity.Text = txtCustomPrice.Text = val.ToString();
								}
							}
							else
							{
								if (val > 2)
								{
									txtQuantity.Text = txtCustomPrice.Text = val.ToString();
								}
								else
								{
									txtQuantity.Text = txtCustomPrice.Text = "3";
								}
							}
						}
					}
				}
				else if (InstorePanelShowed && InstoreColumnName == "I_STOCK" && !bravaNia.Utils.Settings.LimitInstorePanel)
				{
					// A quantity of 0 gets its single character selected, so the next digit
					// replaces it and does not append.
					if (int.Parse(txtQuantity.Text) == 0)
					{
						txtQuantity.SelectionLength = 1;
						txtQuantity.SelectionStart = 0;
					}

					// The selection is saved before Focus and restored after it, because focusing
					// runs txtAmount_GotFocus, which selects the whole text.
					int tselectionLength = txtQuantity.SelectionLength;
					int tselectionStart = txtQuantity.SelectionStart;

					txtQuantity.Focus();

					try
					{
						txtQuantity.SelectionLength = tselectionLength;
						txtQuantity.SelectionStart = tselectionStart;

						string ttext = txtQuantity.Text;
						// This uses the same length limit as the hardware-key handler, and "C"
						// works as backspace.
						if (btn.Text != "." && btn.Text != "C" && ttext.Length + 1 - tselectionLength < bravaNia.Utils.Settings.OrderQuantityDigitLimit + 1)
						{
							txtQuantity.Text = txtQuantity.Text.Remove(tselectionStart, tselectionLength).Insert(tselectionStart, btn.Text);
						}
						else
							if (btn.Text == "C")
							{
								if (tselectionLength == 0)
								{
									txtQuantity.Text = txtQuantity.Text.Remove(tselectionStart - 1, 1);
								}
								else if (tselectionLength > 0)
								{
									txtQuantity.Text = txtQuantity.Text.Remove(tselectionStart, tselectionLength);
								}
							}

						if (txtQuantity.Text == "")
						{
							txtQuantity.Text = "0";
						}

						if (ttext != txtQuantity.Text)
						{
							if (int.Parse(txtQuantity.Text) == 0)
							{
								txtQuantity.SelectionLength = 1;
								txtQuantity.SelectionStart = 0;
							}
							else
							{
								txtQuantity.SelectionLength = 0;
								txtQuantity.SelectionStart = txtQuantity.Text.Length;
							}
						}

						// On this panel the custom price box mirrors the quantity after every
						// button press.
						txtCustomPrice.Text = txtQuantity.Text;
					}
					catch { }
				}
				else
				{
					// When the custom price box does not have focus, the buttons edit the quantity
					// with the same selection, length and "C" rules as above.
					if (!txtCustomPriceFocused)
					{
						int tselectionLength = txtQuantity.SelectionLength;
						int tselectionStart = txtQuantity.SelectionStart;
						txtQuantity.Focus();
						AmountIsChangingOnTextBox = true;
						try
						{
							txtQuantity.SelectionLength = tselectionLength;
							txtQuantity.SelectionStart = tselectionStart;

							string ttext = txtQuantity.Text;
							if (btn.Text != "." && btn.Text != "C" && ttext.Length + 1 - tselectionLength < bravaNia.Utils.Settings.OrderQuantityDigitLimit + 1)
							{
								txtQuantity.Text = txtQuantity.Text.Remove(tselectionStart, tselectionLength).Insert(tselectionStart, btn.Text);
							}
							else
								if (btn.Text == "C")
								{
									if (tselectionLength == 0)
									{
										txtQuantity.Text = txtQuantity.Text.Remove(tselectionStart - 1, 1);
									}
									else if (tselectionLength > 0)
									{
										txtQuantity.Text = txtQuantity.Text.Remove(tselectionStart, tselectionLength);
									}
								}

							if (txtQuantity.Text == "")
							{
								txtQuantity.Text = "0";
							}

							if (ttext != txtQuantity.Text)
							{
								if (bravaNia.Utils.Settings.ShowNumericUpDownOrderPanel)
								{
									// Only Value is assigned here, while the other branch also
									// calls nudQuantity_ValueChanged explicitly.
									nudQuantity.Value = Convert.ToInt32(txtQuantity.Text);
								}
								else
								{
									nudQuantityValue = Convert.ToInt32(txtQuantity.Text);
									nudQuantity_ValueChanged(null, null);
								}

								if (int.Parse(txtQuantity.Text) == 0)
								{
									txtQuantity.SelectionLength = 1;
									txtQuantity.SelectionStart = 0;
								}
								else
								{
									txtQuantity.SelectionLength = 0;
									txtQuantity.SelectionStart = txtQuantity.Text.Length;
								}
							}
						}
						catch { }
						AmountIsChangingOnTextBox = false;
					}
					else
					{
						// numberButton
						if (txtCustomPriceFocused)
						{
							// The custom price is edited as a string: "C" drops the last
							// character, and a second "." is ignored.
							txt = txtCustomPrice.Text;
						}

						if (btn == numC)
						{
							txt = txt.Remove(txt.Length - 1, 1);
						}
						else if (btn == numDot && txt.IndexOf(".") >= 0)
						{ return; }
						else
						{
							txt += btn.Text;
						}

						// Leading zeros are removed except the zero of "0.". For example, "0" plus
						// "5" gives "05", which becomes "5", while "0" plus "." stays "0.".
						while (txt.Length > 0 && txt.StartsWith("0") && !txt.StartsWith("0."))
						{
							// remove leading zeros
							txt = txt.Remove(0, 1);
						}

						if (!txtCustomPriceFocused)
						{
							while (txt.Length > 0 && txt[txt.Length - 1] == '.')
							{
								// remove tailing dot
								txt = txt.Replace(".", "");
							}
						}

						// If every character was removed, the box shows "0".
						if (txt.Length == 0)
						{
							txt = "0";
						}

						if (txtCustomPriceFocused)
						{
							txtCustomPrice.Text = txt;
						}
					}
				}
			}
			catch { }
		}

		private void dgProducts_GotFocus(object sender, System.EventArgs e)
		{
			// The barcode box is cleared and takes focus, and the reader is started again on CS40
			// hosts, just as when the products tab is focused.
			txtBarcode.Text = "";
			txtBarcode.Focus();
			string deviceName = GetDeviceName();
			if (deviceName.StartsWith("CS40"))
			{
				TextBox_InitScanner();
			}
		}

		public static string GetDeviceName()
		{
			// The DNS host name serves as the device name, and callers test it for the "CS40"
			// prefix.
			string hostName = System.Net.Dns.GetHostName();
			return hostName;

		}

		private void TextBox_InitScanner()
		{
			// Any earlier reader is disposed first, so repeated focus events do not leave several
			// readers attached to TextBox_BarcodeRead.
			if (barcodeReader != null) { barcodeReader.Dispose(); }

			barcodeReader = new Intermec.DataCollection.BarcodeReader();
			barcodeReader.BarcodeRead += new Intermec.DataCollection.BarcodeReadEventHandler(TextBox_BarcodeRead);

			//Makes use of the compact framework asyncronous thread to read the scanner.
			//If the user application scans and hangs, the code in the readHandler will still respond no problem. 
			barcodeReader.ThreadedRead(true);
		}

		private void TextBox_BarcodeRead(object sender, Intermec.DataCollection.BarcodeReadEventArgs barcodeReaderEvent)
		{
			// The scanned data is shown in the barcode box and then looked up with the configured
			// unit settings.
			txtBarcode.Text = barcodeReaderEvent.strDataBuffer;
			Cursor.Current = Cursors.WaitCursor;
			int[] pids;
			if (DB.getProductWithBarcode(txtBarcode.Text, out pids, bravaNia.Utils.Settings.FixUnit, bravaNia.Utils.Settings.UnitSet))
			{
				if (pids.Length > 1)
				{
					bravaNia.Utils.WavSoundPlayer.Play(bravaNia.Utils.WavSoundPlayer.SoundMedia.Notify, true);
					// Several matches become a row filter on the product view. For example, IDs
					// {3, 7} build "ID IN (3,7," and the trailing comma is replaced to give "ID IN
					// (3,7)".
					string filter = "ID IN (";
					for (int i = 0; i < pids.Length; i++)
					{
						filter += pids[i] + ",";
					}
					filter = filter.Substring(0, filter.Length - 1) + ")";
					this.dtProducts.DefaultView.RowFilter = filter;
				}
				else
				{
					int pid = pids[0];
					// A single ID is added only when it is positive and showProductInList returns
					// true.
					if (pid > 0 && showProductInList(pid))
					{
						bravaNia.Utils.WavSoundPlayer.Play(bravaNia.Utils.WavSoundPlayer.SoundMedia.ProductAdd, true);

						// The price is read from the PRICE column of the grid's current row. An
						// empty price triggers the full customer-specific lookup. Otherwise the
						// grid price is scaled by 1,000,000 into a long with currency 1, so 12.5
						// becomes 12500000.
						if (dtProducts.DefaultView[this.dgProducts.CurrentCell.RowNumber]["PRICE"] == DBNull.Value)
						{
							product = DB.getProduct(pid, customer.ExtCode, customer.SpeCode, GetPaytermId(), customer.TradingGroup, customer.SpeCode2, customer.SpeCode3, customer.SpeCode4, customer.SpeCode5);
						}
						else
						{
							product = DB.getProduct(pid);
							product.Price = (long)(1000000 * (double)dtProducts.DefaultView[this.dgProducts.CurrentCell.RowNumber]["PRICE"]);
							product.CurrencyID = 1;
						}
						miAddProduct_Click(null, null);
					}
				}
			}
			else
			{
				// When the lookup fails, a rejection sound plays and a message box is shown.
				bravaNia.Utils.WavSoundPlayer.Play(bravaNia.Utils.WavSoundPlayer.SoundMedia.Rejection, true);
				MessageBox.Show("Barcode geçerli değil!");
			}
			Cursor.Current = Cursors.Default;
		}

		private void txtBarcode_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// A gap of more than one second since the last key empties the box first. The key that
			// arrives after the gap is not marked handled, so it starts a new code, and an Enter
			// after such a gap does not trigger a lookup.
			if (txtBarcodeLastWriteTime.AddSeconds(1) < System.DateTime.Now) {
				txtBarcode.Text = "";
			}
			else if (e.KeyChar == 13) /* has ENTER */
			{
				// Codes of five characters or fewer are discarded without a lookup, but the box is
				// still cleared.
				if (txtBarcode.Text.Length > 5)
				{
					Cursor.Current = Cursors.WaitCursor;
					int[] pids;
					if (DB.getProductWithBarcode(txtBarcode.Text, out pids, bravaNia.Utils.Settings.FixUnit, bravaNia.Utils.Settings.UnitSet))
					{
						if (pids.Length > 1)
						{
							bravaNia.Utils.WavSoundPlayer.Play(bravaNia.Utils.WavSoundPlayer.SoundMedia.Notify, true);
							string filter = "ID IN (";
							for (int i = 0; i < pids.Length; i++)
							{
								filter += pids[i] + ",";
							}
							filter = filter.Substring(0, filter.Length - 1) + ")";
							this.dtProducts.DefaultView.RowFilter = filter;
						}
						else
						{
							int pid = pids[0];
							if (pid > 0 && showProductInList(pid))
							{
								bravaNia.Utils.WavSoundPlayer.Play(bravaNia.Utils.WavSoundPlayer.SoundMedia.ProductAdd, true);
								// Unlike the reader path, a typed barcode always uses the
								// customer-specific product lookup.
								product = DB.getProduct(pid, customer.ExtCode, customer.SpeCode, GetPaytermId(), customer.TradingGroup, customer.SpeCode2, customer.SpeCode3, customer.SpeCode4, customer.SpeCode5);
								miAddProduct_Click(null, null);
							}
						}
					}
					else
					{
						bravaNia.Utils.WavSoundPlayer.Play(bravaNia.Utils.WavSoundPlayer.SoundMedia.Rejection, true);
						MessageBox.Show("Barcode geçerli değil!");
					}
				}
				txtBarcode.Text = "";
				e.Handled = true;
			}
			else if (!Char.IsLetterOrDigit(e.KeyChar) || e.KeyChar == ' ')
			{
				e.Handled = true;
			}

			// The time is recorded after every key, so the one-second window is measured between
			// consecutive keys.
			txtBarcodeLastWriteTime = System.DateTime.Now;
			Cursor.Current = Cursors.Default;

		}

		private void miPriorProducts_Click(object sender, System.EventArgs e)
		{
			miPriorProducts.Checked = !miPriorProducts.Checked;
			updateFilter();
		}

		private void inputPanel_EnabledChanged(object sender, System.EventArgs e)
		{
			if (inputPanel.Enabled)
			{
				// The input area grows to the soft input panel's height while that panel is
				// enabled and collapses to 0 when it is disabled.
				pnlInputArea.Height = inputPanel.Bounds.Height;
			}
			else
			{
				pnlInputArea.Height = 0;
			}
		}

		public void miPrintInvoice_Click(object sender, System.EventArgs e)
		{
			// The question text has "#" replaced by the document number, and the default button is
			// the second one (No).
			if (MessageBox.Show(bravaNia.Utils.Resource.Get("frmOrderGrid.PrintQuestion").Replace("#", lbDocNo.Text), bravaNia.Utils.Resource.Get("frmOrderGrid.PrintCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				try
				{
					// The printer is set up with the invoice design and this order's ID, then
					// prepared and sent to the configured invoice port. Any exception is
					// swallowed.
					bravaNia.Utils.Printer prt = new bravaNia.Utils.Printer();
					prt.SetPrinterToInvoice(this.DB, bravaNia.Utils.Common.GetInvoiceDesignFile(), this.OrderListId);
					prt.Prepare_ForPocketPc(false);
					prt.Print_ForPocketPc(bravaNia.Utils.Settings.InvoicePort, true);
				}
				catch { }
			}
		}

		private void cbProductBrand_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A brand change resets the search text before refiltering, so the two filters do not
			// combine.
			txtSearch.Text = defaultSearchText;
			updateFilter();

			// Index 0 fills the group combo without a brand. Any other index passes the selected
			// brand value as an integer.
			if (this.cbProductBrand.SelectedIndex == 0)
			{
				this.populateProductGroupCombo(0);
			}
			else
			{
				this.populateProductGroupCombo(0, Convert.ToInt32(this.cbProductBrand.SelectedValue));
			}
		}

		private void dgCart_DoubleClick(object sender, System.EventArgs e)
		{
			// A temporary GridHandler sizes the cart columns and is disposed at once.
			bravaNia.Utils.GridHandler gh = new bravaNia.Utils.GridHandler((DataGrid)sender, bravaNia.Utils.GridHandler.GridType.None);
			gh.AutoSizeCol();
			gh.Dispose();
		}

		private void miCode_Click(object sender, System.EventArgs e)
		{
			if (miCode.Checked)
			{
				//Code
				SizeF currSize = base.CurrentAutoScaleDimensions;
				// A current auto-scale width of 192 doubles the name column width. For example, 80
				// becomes 160. The code column width is not scaled.
				SizeF factor = currSize.Width == 192f ? new SizeF(2, 2) : new SizeF(1, 1);

				// The name and code columns switch between a set width and -1, and the menu check
				// is flipped to match.
				dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("NAME")].Width = NameColumnWidth * (int)factor.Width;
				dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("CODE")].Width = -1;
				miCode.Checked = false;
			}
			else
			{
				//Name
				dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("NAME")].Width = -1;
				dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("CODE")].Width = ExtCodeColumnWidth;
				miCode.Checked = true;
			}
			// Both name-view menu checks are cleared whenever this column view changes.
			miProductNames.Checked = false;
			miProductNamesAndCodes.Checked = false;

			DataGridCell dgCell = dgProducts.CurrentCell;
			// If the current cell is in the NAME column, it moves to the CODE column on the same
			// row.
			if (dgCell.ColumnNumber == findProductGridColumnIndex("NAME"))
				dgProducts.CurrentCell = new DataGridCell(dgProducts.CurrentCell.RowNumber, findProductGridColumnIndex("CODE"));
		}

		private void miCyphcode_Click(object sender, System.EventArgs e)
		{
			if (miCyphcode.Checked)
			{
				//Code
				miCyphcode.Checked = false;
				// The column switches between -1 and a fixed width of 37, and the menu check is
				// flipped to match.
				dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("CYPHCODE")].Width = -1;
			}
			else
			{
				dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("CYPHCODE")].Width = 37;
				miCyphcode.Checked = true;
			}

			miProductNames.Checked = false;
			miProductNamesAndCodes.Checked = false;

			DataGridCell dgCell = dgProducts.CurrentCell;
			// If the current cell is in the NAME column, it moves to this column on the same row.
			if (dgCell.ColumnNumber == findProductGridColumnIndex("NAME"))
				dgProducts.CurrentCell = new DataGridCell(dgProducts.CurrentCell.RowNumber, findProductGridColumnIndex("CYPHCODE"));
		}

		private void miSpeCode_Click(object sender, System.EventArgs e)
		{
			if (miSpeCode.Checked)
			{
				//Code
				miSpeCode.Checked = false;
				// This works the same way as the CYPHCODE toggle, but for the SPECODE column.
				dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("SPECODE")].Width = -1;
			}
			else
			{
				dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("SPECODE")].Width = 37;
				miSpeCode.Checked = true;
			}
			miProductNames.Checked = false;
			miProductNamesAndCodes.Checked = false;

			DataGridCell dgCell = dgProducts.CurrentCell;
			if (dgCell.ColumnNumber == findProductGridColumnIndex("NAME"))
				dgProducts.CurrentCell = new DataGridCell(dgProducts.CurrentCell.RowNumber, findProductGridColumnIndex("SPECODE"));
		}

		private void ClearPenetration(int productId)
		{
			// Rows.Find searches by the table's primary key, so dtProducts needs one. An ID with
			// no row is skipped.
			DataRow dr = this.dtProducts.Rows.Find(productId);
			if (dr != null)
			{
				dr.BeginEdit();
				// Only the I_STOCK value is set to null, and BeginEdit/EndEdit wrap the change.
				dr["I_STOCK"] = DBNull.Value;
				dr.EndEdit();
			}
		}

		private void ClearAllPenetrations()
		{
			// A null or empty product table is left alone. Otherwise every row's I_STOCK is set to
			// null.
			if (this.dtProducts != null && this.dtProducts.Rows.Count > 0)
			{
				foreach (DataRow dr in this.dtProducts.Rows)
				{
					dr.BeginEdit();
					dr["I_STOCK"] = DBNull.Value;
					dr.EndEdit();
				}
			}
		}

		bool HasSalesManOpenAccountRisk()
		{
			double salesManRisk = 0;
			double totalBalance = 0;

			salesManRisk = this.DB.getSalesManRisk(this.DB.getActiveSalesMan().ID);
			totalBalance = this.DB.getTotalCustomerBalance();
			// The current order's rounded cost and VAT after overall discounts are added to the
			// customer balance total.
			totalBalance = totalBalance + Convert.ToDouble(this.roundedCostAfterOverallDiscounts + this.roundedVatAfterOverallDiscounts);

			// A risk of -1 or below disables the check. For example, a risk of 1000 with a balance
			// of 800 and an order of 250 gives 1050, so the result is true.
			if (salesManRisk > -1 && totalBalance > salesManRisk)
			{
				return true;
			}

			return false;
		}

		private void miChangeInvoiceDate_Click(object sender, System.EventArgs e)
		{
		}

		private void miChangeOrderDate_Click(object sender, System.EventArgs e)
		{
			// Opens the date picker, and pickerValueChanged handles the value that is chosen.
			m_picker.PopUp();
		}

		private void pickerValueChanged(object sender, System.EventArgs e)
		{
			if (this.orderDate.Equals(m_picker.Value))
			{
				//do nothing
				return;
			}

			// Subtracting the current time of day gives midnight of the day N days ahead. A picked
			// value after that midnight is rejected, so with N = 3 the latest value accepted is
			// 00:00 three days from today.
			DateTime greaterDate = DateTime.Now.AddDays(bravaNia.Utils.Settings.AllowInvoiceDateChangingDayCount);
			if (greaterDate.Subtract(DateTime.Now.TimeOfDay) < m_picker.Value)
			{
				MessageBox.Show(string.Format(bravaNia.Utils.Resource.Get("frmOrderGrid.ChangeInvoiceDateAfter"), bravaNia.Utils.Settings.AllowInvoiceDateChangingDayCount), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}

			// The lower bound works the same way: midnight of the day N days back, and earlier
			// values are rejected.
			DateTime smallerDate = DateTime.Now.AddDays(bravaNia.Utils.Settings.AllowInvoiceDateChangingDayCount * -1);
			if (smallerDate.Subtract(DateTime.Now.TimeOfDay) > m_picker.Value)
			{
				MessageBox.Show(string.Format(bravaNia.Utils.Resource.Get("frmOrderGrid.ChangeInvoiceDateBefore"), bravaNia.Utils.Settings.AllowInvoiceDateChangingDayCount), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}

			// The picked date is combined with the current time of day before it is stored and
			// confirmed.
			this.orderDate = m_picker.Value;
			this.orderDate = this.orderDate.Add(DateTime.Now.TimeOfDay);
			MessageBox.Show(string.Format(bravaNia.Utils.Resource.Get("frmOrderGrid.ChangedInvoiceDate"), this.orderDate), "", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
		}

		private void rbIndirectShip_CheckedChanged(object sender, System.EventArgs e)
		{
		}

		private void rbDirectShip_CheckedChanged(object sender, System.EventArgs e)
		{
			if (((RadioButton)sender).Checked)
			{
				// Direct shipping is refused when the cart total is at or below the configured
				// limit. For example, with a limit of 500, costs of 200 and 250 sum to 450, which
				// is refused. The user is then taken to the company tab and the indirect option is
				// checked.
				if (bravaNia.Utils.Settings.CompanySelectMandatoryLimit > 0 && dtCart.Rows.Count > 0)
				{
					double sumCosts = 0;
					foreach (System.Data.DataRow r in dtCart.Rows)
					{
						sumCosts += Convert.ToDouble(r["COST"]);
					}
					if (sumCosts <= bravaNia.Utils.Settings.CompanySelectMandatoryLimit)
					{
						MessageBox.Show(string.Format(bravaNia.Utils.Resource.Get("frmOrderGrid.UnderLimitCanNotDirect"), bravaNia.Utils.Settings.CompanySelectMandatoryLimit), "");
						tabControl.SelectedIndex = tabControl.TabPages.IndexOf(tbCompany);
						rbDirectShip.Checked = false;
						rbIndirectShip.Checked = true;
						return;
					}

				}
				else
				{
					// A limit of 0 allows direct shipping. Any other case reaching this line (an
					// empty cart, or a negative limit) checks the indirect option.
					if (bravaNia.Utils.Settings.CompanySelectMandatoryLimit == 0) return;

					rbIndirectShip.Checked = true;
				}
			}
		}

		private void miFavoriteProducts_Click(object sender, System.EventArgs e)
		{
			miFavoriteProducts.Checked = !miFavoriteProducts.Checked;
			updateFilter();
		}

		private void txtCustomPrice_LostFocus(object sender, System.EventArgs e)
		{
		}

		private void txtPriceVatIncluded_LostFocus(object sender, System.EventArgs e)
		{
		}

		private void btnChangePrice_Click(object sender, System.EventArgs e)
		{
			// The current custom price is parsed with Double.Parse and opened in the price dialog.
			// On OK the box receives the new price, and the dialog is disposed either way.
			src.GUI.frmPriceChangeOrderGrid frmPriceChangeOrderGrid = new src.GUI.frmPriceChangeOrderGrid(Double.Parse(txtCustomPrice.Text), this.product);
			if (bravaNia.Utils.Common.ShowDialog(frmPriceChangeOrderGrid) == DialogResult.OK)
			{
				txtCustomPrice.Text = frmPriceChangeOrderGrid.newPrice.ToString();
			}
			if (frmPriceChangeOrderGrid != null) frmPriceChangeOrderGrid.Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
			// The log entry is written only after the base disposal has finished.
			bravaNia.Utils.Common.Log("frmOrderGrid disposed");
		}
	}
}
