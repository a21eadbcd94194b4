// Stand-in for the mobile print engine's printer port (PrintingService.CommDevice, a serial,
// Bluetooth or IrDA port on the handheld). Each printed page goes to a text file named after the
// port, print/<port>.txt beside the exe ("COM1:" -> print/COM1.txt): every row of the page with
// its trailing blanks cut, then CRLF; a byte sent alone is written as its character.
using System;
using System.IO;
using System.Text;

namespace PrintingService
{
    public class CommDevice
    {
        private string port = "";
        private StreamWriter writer;

        public string Port
        {
            get { return port; }
            set { port = value; }
        }

        /// <summary>The file that stands for the port.</summary>
        private string FileName
        {
            get
            {
                string name = (port == null ? "" : port).TrimEnd(':');
                foreach (char c in "\\/:*?\"<>| ") name = name.Replace(c, '_');
                return Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "print"), name + ".txt");
            }
        }

        /// <summary>Opens the port; pages are added at the end of its file. Opening an open port does nothing.</summary>
        public void Init()
        {
            if (writer != null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            writer = new StreamWriter(FileName, true, new UTF8Encoding(false));
        }

        /// <summary>Closes the port; closing a closed port does nothing.</summary>
        public void ClosePort()
        {
            if (writer == null) return;
            writer.Close();
            writer = null;
        }

        public void Send(char[,] page)
        {
            CheckOpen();
            for (int row = 0; row < page.GetLength(0); row++)
            {
                StringBuilder line = new StringBuilder();
                for (int col = 0; col < page.GetLength(1); col++)
                {
                    line.Append(page[row, col] == '\0' ? ' ' : page[row, col]);
                }
                writer.Write(line.ToString().TrimEnd());
                writer.Write("\r\n");
            }
            writer.Flush();
        }

        public void Send(byte b)
        {
            CheckOpen();
            writer.Write((char)b);
            writer.Flush();
        }

        private void CheckOpen()
        {
            if (writer == null) throw new InvalidOperationException("Port " + port + " is not open");
        }
    }
}
