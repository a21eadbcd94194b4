/*
 * Checks the amount-in-words text by calling the internal ConvertNumericValue.Yaz through
 * reflection on the program's assembly.
 */
using System;
using bravaNia.Utils;
using Xunit;

namespace bravaNia.Tests
{
    /// <summary>
    /// The amount in words (ConvertNumericValue, internal: called by reflection).
    /// </summary>
    public class AmountInWordsTests
    {
        private static string Yaz(string amount)
        {
            Type t = typeof(Settings).Assembly.GetType("bravaNia.Utils.ConvertNumericValue");
            return (string)t.GetMethod("Yaz").Invoke(null, new object[] { amount });
        }

        [Fact]
        public void GroupOfZerosHasNoScaleWord()
        {
            // The thousands group 000 of 1000500 adds no Bin, so Milyon is followed straight by
            // BeşYüz.
            Assert.Equal("BirMilyonBeşYüz TL, Sıfır Kr.", Yaz("1000500"));
        }

        [Fact]
        public void TenToTheNinthIsMilyar()
        {
            Assert.Equal("BirMilyar TL, Sıfır Kr.", Yaz("1000000000"));
        }
    }
}
