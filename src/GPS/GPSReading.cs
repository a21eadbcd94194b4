/*
 * Reads NMEA lines from a serial GPS receiver on a background thread started by the constructor,
 * passes each line to an NmeaInterpreter and keeps the latest values its events report. The
 * constructor subscribes all ten interpreter events to handlers that store values under
 * lock(this), and the public getters read under the same lock, so other threads get coherent
 * copies. Execute counts consecutive read failures in LinkErrorsCount and resets it on each line
 * received. Terminate sets a cancel flag and waits for the loop to exit and close the port.
 */
using System;
using System.Threading;
using bravaNia.Utils;

namespace GPS
{
	 public class GPSReading
	{
		/// <summary>
		/// Starts at 1, so LinkErrors reports a problem until the first line has been read; every
		/// non-null ReadLine sets it back to 0.
		/// </summary>
		private int LinkErrorsCount = 1;
		private System.Threading.Thread Processing;
		private bool ProcessingCancelled;

		private NmeaInterpreter NMEAInterpreter;
		private bool FixObtained;
		private string SatellitesInformation = "";
		private double HDOP;
		private double VDOP;
		private double PDOP;
		private double Latitude;
		private double Longitude;
		private double Speed;
		private double Bearing;
		private DateTime LocalTime;

		/// <summary>
		/// Milliseconds; Execute derives the serial read timeout from it and sleeps this long after
		/// a non-timeout failure, and Terminate waits three times it.
		/// </summary>
		public int UpdateInterval;

		public string[] CommPorts = System.IO.Ports.SerialPort.GetPortNames();
		public System.IO.Ports.SerialPort Port;

		public GPSReading()
		{
			NMEAInterpreter = new NmeaInterpreter();
			NMEAInterpreter.SatelliteReceived += new NmeaInterpreter.SatellitesReceivedEventHandler(OnSatellitesReceived);
			NMEAInterpreter.FixObtained += new NmeaInterpreter.FixObtainedEventHandler(OnFixObtained);
			NMEAInterpreter.FixLost += new NmeaInterpreter.FixLostEventHandler(OnFixLost);
			NMEAInterpreter.HDOPReceived += new NmeaInterpreter.HDOPReceivedEventHandler(OnHDOPReceived);
			NMEAInterpreter.VDOPReceived += new NmeaInterpreter.VDOPReceivedEventHandler(OnVDOPReceived);
			NMEAInterpreter.PDOPReceived += new NmeaInterpreter.PDOPReceivedEventHandler(OnPDOPReceived);
			NMEAInterpreter.PositionReceived += new NmeaInterpreter.PositionReceivedEventHandler(OnPositionReceived);
			NMEAInterpreter.SpeedReceived += new NmeaInterpreter.SpeedReceivedEventHandler(OnSpeedReceived);
			NMEAInterpreter.BearingReceived += new NmeaInterpreter.BearingReceivedEventHandler(OnBearingReceived);
			NMEAInterpreter.DateTimeChanged += new NmeaInterpreter.DateTimeChangedEventHandler(OnTimeReceived);
			
			ThreadStart ts = new ThreadStart(Execute);
			Processing = new Thread(ts);
			Processing.IsBackground = true;
			ProcessingCancelled = false;
			// Set before Start because the thread reads it at once for the port's ReadTimeout.
			UpdateInterval = 2000;
			Processing.Start();
		}

		public void Execute()
		{
			try
			{
				// Without a configured port name the thread ends at once, no value is ever updated
				// and the link error count stays at 1.
				if (Settings.GPSPortName == null || Settings.GPSPortName == "") return;
				try
				{
					Port = new System.IO.Ports.SerialPort(Settings.GPSPortName, Settings.GPSBaudRate, System.IO.Ports.Parity.None, 8, System.IO.Ports.StopBits.One);
				}
				catch
				{ return; }

				// With the default 2000 ms interval a silent receiver times out after 6000 ms,
				// which counts as one link error.
				Port.ReadTimeout = 3 * UpdateInterval;
				if (!Port.IsOpen) Port.Open();
				string NMEA = "";
				bool needStop = false;
				// Ends when Terminate sets the cancel flag or the interpreter sets needStop; the
				// flag is checked only between lines, so a pending read finishes first.
				while (!ProcessingCancelled && !needStop)
					try
					{
						NMEA = Port.ReadLine();
						if (NMEA == null) throw new Exception("link broken");
						lock (this)
						{
							//No errors if we get here
							LinkErrorsCount = 0;
						}
						try
						{
							// Parse failures are swallowed and do not count as link errors, since
							// the line itself arrived.
							NMEAInterpreter.Parse(NMEA, out needStop);
						}
						catch
						{
						}
					}
					catch (Exception ex)
					{
						lock (this)
						{
							// Saturates at int.MaxValue instead of wrapping negative after a very
							// long outage.
							if (LinkErrorsCount < int.MaxValue) LinkErrorsCount++;
						}
						// A timeout has already waited 3 × UpdateInterval, so only other failures
						// pause one interval before retrying.
						if (!(ex is TimeoutException)) Thread.Sleep(UpdateInterval);
					}
			}
			catch (Exception e)
			{
			}
			finally
			{
				// Runs on every exit of the outer try, including the early returns where Port may
				// not have been created.
				if (Port != null) Port.Close();
			}
	
		}


		public void Terminate()
		{
			ProcessingCancelled = true;
			// Waits at most one read timeout, about the longest the loop can stay blocked in
			// ReadLine before it sees the flag.
			Processing.Join(3 * UpdateInterval);
		}
		public int LinkErrors()
		{
			lock (this)
			{
				return LinkErrorsCount;
			}
		}

		private void OnSatellitesReceived(string SatellitesInfo)
		{
			lock (this)
			{
				SatellitesInformation = SatellitesInfo;
			}
		}

		private void OnFixObtained()
		{
			lock (this)
			{
				FixObtained = true;
			}
		}

		private void OnFixLost()
		{
			lock (this)
			{
				FixObtained = false;
			}
		}

		private void OnHDOPReceived(double value)
		{
			lock (this)
			{
				HDOP = value;
			}
		}

		private void OnVDOPReceived(double value)
		{
			lock (this)
			{
				VDOP = value;
			}
		}

		private void OnPDOPReceived(double value)
		{
			lock (this)
			{
				PDOP = value;
			}
		}

		private void OnPositionReceived(double latitude, double longitude)
		{
			lock (this)
			{
				Latitude = latitude;
				Longitude = longitude;
			}
		}

		private void OnSpeedReceived(double speed)
		{
			lock (this)
			{
				Speed = speed;
			}
		}

		private void OnBearingReceived(double bearing)
		{
			lock (this)
			{
				Bearing = bearing;
			}
		}

		private void OnTimeReceived(DateTime dateTime)
		{
			lock (this)
			{
				LocalTime = dateTime;
			}
		}

		public bool IsFixObtained()
		{
			lock (this)
			{
				return FixObtained;
			}
		}

		public void GerParameters(out double oHDOP,
								 out double oVDOP,
								 out double oPDOP,
								 out string oSatellitesInfo)
		{
			lock (this)
			{
				oHDOP = HDOP;
				oVDOP = VDOP;
				oPDOP = PDOP;
				oSatellitesInfo = SatellitesInformation;
			}
		}



		/// <summary>
		/// All five values are copied under one lock, so latitude and longitude, which the position
		/// handler sets together, come from the same update.
		/// </summary>
		public void GetDATA(out double oLatitude,
							 out double oLongitude,
							 out double oSpeed,
							 out double oBearing,
							 out DateTime oLocalTime)
		{
			lock (this)
			{
				oLatitude = Latitude;
				oLongitude = Longitude;
				oSpeed = Speed;
				oBearing = Bearing;
				oLocalTime = LocalTime;
			}
		}
	}
}
