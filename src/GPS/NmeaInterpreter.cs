using System;
using System.Globalization;

namespace GPS
{
	/// <summary>
	/// Interprets the NMEA 0183 sentences a GPS receiver sends ($GPRMC, $GPGGA, $GPGSA) and raises
	/// an event for each value read. Positions are decimal degrees (south and west negative), speed
	/// is in knots as the receiver sends it, bearing in degrees, and the time is the receiver's UTC
	/// time turned into local time.
	/// </summary>
	public class NmeaInterpreter
	{
		public delegate void SatellitesReceivedEventHandler(string satellitesInfo);
		public delegate void FixObtainedEventHandler();
		public delegate void FixLostEventHandler();
		public delegate void HDOPReceivedEventHandler(double value);
		public delegate void VDOPReceivedEventHandler(double value);
		public delegate void PDOPReceivedEventHandler(double value);
		public delegate void PositionReceivedEventHandler(double latitude, double longitude);
		public delegate void SpeedReceivedEventHandler(double speed);
		public delegate void BearingReceivedEventHandler(double bearing);
		public delegate void DateTimeChangedEventHandler(DateTime dateTime);

		public event SatellitesReceivedEventHandler SatelliteReceived;
		public event FixObtainedEventHandler FixObtained;
		public event FixLostEventHandler FixLost;
		public event HDOPReceivedEventHandler HDOPReceived;
		public event VDOPReceivedEventHandler VDOPReceived;
		public event PDOPReceivedEventHandler PDOPReceived;
		public event PositionReceivedEventHandler PositionReceived;
		public event SpeedReceivedEventHandler SpeedReceived;
		public event BearingReceivedEventHandler BearingReceived;
		public event DateTimeChangedEventHandler DateTimeChanged;

		/// <summary>
		/// Parses one sentence. Returns false for a sentence that is not one of the three, or whose
		/// checksum does not match. stop is never set: the reading goes on until it is terminated.
		/// </summary>
		public bool Parse(string sentence, out bool stop)
		{
			stop = false;
			sentence = sentence.Trim();
			if (!sentence.StartsWith("$")) return false;

			// "*hh" is the XOR of every character between "$" and "*", in hex.
			int star = sentence.IndexOf('*');
			if (star >= 0)
			{
				int checksum = 0;
				for (int i = 1; i < star; i++) checksum ^= sentence[i];
				if (string.Compare(sentence.Substring(star + 1), checksum.ToString("X2"), true) != 0) return false;
				sentence = sentence.Substring(0, star);
			}

			string[] words = sentence.Split(',');
			switch (words[0])
			{
				case "$GPRMC":
					ParseGPRMC(words);
					return true;
				case "$GPGGA":
					ParseGPGGA(words);
					return true;
				case "$GPGSA":
					ParseGPGSA(words);
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// $GPRMC,time,status(A/V),lat,N/S,lon,E/W,speed(knots),bearing,date(ddmmyy),...
		/// </summary>
		private void ParseGPRMC(string[] words)
		{
			if (words.Length < 10) return;
			if (words[2] != "A")
			{
				if (FixLost != null) FixLost();
				return;
			}
			if (FixObtained != null) FixObtained();

			RaisePosition(words[3], words[4], words[5], words[6]);
			if (words[7] != "" && SpeedReceived != null) SpeedReceived(ToDouble(words[7]));
			if (words[8] != "" && BearingReceived != null) BearingReceived(ToDouble(words[8]));

			if (words[1].Length >= 6 && words[9].Length == 6 && DateTimeChanged != null)
			{
				DateTime utc = new DateTime(2000 + int.Parse(words[9].Substring(4, 2)),
					int.Parse(words[9].Substring(2, 2)), int.Parse(words[9].Substring(0, 2)),
					int.Parse(words[1].Substring(0, 2)), int.Parse(words[1].Substring(2, 2)),
					int.Parse(words[1].Substring(4, 2)), DateTimeKind.Utc);
				DateTimeChanged(utc.ToLocalTime());
			}
		}

		/// <summary>
		/// $GPGGA,time,lat,N/S,lon,E/W,fix quality(0 = none),satellites in use,HDOP,altitude,...
		/// </summary>
		private void ParseGPGGA(string[] words)
		{
			if (words.Length < 9) return;
			if (words[6] == "" || words[6] == "0")
			{
				if (FixLost != null) FixLost();
				return;
			}
			if (FixObtained != null) FixObtained();
			RaisePosition(words[2], words[3], words[4], words[5]);
		}

		/// <summary>
		/// $GPGSA,mode(M/A),fix(1 = none, 2 = 2D, 3 = 3D),12 satellite numbers,PDOP,HDOP,VDOP.
		/// The satellites reported are the numbers of those used for the fix, joined by commas.
		/// </summary>
		private void ParseGPGSA(string[] words)
		{
			if (words.Length < 18) return;
			if (words[2] == "" || words[2] == "1")
			{
				if (FixLost != null) FixLost();
			}
			else
			{
				if (FixObtained != null) FixObtained();
			}

			string satellites = "";
			for (int i = 3; i < 15; i++)
			{
				if (words[i] == "") continue;
				if (satellites != "") satellites += ",";
				satellites += words[i];
			}
			if (SatelliteReceived != null) SatelliteReceived(satellites);

			if (words[15] != "" && PDOPReceived != null) PDOPReceived(ToDouble(words[15]));
			if (words[16] != "" && HDOPReceived != null) HDOPReceived(ToDouble(words[16]));
			if (words[17] != "" && VDOPReceived != null) VDOPReceived(ToDouble(words[17]));
		}

		/// <summary>
		/// Latitude comes as ddmm.mmmm and longitude as dddmm.mmmm.
		/// </summary>
		private void RaisePosition(string latitude, string northSouth, string longitude, string eastWest)
		{
			if (latitude == "" || longitude == "" || PositionReceived == null) return;
			double lat = ToDegrees(latitude, 2);
			double lon = ToDegrees(longitude, 3);
			if (northSouth == "S") lat = -lat;
			if (eastWest == "W") lon = -lon;
			PositionReceived(lat, lon);
		}

		private static double ToDegrees(string value, int degreeDigits)
		{
			return int.Parse(value.Substring(0, degreeDigits)) + ToDouble(value.Substring(degreeDigits)) / 60.0;
		}

		private static double ToDouble(string value)
		{
			return double.Parse(value, CultureInfo.InvariantCulture);
		}
	}
}
