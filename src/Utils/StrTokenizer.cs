/*
 * Splits a string once on the given delimiters and walks the pieces with a cursor. It also parses
 * numbers whichever of "." or "," the text uses as its decimal point.
 */
using System;
using System.Globalization;

namespace bravaNia.Utils
{
    public class StrTokenizer
    {
        private string[] elements;
        /// <summary>
        /// -1 means before the first element, so the first getNext returns element 0.
        /// </summary>
        private int position = -1;
		
        public StrTokenizer(string source, params char[] delimiters)
        {
            elements = source.Split(delimiters);
        }

        public string getNext()
        {
            if (position < elements.Length - 1)
            {
                position++;
                return elements[position];
            }

            return null;
        }

        /// <summary>
        /// Stops at index 0 and returns null rather than moving back to -1.
        /// </summary>
        public string getPrevious()
        {
            if (position > 0)
            {
                position--;
                return elements[position];
            }

            return null;
        }

        /// <summary>
        /// Needs a prior getNext; at -1 the index is out of range.
        /// </summary>
        public string getCurrent() { return elements[position]; }


        //--  string to float or double, with the proper culture Info.
        private static CultureInfo culture = CultureInfo.CurrentCulture;
        /// <summary>
        /// Example with a culture that uses ",": "3.5" becomes "3,5" and parses as 3.5.
        /// </summary>
        public static float ParseFloat(string str)
        {
            str = str.Replace(".", culture.NumberFormat.NumberDecimalSeparator);
            str = str.Replace(",", culture.NumberFormat.NumberDecimalSeparator);
            return float.Parse(str, culture);
        }

        public static double ParseDouble(string str)
        {
            str = str.Replace(".", culture.NumberFormat.NumberDecimalSeparator);
            str = str.Replace(",", culture.NumberFormat.NumberDecimalSeparator);
            return double.Parse(str, culture);
        }
    }
}
