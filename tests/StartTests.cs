using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using bravaNia.GUI;
using bravaNia.Utils;
using Xunit;
using static bravaNia.Tests.SharedForms;

namespace bravaNia.Tests
{
    /// <summary>
    /// The start of the program and the main screen's dialogs (the tests that need frmMain and
    /// clsDB are in StartTests.Main.cs). Each test has its database in its
    /// own temporary folder (Settings' DatabasePath and ConnectionString point there). Settings and
    /// clsDB are static: these tests share the clsDB collection.
    /// </summary>
    [Collection("clsDB")]
    public partial class StartTests
    {
        // ---- helpers --------------------------------------------------------------------

        private static void SetField(object o, string name, object value)
        {
            o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
        }

        // ---- dialogs --------------------------------------------------------------------

        [Fact]
        public void UnlockCodeRefusesEveryCode()
        {
            Driver driver = null;
            DialogResult result = DialogResult.None;
            Ui(() =>
            {
                using (driver = new Driver().Start().On<frmUnlockCode>(f =>
                {
                    foreach (string code in new[] { "0000", "1234", "" })
                    {
                        ((TextBox)Field(f, "txtCode")).Text = code;
                        Click(f, "miOK_Click");
                    }
                    Assert.True(f.Visible);
                    Click(f, "miCancel_Click");
                }))
                {
                    frmUnlockCode ufc = new frmUnlockCode(1);
                    result = Common.ShowDialog(ufc);
                }
            });
            Assert.Equal(DialogResult.Cancel, result);
            Assert.Equal(3, driver.Messages.Count(m => m == Resource.Get("frmUnlockCode.wrongcode")));
        }

        [Fact]
        public void TestConnectionReportsTheServer()
        {
            // A server on a free loopback port, named in Settings as Settings.xml would.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string port = Settings.serverPort;
            Settings.SetXmlSettings("ServerPort", ((IPEndPoint)listener.LocalEndpoint).Port.ToString());
            string result = null;
            try
            {
                Ui(() =>
                {
                    using (new Driver().Start().On<frmTestConn>(f =>
                    {
                        Click(f, "miTest_Click");
                        result = ((TextBox)Field(f, "txtResult")).Text;
                        Click(f, "miBack_Click");
                    }))
                    {
                        frmTestConn tc = new frmTestConn();
                        Common.ShowDialog(tc);
                        tc.Dispose();
                    }
                });
            }
            finally
            {
                listener.Stop();
            }
            string expected = Settings.serverName + ":" + Settings.serverPort + "\r\n" + Resource.Get("frmTestConn.connected");
            Settings.SetXmlSettings("ServerPort", port);
            Assert.Contains(expected, result);
        }
    }
}
