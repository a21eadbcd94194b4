using System;
using System.Globalization;

namespace bravaNia.Utils
{
    /// <summary>
    /// Reads the '^' separated fields of a server action line ("NNN;f1^f2^...", after the code) in
    /// order. A field not sent reads as MinValue (null for Next) and the column is left out; an empty
    /// field or the text "null" reads as MaxValue ("null" for Next) and NULL is written.
    /// Dates are sent as yyyy-MM-dd HH:mm:ss (or yyyy-MM-dd), numbers with '.' or ','.
    /// </summary>
    public class StringTokenizer
    {
        private static readonly string[] dateFormats = new string[] { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd" };
        private StrTokenizer tokenizer;

        public StringTokenizer(string parseString)
        {
            tokenizer = new StrTokenizer(parseString, '^');
        }

        /// <summary>
        /// null when the field was not sent, "null" when it is empty.
        /// </summary>
        public string Next()
        {
            string token = tokenizer.getNext();
            if (token != null && token.Length == 0)
                return "null";
            return token;
        }

        private static bool IsNull(string token)
        {
            return token.Length == 0 || token.ToLower().Equals("null");
        }

        public int NextInt()
        {
            string token = tokenizer.getNext();
            if (token == null)
                return int.MinValue;
            if (IsNull(token))
                return int.MaxValue;
            return int.Parse(token, CultureInfo.InvariantCulture);
        }

        public float NextFloat()
        {
            string token = tokenizer.getNext();
            if (token == null)
                return float.MinValue;
            if (IsNull(token))
                return float.MaxValue;
            return StrTokenizer.ParseFloat(token);
        }

        public double NextDouble()
        {
            string token = tokenizer.getNext();
            if (token == null)
                return double.MinValue;
            if (IsNull(token))
                return double.MaxValue;
            return StrTokenizer.ParseDouble(token);
        }

        public DateTime NextDateTime()
        {
            string token = tokenizer.getNext();
            if (token == null)
                return DateTime.MinValue;
            if (IsNull(token))
                return DateTime.MaxValue;
            return DateTime.ParseExact(token, dateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }
    }
}
