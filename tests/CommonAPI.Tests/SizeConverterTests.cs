/*
 * Checks that FormatBytes picks the largest unit that fits, up to PB.
 */
using System.Globalization;
using CommonAPI;
using Xunit;

namespace CommonAPI.Tests
{
    public class SizeConverterTests
    {
        [Fact]
        public void FormatBytesPicksTheLargestUnitUpToPB()
        {
            // The invariant culture makes the decimal separator a dot, so "1.5" matches.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

            Assert.Equal("500 B", SizeConverter.FormatBytes(500));
            // 1536 / 1024 = 1.5 KB.
            Assert.Equal("1.5 KB", SizeConverter.FormatBytes(1536));
            // PB is the largest unit, so 2048 PB is not turned into a larger one.
            Assert.Equal("2048 PB", SizeConverter.FormatBytes(2048L * 1024 * 1024 * 1024 * 1024 * 1024));
        }
    }
}
