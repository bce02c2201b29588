/*
 * Checks PackArguments against fixed command lines for plain, spaced, tab, quoted,
 * backslash-ending and empty arguments.
 */
using CalraRio.Serialize;
using Xunit;

namespace ApplicationLauncher.Tests
{
    public class ArgumentsTests
    {
        /// <summary>
        /// For a\"b, the one backslash before the quote becomes three. The trailing backslash of
        /// c:\a b\ doubles before the closing quote, while in the unquoted c:\dir\ it stays single.
        /// </summary>
        [Theory]
        [InlineData(new[] { "a", @"c:\dir\" }, @"a c:\dir\")]
        [InlineData(new[] { "x y", "\t" }, "\"x y\" \"\t\"")]
        [InlineData(new[] { "say \"hi\"" }, "\"say \\\"hi\\\"\"")]
        [InlineData(new[] { "a\\\"b", @"c:\a b\" }, "\"a\\\\\\\"b\" \"c:\\a b\\\\\"")]
        [InlineData(new[] { "", "a" }, "\"\" a")]
        public void PackArgumentsQuotesTheWayWindowsSplits(string[] args, string packed)
        {
            Assert.Equal(packed, Arguments.PackArguments(args));
        }
    }
}
