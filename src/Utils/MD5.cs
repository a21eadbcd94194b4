namespace bravaNia.Utils
{
    /// <summary>
    /// The MD5 hash of the login password (MD5CryptoServiceProvider.Create). The hex text is what
    /// tblSalesMan.Password holds.
    /// </summary>
    public class MD5
    {
        public byte[] ComputeHash(byte[] buffer)
        {
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                return md5.ComputeHash(buffer);
            }
        }

        /// <summary>
        /// Two lower-case hex digits a byte.
        /// </summary>
        public static string ToHexString(byte[] bytes)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
    }
}
