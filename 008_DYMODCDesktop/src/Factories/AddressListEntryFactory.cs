/*
 * Builds address list entries, each wrapping an address book entry that carries the same raw text
 * and list id. One path copies caller-supplied fields as given. The other runs the address parser
 * over the raw row and takes first and last names from the leading text the parser returns, unless
 * names are passed in. It then stores the row minus that leading text as the address. The
 * two-argument overload just uses a fresh parser.
 */
using System;
using System.Linq;
using AddressParser;
using DYMO.AddressBook;
using DYMO.AddressBook.Models;

namespace DYMO.DCDesktop.Factories
{
    public static class AddressListEntryFactory
    {
        public static AddressListEntry Create(string rowData, int addressListId)
        {
            return Create(new AddressParser.AddressParser(), rowData, addressListId);
        }

        /// <summary>
        /// Does no parsing: Address is set to the full raw text, and each omitted field stays null.
        /// </summary>
        public static AddressListEntry Create( int addressListId, string rawData, string firstName = null,
                                              string lastName = null, string company = null, string address1 = null, string address2 = null, string address3 = null,
                                              string city = null, string state = null, string zip = null, string country = null, string email = null, string phone = null)
        {
            var addrListEntry = new AddressListEntry
            {
                ABEntry = new AddressBookEntry
                {
                    ListID = addressListId,
                    RawData = rawData,
                },
                RawData = rawData
            };
            addrListEntry.ABEntry.Address = rawData;
            addrListEntry.ABEntry.FirstName = firstName;
            addrListEntry.ABEntry.LastName = lastName;
            addrListEntry.ABEntry.Company = company;
            addrListEntry.ABEntry.Address1 = address1;
            addrListEntry.ABEntry.Address2 = address2;
            addrListEntry.ABEntry.Address3 = address3;
            addrListEntry.ABEntry.City = city;
            addrListEntry.ABEntry.State = state;
            addrListEntry.ABEntry.Zip = zip;
            addrListEntry.ABEntry.Country = country;
            addrListEntry.ABEntry.Email = email;
            addrListEntry.ABEntry.Phone = phone;
            return addrListEntry;
        }

        public static AddressListEntry Create(AddressParser.AddressParser parser, string rowData, int addressListId, string firstName = null, string lastName = null)
        {
            var wasFirstNameChanged = false;
            var wasLastNameChanged = false;
            var parseResult = parser.ParseAddress(rowData);
            var addrListEntry = new AddressListEntry
            {
                ABEntry = new AddressBookEntry
                {
                    ListID = addressListId,
                    RawData = rowData,
                },
                RawData = rowData
            };
            // Non-blank names passed in win over parsed ones; empty or whitespace-only names count
            // as absent.
            if (!string.IsNullOrWhiteSpace(firstName))
            {
                addrListEntry.ABEntry.FirstName = firstName;
                wasFirstNameChanged = true;
            }
            if (!string.IsNullOrWhiteSpace(lastName))
            {
                addrListEntry.ABEntry.LastName = lastName;
                wasLastNameChanged = true;
            }

            // With no parse result the entry keeps only the raw text, list id and any names passed
            // in, and Address stays unset.
            if (parseResult == null)
            {
                return addrListEntry;
            }
            // Splitting on single spaces means one word fills both names: PreData "Ann" gives
            // FirstName and LastName "Ann", while "Ann Marie Lee" gives "Ann" and "Lee" and drops
            // the middle word.
            var addrParts = parseResult.PreData.Split(' ');
            if (!wasFirstNameChanged)
            {               
                addrListEntry.ABEntry.FirstName = addrParts.First();
            }
            if (!wasLastNameChanged)
            {              
                addrListEntry.ABEntry.LastName = addrParts.Last();
            }
            // Removes only the first occurrence of the leading text, for example "Ann
            // Lee\nAnn Lee St" leaves "\nAnn Lee St".
            addrListEntry.ABEntry.Address = !string.IsNullOrEmpty(parseResult.PreData) ? RemoveFirst(rowData, parseResult.PreData) : rowData;
            return addrListEntry;
        }

        /// <summary>
        /// Uses an ordinal search, so case and culture are not ignored; text that does not contain
        /// the value comes back unchanged.
        /// </summary>
        private static string RemoveFirst(string text, string value)
        {
            var index = text.IndexOf(value, StringComparison.Ordinal);
            return index < 0 ? text : text.Remove(index, value.Length);
        }
    }
}
