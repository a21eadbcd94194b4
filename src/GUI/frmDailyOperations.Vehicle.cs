/*
 * Wires the vehicle km button of the daily operations form: it opens frmVehicle modally and, only
 * when that ends with OK, marks the km as entered and saves the day's record before the state is
 * redrawn.
 */
using System;
using System.Windows.Forms;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// The vehicle km entry of the day (frmVehicle).
	/// </summary>
	public partial class frmDailyOperations
	{
		partial void InitializeVehicleMeter()
		{
			this.btnVehicleMeter.Click += new System.EventHandler(this.btnVehicleMeter_Click);
		}

		private void btnVehicleMeter_Click(object sender, System.EventArgs e)
		{
			src.GUI.frmVehicle vehicleForm = new src.GUI.frmVehicle(DB);
			if (Common.ShowDialog(vehicleForm) == DialogResult.OK)
			{
				DailyOperations.VehicleMeterEntered = true;
				DB.SaveDailyOperation();
			}
			vehicleForm.Dispose();
			ShowState();
		}
	}
}
