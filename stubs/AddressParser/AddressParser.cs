// Stand-in for the AddressParser library: finds a US address (street line, city, state, ZIP) at
// the end of a block of text and reports what comes before it.
using System.Text.RegularExpressions;

namespace AddressParser
{
    public class AddressParser
    {
        // Leading text, then "123 Main St", an optional second line ("Apt 4"), then "City, ST 12345[-6789]".
        private static readonly Regex UsAddress = new Regex(
            @"^(?<pre>.*?)\s*\b\d+\s+[^\n,]+?\s*[,\n]\s*(?:[^\n,]+?\s*[,\n]\s*)?[^\n,]+?\s*,?\s+[A-Za-z]{2}\s+\d{5}(?:-\d{4})?\s*$",
            RegexOptions.Singleline);

        /// <summary>
        /// Parses <paramref name="address"/>; null when it does not end with a US address.
        /// </summary>
        public AddressParseResult ParseAddress(string address)
        {
            var match = UsAddress.Match(address ?? string.Empty);
            return match.Success ? new AddressParseResult { PreData = match.Groups["pre"].Value } : null;
        }
    }
}
