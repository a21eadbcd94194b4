/*
 * Factory for the MD5 class: both Create overloads return a new MD5, and the named overload
 * accepts only "MD5".
 */
using System;

namespace bravaNia.Utils
{
    public class MD5CryptoServiceProvider
    {
        public static MD5 Create(string hashName)
        {
            if (hashName == "MD5")
                return new MD5();
            else throw new NotSupportedException();
        }

        public static MD5 Create()
        {
            return new MD5();
        }
    }
}
