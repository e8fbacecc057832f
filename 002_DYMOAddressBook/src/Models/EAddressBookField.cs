/*
 * Names the twelve address book fields, each tied by its Display attribute to a localized name in
 * AddressBookLoc under a key equal to the member name.
 */
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.AddressBook.Resources;

namespace DYMO.AddressBook.Models
{
    /// <summary>
    /// Values are implicit, FirstName 0 through Phone 11, so inserting a member shifts every later
    /// value.
    /// </summary>
    public enum EAddressBookField
    {
        [Display(typeof(AddressBookLoc), Name = "FirstName")]
        FirstName,
        [Display(typeof(AddressBookLoc), Name = "LastName")]
        LastName,
        [Display(typeof(AddressBookLoc), Name = "Company")]
        Company,
        [Display(typeof(AddressBookLoc), Name = "Address1")]
        Address1,
        [Display(typeof(AddressBookLoc), Name = "Address2")]
        Address2,
        [Display(typeof(AddressBookLoc), Name = "Address3")]
        Address3,
        [Display(typeof(AddressBookLoc), Name = "City")]
        City,
        [Display(typeof(AddressBookLoc), Name = "State")]
        State,
        [Display(typeof(AddressBookLoc), Name = "Zip")]
        Zip,
        [Display(typeof(AddressBookLoc), Name = "Country")]
        Country,
        [Display(typeof(AddressBookLoc), Name = "Email")]
        Email,
        [Display(typeof(AddressBookLoc), Name = "Phone")]
        Phone
    }    
}
