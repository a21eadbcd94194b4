using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using bravaNia.Utils;
using GPS;
using PrintingService;
using Xunit;

namespace bravaNia.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void PrintEnginePrintsPageToPortFile()
        {
            // The engine writes to print/<port without the colon>.txt under the base directory.
            // Deleting the file first keeps an earlier run's page from passing the check.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "print", "COM7.txt");
            File.Delete(file);

            PrintEngine engine = new PrintEngine();
            engine.Port = "COM7:";
            engine.CommDeviceInit();
            // The expected text bears out column before row in the writes below: "Şeker" at (3, 2)
            // lands on the second line after two spaces.
            engine.CreatePage(20, 3);
            engine.WriteToLogicalPage(1, 1, "FATURA");
            // Ş comes out as a plain S in the file, as the expected text shows.
            engine.WriteToLogicalPage(3, 2, "Şeker");
            // The field is 10 wide and the text ends at its right edge: five spaces, then the five
            // characters of "12,50".
            engine.WriteToLogicalPage(1, 3, 10, 1, "12,50");
            engine.Print();
            engine.CommDeviceClose();

            // Lines are not padded to the page width of 20. Each row ends in CRLF, and the page
            // ends with one more LF.
            Assert.Equal("FATURA\r\n  Seker\r\n     12,50\r\n\n", File.ReadAllText(file));
        }

        /// <summary>
        /// Latitude 4100.500 is 41 degrees 0.5 minutes, 41 + 0.5/60 = 41.008333. Longitude
        /// 02858.800 is 28 + 58.8/60 = 28.98, as the asserts below expect.
        /// </summary>
        const string Rmc = "$GPRMC,123519,A,4100.500,N,02858.800,E,022.4,084.4,130326,003.1,W*6D";
        const string Gga = "$GPGGA,123519,4100.500,N,02858.800,E,1,08,0.9,545.4,M,46.9,M,,*4A";
        /// <summary>
        /// The empty satellite fields are left out of the list the reader reports, giving
        /// 04,05,09,12,24.
        /// </summary>
        const string Gsa = "$GPGSA,A,3,04,05,,09,12,,,24,,,,,2.5,1.3,2.1*39";
        // Another position with the checksum of Gga: a damaged line.
        const string GgaDamaged = "$GPGGA,123521,3900.000,N,03200.000,E,1,08,0.9,545.4,M,46.9,M,,*4A";
        /// <summary>
        /// Status V with empty position fields; the test expects this sentence to end the fix.
        /// </summary>
        const string RmcVoid = "$GPRMC,123522,V,,,,,,,130326,,*31";

        /// <summary>
        /// A pty made by socat stands in for the receiver: GPSReading reads its "gps" end (Settings'
        /// GPS port, permission 32, set in memory) and Feed writes NMEA lines to its "feed" end.
        /// </summary>
        class GpsPty : IDisposable
        {
            public GPSReading Gps;
            /// <summary>
            /// A fresh temporary folder for the two pty links, deleted in Dispose.
            /// </summary>
            private string dir = Path.Combine(Path.GetTempPath(), "gps" + Guid.NewGuid().ToString("N"));
            private Process socat;
            private StreamWriter writer;
            /// <summary>
            /// Captured before the constructor overwrites these entries, so Dispose can put back
            /// what other tests had.
            /// </summary>
            private object oldPort = Settings.PermissionsTable[32], oldBaudRate = Settings.PermissionsTable[33];

            public GpsPty()
            {
                Directory.CreateDirectory(dir);
                string port = Path.Combine(dir, "gps"), feed = Path.Combine(dir, "feed");
                // socat joins two raw pseudo-terminals with echo off and links them at the two
                // paths, so bytes written at one end are read at the other.
                socat = Process.Start(new ProcessStartInfo("socat",
                    "pty,raw,echo=0,link=" + port + " pty,raw,echo=0,link=" + feed) { UseShellExecute = false });
                // Waits up to 50 × 100 ms = 5 s for socat to create both links, because the
                // settings must name a port that exists before GPSReading is made.
                for (int i = 0; i < 50 && !(File.Exists(port) && File.Exists(feed)); i++) Thread.Sleep(100);
                Settings.PermissionsTable[32] = port;
                Settings.PermissionsTable[33] = "4800";
                // Made only after the settings change, so the pty's gps end takes the place of the
                // receiver's port.
                Gps = new GPSReading();
                writer = new StreamWriter(feed);
            }

            /// <summary>Writes the sentences again every 200 ms until done holds (10 s at most).</summary>
            public void Feed(Func<bool> done, params string[] sentences)
            {
                // The condition is tested before each round, so nothing is written once it holds.
                // Each round sends every sentence again, so lines the reader misses are repeated.
                for (int i = 0; i < 50 && !done(); i++)
                {
                    foreach (string sentence in sentences) writer.Write(sentence + "\r\n");
                    writer.Flush();
                    Thread.Sleep(200);
                }
            }

            public void Dispose()
            {
                // The writer closes before socat is killed, and the reader stops before the folder
                // holding its port link is removed; the settings are restored last.
                writer.Dispose();
                socat.Kill();
                Gps.Terminate();
                Directory.Delete(dir, true);
                Settings.PermissionsTable[32] = oldPort;
                Settings.PermissionsTable[33] = oldBaudRate;
            }
        }

        /// <summary>
        /// Folds GetDATA's out values into an array so Feed conditions can test them; index 3 is
        /// the bearing.
        /// </summary>
        static double[] Data(GPSReading gps)
        {
            double latitude, longitude, speed, bearing;
            DateTime time;
            gps.GetDATA(out latitude, out longitude, out speed, out bearing, out time);
            return new[] { latitude, longitude, speed, bearing };
        }

        static string Satellites(GPSReading gps)
        {
            double hdop, vdop, pdop;
            string satellites;
            gps.GerParameters(out hdop, out vdop, out pdop, out satellites);
            return satellites;
        }

        [Fact]
        public void GPSReadingReportsPositionFixAndSatellites()
        {
            using (GpsPty pty = new GpsPty())
            {
                GPSReading gps = pty.Gps;
                // Each part of the condition waits on a different sentence: the fix on GGA, the
                // satellites on GSA, and a nonzero bearing on RMC. So all three have been read
                // before the asserts.
                pty.Feed(() => gps.IsFixObtained() && Satellites(gps) != "" && Data(gps)[3] != 0, Gga, Gsa, Rmc);

                double latitude, longitude, speed, bearing, hdop, vdop, pdop;
                DateTime time;
                string satellites;
                gps.GetDATA(out latitude, out longitude, out speed, out bearing, out time);
                gps.GerParameters(out hdop, out vdop, out pdop, out satellites);
                Assert.True(gps.IsFixObtained());
                Assert.Equal(0, gps.LinkErrors());
                Assert.Equal(41.008333, latitude, 5);
                Assert.Equal(28.98, longitude, 5);
                Assert.Equal(new[] { 22.4, 84.4 }, new[] { speed, bearing });
                // RMC's time and date fields make a UTC time, which the reader reports as local
                // time.
                Assert.Equal(new DateTime(2026, 3, 13, 12, 35, 19, DateTimeKind.Utc).ToLocalTime(), time);
                Assert.Equal("04,05,09,12,24", satellites);
                // GerParameters gives hdop, vdop, pdop in that order, while GSA carries them as
                // pdop 2.5, hdop 1.3, vdop 2.1.
                Assert.Equal(new[] { 1.3, 2.1, 2.5 }, new[] { hdop, vdop, pdop });
            }
        }

        [Fact]
        public void GPSReadingDropsDamagedLineAndLosesFixOnVoidRmc()
        {
            using (GpsPty pty = new GpsPty())
            {
                GPSReading gps = pty.Gps;
                pty.Feed(() => gps.IsFixObtained(), Gga);
                Assert.True(gps.IsFixObtained());

                // The damaged line comes first; if it had been taken, latitude would read 39. The
                // void RMC that follows drops the fix.
                pty.Feed(() => !gps.IsFixObtained(), GgaDamaged, RmcVoid);
                Assert.False(gps.IsFixObtained());
                // A latitude of 41.008333 shows that the damaged GGA's position was never used.
                Assert.Equal(41.008333, Data(gps)[0], 5);
            }
        }
    }
}
