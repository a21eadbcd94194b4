using bravaNia.Utils;
using Xunit;

namespace bravaNia.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void ParseDoubleTakesEitherDecimalMark()
        {
            Assert.Equal(3.5, StrTokenizer.ParseDouble("3.5"));
            Assert.Equal(3.5, StrTokenizer.ParseDouble("3,5"));
        }
    }
}
