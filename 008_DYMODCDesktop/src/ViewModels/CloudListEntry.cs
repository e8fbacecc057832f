/*
 * Wraps a cloud contact as an address-list entry, copying its names and default mailing address
 * into an address-book entry and setting RawData to the full name, CRLF, and address.
 */
using DYMO.AddressBook;
using DYMO.AddressBook.Models;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.ViewModels;

public class CloudListEntry : AddressListEntry, ICloneable
{
    #region Private Fields
    private readonly DYMOContact _contact;
    #endregion

    #region Public Methods

    public CloudListEntry(DYMOContact contact)
    {
        _contact = contact;
        ABEntry = new AddressBookEntry
        {
            FirstName = contact.FirstName,
            LastName = contact.LastName,
            Address = contact.DefaultMailingAddress.Value,
        };
        RawData = contact.FullName + "\r\n" + contact.DefaultMailingAddress.Value;
    }

    /// <summary>
    /// Rebuilds from the stored contact, so edits made to ABEntry or RawData are not carried into
    /// the copy.
    /// </summary>
    public object Clone()
    {
        return new CloudListEntry(_contact);
    }

    #endregion
}
