/*
 * Checks that EnsureLongPath adds the \\?\ prefix only to a long rooted path.
 */
using CommonAPI;
using Xunit;

namespace CommonAPI.Tests
{
    public class LongPathHandlerTests
    {
        [Fact]
        public void OnlyLongRootedPathsGetThePrefix()
        {
            // A rooted path of 260 characters.
            string longPath = "/" + new string('a', 259);

            Assert.Equal(@"\\?\" + longPath, LongPathHandler.EnsureLongPath(longPath));
            Assert.Equal("/tmp/short", LongPathHandler.EnsureLongPath("/tmp/short"));
            // The same 259 characters without the leading slash are not rooted, so the path stays
            // unchanged.
            Assert.Equal(longPath.Substring(1), LongPathHandler.EnsureLongPath(longPath.Substring(1)));
        }
    }
}
