/*
 * Blocking HTTP GET helper that returns the whole response body as one string.
 */
using System.IO;
using System.Net;
using System.Text;

namespace bravaNia.Utils
{
    public class Http
    {
        /// <summary>
        /// Returns the body of a GET request to url.
        /// </summary>
        public static string Get(string url)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "GET";
            // GetResponse throws WebException on error status codes; the body is read as UTF-8
            // whatever charset the server names.
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
