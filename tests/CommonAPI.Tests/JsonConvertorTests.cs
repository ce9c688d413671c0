/*
 * Checks how JsonConvertor.GetErrorMessage turns an error body into text.
 */
using CommonAPI;
using Xunit;

namespace CommonAPI.Tests
{
    public class JsonConvertorTests
    {
        /// <summary>
        /// A Graph style error object yields its message. Empty input yields a fixed text. Non-JSON
        /// comes back as it is. JSON without an error yields "Unknown error".
        /// </summary>
        [Theory]
        [InlineData("{\"error\":{\"code\":\"Forbidden\",\"message\":\"Access denied\"}}", "Access denied")]
        [InlineData("", "Empty error response")]
        [InlineData("not json", "not json")]
        [InlineData("{\"value\":1}", "Unknown error")]
        public void GetErrorMessageReadsGraphErrorsWithFallbacks(string json, string expected)
        {
            Assert.Equal(expected, JsonConvertor.GetErrorMessage(json));
        }
    }
}
