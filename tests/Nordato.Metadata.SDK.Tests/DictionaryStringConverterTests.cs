using System.Collections.Generic;
using Xunit;

namespace Nordato.Metadata.SDK.Tests
{
    /// <summary>
    /// The "name=value|" form in which callers hand metadata to the SDK.
    /// </summary>
    public class DictionaryStringConverterTests
    {
        [Fact]
        public void ValuesSurviveTheRoundTripWithEscapedDividers()
        {
            // A '|' inside a value is escaped with a backslash, '=' in a value stays as it is, the
            // empty name is dropped, and the null value is written empty and read back as "".
            var values = new Dictionary<string, string> { { "Classification", "Secret|EU" }, { "Note", "a=b" }, { "", "dropped" }, { "Empty", null } };

            var text = DictionaryStringConverter.FromDictionary(values);

            Assert.Equal(@"Classification=Secret\|EU|Note=a=b|Empty=|", text);
            Assert.Equal(new Dictionary<string, string> { { "Classification", "Secret|EU" }, { "Note", "a=b" }, { "Empty", "" } }, DictionaryStringConverter.FromString(text));
        }

        [Fact]
        public void ParsingTrimsNamesSkipsPiecesWithoutValueAndKeepsTheFirstDuplicate()
        {
            // Names are trimmed but values are not, "junk" has no '=' and is skipped, and the
            // first Owner wins over the second.
            var parsed = DictionaryStringConverter.FromString(" Owner = Ann |junk|Owner=Bob|Level=1");

            Assert.Equal(new Dictionary<string, string> { { "Owner", " Ann " }, { "Level", "1" } }, parsed);
            // A null input gives an empty result either way, not an exception.
            Assert.Empty(DictionaryStringConverter.FromString(null));
            Assert.Equal(string.Empty, DictionaryStringConverter.FromDictionary(null));
        }
    }
}
