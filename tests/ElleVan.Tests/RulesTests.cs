using Xunit;

namespace ElleVan
{
    public class RulesTests
    {
        [Fact]
        public void CalcAngle()
        {
            Assert.Equal(90, Mathematicus.calcAngle(0, 0, 10, 0));
        }
    }
}
