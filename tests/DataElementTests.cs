/*
 * Checks dataElement.is_valid, which tells whether a value text fits the format named by a type
 * shortcut, against one accepted and one refused sample for most shortcuts.
 */
using Xunit;

namespace InterconnectMapper.Tests
{
    public class DataElementTests
    {
        /// <summary>
        /// The rows fix the formats: hexu16 takes at most four hex digits, timeout needs an [LM]
        /// prefix, index needs digits after [W], bool_data wants TRUE not 1, factor_offset refuses
        /// negatives, and errorvalue accepts 0x3F00 but not 0x40.
        /// </summary>
        [Theory]
        [InlineData("%RW%", "12", true)]
        [InlineData("%RW%", "B0", false)]
        [InlineData("%R%", "UINT", true)]
        [InlineData("%R%", "0 0", false)]
        [InlineData("%R8%", "", false)]
        [InlineData("float", "1.000000/0.000000", true)]
        [InlineData("float", "-1e3", true)]
        [InlineData("float", "1/2/3", false)]
        [InlineData("string", "two words", true)]
        [InlineData("string", "a[b]", false)]
        [InlineData("timeout", "[LM]12345", true)]
        [InlineData("timeout", "12345", false)]
        [InlineData("new_misc", "0: ****", true)]
        [InlineData("gamma2", "__00042", true)]
        [InlineData("gamma2", "_______", false)]
        [InlineData("hexu16", "0x1A2B", true)]
        [InlineData("hexu16", "0x12345", false)]
        [InlineData("index", "[W]12", true)]
        [InlineData("index", "[W]", false)]
        [InlineData("timer_10_to_value", "-1", false)]
        [InlineData("bool_data", "TRUE", true)]
        [InlineData("bool_data", "1", false)]
        [InlineData("datatype_data", "S16", true)]
        [InlineData("endianness_data", "Big Endian", true)]
        [InlineData("errorvalue", "0x3F00", true)]
        [InlineData("errorvalue", "0x40", false)]
        [InlineData("factor_offset", "1.5", true)]
        [InlineData("factor_offset", "-1.5", false)]
        [InlineData("unknown", "x", false)]
        public void EachTypeShortcutAcceptsWhatItsWriterWrites(string type, string value, bool valid)
        {
            // An unknown shortcut gives false rather than an exception.
            Assert.Equal(valid, dataElement.is_valid(type, value));
        }
    }
}
