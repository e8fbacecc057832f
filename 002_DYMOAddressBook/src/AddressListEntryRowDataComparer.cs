/*
 * Treats two address list entries as equal when their RawData strings match; null entries and null
 * RawData compare equal and hash to 0.
 */
using System.Collections.Generic;

namespace DYMO.AddressBook
{
    public class AddressListEntryRowDataComparer : IEqualityComparer<AddressListEntry>
    {
        public bool Equals(AddressListEntry x, AddressListEntry y)
        {
            return x?.RawData == y?.RawData;
        }

        public int GetHashCode(AddressListEntry obj)
        {
            return obj?.RawData?.GetHashCode() ?? 0;
        }

        public static readonly IEqualityComparer<AddressListEntry> Default = new AddressListEntryRowDataComparer();
    }
}
