/*
 * Pairs an address book field with a property name as one value.
 */
using DYMO.AddressBook.Models;

namespace DYMO.DCDesktop.ViewModels
{
    public struct ClearMappingParameter
    {
        public EAddressBookField Field { get; set; }

        public string PropertyName { get; set; }
    }
}
