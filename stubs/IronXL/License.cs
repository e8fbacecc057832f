// Stand-in for IronXL's licence class (licensed spreadsheet library): a key may be set, but the licence is never valid and no key is made.
namespace IronXL
{
    /// <summary>
    /// Licence of the spreadsheet library. Keeps the key it is given; nothing here checks it, so the licence is never valid.
    /// </summary>
    public static class License
    {
        /// <summary>
        /// The licence key the program sets.
        /// </summary>
        public static string LicenseKey { get; set; }
    }
}
