// Stand-in for the AddressParser library's parse result: only what the designer reads.
namespace AddressParser
{
    /// <summary>
    /// A US address found in a block of text.
    /// </summary>
    public class AddressParseResult
    {
        /// <summary>
        /// The text before the address, usually the name; empty when the block starts with the address.
        /// </summary>
        public string PreData { get; set; }
    }
}
