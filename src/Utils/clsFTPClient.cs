using System;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace bravaNia.Utils
{
    /// <summary>
    /// FTP client for the upload path that Settings.useFTP selects. Each call hands on to the framework's
    /// FtpWebRequest. Remote paths are given with '\' and are sent with '/'.
    /// </summary>
    public class clsFTPClient
    {
        private string host;
        private int port;
        private int timeout;
        private NetworkCredential credential;

        public clsFTPClient(string host, string user, string password, int timeout, int port, TextBox status)
        {
            this.host = host;
            this.port = port;
            this.timeout = timeout;
            this.credential = new NetworkCredential(user, password);
        }

        private FtpWebRequest Request(string remotePath, string method)
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://" + host + ":" + port + "/" + remotePath.Replace('\\', '/'));
            request.Method = method;
            request.Credentials = credential;
            request.Timeout = timeout * 1000;
            request.UseBinary = true;
            return request;
        }

        /// <summary>
        /// Signs in by reading the working directory; throws when the server refuses.
        /// </summary>
        public void Login()
        {
            Request("", WebRequestMethods.Ftp.PrintWorkingDirectory).GetResponse().Close();
        }

        /// <summary>
        /// Uploads the local file under its own name. With resume, a part already on the server is kept and
        /// only the rest is appended.
        /// </summary>
        public void Upload(string fileName, bool resume)
        {
            string remoteName = fileName.Substring(fileName.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
            long offset = 0;
            if (resume)
            {
                try
                {
                    offset = GetFileSize(remoteName);
                }
                catch (WebException)
                {
                }
            }
            FtpWebRequest request = Request(remoteName, offset > 0 ? WebRequestMethods.Ftp.AppendFile : WebRequestMethods.Ftp.UploadFile);
            using (FileStream input = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                input.Seek(Math.Min(offset, input.Length), SeekOrigin.Begin);
                using (Stream output = request.GetRequestStream())
                {
                    input.CopyTo(output);
                }
            }
            request.GetResponse().Close();
        }

        public long GetFileSize(string remotePath)
        {
            using (FtpWebResponse response = (FtpWebResponse)Request(remotePath, WebRequestMethods.Ftp.GetFileSize).GetResponse())
            {
                return response.ContentLength;
            }
        }

        public void Download(string remotePath, string localPath)
        {
            using (FtpWebResponse response = (FtpWebResponse)Request(remotePath, WebRequestMethods.Ftp.DownloadFile).GetResponse())
            using (Stream input = response.GetResponseStream())
            using (FileStream output = new FileStream(localPath, FileMode.Create, FileAccess.Write))
            {
                input.CopyTo(output);
            }
        }

        public void DeleteFile(string remotePath)
        {
            Request(remotePath, WebRequestMethods.Ftp.DeleteFile).GetResponse().Close();
        }
    }
}
