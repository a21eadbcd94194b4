using bravaNia.Utils;
using Xunit;

// The program keeps its state in statics (clsDB.self, Settings, the cached forms) and writes db.txt beside
// itself, so test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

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
